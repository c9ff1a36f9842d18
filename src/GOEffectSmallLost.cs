/*
 * Shrinks all three local scale axes by speed per second, clamping each at zero. The object is
 * destroyed once its x scale is at or below minsize.
 */
using UnityEngine;

public class GOEffectSmallLost : MonoBehaviour
{
    private Transform tra;
    public float speed = 1F;
    public float minsize = 0.2F;
    Vector3 v;

    void Start()
    {
        tra = transform;
    }

    public void init(float speedd, float minsizee)
    {
        speed = speedd;
        minsize = minsizee;
    }

    void Update()
    {
        v = tra.localScale;

        v.x -= speed * Time.deltaTime;
        if (v.x < 0)
        {
            v.x = 0;
        }

        v.y -= speed * Time.deltaTime;
        if (v.y < 0)
        {
            v.y = 0;
        }

        v.z -= speed * Time.deltaTime;
        if (v.z < 0)
        {
            v.z = 0;
        }

        // Only x is tested. For a uniform scale of 1 with speed 1 and minsize 0.2, destruction
        // comes after about 0.8 seconds.
        if (v.x <= minsize)
        {
            Destroy(this.gameObject);
        }
            
        tra.localScale = v;
    }
}
