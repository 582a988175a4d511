/*
 * Extends the button into a toggle: a completed tap flips bChecked instead of notifying, and while
 * bChecked is set, painting draws the checked image centred on the base image.
 */
using UnityEngine;

public class CtrlCheckBox : CtrlButton
{
    public Image2D imgChecked;
    public bool bChecked;

    public CtrlCheckBox(int x, int y, Image2D img, Image2D img2)
        : base(x, y, img)
    {
        imgChecked = img2;
    }

    public override void release()
    {
        if (imgChecked != null)
            imgChecked.destroy();

        imgChecked = null;

        base.release();
    }

    public override void onPaint()
    {
        imgBtn.setAlpha(bHighlight ? 0.5f : 1f);
        imgBtn.draw(x, y);
        if (bChecked)
        {
            // Centred on the box: x plus half the base image's width, y plus half its height, with
            // a mid-centre anchor.
            imgChecked.draw(x + imgBtn.getWidth() / 2f, y + imgBtn.getHeight() / 2f, exPlane.Anchor.MidCenter);
        }
        else
        {
            imgChecked.hide();
        }


    }

    public override bool onPressed(int px, int py)
    {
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
        bHighlight = false;
        if (!bDisable && CtrlScene.selectedCtrl == this && inBound(px, py))
        {
            // No notification or sound is issued here; the new state is only stored in bChecked.
            bChecked = !bChecked;
            return true;
        }

        return false;
    }

}
