/*
 * Draws a number as a row of per-digit Image2D sprites from atlas nAtlas, with an optional "c"
 * image every fourth slot and, for atlas 12, one more before the digits. setNum rebuilds the
 * sprites only when the value changes, storing the least significant digit first. The draw
 * overloads optionally set depth, then lay the sprites out from the last slot back to the first at
 * a fixed step of nSpace pixels.
 */
using UnityEngine;


public class NumberSprite
{
	/// <summary>
	/// Digit advance in pixels, indexed by nAtlas minus 10, so only atlases 10 to 19 index it;
	/// atlas 12 steps 12 pixels per digit.
	/// </summary>
	private int[] numSpace = {32, 11, 12, 11, 14, 20, 14, 13, 49, 24};
	public Image2D[] imgList;
	private int maxLen, curLen;
	private long num;
	private bool bComma;
	private int nTotalWidth, nSpace, nAtlas;
	private long nCurNum; 
	public Image2D imgPlus;

	/// <summary>
	/// max is the slot count and must cover the digits plus any separators; for example, 1234567
	/// with commas needs 9 slots.
	/// </summary>
	public NumberSprite(int nAtlas, long n, int max, bool _bComma = false)
    {
        this.nAtlas = nAtlas;
		maxLen = max;
		imgList = new Image2D[maxLen];

		nSpace = numSpace[nAtlas - 10];
		bComma = _bComma;
		// Starting at -1 means the setNum call below builds sprites even when n is 0.
		nCurNum = -1;
		setNum(n);

		if(nAtlas == 12) //plus mark.
		{
			imgPlus = new Image2D(12, "c");
		}
    }

	public void destroy()
	{
		for(int i = 0; i < maxLen; i++)
		{
			if(imgList[i] != null)
			{
				imgList[i].destroy();
				imgList[i] = null;
			}
		}
		imgList = null;

		if(imgPlus != null)
		{
			imgPlus.destroy();
			imgPlus  = null;
		}
	}

	public void setAlpha255(float a)
	{
		for(int i = 0; i < maxLen; i++)
		{
			if(imgList[i] != null)
			{
				imgList[i].setAlpha255(a);
			}
		}
	}
	
	/// <summary>
	/// The sign is dropped, so -42 and 42 show the same digits. With commas, 1234 fills five slots:
	/// 4, 3, 2, the "c" image, then 1. nTotalWidth sums the sprite widths for anchoring.
	/// </summary>
	public void setNum(long n)
	{
		if(nCurNum == n)
		{
			return;
		}
		// Old sprites are destroyed first, so a shorter number leaves no extra digits from the
		// previous value.
		for(int i = 0; i < maxLen; i++)
		{
			if(imgList[i] != null)
			{
				imgList[i].destroy();
				imgList[i] = null;
			}
		}

		long num = (n < 0L) ? -n : n;
		if(num.ToString().Length > 0)
		{
			curLen = 0;
			nTotalWidth = 0;
			nCurNum = num;
			for(int i = 0; ; i++)
			{
				if(bComma)
				{
					if((i + 1) % 4 == 0)
					{
						imgList[curLen]	= new Image2D(nAtlas, "c");
						nTotalWidth		+= (int)imgList[curLen].getWidth();
						curLen++;
						continue;
					}
				}
				n = num % 10;
				if(imgList[curLen] == null)
				{
					imgList[curLen] = new Image2D(nAtlas, n.ToString());
				}
				else
				{
					imgList[curLen].setTexture(nAtlas, n.ToString());
				}
				nTotalWidth += (int)imgList[curLen].getWidth();
				curLen++;
				if(num < 10)
				{
					break;
				}
				num /= 10;
			}
		}
	}
	public void draw(int num, int x, int y, float nDepth, exPlane.Anchor anchor = exPlane.Anchor.TopLeft)
    {
        setNum(num);

		for(int i = 0;i < maxLen;i++)
		{
			if (imgList[i] != null)
			{
				imgList[i].setZ(nDepth);
			}
		}
		draw(x,y,anchor);
    }

    public void draw(int num, int x, int y, exPlane.Anchor anchor = exPlane.Anchor.TopLeft)
    {
        setNum(num);
        
        draw(x, y,anchor);
    }
	public void draw(int x, int y, float nDepth)
	{
		for(int i = 0;i < maxLen;i++)
		{
			if (imgList[i] != null)
			{
				imgList[i].setZ(nDepth);
			}
		}
		draw(x,y,exPlane.Anchor.TopLeft);
	}
    public void draw(int x, int y)
    {
       
        draw(x, y, exPlane.Anchor.TopLeft);
    }

	/// <summary>
	/// TopRight and TopCenter shift the start left by all or half of nTotalWidth; any other anchor
	/// starts at x. The plus image sits 2 pixels left of the start. Digits go from the last slot to
	/// the first, so the most significant digit ends up leftmost. Each is bottom-aligned to slot
	/// 0's height and advanced by nSpace, not by its own width.
	/// </summary>
	public void draw(int x, int y, exPlane.Anchor anchor)
	{
		if(nTotalWidth > 0)
		{
			switch(anchor)
			{
			case exPlane.Anchor.TopRight:
				x -= nTotalWidth;
				break;
			case exPlane.Anchor.TopCenter:
				x -= nTotalWidth/2;
				break;
			}
		}

		if(imgPlus != null)
		{
			imgPlus.draw(x - (imgPlus.getWidth()+2), y + imgPlus.getHeight() - 1, exPlane.Anchor.BotLeft);
		}
		
		for(int i = curLen - 1; i >= 0; i--)
        {
			imgList[i].draw(x, y + imgList[0].getHeight(), exPlane.Anchor.BotLeft);
			x += nSpace;
        }
    }
}
