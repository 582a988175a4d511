/*
 * Implements an image button. A press inside its bounds highlights it and records it in
 * CtrlScene.selectedCtrl. A release inside the bounds while it is still the selected control plays
 * its sound and calls the registered notification. Painting chooses between the disable image, the
 * highlight image (or the base image at half alpha) and the base image. Two flags gate it
 * separately: with m_bEnable off the images are hidden and painting and input stop, while bDisable
 * keeps it painted with the disable image but refuses taps. The images are destroyed in release.
 */
using UnityEngine;

public class CtrlButton : Ctrl
{
    /// <summary>
    /// When set, onPaint draws nothing, but onPressed and onReleased still respond, so the button
    /// acts as an invisible hit area.
    /// </summary>
    public bool bTransparent;
    public bool bInteractive;
    public Image2D imgBtn;
    public Image2D imgHighlight;
    string strTitle = string.Empty;
    Image2D imgDisable = null;
    public bool bDisable = false;

    int btnClr;
    int nBlink;

    int m_nTag = 0;
    /// <summary>
    /// Sound effect played on a completed click, and only when a notification is registered; a
    /// negative value plays none.
    /// </summary>
    int snd = SoundManager.SND_BUTTON;
    public bool m_bEnable = true;

    public CtrlButton(int x, int y, int w, int h)
    {
        base.setBounds(x, y, w, h);
        setBounds(x, y, w, h);
    }

    public CtrlButton(int x, int y, int w, int h, Image2D img)
    {
        base.setBounds(x, y, w, h);
        setBounds(x, y, w, h);
        setImage(img);
    }

    /// <summary>
    /// Sizes the button to the image's own width and height.
    /// </summary>
    public CtrlButton(int x, int y, Image2D img)
    {
        base.setBounds(x, y, (int)img.getWidth(), (int)img.getHeight());
        setBounds(x, y, (int)img.getWidth(), (int)img.getHeight());
        setImage(img);
    }

    /// <summary>
    /// Gives all three images the same depth so they stack together.
    /// </summary>
    public void setZ(int nZ)
    {
        if (imgBtn != null)
        {
            imgBtn.setZ(nZ);
        }

        if (imgHighlight != null)
        {
            imgHighlight.setZ(nZ);
        }

        if (imgDisable != null)
        {
            imgDisable.setZ(nZ);            
        }
    }

    /// <summary>
    /// Disabling hides the base and highlight images at once, and enabling reshows them only if
    /// they are hidden. The disable image is left as is, because onPaint returns early while
    /// disabled.
    /// </summary>
    public void setIsEnabled(bool bEnable)
    {
        m_bEnable = bEnable;        

        if (!m_bEnable)
        {
            if (imgBtn != null)
            {
                imgBtn.hide();
            }

            if (imgHighlight != null)
            {
                imgHighlight.hide();
            }            
        }
        else
        {
            if (imgBtn != null)
            {
                if (!imgBtn.isShow())
                {
                    imgBtn.show();
                }
            }

            if (imgHighlight != null)
            {
                if (!imgHighlight.isShow())
                {
                    imgHighlight.show();
                }
            }            
        }        
    }

    public void setTag(int nTag)
    {
        m_nTag = nTag;
    }

    public int getTag()
    {
        return m_nTag;
    }

    public void setPos(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public void setBounds(int x, int y, int w, int h)
    {
        this.x = x;
        this.y = y;
        this.w = w;
        this.h = h;
    }

    public void setImage(Image2D img)
    {
        imgBtn = img;
    }

    /// <summary>
    /// Takes ownership of hImg: with no base image the highlight is destroyed immediately, so the
    /// base image must be set first.
    /// </summary>
    public void setHighlightImage(Image2D hImg)
    {
        if (imgBtn != null)
            imgHighlight = hImg;
        else
            hImg.destroy();
    }

    /// <summary>
    /// Also puts the button into the disabled state, even when hImg is destroyed for lack of a base
    /// image.
    /// </summary>
    public void setDisableImage(Image2D hImg)
    {
        setDisable(true);
        if (imgBtn != null)
            imgDisable = hImg;
        else
            hImg.destroy();
    }

    public void setDisable(bool bActive)
    {
        bDisable = bActive;
    }

    public void setTitle(string s)
    {
        if (imgBtn == null)
        {
            strTitle = s;
        }

    }

    public override void release()
    {
        if (imgBtn != null)
            imgBtn.destroy();

        if (imgHighlight != null)
            imgHighlight.destroy();

        if (imgDisable != null)
            imgDisable.destroy();
    }

    public override void onPaint()
    {
        if (bTransparent)
            return;

        if (!m_bEnable)
        {
            return;
        }

        if (bDisable && imgDisable != null)
        {
            if (!imgDisable.isShow())
            {
                imgDisable.show();
            }
            imgDisable.draw(getAddXpos(), getAddYpos());
        }
        else
        {
            // Hidden explicitly so that the disable image does not stay on screen after bDisable
            // is cleared.
            if (imgDisable != null)
                imgDisable.hide();

            // Without a highlight image the pressed look is the base image at half alpha; the
            // normal branch below resets the alpha to 1.
            if (bHighlight)
            {
                if (imgHighlight == null)
                {
                    imgBtn.setAlpha(0.5f);
                    imgBtn.draw(getAddXpos(), getAddYpos());
                }
                else
                {
                    if (!imgHighlight.isShow())
                    {
                        imgHighlight.show();
                    }
                    imgHighlight.draw(getAddXpos(), getAddYpos());
                }
            }
            else
            {
                if (imgHighlight != null)
                    imgHighlight.hide();

                imgBtn.setAlpha(1f);
                imgBtn.draw(getAddXpos(), getAddYpos());
            }
        }
    }

    public override bool onPressed(int px, int py)
    {
        if (!m_bEnable)
        {
            return false;
        }

        if (!bDisable && inBound(px, py))
        {
            bHighlight = true;
            CtrlScene.selectedCtrl = this;
            return true;
        }

        return false;
    }

    public override bool onReleased(int px, int py)
    {
        if (!m_bEnable)
        {
            return false;
        }

        // Cleared on every release, inside or outside, so dragging off before releasing cancels
        // the click and leaves no highlight behind.
        bHighlight = false;
        if (!bDisable && CtrlScene.selectedCtrl == this && inBound(px, py))
        {
            if (notification != null)
            {
                if (snd >= 0) theSoundMgr.playFX(snd);
                notification.ctrlNotified();
            }
            return true;
        }

        return false;
    }
};
