/*
 * Offsets the object vertically from its start position by speed times elapsed time, clamped to
 * range and scaled by the x scale. The cycle restarts every loopTime seconds. A direction of 1 or
 * -1 moves one way and snaps back, while 0 alternates up and down.
 */
using UnityEngine;

public class GOEffectUpDown : MonoBehaviour
{
    public float range = 0.5F;
    public float speed = 1F;
    public float loopTime = 0.35f;
    [Tooltip("上下移動方向：1上 -1下 0振動")] public int direction = 1;

    private float time = 0;
    private Transform trans;
    private Vector3 basePos;
    private int dir = 1;

    void Start()
    {
        dir = direction;
        if (direction == 0)
        {
            dir = 1;
        }
        trans = transform;
        basePos = trans.localPosition;
    }

    void Update()
    {
        // With speed 1, loopTime 0.35 and range 0.5, the offset reaches only 0.35 before the
        // reset, so the clamp does not bite.
        float yy = Mathf.Clamp(speed * dir * time, -range, range) * trans.localScale.x;
        trans.localPosition = new Vector3(basePos.x, basePos.y + yy, basePos.z);
        time += Time.deltaTime;
        if (time >= loopTime)
        {
            time = 0;
            if (direction == 0)
            {
                dir *= -1;
            }
            else
            {
                // The next Update starts again from an offset of zero.
                trans.localPosition = basePos;
            }
        }
    }
}
