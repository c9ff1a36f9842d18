/*
 * On Android only, mirrors the display horizontally at Start by negating an x scale. It flips the
 * assigned Text's transform if one is set, otherwise this object's own transform. On other
 * platforms nothing changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MyAndroid
{
    public class XFlip : MonoBehaviour
    {
        public Text text;

        // Use this for initialization
        void Start()
        {
            if (Application.platform != RuntimePlatform.Android)
            {
                return;
            }

            if (text != null)
            {
                Vector3 scale = text.gameObject.transform.localScale;
                // Negating rather than setting -1 keeps the magnitude, so a scale of 2 becomes -2.
                scale.x *= -1f;
                text.transform.localScale = scale;
            }
            else
            {
                Vector3 scale = this.transform.localScale;
                scale.x *= -1f;
                this.transform.localScale = scale;
            }
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
