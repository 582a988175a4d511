/*
 * Shows a text string through the SysFontText component of a "SysFont" scene object, and lets
 * callers set its text, color, size and on-screen placement. Each constructor runs init first,
 * which binds the component to f; every later call works through f. Size comes from the base
 * DEFAULT_SIZE times a scale's x component. setScale changes only the font size, while setScale2
 * also scales the transform. The draw methods set the pivot, then the position, then show the
 * object, and return this so calls can be chained.
 */
using UnityEngine;

public class MSFont : CustomObject
{
	public const float DEFAULT_SIZE = 16f;
	public SysFontText f;
	/// <summary>
	/// Base size that setScale and setScale2 multiply by scale.x to get the pixel font size.
	/// </summary>
	private float nFontSize = DEFAULT_SIZE;

	public MSFont()
    {
		init();
    }
	
	public MSFont(string str)
	{
		init();
		f.Text = str;
	}	

	public MSFont(string str, float fontSize, bool bRankingID = false)
	{
		init();
		f.Text = str;
		// Passing fontSize as both scale components makes setScale compute FontSize as 16 times
		// fontSize, truncated; for example 1.5 gives 24.
		setScale(new Vector2(fontSize, fontSize));
	}

    public override void destroy()
    {
        base.destroy();
    }
	/// <summary>
	/// Must run before any other member, because everything else dereferences f. The 2x scale at
	/// the end, with the 16 base, leaves FontSize at 32.
	/// </summary>
	private void init()
	{
		this.setObject("SysFont");
		this.f = this.GetComponent<SysFontText>();
		f.MaxWidthPixels = 1024;
		f.MaxHeightPixels = 256;
		this.setPosition(0,0);
		this.setScale(new Vector2(2f,2f));
	}
	public void setString(string str)
	{
		f.Text = str;
	}
	/// <summary>
	/// Pins the text by its top-left corner at a fixed depth of 2. The drawStringZ overloads take
	/// the depth as an argument instead.
	/// </summary>
	public MSFont drawString(int x, int y)
	{
		f.Pivot = SysFontText.PivotAlignment.TOPLEFT;
		this.setPosition(x,y,2);
		this.show();
		return this;
	}

	public MSFont drawStringZ(int x, int y, int z)
	{
		f.Pivot = SysFontText.PivotAlignment.TOPLEFT;
		this.setPosition(x, y, z);
		this.show();
		return this;
	}

    public MSFont drawStringZ(int x, int y, float z)
    {
        f.Pivot = SysFontText.PivotAlignment.TOPLEFT;
        this.setPosition(x, y, z);
        this.show();
        return this;
    }

    /// <summary>
    /// Maps each exPlane anchor to the matching SysFontText pivot. TopLeft, and any anchor not
    /// listed, falls through to TOPLEFT. Depth is fixed at 2, as in drawString(x, y).
    /// </summary>
    public MSFont drawString(int x, int y, exPlane.Anchor anchor)
	{
		SysFontText.PivotAlignment anc;
		switch(anchor)
		{
		case exPlane.Anchor.TopRight:
			anc = SysFontText.PivotAlignment.TOPRIGHT;
			break;
		case exPlane.Anchor.BotLeft:
			anc = SysFontText.PivotAlignment.BOTTOMLEFT;
			break;
		case exPlane.Anchor.BotCenter:
			anc = SysFontText.PivotAlignment.BOTTOM;
			break;
		case exPlane.Anchor.BotRight:
			anc = SysFontText.PivotAlignment.BOTTOMRIGHT;
			break;
		case exPlane.Anchor.MidLeft:
			anc = SysFontText.PivotAlignment.LEFT;
			break;
		case exPlane.Anchor.MidCenter:
			anc = SysFontText.PivotAlignment.CENTER;
			break;
		case exPlane.Anchor.MidRight:
			anc = SysFontText.PivotAlignment.RIGHT;
			break;
		case exPlane.Anchor.TopCenter:
			anc = SysFontText.PivotAlignment.TOP;
			break;
		default:
			anc = SysFontText.PivotAlignment.TOPLEFT;
			break;
		}	
		f.Pivot = anc;
		this.setPosition(x,y,2);
		this.show();
		return this;
	}

	public MSFont drawString(string str, int x, int y, exPlane.Anchor anchor)
	{
		f.Text = str;
		this.drawString(x,y,anchor);
		return this;
	}

	/// <summary>
	/// Reads c as 0xAARRGGBB; for example 0xFF00FF00 gives a=1, r=0, g=1, b=0. A value whose top
	/// byte is zero, such as 0x00FF0000, gets alpha 0.
	/// </summary>
	public MSFont setColor(uint c)
	{
		Color color;
		color.r = ((c >> 16) & 0xFF) / 255.0f;
		color.g = ((c >> 8) & 0xFF) / 255.0f;
		color.b = ((c >> 0) & 0xFF) / 255.0f;
		color.a = ((c >> 24) & 0xFF) / 255.0f;
		f.FontColor = color;
		return this;
	}
	/// <summary>
	/// Returns early while f is unbound, or when the transform already has this x and y scale.
	/// Otherwise it sets the local scale (z fixed at 1) and the font size to nFontSize times
	/// scale.x.
	/// </summary>
	public void setScale2(Vector2 scale)
	{
		if (f == null)
		{
			return;
		}
		if (obj.transform.localScale.x == scale.x && obj.transform.localScale.y == scale.y)
		{
			return;
		}
		obj.transform.localScale = new Vector3(scale.x,scale.y,1);
		f.FontSize = (int)(nFontSize * scale.x);
	}
	public int getFontSize()
	{
		return f.FontSize;
	}
	/// <summary>
	/// Leaves the transform untouched and ignores scale.y. The size is nFontSize times scale.x
	/// truncated to int, so (2.9, 0) gives 46. The early return skips assigning a size equal to the
	/// current one.
	/// </summary>
	public void setScale(Vector2 scale)
    {
        if (f == null)
        {
            return;
        }
        if (f.FontSize == (int)(nFontSize * scale.x))
        {
            return;
        }
        f.FontSize = (int)(nFontSize * scale.x);
        
    }
	/// <summary>
	/// Returns null when the rendered text has zero width. With bFontID the image takes the
	/// component's WidthPixels by HeightPixels; otherwise it takes the measured text size. Either
	/// way it reuses the text renderer's material and main texture.
	/// </summary>
	public Image2D getImage2D(bool bFontID = false)
	{
		if (f.TextWidthPixels > 0)
		{
            Image2D img = null;
            if (bFontID)
            {
                img = Image2D.createEmpty(f.WidthPixels, f.HeightPixels);
            }
            else
            {
                img = Image2D.createEmpty(f.TextWidthPixels, f.TextHeightPixels);
            }
			img.sprite.gameObject.renderer.material = f.renderer.material;
			img.sprite.gameObject.renderer.material.mainTexture = f.renderer.material.mainTexture; 
			return img;
		}
		else
		{
			return null;
		}
	}
}
