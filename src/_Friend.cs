/// <summary>
/// Holds one friend's id, name and score with a picture: a supplied Image2D is kept, otherwise a
/// FacebookImage is prepared from the id; destroy, also called by the finalizer, frees whichever
/// exists.
/// </summary>
public class _Friend
{
	public string 		id;
	public string		name;
	public int			score;
	public FacebookImage fbImg = null;
	public Image2D		img = null;
	
	public _Friend(string id, string name, int score, Image2D img )
	{
		this.id = id;
		this.name = name;
		this.score = score;
		
		if (img == null)
		{
			fbImg = new FacebookImage();
			fbImg.prepare(id);
		}
		else
		{
			this.img = img;
		}
	}
	
	public void destroy()
	{
		if (img != null) { img.destroy(); } img = null;

		if( fbImg != null ) { fbImg.destroy(); } fbImg = null;
	}
    
	~_Friend()
	{
		this.destroy();
	}
    
	public bool isVaildImage()
	{
		return fbImg.bComplete;
	}
};
