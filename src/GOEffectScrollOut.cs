/*
 * Moves the object along its local x axis at speed units per second, right or left. It destroys
 * the object once the total distance reaches scrollWidth.
 */
using UnityEngine;

public class GOEffectScrollOut : MonoBehaviour
{
    private Transform tra;
    public float speed = 1f;
    public bool right = true;
    public float scrollWidth = 6.4F;
    private float scrollcount = 0;

    void Start()
    {
        tra = transform;
    }

    public void init(int scrollwidth)
    {
        init(speed, right, scrollwidth);
    }

    public void init(float speed, bool right, int scrollwidth)
    {
        this.speed = speed;
        this.right = right;
        // The integer width is divided by 100, so 640 becomes 6.4 units, which is the default.
        scrollWidth = scrollwidth / 100f;
    }

    void Update()
    {
        int dir = 1;
        if (!right)
        {
            dir = -1;
        }

        float rang = speed * Time.deltaTime;
        scrollcount += rang;
        if (scrollcount >= scrollWidth)
        {
            // Destroy takes effect at the end of the frame, so the Translate below still runs this
            // frame.
            Destroy(this.gameObject);
        }

        tra.Translate(rang * dir, 0.0F, 0.0F);
    }
}
