/*
 * Jitters the object's world position around its start point, horizontally, vertically or both.
 * After time seconds it returns to the start and disables itself. Each active axis moves toward a
 * point range times the local scale away from the start, and reverses when within a tenth of that.
 * The period is split into five slices, and at each boundary change runs. When both directions are
 * set, change picks one axis for the next slice.
 */
using UnityEngine;

public class GOEffectVibration : MonoBehaviour
{
    MyWork w;

    [Tooltip("揺れ方向水平（両方チェックで両方にランダムに揺れる）")] public bool directionHorizontal = true;
    public bool directionVertical;
    [Tooltip("揺れ時間")] public float time = 0.5F;
    public float speed = 1F;
    public float range = 0.01F;

    Transform trans;
    Vector3 basePos;

    private float timeC = 0;
    private int timeC2 = 0;

    private int dirX = 1;
    private int dirY = 1;
    private bool onX;
    private bool onY;

    void Start()
    {
        // The MyWork component added here supplies the w.random call used in change.
        w = gameObject.AddComponent<MyWork>();
        trans = transform;
        basePos = transform.position;
        onX = directionHorizontal;
        onY = directionVertical;
    }

    void Update()
    {
        if (onX)
        {
            // The target is measured in world position but uses the local scale as its multiplier.
            Vector3 v = new Vector3(basePos.x + range * trans.localScale.x * dirX, trans.position.y, trans.position.z);
            trans.position = Vector3.MoveTowards(trans.position, v, speed * Time.deltaTime * trans.localScale.x);
            if (Vector3.Distance(trans.position, v) <= range / 10 * trans.localScale.x)
            {
                dirX *= -1;
            }
        }

        if (onY)
        {
            Vector3 v = new Vector3(trans.position.x, basePos.y + range * trans.localScale.y * dirY, trans.position.z);
            trans.position = Vector3.MoveTowards(trans.position, v, speed * Time.deltaTime * trans.localScale.y);
            if (Vector3.Distance(trans.position, v) <= range / 10 * trans.localScale.y)
            {
                dirY *= -1;
            }
        }


        timeC += Time.deltaTime;

        // With time 0.5, the boundaries fall at 0.1, 0.2, 0.3, 0.4 and 0.5 seconds.
        if (timeC >= time / 5 * (timeC2 + 1))
        {
            timeC2++;
            change();
        }

        if (timeC >= time)
        {
            // The counters are reset before disabling, so enabling the component again starts a
            // fresh run from basePos.
            timeC = 0;
            timeC2 = 0;
            trans.position = basePos;

            gameObject.GetComponent<GOEffectVibration>().enabled = false;
        }
    }

    private void change()
    {
        if (directionHorizontal && directionVertical)
        {
            onX = false;
            onY = false;

            // If w.random(2) gives 0, horizontal is chosen, otherwise vertical. The position is
            // reset so the previous axis does not keep its offset.
            int dd = w.random(2); 
            if (dd == 0)
            {
                onX = true;
            }
            else
            {
                onY = true;
            }
            trans.position = basePos;
        }
    }

    public void changeDirection(bool hori, bool vert)
    {
        // Both the configured and the active axes are set, so the change applies from the next
        // Update.
        directionHorizontal = hori;
        directionVertical = vert;
        onX = hori;
        onY = vert;
    }
}
