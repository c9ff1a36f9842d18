/*
 * Counts its public time down by each frame's deltaTime and destroys its own GameObject on the
 * first frame it reaches zero or less; setTime can change the remaining time before then.
 */
using UnityEngine;
using UnityEngine.UI;

    public class TimeDestroy : MonoBehaviour
    {
        public float time;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            time -= Time.deltaTime;
            if (time <= 0)
                Destroy(gameObject);
        }

        public void setTime(float time)
        {
            this.time = time;
        }

        public float getTime()
        {
            return time;
        }
    }
