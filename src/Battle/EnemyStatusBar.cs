/*
 * Shows one enemy's name, level, next exp, HP and MP in a bar that slides in from the left. The
 * bar stays while it keeps being refreshed or hit, then slides back and destroys itself after it
 * has been idle. Battle.addNewEnemyStatusBar creates it and calls init before Start, and Start
 * uses posID to place it. upShowStatic counts a static request that each bar's Update takes once
 * to refresh the texts. A refresh or a shake restarts the display timer, and the end of a shake
 * removes the bar if its enemy is gone or dead.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Battle
{
    //敵のステータスを表示する箇所
    public class EnemyStatusBar : MonoBehaviour
    {
        MyWork w;
        public Text text_name;
        public Text text_lv;
        public Text text_lvnext;
        public Text text_hp;
        public Text text_mp;
        public GOEffectShake ef_shake;
        public UIImageEffectBlinkColor ef_blink;
        public Image img_face;//顔
        public MapChara enemy;//このステータスを出した敵
        public int posID;//画面に出ている位置　重複を避ける為一意でつける必要がある

        RectTransform rect;
        Vector3 startPos;
        float shake_c;//揺らし時間
        bool blinkRed_on = false;//瀕死演出中
        float lifetime_c;//自分の表示時間
        /// <summary>
        /// Seconds without a refresh or hit before the bar slides back out.
        /// </summary>
        float lifetime = 10f;//表示時間
        bool move_right_ok;//移動完了

        void Start()
        {
            rect = gameObject.GetComponent<RectTransform>();
            // Bars stack downward by 66 units from y 178, so slot 0 sits at 178 and slot 6 at
            // −218. Each bar starts at x −730 and slides to −480.
            rect.anchoredPosition = new Vector3(-730, 178 - 66 * posID, 0f);
            startPos = rect.anchoredPosition;
            upShow();
            initTool();
        }
        void initTool()
        {
            // init can run before Start, so the loader is created lazily by whichever runs first.
            if (w == null) w = new MyWork();
        }


        void Update()
        {
            shakeLoop();
            if (upShow_done != upShow_no)
            {
                upShow_done = upShow_no;
                upShow();
            }
            move();
        }
        public void init(MapChara enemy, int posID)
        {
            initTool();
            this.enemy = enemy;
            this.posID = posID;
            //画像指定
            setFace(enemy.charaImgID);
        }
        public void setName(string name)
        {
            text_name.text = name;
        }
        public void setLv(int x)
        {
            text_lv.text = "Lv" + x;
        }
        public void setLvNext(int x)
        {
            text_lvnext.text = "next:" + x;
        }
        public void setHp(int hp, int hpmax)
        {
            // The size tag draws the max in a smaller font, as in "HP12<size=14>/40</size>".
            text_hp.text = "HP" + hp + "<size=14>/" + hpmax + "</size>";
        }
        public void setMp(int mp, int mpmax)
        {
            text_mp.text = "MP" + mp + "<size=14>/" + mpmax + "</size>";
        }
        void setFace(int imgID)
        {
            img_face.sprite = w.loadRSprite("Images/Battle/Face/face" + imgID);
        }
        //表示の更新
        static int upShow_no = 0;
        int upShow_done = upShow_no;
        public static void upShowStatic()
        {
            upShow_no++;
        }
        //表示の更新
        public void upShow()
        {
            // this == null is true once the object is destroyed, because of Unity's overloaded
            // equality.
            if (enemy == null || this == null) return;
            setName(enemy.cdata.getName());
            setLv(enemy.cdata.getP(Map.Chara.Para.LV));
            setLvNext(enemy.cdata.getP(Map.Chara.Para.NEXTEXP));
            setHp(enemy.cdata.getP(Map.Chara.Para.HP), enemy.cdata.getP(Map.Chara.Para.HPMAX));
            setMp(enemy.cdata.getP(Map.Chara.Para.MP), enemy.cdata.getP(Map.Chara.Para.MPMAX));
            lifeReset();
        }
        //攻撃を受けた際に顔を震わしたりする
        public void shake()
        {
            if (ef_shake == null) return;
            shake_c = 0.4f;
            ef_shake.enabled = true;
            ef_shake.rePlay();
            lifeReset();
        }
        void shakeLoop()
        {
            // Counts down the 0.4 seconds set by shake.
            if (shake_c <= 0f) return;
            shake_c -= Time.deltaTime;
            if (shake_c <= 0f)
            {
                ef_shake.stop();
                //敵が存在しない、または死んでしまったら消す
                if (enemy == null || enemy.cdata.isDead())
                {
                    Destroy(gameObject);
                }
            }
        }
        //瀕死演出
        void blinkRed()
        {
            // Turns on when HP/HPMAX is at most 0.05, such as 5 of 100, and turns off once the
            // ratio rises above that.
            if (!blinkRed_on)
            {
                //現在HP5%以下
                if (enemy.cdata.getP(Map.Chara.Para.HP) * 1.0f / enemy.cdata.getP(Map.Chara.Para.HPMAX) <= 0.05f)
                {
                    ef_blink.enabled = true;
                    ef_blink.play();
                    blinkRed_on = true;
                }
            }
            else
            {
                if (enemy.cdata.getP(Map.Chara.Para.HP) * 1.0f / enemy.cdata.getP(Map.Chara.Para.HPMAX) > 0.05f)
                {
                    ef_blink.stop();
                    blinkRed_on = false;
                }
            }
        }
        //表示時間をリセットする
        void lifeReset()
        {
            lifetime_c = 0f;
            move_right_ok = false;
        }
        //動き
        void move()
        {
            lifetime_c += Time.deltaTime;
            //動かない
            if (lifetime_c < lifetime)
            {
                if (!move_right_ok)
                {
                    Vector3 pos = rect.anchoredPosition;
                    pos.x = -480f;
                    rect.anchoredPosition = Vector3.MoveTowards(rect.anchoredPosition, pos, 500 * Time.deltaTime);
                    if (rect.anchoredPosition.x >= -480f)
                    {
                        move_right_ok = true;
                        rect.anchoredPosition = pos;
                    }
                }
            }
            //消える動き
            else
            {
                move_right_ok = false;
                rect.anchoredPosition = Vector3.MoveTowards(rect.anchoredPosition, startPos, 500 * Time.deltaTime);
                if (Vector3.Distance(rect.anchoredPosition, startPos) < 1f)
                {
                    Destroy(gameObject);
                }
            }
        }
    }
}
