/*
 * Swings the object back and forth around its starting rotation. Start records the base Euler
 * angles and picks a first target. Each Update then turns toward that target at speed2 degrees per
 * second. Once the target is reached, makeTarget picks the opposite side of the base, offsetting
 * every enabled axis by the same half of range.
 */
using UnityEngine;

public class GOEffectRotateRe : MonoBehaviour
{
    private Transform tra;
    [Tooltip("一回回転後に指定速度内でランダムに速度変更")] public bool speedRandom;
    public float speed = 1F;
    [Tooltip("この指定数*/speedの範囲になる")] public float speedRandomPer = 5F;
    private Vector3 baseRotation;
    public float range = 20F;
    private Vector3 targetRotation;
    public bool x;
    public bool y = true;
    public bool z;

    private int dir = 1;
    private float speed2;

    void Start()
    {
        tra = transform;
        baseRotation = tra.rotation.eulerAngles;
        speed2 = speed;
        makeTarget();
    }

    void Update()
    {
        tra.rotation = Quaternion.RotateTowards(tra.rotation, Quaternion.Euler(targetRotation), speed2 * Time.deltaTime);

        // The Euler angles are compared exactly, so a new target is chosen only after
        // RotateTowards has landed on the current one.
        if (tra.rotation.eulerAngles == Quaternion.Euler(targetRotation).eulerAngles)
        {
            makeTarget();
        }
    }

    private void makeTarget()
    {
        targetRotation = baseRotation;
        if (x)
        {
            targetRotation.x += range / 2 * dir;
        }
        if (y)
        {
            targetRotation.y += range / 2 * dir;
        }
        if (z)
        {
            targetRotation.z += range / 2 * dir;
        }
        // The sign alternates, so with range 20 the targets run +10, -10, +10 degrees from the
        // base.
        dir *= -1;

        if (speedRandom)
        {
            // With speed 1 and speedRandomPer 5, the new speed is drawn from 0.2 to 5.
            speed2 = Random.Range(speed / speedRandomPer, speed * speedRandomPer);
        }
    }

}
