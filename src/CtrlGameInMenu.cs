/*
 * Builds the in-game menu popup, with a network layout when CtrlNetworkGame.p1 is set and a local
 * layout otherwise. prepare creates the buttons, attaching them to pCtrlParent when one is given.
 * Each button notifies this scene with an id: 10 close, 11 sound on, 12 sound off, 20 restart
 * (local only) and 999 exit. onPaint draws the popup and, in a network game, adds frame time to
 * the shared wait time and leaves the room once the limit is reached. procBtnNotification then
 * passes any pending id to MainApp's nScene.
 */
using UnityEngine;


public class CtrlGameInMenu : CtrlScene
{
    /// <summary>
    /// When set, buttons are attached through _addChild to this control instead of to the menu
    /// itself.
    /// </summary>
    Ctrl pCtrlParent;
    public Image2D popup_bg;
    public Image2D popup_title;
    float nT;
    /// <summary>
    /// Sound on and off buttons: both are created at the same spot, and the one that does not match
    /// the current setting is parked at -1000,-1000, so only one sits on the popup.
    /// </summary>
    CtrlButton[] button = new CtrlButton[2];

    public CtrlGameInMenu()
        : base()
    {
    }

    public CtrlGameInMenu(Ctrl ctrlParent)
        : base()
    {
        pCtrlParent = ctrlParent;
    }

    /// <summary>
    /// Reapplies the sound button swap at the position prepare used for the current mode: cy-60 in
    /// a network game, cy-10 otherwise.
    /// </summary>
    public void settingSound()
    {
        int nIndex = 0;

        int px = 0;
        int py = 0;

        if (CtrlNetworkGame.p1 != null)
        {
            px = GameManager.cx - 110;
            py = GameManager.cy - 90 + 30;
        }
        else
        {
            px = GameManager.cx - 110;
            py = GameManager.cy - 90 + 80;
        }

        if (OptionInfo.getInstance.IsSoundOn())
        {
            button[nIndex + 1].setPos(-1000, -1000);
            button[nIndex].setPos(px, py);
        }
        else
        {
            button[nIndex].setPos(-1000, -1000);
            button[nIndex + 1].setPos(px, py);
        }

    }

    public override void prepare()
    {
        setBounds(0, 0, GameManager.ASW, GameManager.ASH);

        int nIndex = 0;

        CtrlButton xBtnClose = new CtrlButton(GameManager.cx + 232, GameManager.cy - 164, new Image2D(4, "x"));
        xBtnClose.setNotify(new CtrlNotify(this, 10 + nIndex));
        xBtnClose.setZ(1);

        if (pCtrlParent == null)
        {
            addChild(xBtnClose);
        }
        else
        {
            _addChild(xBtnClose, pCtrlParent);
        }

        // Network layout: sound at cy-60 and exit at cy+40, with no restart button.
        if (CtrlNetworkGame.p1 != null)
        {
            int px = GameManager.cx - 110;
            int py = GameManager.cy - 90 + 30;

            ///////사운드 ON /////////
            button[nIndex] = new CtrlButton(px, py, new Image2D(4, "sound_on"));
            button[nIndex].setNotify(new CtrlNotify(this, 11 + nIndex));

            if (pCtrlParent == null)
            {
                addChild(button[nIndex]);
            }
            else
            {
                _addChild(button[nIndex], pCtrlParent);
            }


            ///////사운드 OFF /////////
            button[nIndex + 1] = new CtrlButton(px, py, new Image2D(4, "sound_off"));
            button[nIndex + 1].setNotify(new CtrlNotify(this, 11 + nIndex + 1));

            button[nIndex].setZ(1);
            button[nIndex + 1].setZ(1);

            if (pCtrlParent == null)
            {
                addChild(button[nIndex + 1]);
            }
            else
            {
                _addChild(button[nIndex + 1], pCtrlParent);
            }

            if (OptionInfo.getInstance.IsSoundOn())
            {
                button[nIndex + 1].setPos(-1000, -1000);
                button[nIndex].setPos(px, py);
            }
            else
            {
                button[nIndex].setPos(-1000, -1000);
                button[nIndex + 1].setPos(px, py);
            }

            nIndex = 2;


            CtrlButton pDisconnectBtn = new CtrlButton(GameManager.cx - 110, GameManager.cy - 90 + 130, new Image2D(4, "exit"));
            pDisconnectBtn.setNotify(new CtrlNotify(this, 999));
            pDisconnectBtn.setZ(1);
            Graphics2D.setZ(1);
            if (pCtrlParent == null)
            {
                addChild(pDisconnectBtn);
            }
            else
            {
                _addChild(pDisconnectBtn, pCtrlParent);
            }
        }
        else
        {
            // Local layout stacks the buttons 80 apart: restart at cy-90, sound at cy-10, exit at
            // cy+70.
            CtrlButton pNewBtn = new CtrlButton(GameManager.cx - 110, GameManager.cy - 90, new Image2D(4, "restart"));
            pNewBtn.setNotify(new CtrlNotify(this, 20));
            pNewBtn.setZ(1);
            if (pCtrlParent == null)
            {
                addChild(pNewBtn);
            }
            else
            {
                _addChild(pNewBtn, pCtrlParent);
            }



            int px = GameManager.cx - 110;
            int py = GameManager.cy - 90 + 80;

            ///////사운드 ON /////////
            button[nIndex] = new CtrlButton(px, py, new Image2D(4, "sound_on"));

            button[nIndex].setNotify(new CtrlNotify(this, 11 + nIndex));

            if (pCtrlParent == null)
            {
                addChild(button[nIndex]);
            }
            else
            {
                _addChild(button[nIndex], pCtrlParent);
            }


            ///////사운드 OFF /////////
            button[nIndex + 1] = new CtrlButton(px, py, new Image2D(4, "sound_off"));
            button[nIndex + 1].setNotify(new CtrlNotify(this, 11 + nIndex + 1));

            button[nIndex].setZ(1);
            button[nIndex + 1].setZ(1);

            if (pCtrlParent == null)
            {
                addChild(button[nIndex + 1]);
            }
            else
            {
                _addChild(button[nIndex + 1], pCtrlParent);
            }

            if (OptionInfo.getInstance.IsSoundOn())
            {
                button[nIndex + 1].setPos(-1000, -1000);
                button[nIndex].setPos(px, py);
            }
            else
            {
                button[nIndex].setPos(-1000, -1000);
                button[nIndex + 1].setPos(px, py);
            }

            nIndex = 2;

            CtrlButton pExitBtn = new CtrlButton(GameManager.cx - 110, GameManager.cy - 90 + nIndex * 80, new Image2D(4, "exit"));
            pExitBtn.setNotify(new CtrlNotify(this, 999));
            pExitBtn.setZ(1);
            Graphics2D.setZ(1);
            if (pCtrlParent == null)
            {
                addChild(pExitBtn);
            }
            else
            {
                _addChild(pExitBtn, pCtrlParent);
            }
        }

        popup_bg = new Image2D(4, "back");
        popup_bg.setZ(1);

        popup_title = new Image2D(4, "menu");
        popup_title.setZ(1);

        // Resets the shared wait time so the count checked in onPaint starts when the menu opens.
        PacketSyncInfo.getInstance.InitWaitTime();

        theSoundMgr.playFX(SoundManager.SND_POPUP);
    }

    public override void release()
    {
        removeAllChild();

        if (popup_bg != null)
        {
            popup_bg.destroy();
            popup_bg = null;
        }

        if (popup_title != null)
        {
            popup_title.destroy();
            popup_title = null;
        }

    }

    public override void onPaint()
    {
        Graphics2D.setColor(0x80000000);
        Graphics2D.fillRect(0, 0, GameManager.ASW, GameManager.ASH);

        base.onPaint();

        popup_title.draw(GameManager.cx, GameManager.cy - 144, exPlane.Anchor.MidCenter);
        popup_bg.draw(GameManager.cx, GameManager.cy, exPlane.Anchor.MidCenter);



        // Counts only in a network game while both animation flags are false; each paint adds that
        // frame's time.
        if ((CtrlNetworkGame.p1 != null && MainApp.getInstance.ctrlNetworkGame != null) && 
            ((MainApp.getInstance.ctrlNetworkGame.bReadyStartAni == false) &&
            (MainApp.getInstance.ctrlNetworkGame.bFloorNotStartAni == false))
            )
        {

            nT = Time.deltaTime;
            PacketSyncInfo.getInstance.AddWaitTime(nT);
            if (PacketSyncInfo.getInstance.getWaitTime() >= PacketSyncInfo.getInstance.getWaitLimitTime())
            {
                // 시간초과 상대방이 접속이 끊겼으므로 승리
                PacketSyncInfo.getInstance.InitWaitTime();

                MainApp.getInstance.RoomDisconnectLeave(true);
            }
        }

        procBtnNotification();
    }

    void procBtnNotification()
    {
        if (nNotificationID < 0)
            return;

        // Close, restart and exit release the canvas before the id is passed on; the sound ids go
        // to nScene without it.
        if (nNotificationID == 999 || nNotificationID == 10 || nNotificationID == 20)
        {
            Graphics2D.releaseCanvas();
        }
        // The id is cleared to -1 after it is copied, so each tap is passed on once.
        MainApp.getInstance.nScene = nNotificationID;
        nNotificationID = -1;
    }
};
