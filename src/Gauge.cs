/*
 * Shows a value as a horizontal bar by setting the transform's x scale to the displayed value
 * divided by max. setInit sets max and the value and shows them at once. setNum and addNum only
 * change the target now, clamped to 0..max. Update then moves the displayed nowDisp toward that
 * target by max/speedFrame per frame, and hides the Image when the display drops below 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gauge : MonoBehaviour
{
    Transform trans;
    Image image;

    [Tooltip("ゲージ変化速度：今回のゲージの最大値/この値=1フレームの変化量")]
    public int speedFrame  = 50;

    int max = 100;
    int now = 100;

    float nowDisp = 100;

    // Use this for initialization
    void Start()
    {
        init();
    }

    private void init()
    {
        // A non-null trans marks setup as done, so setInit may run before Start, and Start will
        // not reset the scale afterwards.
        if (trans == null)
        {
            trans = transform;
            image = gameObject.GetComponent<Image>();

            trans.localScale = Vector3.one;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (now != (int)nowDisp)
        {
            int dir = 1;
            //ゲージ増減
            if (now < (int)nowDisp)
            {
                dir = -1;
            }

            // The step is per frame, not per second. With max 100 and speedFrame 50 it is 2, so
            // going from 100 to 40 takes 30 frames.
            nowDisp += (max / 1f / speedFrame) * dir;
            // An overshoot is clamped so the display stops exactly on now.
            if(dir == 1 && (int)nowDisp >= now)
            {
                nowDisp = now;
            }else if (dir == -1 && (int)nowDisp <= now)
            {
                nowDisp = now;
            }

            if (nowDisp < 1)
            {
                image.enabled = false;
            }
            else
            { 
                if (!image.enabled)
                {
                    image.enabled = true;
                }
                float xx = nowDisp / 1 / max;
                // A 2% floor keeps a sliver visible for any displayed value of 1 or more.
                if (xx < 0.02f)
                {
                    xx = 0.02f;
                }
                trans.localScale = new Vector3(xx, trans.localScale.y, trans.localScale.z);
            }
        }
    }

    public void setInit(int maxx, int noww)
    {
        max = maxx;
        now = noww;
        nowDisp = now;

        // noww is used as given here, without the 0..max clamp that setNum applies.
        init();
        image.enabled = true;
        trans.localScale = new Vector3(nowDisp / 1 / max, trans.localScale.y, trans.localScale.z);
    }

    public void setNum(int x)
    {
        // Only the target changes, and Update animates the bar toward it.
        now = x;
        if (now > max)
        {
            now = max;
        }
        if (now < 0)
        {
            now = 0;
        }
    }

    public void addNum(int x)
    {
        now += x;

        if (now > max)
        {
            now = max;
        }
        if (now < 0)
        {
            now = 0;
        }
    }

    public int getNowNum()
    {
        return now;
    }
}
