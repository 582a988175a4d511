/*
 * Shows a string in a vertical scroll view with drag scrolling and momentum. A drag stores the
 * last finger movement as a velocity. onPaint adds that velocity to the scroll position each frame
 * while easing it toward zero, and onGUI draws the label inside GUIX's scroll view, sized to the
 * measured text height.
 */
using UnityEngine;

public class CtrlGUITextBox : Ctrl {

    string str;
    Rect region;
    Vector2 scrollPosition = Vector2.zero;
    /// <summary>
    /// Stays -1 until the first onGUI measures the text with the current label font; the text is
    /// measured only once.
    /// </summary>
    float nTotalHeight;
    Vector2 dScrollV = Vector2.zero;
    /// <summary>
    /// Velocity decay per second: a 10 px drag step at 0.02 s frames loses 0.25 per frame and stops
    /// after 40 frames.
    /// </summary>
    float damperScroll = 12.5f;

    public CtrlGUITextBox(string s, int x, int y, int w, int h)
        : base()
    {
        str = s;
        setBounds(x, y, w, h);
        nTotalHeight = -1;
    }

    public override void setBounds(int x, int y, int w, int h)
    {
        base.setBounds(x, y, w, h);
        region = new Rect(x, y, w, h);
    }

    public override void prepare()
    {
        
    }

    public override void release()
    {
        
    }

    public override void onPaint()
    {
        dScrollV = new Vector2(Mathf.MoveTowards(dScrollV.x, 0, damperScroll * Time.deltaTime),
                               Mathf.MoveTowards(dScrollV.y, 0, damperScroll * Time.deltaTime));

        scrollPosition = scrollPosition + dScrollV;
    }

    public override void onGUI()
    {
        setGUIMatrix();

        // Reloaded and assigned on every GUI pass, before the height is measured, so the
        // measurement uses this font.
        Font font = (Font)Resources.Load("Font/malgun", typeof(Font));
        GUI.skin.label.font = font;
        
        if (nTotalHeight == -1)
        {
            nTotalHeight = calcHeight(str, region.width);
        }

        scrollPosition = GUIX.BeginScrollView(region, scrollPosition, new Rect(0, 0, region.width, nTotalHeight), false, true);
        
        GUI.Label(new Rect(0, 0, region.width, nTotalHeight), str);
        
        GUIX.EndScrollView();
    }

    float calcHeight(string s, float width)
    {
        float nHeight = GUI.skin.label.CalcHeight(new GUIContent(s), width);
        return nHeight;
    }

    public bool inRect(int px, int py)
    {
        // Strict comparisons, so a tap exactly on an edge misses.
        return px > x && px < x + w && py > y && py < y + h;
    }

    public override bool onPressed(int px, int py)
    {
        if (inRect(px, py))
        {
            dScrollV = Vector2.zero;
            ox = lx = px;
            oy = ly = py;
            bGrab = true;
            return true;
        }

        return false;
    }

    public override bool onDragged(int px, int py)
    {
        if (bGrab)
        {
            if (py != ly)
            {
                // The velocity is the finger movement reversed: dragging up by 10 gives +10, which
                // raises the scroll position.
                dScrollV = new Vector2(0, ly - py);
                lx = px;
                ly = py;
            }
            return true;
        }

        return false;
    }

    public override bool onReleased(int px, int py)
    {
        if (bGrab)
        {
            lx = px;
            lx = py;
            bGrab = false;
            return true;
        }

        return false;
    }

    int ox;
    int oy;
    int lx;
    int ly;
    bool bGrab;
};
