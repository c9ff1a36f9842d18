/*
 * Draws one ring. It starts at zero scale in the given color at alpha 0.2 and grows on X and Z by
 * speed per second until it reaches size. It then clamps to size and fades alpha to 0 over
 * alpha_time before destroying itself.
 */
using UnityEngine;
using Battle;

namespace Battle.Ef.Magic
{
    //魔法の範囲エフェクトの輪ひとつ
    public class AreaCircleOne : MonoBehaviour
    {
        public SpriteRenderer spriteR;
        Transform tra;

        Color color;
        float size = 1f;//サイズ
        float speed = 35f;//どれほどのスピードで出現するか
        float alpha_time = 0.2f;//透明化にかかる時間
        float alpha_time_c = 0f;//透明化カウント
        float alpha = 1f;
        float alphaDefault = 0.2f;

        void Start()
        {
            tra = transform;
            tra.localScale = Vector3.zero;
            // Sets the alpha on the color passed to init, so init must come before Start.
            color.a = alphaDefault;
            spriteR.color = color;
        }

        public void init(Color color, float size)
        {
            this.color = color;
            this.size = size;
        }

        void Update()
        {
            //どんどん大きくする
            Vector3 tmpScale = tra.localScale;
            float x = speed * Time.deltaTime;
            tmpScale.x += x;
            tmpScale.z += x;
            tra.localScale = tmpScale;

            // With speed 35 and size 16, growing takes about 0.46 seconds.
            if (tra.localScale.x < size) return;

            //大きくし終わったなら
            tra.localScale = new Vector3(size, 1, size);
            alpha_time_c += Time.deltaTime;
            Color tmpcolor = spriteR.color;
            // Linear fade. With alpha_time_c at 0.1, alpha is (0.2 − 0.1) / 0.2 * 0.2 = 0.1.
            tmpcolor.a = (alpha_time - alpha_time_c) / alpha_time * alphaDefault;
            if (tmpcolor.a <= 0f) Destroy(gameObject);
            spriteR.color = tmpcolor;
        }
    }
}
