/*
 * Spawns the rings of a spell's area effect. Every makeTime seconds it copies base_one under the
 * same parent and hands the copy the element color and size from init. It destroys itself after
 * time seconds, so the defaults of 1 and 0.1 give about ten rings. Battle.magic calls init before
 * activating the object.
 */
using UnityEngine;
using Battle;

namespace Battle.Ef.Magic
{
    //魔法の範囲エフェクト
    public class AreaCircle : MonoBehaviour
    {
        MyWork w;
        public AreaCircleOne base_one;
        public float time = 1f;
        public float makeTime = 0.1f;
        float time_c;
        float makeTime_c;
        Color color;
        float size = 1f;//サイズ

        void Start()
        {
            w = new MyWork();
        }
        public void init(ItemDataLib.Element element, float size)
        {
            // The element cast indexes this array directly, so only element values 0 to 7 have a
            // color.
            Color[] arr = new Color[] { Color.white, Color.red, Color.blue, Color.yellow, Color.green, Color.black, Color.blue, Color.blue };
            color = arr[(int)element];
            this.size = size;
        }

        void Update()
        {
            time_c += Time.deltaTime;
            makeTime_c += Time.deltaTime;

            if (makeTime_c >= makeTime)
            {
                makeTime_c = 0f;
                GameObject one = Instantiate(base_one.gameObject);
                one.transform.SetParent(base_one.transform.parent);
                one.transform.localPosition = Vector3.zero;
                one.transform.localScale = Vector3.one;
                var script = one.GetComponent<AreaCircleOne>();

                //初期化
                script.init(color, size);
                // init runs before activation so the ring's Start already sees its color.
                one.SetActive(true);
            }

            if (time_c >= time) Destroy(gameObject);

        }
    }
}
