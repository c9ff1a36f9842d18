/*
 * Shakes the object's local position back and forth around its start point, half of range to each
 * side, at speed units per second. Update sets a target point, moves toward it, and flips dir when
 * within 0.01 of it. When several axes are enabled, v and tage are overwritten in x, y, z order,
 * so the last enabled axis sets the target. stop returns the fixed axes to the start position, and
 * rePlay or setTime resume the shake.
 */
using UnityEngine;

public class GOEffectShake : MonoBehaviour
{
    private Transform tra;
    public bool x;
    public bool y = true;
    public bool z;
    public float range = 1F;   //最大値の等しい值で単純往復
    public float speed = 5f;
    [Tooltip("指定秒で停止")] public float time;
    [Tooltip("固定系は初期位置で固定したくない座標がある場合にオフにして利用")] 
    public bool koteX = true;
    public bool koteY = true;
    public bool koteZ = true;

    private Vector3 basePos;
    private int dir = 1;
    private float timeC = 0;
    private bool stopflag = false;
    private Vector3 v;
    private float tage;

    void Start()
    {
        tra = transform;
        basePos = tra.localPosition;
    }

    void Update()
    {
        if (stopflag)
        {
            return;
        }

        // A time of zero or less means the shake never stops on its own.
        if (time > 0)
        {
            timeC += Time.deltaTime;
            if (timeC >= time)
            {
                stop();
                return;
            }
        }

        if (x)
        {
            // With range 1, the target alternates between base + 0.5 and base - 0.5.
            tage = basePos.x + range / 2 * dir;
            v = new Vector3(tage, tra.localPosition.y, tra.localPosition.z);
        }
        if (y)
        {
            tage = basePos.y + range / 2 * dir;
            v = new Vector3(tra.localPosition.x, tage, tra.localPosition.z);
        }
        if (z)
        {
            tage = basePos.z + range / 2 * dir;
            v = new Vector3(tra.localPosition.x, tra.localPosition.y, tage);
        }


        tra.localPosition = Vector3.MoveTowards(tra.localPosition, v, speed * Time.deltaTime);


        if (x)
        {
            // Within 0.01 of tage, dir reverses, so the next frame aims at the other side.
            if (tra.localPosition.x >= tage - 0.01f)
            {
                if (tra.localPosition.x <= tage + 0.01f)
                {
                    dir *= -1; 
                }
            }
        }
        if (y)
        {
            if (tra.localPosition.y >= tage - 0.01f)
            {
                if (tra.localPosition.y <= tage + 0.01f)
                {
                    dir *= -1; 
                }
            }
        }
        if (z)
        {
            if (tra.localPosition.z >= tage - 0.01f)
            {
                if (tra.localPosition.z <= tage + 0.01f)
                {
                    dir *= -1;
                }
            }
        }
    }

    public void stop()
    {
        // Axes whose kote flag is true go back to the start position, and the others keep their
        // current offset.
        Vector3 v = basePos;
        if (!koteX)
        {
            v.x = tra.localPosition.x;
        }
        if (!koteY)
        {
            v.y = tra.localPosition.y;
        }
        if (!koteZ)
        {
            v.z = tra.localPosition.z;
        }

        tra.localPosition = v;
        stopflag = true;
        // Because timeC is cleared, a later rePlay runs a timed shake for its full time again.
        timeC = 0;
    }

    public void rePlay()
    {
        // Shaking resumes from wherever stop left the object.
        stopflag = false;
    }

    /// <summary>
    /// Setting a new time restarts the timer and resumes the shake even if it was stopped.
    /// </summary>
    public void setTime(float time)
    {
        this.time = time;
        timeC = 0;
        stopflag = false;
    }
}
