/*
 * Shows a diamond stake selector: a bar, a label, a background image and the current stake drawn
 * as a number. The stake is a one-based index into nBettingValue, and its upper bound is set from
 * the player's diamond count when the control is built. Pressing inside the control makes it the
 * scene's selected control, and dragging sets a vertical offset clamped to fifty pixels. Releasing
 * raises the stake by one step, wrapping to the lowest at the top, saves it zero-based to
 * OptionInfo and notifies any listener.
 */
using UnityEngine;
public class CtrlScrollDiamond : Ctrl
{
	public const int DF_DIAMOND_BOX_XPOS = 457;
	public const int DF_DIAMOND_BOX_YPOS = 500;
	private Image2D bg;
	private int m_nXpos;
	private int m_nYpos;
	private int xCursor;
	private int yCursor;
	private int m_nWidth;
	private int m_nHeight;
	/// <summary>
	/// Y position of the last press, used as the origin for the drag offset in adjustRate.
	/// </summary>
	private int m_nPressYpos;
	/// <summary>
	/// Stake amounts in ascending order; the selected amount is nBettingValue[m_nBettingIndex - 1],
	/// so index 1 shows 0.
	/// </summary>
	public int[] nBettingValue = new int[]
	{
		0,
		10,
		100,
		1000,
		5000
	};
	/// <summary>
	/// One-based stake index, set to 1 in the constructor and kept at 1 or more by
	/// DecrementBetting.
	/// </summary>
	private int m_nBettingIndex;
	/// <summary>
	/// Number of stakes the player could afford when InitMaxBettingIndex last ran.
	/// </summary>
	private int m_nMaxBettingIndex;
	private int rate = 100;
	public NumberSprite numDiamond;
	private Image2D diamondbox;
	private Image2D diamondfixfont;
	private bool m_bPress;
	public CtrlScrollDiamond(Image2D bg, int nXpos, int nYpos, int nWidth, int nHeight)
	{
		this.bg = bg;
		this.diamondbox = new Image2D(2, "diamond_deal_bar", true);
		this.diamondfixfont = new Image2D(2, "batting_font", true);
		this.m_nXpos = nXpos;
		this.m_nYpos = nYpos;
		this.m_nWidth = nWidth;
		this.m_nHeight = nHeight;
		this.m_bPress = false;
		this.m_nPressYpos = 0;
		this.m_nBettingIndex = 1;
		this.numDiamond = new NumberSprite(17, -1L, 12, true);
		this.InitMaxBettingIndex();
	}
	public void IncrementBetting()
	{
		if (this.m_nBettingIndex < this.m_nMaxBettingIndex)
		{
			// Moving from index i to i+1 selects nBettingValue[i], so the check is against the
			// stake about to be chosen. With 50 diamonds at index 2 (stake 10), the next stake of
			// 100 is refused and the index stays.
			if (MainApp.getInstance.nDiamondCount >= this.nBettingValue[this.m_nBettingIndex])
			{
				this.m_nBettingIndex++;
			}
		}
		else
		{
			// At the cap the index wraps to 1, which shows a stake of 0.
			this.m_nBettingIndex = 1;
		}
	}
	public int getBetting()
	{
		return this.m_nBettingIndex;
	}
	public void DecrementBetting()
	{
		// Index 1 is the lowest valid stake; 0 would read nBettingValue[-1] when painting.
		if (this.m_nBettingIndex > 1)
		{
			this.m_nBettingIndex--;
		}
	}
	public void InitMoneyText()
	{
	}
	public void InitMaxBettingIndex()
	{
		// Counts the stakes that do not exceed the diamond count. With 1200 diamonds, 0, 10, 100
		// and 1000 qualify, so the maximum index is 4 and the stake can reach 1000.
		long diamondCount = MainApp.getInstance.getDiamondCount();
		int nCount = 0;
		for (int i = 0; i < this.nBettingValue.Length; i++)
		{
			if (this.nBettingValue[i] <= diamondCount)
			{
				nCount++;
			}
		}
		this.m_nMaxBettingIndex = nCount;
	}
	public override void release()
	{
		if (this.bg != null)
		{
			this.bg.destroy();
		}
		this.bg = null;
		if (this.numDiamond != null)
		{
			this.numDiamond.destroy();
		}
		this.numDiamond = null;
		if (this.diamondbox != null)
		{
			this.diamondbox.destroy();
		}
		this.diamondbox = null;
		if (this.diamondfixfont != null)
		{
			this.diamondfixfont.destroy();
		}
		this.diamondfixfont = null;
	}
	public override void onPaint()
	{
		this.yCursor = 0;
		this.diamondfixfont.draw(483f, 482f);
		if (this.m_bPress)
		{
			this.diamondbox.setScale(1.2f);
			this.diamondbox.draw(452f, 490f);
		}
		else
		{
			this.diamondbox.setScale(1f);
			this.diamondbox.draw(461f, 498f);
		}
		this.bg.draw(this.m_nXpos + 39 - 4, this.m_nYpos + 16 + this.yCursor);
		// The number's x offset shrinks as the stake gets wider: +58 for index 1, +54 for indexes
		// 2 and 3, and +50 above 3.
		if (this.m_nBettingIndex == 1)
		{
			this.numDiamond.draw(this.nBettingValue[this.m_nBettingIndex - 1], this.m_nXpos + 58, this.m_nYpos + 64 + this.yCursor, exPlane.Anchor.TopCenter);
		}
		else if (this.m_nBettingIndex > 3)
		{
			this.numDiamond.draw(this.nBettingValue[this.m_nBettingIndex - 1], this.m_nXpos + 50, this.m_nYpos + 64 + this.yCursor, exPlane.Anchor.TopCenter);
		}
		else
		{
			this.numDiamond.draw(this.nBettingValue[this.m_nBettingIndex - 1], this.m_nXpos + 54, this.m_nYpos + 64 + this.yCursor, exPlane.Anchor.TopCenter);
		}
	}
	public bool inRect(int px, int py)
	{
		// Left and top edges are inside the rectangle; right and bottom edges are not.
		return px >= this.m_nXpos && px < this.m_nXpos + this.m_nWidth && py >= this.m_nYpos && py < this.m_nYpos + this.m_nHeight;
	}
	private void adjustRate(int py)
	{
		// For a press at y 300 dragged to y 380, the offset of 80 is clamped to 50.
		this.yCursor = py - this.m_nPressYpos;
		if (this.yCursor > 50)
		{
			this.yCursor = 50;
		}
		else if (this.yCursor < -50)
		{
			this.yCursor = -50;
		}
	}
	public override bool onPressed(int px, int py)
	{
		// Ignored while a notification locks the scene, when disabled, or when the touch falls
		// outside the rectangle.
		if (CtrlScene.lockedNotification != null || this.bDisable || !this.inRect(px, py))
		{
			return false;
		}
		this.m_bPress = true;
		this.m_nPressYpos = py;
		// Marking this control as selected routes later drag and release events here.
		CtrlScene.selectedCtrl = this;
		return true;
	}
	public override bool onDragged(int px, int py)
	{
		if (CtrlScene.selectedCtrl == this)
		{
			this.adjustRate(py);
		}
		return false;
	}
	public override bool onReleased(int px, int py)
	{
		if (CtrlScene.lockedNotification != null || CtrlScene.selectedCtrl != this)
		{
			return false;
		}
		this.yCursor = 0;
		this.m_bPress = false;
		this.IncrementBetting();
		// Stores the stake zero-based, so index 3 saves 2, the position of stake 100.
		OptionInfo.getInstance.setBetting(this.getBetting() - 1);
		if (this.notification != null)
		{
			this.notification.ctrlNotified();
		}
		// Clearing the selection makes further drags and releases ignore this control until it is
		// pressed again.
		CtrlScene.selectedCtrl = null;
		return true;
	}
}
