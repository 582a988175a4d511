/*
 * Base class for a tree of screen controls. Each control keeps its bounds, a child list and a
 * parent link. Subclasses override the virtual paint, update, GUI and press handlers. Shared
 * services sit in static fields that every control reaches. A button reports to its owner by
 * calling btnNotified, which stores the id in nNotificationID for the owner to poll later.
 */
using UnityEngine;

public class Ctrl
{
	public static SoundManager	theSoundMgr;
	public static RMS			theRMS;
	public static TextFile		theText;
	
	public static MainApp		theMainApp = null;

	public	int			CTRL_ID;
	public	int			nAddXpos;
	public	int			nAddYpos;
	
	protected int		x, y, w, h;
    public int			nPressed = -1;
    public int			nSelected;
    public bool			bHighlight;
    public bool			bVisible = true;
    public bool			bDisable;
    long				tm;

    public Ctrl			parent;
	public System.Collections.Generic.List<Ctrl>		child = new System.Collections.Generic.List<Ctrl>();
	public CtrlNotify	notification;
	public int			nNotificationID = -1;
	
	private float		ctrlScale = 1.0f;

    public Ctrl()
    {
    }
    
    public virtual void prepare()
    {
    }

    public virtual void release()
    {
    }
    
    public void setNotify(CtrlNotify noti)
    {
		notification = noti;
    }
	
	public void setNotify(CtrlNotify noti, int nCtrlID)
	{
		CTRL_ID = nCtrlID;
		notification = noti;
	}

    public void procNotification()
    {
    }
    
    protected void setGUIMatrix()
	{
		// Scales the GUI by xScale and yScale and centers the scaled design width: with
		// Screen.width 1200 and ASW * xScale 1000, the x offset is 100.
		GUI.matrix = Matrix4x4.TRS(new Vector3((Screen.width - GameManager.ASW * GameManager.xScale) / 2, 0, 1), Quaternion.identity, new Vector3(GameManager.xScale, GameManager.yScale, 1.0f));
	}
	
	public virtual void btnNotified(int nBtnID)
	{
		nNotificationID = nBtnID;
    }
	
    protected void insertChild(Ctrl ctrl, int idx)
    {
		_insertChild(ctrl, this, idx);
    }

    /// <summary>
    /// The child always goes into this control's list, even when another parent is passed in.
    /// </summary>
    protected void _insertChild(Ctrl ctrl, Ctrl parent, int idx)
    {
		ctrl.parent = parent;
		child.Insert(idx, ctrl);
    }

    protected void addChild(Ctrl ctrl)
    {
		_addChild(ctrl, this);
    }

    protected void _addChild(Ctrl ctrl, Ctrl parent)
    {
		if (ctrl == null)
			return;
		
		ctrl.parent = parent;
		child.Add(ctrl);
    }
	
	/// <summary>
	/// Reaches direct children only, and each child's offset is replaced rather than added to.
	/// </summary>
	public void		addXposAllChild(int nXpos)
	{
		foreach(Ctrl childCtrl in child)
		{
			childCtrl.addXpos(nXpos);
		}
	}
	
	public void		addYposAllChild(int nYpos)
	{
		foreach(Ctrl childCtrl in child)
		{
			childCtrl.addYpos(nYpos);
		}
	}
	
	public void		addXpos(int nX)
	{
		nAddXpos = nX;
	}
	
	public void		addYpos(int nY)
	{
		nAddYpos = nY;
	}
	
	/// <summary>
	/// Position in the parent's space plus the offset set by addXpos.
	/// </summary>
	public int		getAddXpos()
	{
		return x + nAddXpos;
	}
	
	public int		getAddYpos()
	{
		return y + nAddYpos;
	}
	
    /// <summary>
    /// Releases and removes only the first matching child.
    /// </summary>
    public void removeChild(Ctrl ctrl)
    {
		if (ctrl == null)
			return;
		
		for (int i = 0; i < child.Count; i++)
		{
			if (ctrl == child[i])
			{
				ctrl.release();
	        	child.RemoveAt(i);
				return;
			}
		}
    }	

    /// <summary>
    /// Every child is released before the list is emptied.
    /// </summary>
    public void removeAllChild()
    {
		foreach (Ctrl childCtrl in child)
		{
			childCtrl.release();
		}
    	child.Clear();
    }

    public virtual void setBounds(int x, int y, int w, int h)
    {
		this.x = x;
		this.y = y;
		this.w = w;
		this.h = h;
    }

    /// <summary>
    /// Left and top edges count as inside; right and bottom edges do not.
    /// </summary>
    protected bool inBound(int px, int py)
    {
		return px >= x && px < x + w && py >= y && py < y + h;
    }

    public virtual void onPaint()
    {
    }

    public virtual void onUpdate()
    {
    }
	
	public virtual void onGUI()
	{
	}

    public virtual bool onPressed(int px, int py)
    {
		return false;
    }

    public virtual bool onDragged(int px, int py)
    {
		return false;
    }

    public virtual bool onReleased(int px, int py)
    {
		return false;
    }
}
