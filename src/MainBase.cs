/*
 * Tracks a game state number, keeping earlier states on a stack, and also keeps a stack of focused
 * CtrlScene controls. callState pushes the current state and clears the screen; returnState pops
 * back to the previous state. OnNextFrame compares the current state and scene with the last
 * values it saw, and restarts nAniTicker and the scene counters when either changes. focusingCtrl
 * and unfocusingCtrl keep focusedCtrl equal to the top of focusedList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Object = UnityEngine.Object;


public class MainBase : Ctrl
{
	public int nGameState = 0;
	public int nLastState = 0;
	public int nScene = 0;
	public int nLastScene = 0;
	public int nAniTicker = 0;
    public Ctrl focusedCtrl;
	private static int ROOT_RETURN = -1;
	private Stack<int> stkState = new Stack<int>();

    public Stack<CtrlScene> focusedList = new Stack<CtrlScene>();


    public MainBase()
    {
        
    }

    /// <summary>
    /// With bFree set, the top focused control is released before the switch. The whole ASW by ASH
    /// area is then filled with color 0 at Image2D.depth.
    /// </summary>
    public void callState(int nNewGameState, bool bFree)
    {
        if (bFree)
        {
            unfocusingCtrl();
        }
        stkState.Push(nGameState);
        nGameState = nNewGameState;
        Graphics2D.setZ(Image2D.depth);
        Graphics2D.setColor(0);
        Graphics2D.fillRect(0, 0, GameManager.ASW, GameManager.ASH);
    }

    
    MainBase root;
    /// <summary>
    /// Stack.Pop throws on an empty stack, so each call needs an earlier callState. Setting
    /// nLastState to -1 makes the next OnNextFrame treat the popped state as new.
    /// </summary>
    protected void returnState()
	{
        unfocusingCtrl();
        nGameState = stkState.Pop();
        // A popped ROOT_RETURN (-1) with a root set makes the root return as well; a second pop
        // then restores the real state.
        if (nGameState == ROOT_RETURN && root != null)
        {
            UnityEngine.Debug.Log("nGameState==ROOT_RETURN");
            root.returnState();
            root = null;
            nGameState = stkState.Pop();
        }
		nLastState = -1;
    }

    /// <summary>
    /// Empties the saved states, so a returnState issued before the next callState has nothing to
    /// pop.
    /// </summary>
    protected void resetState(int nState)
	{
		nLastState = -1;
		nGameState = nState;
		stkState.Clear();
    }

	/// <summary>
	/// Because nLastState already equals the new state, OnNextFrame keeps the given nScene instead
	/// of zeroing it. nLastScene at -1 counts as a scene change, which restarts only nAniTicker.
	/// </summary>
	protected void jumpState(int nState, int nScene)
	{
		nLastState = nGameState = nState;
		this.nScene = nScene;
		nLastScene = -1;
    }

    /// <summary>
    /// Example: after callState(5) the next call sees 5 differ from nLastState, so it zeroes
    /// nAniTicker and nScene. Setting nScene to 2 later restarts the ticker once, and after that it
    /// grows by one per call.
    /// </summary>
    protected void OnNextFrame()
    {

        nAniTicker++;
        if (nGameState != nLastState)
        {
            nAniTicker = 0;

            nScene = 0;
            nLastScene = 0;
            nLastState = nGameState;
        }
        else if (nScene != nLastScene)
        {
            nAniTicker = 0;
            nLastScene = nScene;
        }
    }

    public void focusingCtrl(CtrlScene ctrl)
    {
        ctrl.prepare();
        focusedCtrl = ctrl;
        focusedList.Push(ctrl);
        UnityEngine.Debug.Log("focusing CtrlList Count = " + focusedList.Count);
    }

    public int getfocusingCount()
    {
        return focusedList.Count;
    }

    /// <summary>
    /// Does nothing on an empty list. Otherwise it releases the top control and its children, then
    /// points focusedCtrl at the new top, or at null.
    /// </summary>
    public void unfocusingCtrl()
    {
        if (focusedList.Count == 0)
            return;
        
        
        focusedCtrl = focusedList.Pop();
        focusedCtrl.removeAllChild();
        focusedCtrl.release();

        focusedCtrl = focusedList.Count > 0 ? focusedList.Peek() : null;
        UnityEngine.Debug.Log("unfocusing CtrlList Count = " + focusedList.Count);
    }
}
