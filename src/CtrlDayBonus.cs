/*
 * Runs a three-reel slot popup that awards diamonds once. prepare rolls a weighted value for each
 * reel and builds a SlotInfo whose stop count grows with the reel index and that value; tapping
 * SlotBar starts the spin. Each onPaint then advances every reel through DecrementSpeed and draws
 * the symbols. Once all reels report over, it adds the multiplier times 10 diamonds, saves, and
 * shows the "10 x multiplier = total" line. After that, any press raises id 999, which blacks out
 * the screen and passes the id to MainApp's nScene.
 */
using UnityEngine;

/// <summary>
/// Scroll state of one reel: six symbol y positions move upward together and wrap from the top
/// limit to the bottom limit, and the count of wraps slows the reel and finally stops it.
/// </summary>
public class SlotInfo
{
    public int nSlotSpinCount;
    public int nSlotSpeed;
    /// <summary>
    /// Wrap count at which the reel stops; CtrlDayBonus sets it to 6*(reel+1)+value+1.
    /// </summary>
    public int m_nMaxSlotSpinCount;   
    public int m_nLimitUpYpos;
    public int m_nLimitDownYpos;
    /// <summary>
    /// Rolled result, 1 to 6, stored as given; it is not derived from where the symbols stop.
    /// </summary>
    public int m_nSlotValue;
    public int m_nGapPos;
    public bool bSlotOver;
    /// <summary>
    /// One y position per symbol, indexed like slot_name and slot_img.
    /// </summary>
    public int[] nSlotYpos = new int[6];

    public SlotInfo(int nMaxSlotSpinCount, int nLimitUpYpos, int nLimitDownYpos, int nSlotValue)
    {
        nSlotSpinCount = 0;
        nSlotSpeed = 20;
        m_nMaxSlotSpinCount = nMaxSlotSpinCount;
        m_nSlotValue = nSlotValue;
        m_nLimitUpYpos = nLimitUpYpos;
        m_nLimitDownYpos = nLimitDownYpos;
        bSlotOver = false;
        m_nGapPos = 0;
    }

    public bool IsSlotOver()
    {
        
        return bSlotOver;
    }

    public int getSlotValue()
    {
        return m_nSlotValue;
    }

    public void setSlotYpos(int nIndex, int nValue)
    {
        nSlotYpos[nIndex] = nValue;
    }

    public int getSlotYpos(int nIndex)
    {
        return nSlotYpos[nIndex];
    }

    /// <summary>
    /// Called once per frame while spinning. While the wrap count is below the maximum, each symbol
    /// moves up by the current speed; a symbol that passes above the top limit re-enters at the
    /// bottom limit carrying its overshoot. With limits -335 and 451, a symbol at -330 moving 20
    /// reaches -350, is 15 past, and lands at 436. The spacing stays 131 because the limits are 786
    /// = 6 x 131 apart.
    /// </summary>
    public void DecrementSpeed()
    {        
        for (int i = 0; i < 6; i++)
        {            
            if (nSlotSpinCount < m_nMaxSlotSpinCount)
            {
                nSlotYpos[i] -= nSlotSpeed;
            }

            if (nSlotYpos[i] < m_nLimitUpYpos)
            {
                int nYtmp = nSlotYpos[i];
                m_nGapPos = nYtmp - m_nLimitUpYpos;
                nSlotYpos[i] = m_nLimitDownYpos + (nYtmp - m_nLimitUpYpos);
                nSlotSpinCount++;
            }
        }

        // Speed is set only when the count hits these exact values: 20 until three wraps remain,
        // then 10, 6 and 2, and 0 at the maximum, when the reel reports over. For a maximum of 8
        // the speed becomes 10 at 5 wraps, 6 at 6, 2 at 7, and 0 at 8.
        if (nSlotSpinCount == m_nMaxSlotSpinCount)
        {
            if (!bSlotOver)
            {
                bSlotOver = true;
            }
            nSlotSpeed = 0;
        }
        else if (nSlotSpinCount == m_nMaxSlotSpinCount - 3)
        {
            nSlotSpeed = 10;
        }
        else if (nSlotSpinCount == m_nMaxSlotSpinCount - 2)
        {
            nSlotSpeed = 6;
        }
        else if (nSlotSpinCount == m_nMaxSlotSpinCount - 1)
        {
            nSlotSpeed = 2;
        }
    }    

};

public class CtrlDayBonus : CtrlScene
{
    public Image2D[] slot_back = new Image2D[3];
    public Image2D popup_bg;
    public Image2D[,] slot_img = new Image2D[3, 6];
    public string[] slot_name = new string[6] { "x2", "x3", "x5", "x10", "x25", "x100" };
    
    public SlotInfo[] pSlotInfo = new SlotInfo[3];
    public bool m_bSlotStart;
    /// <summary>
    /// Rows in which symbols are shown; the first entry is the drawing threshold in onPaint.
    /// </summary>
    public int[] nSlotVisbleYpos = new int[3] { 189, 320, 451 };
    /// <summary>
    /// Layout positions 131 apart: the first six give the symbols' starting y, and the first and
    /// last serve as the wrap limits.
    /// </summary>
    public int[] nSlotStartYpos = new int[7] { -335, -204, -73, 58, 189, 320, 451 };

    public int nAreaAddYpos;
    public const int DF_SLOT_BOX_XPOS = 352;
    public const int DF_SLOT_BOX_YPOS = 296;
    public const int DF_SLOT_DISTANCE_WIDTH = 109;
    public const int DF_SLOT_DISTNACE_HEIGHT = 131;
    public const int DF_SLOT_STOP_YPOS = 320;

    public const int DF_RESULT_BACK_XPOS = 270;
    public const int DF_RESULT_BACK_YPOS = 446;
    /// <summary>
    /// Set once the award has been added and saved, so the award block in onPaint runs only once.
    /// </summary>
    public bool bSaveDiamond = false;    

    public Image2D result_back;
    public Image2D result_diamond;
    public Image2D result_multy;
    public Image2D result_equal;
    public NumberSprite numDiaValue1;
    public NumberSprite numDiaValue2;
    public NumberSprite numDiaValue3;    

    /// <summary>
    /// Start button; its notification id 10 is handled in procBtnNotification.
    /// </summary>
    CtrlButton SlotBar;
    EffectParticle SlotEff = null;

    public override void prepare()
    {
        setBounds(0, 0, GameManager.ASW, GameManager.ASH);
        
        m_bSlotStart = false;

        SlotBar = new CtrlButton(GameManager.cx + 200, GameManager.cy, new Image2D(6, "bar_1"));
        SlotBar.bDisable = false;
        SlotBar.setNotify(new CtrlNotify(this, 10));
        addChild(SlotBar);

        popup_bg = new Image2D(6, "slot_back");

        int[] nRandom = new int[3];

        // Random.Range with int bounds excludes the maximum, so each roll is 1 to 100.
        for (int i = 0; i < 3; i++)
        {
            nRandom[i] = Random.Range(1, 101);
        }

        // Maps a roll to values 1 to 6 with weights 50, 25, 12, 8, 4 and 1 percent; for example, a
        // roll of 80 falls in 76 to 87 and gives 3.
        for (int i = 0; i < 3; i++)
        {
            if (nRandom[i] <= 50)
                nRandom[i] = 1;
            else if (nRandom[i] <= 75)
                nRandom[i] = 2;
            else if (nRandom[i] <= 87)
                nRandom[i] = 3;
            else if (nRandom[i] <= 95)
                nRandom[i] = 4;
            else if (nRandom[i] <= 99)
                nRandom[i] = 5;
            else
                nRandom[i] = 6;
        }

        for (int i = 0; i < 3; i++)
        {
            slot_back[i] = new Image2D(6, "slot_back2");

            // Stop count is 6*(i+1)+value+1, so reel 0 with value 1 stops after 8 wraps and reel 2
            // with value 6 after 25. The step of 6 per reel exceeds the largest value difference
            // of 5, so each reel needs more wraps than the reel to its left.
            pSlotInfo[i] = new SlotInfo(6 * (i + 1) + nRandom[i] + 1, nSlotStartYpos[0], nSlotStartYpos[6], nRandom[i]);
            for (int j = 0; j < 6; j++)
            {
                slot_img[i, j] = new Image2D(6, slot_name[j]);
                pSlotInfo[i].setSlotYpos(j, nSlotStartYpos[j]);
            }
        }

        result_back = new Image2D(6, "result_back");

        result_diamond = new Image2D(6, "diamond");
        result_multy = new Image2D(6, "x");
        result_equal = new Image2D(6, "=");
        numDiaValue1 = new NumberSprite(19, -1, 4);
        numDiaValue2 = new NumberSprite(19, -1, 4);
        numDiaValue3 = new NumberSprite(19, -1, 4);

        theSoundMgr.playFX(SoundManager.SND_POPUP);
    }

    /// <summary>
    /// A multiplier above 1 needs three equal values, mapped 1 to 6 onto 2, 3, 5, 10, 25 and 100 to
    /// match slot_name; any mismatch gives 1.
    /// </summary>
    public int getSlotCount()
    {
        int nMul = 1;
        int nVal = 0;

        if ((pSlotInfo[0].getSlotValue() == pSlotInfo[1].getSlotValue()) && (pSlotInfo[0].getSlotValue() == pSlotInfo[2].getSlotValue()))
        {
            nVal = pSlotInfo[0].getSlotValue();
            switch (nVal)
            {
                case 1: nMul = 2; break;
                case 2: nMul = 3; break;
                case 3: nMul = 5; break;
                case 4: nMul = 10; break;
                case 5: nMul = 25; break;
                case 6: nMul = 100; break;
            }
        }

        return nMul;
    }

    /// <summary>
    /// Reels set to null, as after release, count as finished, so an all-null array reports over.
    /// </summary>
    public bool IsSlotOver()
    {
        bool bOver = true;            

        for (int i = 0; i < 3; i++)
        {                
            if (pSlotInfo[i] != null)
                if (!pSlotInfo[i].IsSlotOver()) return false;
        }

        return bOver;
    }

    public override void release()
    {
        removeAllChild();

        if (popup_bg != null)
        {
            popup_bg.destroy();
            popup_bg = null;
        }

        for (int i = 0; i < 3; i++)
        {
            if (slot_back[i] != null)
            {
                slot_back[i].destroy();
                slot_back[i] = null;
            }

            pSlotInfo[i] = null;
            

            for (int j = 0; j < 6; j++)
            {
                if (slot_img[i,j] != null)
                {
                    slot_img[i,j].destroy();
                    slot_img[i,j] = null;
                }
            }                        
        }

        if (result_back != null)
        {
            result_back.destroy();
            result_back = null;
        }

        if (result_diamond != null)
        {
            result_diamond.destroy();
            result_diamond = null;
        }

        if (result_multy != null)
        {
            result_multy.destroy();
            result_multy = null;
        }

        if (result_equal != null)
        {
            result_equal.destroy();
            result_equal = null;
        }

        if (numDiaValue1 != null)
        {
            numDiaValue1.destroy();
            numDiaValue1 = null;
        }
            

        if (numDiaValue2 != null)
        {
            numDiaValue2.destroy();
            numDiaValue2 = null;
        }
            

        if (numDiaValue3 != null)
        {
            numDiaValue3.destroy();
            numDiaValue3 = null;
        }

        if (SlotEff != null)
        {
            SlotEff.destroy();
            SlotEff = null;
        }

    }

    public override void onPaint()
    {
        Graphics2D.setColor(0x80000000);
        Graphics2D.fillRect(0f, 0f, GameManager.ASW, GameManager.ASH);


        for (int i = 0; i < 3; i++)
        {
            slot_back[i].draw(DF_SLOT_BOX_XPOS + i * DF_SLOT_DISTANCE_WIDTH, DF_SLOT_BOX_YPOS);
        }

        // Before the spin, only symbols strictly below the first visible row are drawn; in the
        // starting layout that is just the symbol at 320.
        if (!m_bSlotStart)
        {
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    if (pSlotInfo[i].getSlotYpos(j) > nSlotVisbleYpos[0])
                    {
                        slot_img[i, j].show();
                        slot_img[i, j].draw(DF_SLOT_BOX_XPOS + i * DF_SLOT_DISTANCE_WIDTH, pSlotInfo[i].getSlotYpos(j));
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < 3;i ++ )
            {
                // The reel advances before drawing, so this frame's positions are shown; symbols
                // above the first visible row are hidden.
                pSlotInfo[i].DecrementSpeed();

                for (int j = 0; j < 6; j++)
                {
                    if (pSlotInfo[i].getSlotYpos(j) < nSlotVisbleYpos[0])
                    {
                        slot_img[i, j].hide();
                    }
                    else if (pSlotInfo[i].getSlotYpos(j) >= nSlotVisbleYpos[0])
                    {
                        slot_img[i, j].show();
                        slot_img[i, j].draw(DF_SLOT_BOX_XPOS + i * DF_SLOT_DISTANCE_WIDTH, pSlotInfo[i].getSlotYpos(j)).setZ(slot_back[i].getZ() - 0.00001f);
                    }

                }
            }
        }
      
        popup_bg.draw(GameManager.cx, GameManager.cy, exPlane.Anchor.MidCenter);


        // Checked every frame once the reels stop: the award block runs once, while the result
        // line is redrawn each frame.
        if (IsSlotOver())
        {
            int nMul = getSlotCount();


            if (!bSaveDiamond)
            {
                

                if (nMul > 1)
                {
                    // The jackpot effect and sound start only on a match, and only once, because
                    // SlotEff stays set until release.
                    if (SlotEff == null)
                    {
                        SlotEff = new EffectParticle("jack_pot");
                        SlotEff.play(false);
                        theSoundMgr.playFX(SoundManager.SND_SLOT_JACKPOT);
                    }
                }

                // The award is the multiplier times 10: no match gives 10, and three value-4 reels
                // give 100.
                MainApp.getInstance.nDiamondCount += nMul * 10;
                Debug.Log("DiaMondCount = " + MainApp.getInstance.nDiamondCount);
                MainApp.getInstance.UpdateDollar(nMul * 10);
                MainApp.getInstance.saveGameData();

                bSaveDiamond = true;
            }

            result_back.draw(336, 446);
            {
                // Layout shifts by the multiplier's digit count: one digit below 10, two below
                // 100, otherwise three, which only 100 reaches.
                if (nMul < 10)
                {
                    result_diamond.draw(370, 466);
                    numDiaValue1.draw(10, 420, 472, exPlane.Anchor.TopLeft);
                    result_multy.draw(474, 478);
                    numDiaValue2.draw(nMul, 504, 472, exPlane.Anchor.TopLeft);
                    result_equal.draw(534, 480);
                    numDiaValue3.draw(nMul * 10, 564, 472, exPlane.Anchor.TopLeft);
                }
                else if (nMul < 100)
                {
                    result_diamond.draw(352, 466);
                    numDiaValue1.draw(10, 392, 472, exPlane.Anchor.TopLeft);
                    result_multy.draw(446, 478);
                    numDiaValue2.draw(nMul, 476, 472, exPlane.Anchor.TopLeft);
                    result_equal.draw(528, 480);
                    numDiaValue3.draw(nMul * 10, 556, 472, exPlane.Anchor.TopLeft);
                }
                else
                {
                    result_diamond.draw(346, 466);
                    numDiaValue1.draw(10, 384, 472, exPlane.Anchor.TopLeft);
                    result_multy.draw(434, 478);
                    numDiaValue2.draw(nMul, 460, 472, exPlane.Anchor.TopLeft);
                    result_equal.draw(534, 480);
                    numDiaValue3.draw(nMul * 10, 554, 472, exPlane.Anchor.TopLeft);
                }
            }

        }

        base.onPaint();        

        procBtnNotification();
    }

    void procBtnNotification()
    {
        if (nNotificationID < 0)
            return;

        // Id 999 fills the screen with colour 0 at Image2D.depth before the id is passed on.
        if (nNotificationID == 999)
        {
            Graphics2D.setZ(Image2D.depth);
            Graphics2D.setColor(0);
            Graphics2D.fillRect(0, 0, GameManager.ASW, GameManager.ASH);
        }

        // Starts the spin once. setIsEnabled(false) hides SlotBar's images, but m_bEnable is set
        // back so the button still paints, now with the bar_2 disable image, and refuses taps. The
        // id is replaced with 1 before it is written to nScene.
        if (nNotificationID == 10)
        {
            if (!SlotBar.bDisable && !m_bSlotStart)
            {
                SlotBar.setIsEnabled(false);
                SlotBar.m_bEnable = true;
                SlotBar.setDisableImage(new Image2D(6, "bar_2"));
                SlotBar.setDisable(true);
                nNotificationID = 1;

                m_bSlotStart = true;
                theSoundMgr.playFX(SoundManager.SND_SLOT_MACHINE);
            }

        }

        // Every non-negative id, handled above or not, is copied to nScene and then cleared to -1
        // so it is passed on once.
        MainApp.getInstance.nScene = nNotificationID;
        nNotificationID = -1;
    }

    public override bool onPressed(int px, int py)
    {
        // Once the award is saved, a press anywhere ends the popup through id 999 instead of
        // reaching the children.
        if (bSaveDiamond && m_bSlotStart)
        {
            nNotificationID = 999;
            procBtnNotification();
            return true;
        }

        return base.onPressed(px, py);
    }

    public override bool onDragged(int px, int py)
    {
        return base.onDragged(px, py);
    }

    public override bool onReleased(int px, int py)
    {
        return base.onReleased(px, py);
    }
};
