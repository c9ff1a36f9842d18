/*
 * A modal alert that its owner draws and feeds input to each frame. show or showNum sets the
 * content and mode. draw grows a dimmed band open (scene 0), shows text and buttons while fully
 * open (scene 1), and shrinks it closed (scene 2). tap acts only in scene 1 and rebuilds its hit
 * rectangles from the same height and layout numbers draw uses, so both must change together. For
 * tagged alerts, the caller polls isEndInfo to collect a copy of the result after closing.
 */
using UnityEngine;

public class MyAlert
{
    public static int MODE_NONE = 0;
    public static int MODE_OKCANCEL = 1;
    public static int MODE_NUMBER = 2;
    
    MyDraw d = new MyDraw();
    MyWork w = new MyWork(); 
    private MyTouch t;
    private MyAlertInfo info; 

    private int mode = MODE_NONE;

    private bool english;
    private bool on = false;
    private int scene = 0;
    private string[] text;
    private float scale = 0f;
    private float height;
    private Texture2D img_num;
    private int fc = 0;

    public MyAlert(MyTouch tt)
    {
        t = tt;

        d.setFontSize(12);
        d.setColor(255, 255, 255);
    }

    public void show(string textt)
    {
        // Unlike the tagged overload, this one creates no MyAlertInfo.
        mode = MODE_NONE;

        text = textt.Split('\n');
        scale = 0f;
        // The height is 12 pixels per text line plus 27 for margins and the 12-pixel PUSH line, so
        // three lines give 63.
        height = text.GetLength(0) * 12 + 6 + 12 + 6 + 3;
        on = true;

        scene = 0;
    }

    public void show(string textt, int tagg, int modee, bool englishh)
    {
        //"1 行目\n2 行目\n3 行目\n4 行目"

        info = null;
        info = new MyAlertInfo();
        info.tag = tagg;
        mode = modee;
        english = englishh;

        text = textt.Split('\n');
        scale = 0f;
        if (mode == MODE_OKCANCEL)
        {
            
            // OK/cancel reserves a 40-pixel button row instead of 12, so three lines give 36 + 55
            // = 91.
            height = text.GetLength(0) * 12 + 6 + 40 + 6 + 3;
        }
        else
        {
            height = text.GetLength(0) * 12 + 6 + 12 + 6 + 3;
        }
        on = true;

        scene = 0;
    }

    /// <summary>
    /// Number picker with keta digits, each in a 40-pixel column of up arrow, digit and down arrow,
    /// starting from basenum.
    /// </summary>
    public void showNum(int basenum, int keta, int tagg)
    {
        mode = MODE_NUMBER;

        info = null;
        info = new MyAlertInfo();
        info.tag = tagg;

        info.num = basenum;
        info.num_keta = keta;

        scale = 0f;
        // Three 40-pixel rows plus a 40-pixel OK row and 15 of margin gives 175.
        height = 40 * 4 + 15;
        on = true;

        scene = 0;

        img_num = null;
        // drawCopyScaled reads this image as 10x10 cells: digits 0 to 9 at x 0 to 90, the up arrow
        // at 100 and the down arrow at 110.
        img_num = (Texture2D)w.loadR("sys/selectnumber");
    }

    public void draw()
    {
        if (!on)
        {
            return;
        }

        string str = string.Empty;

        if (scene == 0)
        {
            // Opening takes 10 * GameMain.FRAMESCALE calls of draw to bring scale from 0 to 1.
            scale += (1f / (10f * GameMain.FRAMESCALE));
            if (scale >= 1f)
            {
                scale = 1f;
                scene++;
            }
        }
        else if (scene == 1)
        {

        }
        else if (scene == 2)
        {
            scale -= (1f / (10f * GameMain.FRAMESCALE));
            // Closing ends below 0.1 rather than at zero, and only then is info.end set, so
            // isEndInfo yields nothing until the band has shrunk.
            if (scale < 0.1f)
            {
                scale = 0f;
                scene = 0;
                on = false;
                if (info != null)
                {
                    info.end = true;
                }
            }
        }

        d.setColorRect(0, 0, 0, 0.7f);
        float yy = MyDraw.scHbase / 2 - (height * scale) / 2f;

        d.fillRect(0, yy, MyDraw.scWbase, height * scale);
        d.fillRect(0, yy - 2, MyDraw.scWbase, 1);
        d.fillRect(0, yy + height * scale + 1, MyDraw.scWbase, 1);

        if (scene == 1)
        {
            if (mode == MODE_NUMBER)
            {
                
                // The string from w.zero is indexed by digit position, so it needs at least
                // num_keta characters.
                str = w.zero(info.num, info.num_keta);

                for (int i = 0; i < info.num_keta; i++)
                {
                    int dd = int.Parse(str.Substring(i, 1));
                    // The columns are centered, so three digits span 120 pixels starting at
                    // (scWbase - 120) / 2.
                    float xx = (MyDraw.scWbase - 40 * info.num_keta) / 2 + 40 * i;
                    
                    //↑
                    d.drawCopyScaled(img_num, xx, yy + 3, 40, 40, 100, 0, 10, 10);
                    //■
                    d.drawCopyScaled(img_num, xx, yy + 3 + 40, 40, 40, 0 + 10 * dd, 0, 10, 10);
                    //↓
                    d.drawCopyScaled(img_num, xx, yy + 3 + 40 + 40, 40, 40, 110, 0, 10, 10);
                }

                //OK
                d.setColorRect(60, 60, 60);
                d.fillRectRound(MyDraw.scWbase / 2 - 60, yy + height - 40 - 3, 120, 40);

                str = "OK";
                // Centering assumes 6 pixels per character: "OK" is 12 wide, so it starts 54 into
                // the 120-wide button, and 6 above the button's vertical middle.
                d.label(str, (int)((MyDraw.scWbase / 2 - 60) + (120f - (str.Length * 6f)) / 2f), yy + height - 40 - 3 + 20 - 6);

            }
            else
            {
                for (int i = 0; i < text.GetLength(0); i++)
                {
                    d.label(text[i], 10, yy + 3 + 12 * i);
                }

                if (mode == MODE_NONE)
                {
                    // The prompt blinks, visible for 15 of every 30 draws counted by fc.
                    if (fc % 30 < 15)
                    {
                        d.label("- PUSH -", (MyDraw.scWbase - 12 * 4) / 2, yy + height - 12 - 3);
                    }
                }
                else if (mode == MODE_OKCANCEL)
                {
                    d.setColorRect(60, 60, 60);
                    d.fillRectRound(MyDraw.scWbase / 2 - 120 - 5, yy + height - 40 - 3, 120, 40);
                    d.fillRectRound(MyDraw.scWbase / 2 + 5, yy + height - 40 - 3, 120, 40);

                    str = "OK";
                    d.label(str, (int)((MyDraw.scWbase / 2 - 120 - 5) + (120f - (str.Length * 6f)) / 2f), yy + height - 40 - 3 + 20 - 6);
                    str = "キャンセル";
                    if (english)
                    {
                        str = "Cancel";
                    }
                    d.label(str, (int)((MyDraw.scWbase / 2 + 5) + (120f - (w.lengthB(str) * 6f)) / 2f), yy + height - 40 - 3 + 20 - 6);
                }
            }
        }

        // fc advances on every draw while the alert is on, including opening and closing.
        fc++;
    }

    public void tap()
    {
        if (!on)
        {
            return;
        }

        string str = string.Empty;
        Rect rr = new Rect(0, 0, MyDraw.scWbase, MyDraw.scHbase);

        // Input counts only in scene 1, so taps during the open and close animations do nothing.
        // The gesture checks in the other branch have empty bodies.
        if (scene == 1)
        {
            if (mode == MODE_NONE)
            {
                if (t.tap(rr))
                {
                    scene++;
                }
            }
            else if (mode == MODE_OKCANCEL)
            {
                // The button rectangles match what draw produced, because scale is 1 in scene 1,
                // so yy is the same.
                float yy = MyDraw.scHbase / 2 - (height * scale) / 2f;
                if (t.tap(new Rect(MyDraw.scWbase / 2 - 120 - 5, yy + height - 40 - 3, 120, 40)))
                {
                    // ok records which button was pressed, and scene 2 starts closing.
                    info.ok = true;
                    scene++;
                }
                else if (t.tap(new Rect(MyDraw.scWbase / 2 + 5, yy + height - 40 - 3, 120, 40)))
                {
                    info.ok = false;
                    scene++;
                }
            }
            else if (mode == MODE_NUMBER)
            {
                float yy = MyDraw.scHbase / 2 - (height * scale) / 2f;

                for (int i = 0; i < info.num_keta; i++)
                {
                    float xx = (MyDraw.scWbase - 40 * info.num_keta) / 2 + 40 * i;

                    if (t.tap(new Rect(xx, yy + 3, 40, 40)))
                    {
                        //↑　

                        str = w.zero(info.num, info.num_keta);
                        // The digit wraps from 9 to 0, and the string is rebuilt and parsed back.
                        // For example, 095 with its middle digit raised becomes 005, which is num
                        // 5.
                        int xx2 = int.Parse(str.Substring(i, 1));
                        xx2++;
                        if (xx2 > 9)
                        {
                            xx2 = 0;
                        }
                        str = str.Substring(0, i) + xx2 + str.Substring(i + 1);
                        info.num = int.Parse(str);
                    }
                    else if (t.tap(new Rect(xx, yy + 3 + 40 + 40, 40, 40)))
                    {
                        //↓　

                        str = w.zero(info.num, info.num_keta);
                        int xx2 = int.Parse(str.Substring(i, 1));
                        xx2--;
                        if (xx2 < 0)
                        {
                            // Lowering a 0 wraps it to 9.
                            xx2 = 9;
                        }
                        str = str.Substring(0, i) + xx2 + str.Substring(i + 1);
                        info.num = int.Parse(str);
                    }
                }

                // If the OK rectangle is missed, a true no-argument t.tap() closes the picker with
                // ok false. Digit changes made earlier in this same call stay in info.num.
                if (t.tap(new Rect(MyDraw.scWbase / 2 - 60, yy + height - 40 - 3, 120, 40)))
                {
                    info.ok = true;
                    scene++;
                }
                else if (t.tap())
                {
                    info.ok = false;
                    scene++;
                }

            }
        }
        else
        {
            if (t.tap(rr))
            {

            }

            if (t.flick(0, rr))//↑
            {

            }

            if (t.flick(1, rr))//↓
            {

            }

            if (t.flick(2, rr))//←
            {

            }

            if (t.flick(3, rr))//→
            {

            }

            if (t.doubleTap(rr))
            {

            }
        }
    }

    public bool isEnd()
    {
        // This is also true before any show, since on starts false.
        return !on;
    }

    /// <summary>
    /// Hands over the result once: after end is set it returns a copy and clears info, so later
    /// calls return null until the next tagged show or showNum.
    /// </summary>
    public MyAlertInfo isEndInfo()
    {
        if (info == null)
        {
            return null;
        }

        if (info.end)
        {
            MyAlertInfo xx = info.copy();
            info = null;
            return xx;
        }

        return null;
    }
}


/// <summary>
/// Result for a tagged alert: the caller's tag, ok for OK versus cancel, num and num_keta for the
/// picker, and end once closing has finished.
/// </summary>
public class MyAlertInfo
{
    public int tag = -1;
    public bool ok = false;
    public int num;
    public int num_keta = 1;

    public bool end;

    public MyAlertInfo copy()
    {
        // The returned copy is a separate object from the alert's own info, which isEndInfo then
        // drops.
        MyAlertInfo ai = new MyAlertInfo();
        ai.tag = tag;
        ai.ok = ok;
        ai.end = end;
        ai.num = num;
        ai.num_keta = num_keta;
        return ai;
    }
}
