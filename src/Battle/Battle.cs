/*
 * Runs the battle HUD: it creates enemy status bars, runs the guard gauge and casts the equipped
 * spell. Static entry points only set flags or fill slots, and the per-frame Update acts on them,
 * so other scripts can make requests without a reference to this component. The static canvas,
 * mask and loader are set in Start, so addNewEnemyStatusBar depends on Start having run. For a
 * guard, startGuardGauge records the enemy and the time, the loop starts the gauge on the next
 * frame, and button_guard stops it, scales the enemy hit and updates the combo. The loop then
 * turns the gauge off after a short wait.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Game;
using Battle.Ef.Magic;

namespace Battle
{
    //戦闘時まわり
    public class Battle : MonoBehaviour
    {
        GameData gd;
        static MyWork w;
        MagicDataLib lib_m;
        public MapChara player;
        public CommandGauge gauge_attack;
        public CommandGauge gauge_guard;
        public Button button_magic_bt;
        public Text text_magic_name;
        public Text text_magic_mp;

        //一度に表示出来る敵ステータス状態バーの数
        public static int ENEMYBAR_MAX = 7;
        /// <summary>
        /// setKey builds the key from the map and the position, so map 3 at (4,7) gives "3_4_7",
        /// and it sets dead to true at the same time.
        /// </summary>
        public class EnemyAliveFlag
        {
            public int mapID;
            public int x;
            public int y;
            public bool dead = false;
            public string key = string.Empty;
            public void setKey(int mapID, int x, int y)
            {
                this.mapID = mapID;
                this.x = x;
                this.y = y;
                this.key = "" + mapID + "_" + x + "_" + y;
                this.dead = true;
            }
        }

        static Canvas canvas;
        static GameObject ob_mask;
        /// <summary>
        /// Fixed slots whose index is also the bar's posID, which sets its height on screen. A bar
        /// that has destroyed itself compares equal to null under Unity's overloaded equality, so
        /// its slot is taken again later.
        /// </summary>
        static EnemyStatusBar[] enemyStatusBars = new EnemyStatusBar[ENEMYBAR_MAX];
        /// <summary>
        /// Added to the spell's RANGE column both for the hit radius and for the size of the effect
        /// circle.
        /// </summary>
        float magicDefaultRange = 5f;//魔法攻撃デフォルト範囲

        void Start()
        {
            gd = GameObject.Find("GameData").GetComponent<GameData>();
            lib_m = gd.lib_m;
            w = new MyWork();
            canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
            ob_mask = canvas.transform.FindChild("Mask").gameObject;
            upMagicButton();
        }
        void Update()
        {
            startGuardGaugeLoop();
            upMagicButtonLoop();
        }

        /// <summary>
        /// Fills the first empty slot. When all seven are taken, the enemy gets no bar and the call
        /// does nothing.
        /// </summary>
        public static void addNewEnemyStatusBar(MapChara enemy)
        {
            //既に敵ステータスが表示されているなら何もしない
            if (enemy.isSetEnemyStatusBar()) return;

            for (int i = 0; i < enemyStatusBars.Length; i++)
            {
                if (enemyStatusBars[i] == null)
                {
                    GameObject ob = Instantiate(w.loadR("Prefabs/Battle/EnemyStatus")) as GameObject;
                    ob.transform.SetParent(ob_mask.transform);
                    // SetParent keeps the world transform by default, so the scale is reset to
                    // keep the prefab at its own size under the mask.
                    ob.transform.localScale = Vector3.one;
                    ob.SetActive(true);
                    var bar = ob.GetComponent<EnemyStatusBar>();
                    enemyStatusBars[i] = bar;
                    // Runs before the bar's Start, which reads posID to place the bar.
                    bar.init(enemy, i);
                    enemy.setEnemyStatusBar(bar);
                    break;
                }
            }
        }

        //ガードゲージ動作
        static bool startGuardGauge_on = false;
        static float startGuardGauge_time = 0f;
        static bool guardGauge_on = false;
        float guardGauge_endwait = 0f;
        static MapChara guardGauge_mapchara;//ガードゲージ動作を行った敵
        /// <summary>
        /// Refuses and returns false while a start is pending or a gauge is running, so only one
        /// enemy owns the gauge at a time. The start itself waits for the next Update because
        /// gauge_guard belongs to the instance and this method is static.
        /// </summary>
        public static bool startGuardGauge(float time, MapChara mapchara)
        {
            //動作中必要ない
            if (startGuardGauge_on || guardGauge_on) return false;

            //この後のLoopで動作する為
            startGuardGauge_on = true;

            startGuardGauge_time = time;
            guardGauge_mapchara = mapchara;
            return true;
        }
        /// <summary>
        /// Runs every frame. A running gauge ends after the wait set by button_guard, or when it
        /// reaches max without a press. In that second case the wait is 0, one deltaTime takes it
        /// below zero, and the gauge turns off in the same frame.
        /// </summary>
        void startGuardGaugeLoop()
        {
            if (startGuardGauge_on)
            {
                startGuardGauge_on = false;
                gauge_guard.gaugeStart(startGuardGauge_time);
                guardGauge_on = true;
                guardGauge_endwait = 0f;
            }
            if (!guardGauge_on) return;

            //最大なら動作終了する
            if (guardGauge_endwait > 0f || gauge_guard.isMax())
            {
                guardGauge_endwait -= Time.deltaTime;
                if (guardGauge_endwait <= 0f)
                {
                    guardGauge_on = false;
                    gauge_guard.gaugeOff();
                }
            }
        }
        //ガードボタンを押した際の処理
        public void button_guard()
        {
            //押せない状態ならreturn
            if (!gauge_guard.button.interactable) return;

            gauge_guard.gaugeStop();
            // Keeps the stopped gauge on screen for about 0.4 seconds before the loop turns it
            // off.
            guardGauge_endwait = 0.4f;
            float attackDecreasePer = 0f;//敵の攻撃の威力を0にするパーセンテージ

            // Maps the percentage to damage reduction. Below 75 gives 0. The band 75–79 gives 1–5,
            // 80–89 gives 10–28, 90–94 gives 50–66, and 95 or more gives 100. For example, 92
            // gives 50 + 4*2 = 58.
            int successPer = gauge_guard.successPer();
            if (successPer >= 75)
            {
                if (successPer >= 95)
                {
                    attackDecreasePer = 100f;
                }
                else if (successPer >= 90)
                {
                    attackDecreasePer = 50 + 4 * (successPer - 90);
                }
                else if (successPer >= 80)
                {
                    attackDecreasePer = 10 + 2 * (successPer - 80);
                }
                else//75-80
                {
                    attackDecreasePer = 1 + (successPer - 75);
                }
            }
            // Called on every press, with 0 when the guard failed.
            guardGauge_mapchara.enemyAttackQuick(attackDecreasePer);
            //ガード成功
            if (gauge_guard.successPer() >= 75)
            {
                player.efGuardIcon();
                //敵を道連れにする
                if (gauge_guard.successPer() >= 100)
                {
                    MoveByPlayer move = player.gameObject.GetComponent<MoveByPlayer>();
                    move.playerAttack(guardGauge_mapchara);
                }
                // Combo and MP only grow against enemies that are not zako. A failed guard resets
                // the combo against any enemy.
                if (!isZako(guardGauge_mapchara))
                {
                    gd.addCombo();
                    upGaugeShow_Attack_Combo();
                    player.recoverMpPoint(1);
                }
            }
            else
            {
                gd.resetCombo();
                upGaugeShow_Attack_Combo();
            }
        }

        //ザコかどうか判定
        bool isZako(MapChara enemy)
        {
            // Max HP minus (player POWER − enemy GUARD). For example, HP max 20, power 30 and
            // guard 5 give 20 − 25 = −5, so the enemy counts as zako.
            int damage = enemy.cdata.getHpMax(MapChara.Type.ENEMY) - (player.cdata.getP(Map.Chara.Para.POWER) - enemy.cdata.getP(Map.Chara.Para.GUARD));
            if (damage <= 0) return true;
            return false;
        }

        //アタックとコンボのゲージ表示を更新する
        void upGaugeShow_Attack_Combo()
        {
            gauge_attack.setAttackUpValue(gd.getAttackUpPer());
            gauge_guard.setComboValue(gd.getComboNum());
        }

        public void button_magic()
        {
            magic();
        }

        /// <summary>
        /// Returns with no effect when no spell is equipped (id ≤ 0) or MP is short. Otherwise it
        /// spends MP, refreshes the player bar, then spawns the effects and damages enemies in
        /// range.
        /// </summary>
        void magic()
        {
            int id = getEquipMagicID();
            if (id <= 0) return;
            int mp = lib_m.get(id, MagicDataLib.Para.MP);
            if (player.cdata.getMp() < mp) return;//MP消費

            //MPの表示
            player.cdata.addP(Map.Chara.Para.MP, -mp);
            PlayerStatusBar.upShowStatic();

            //SE
            gd.s.se("sound/se/Game/magic");

            //上にあがってくる魔法アイコンの表示
            Vector3 elementPos = player.transform.position;
            elementPos.y += 1f;
            w.loadInstantiate("Prefabs/Battle/Ef/Magic/MagicIcon", null, elementPos);

            //前方に範囲エフェクト表示
            GameObject ob = w.loadInstantiate("Prefabs/Battle/Ef/Magic/EfMagicArea", null, new Vector3(player.transform.position.x, 0.1f, player.transform.position.z));
            var area = ob.GetComponent<AreaCircle>();
            area.init(
                (ItemDataLib.Element)lib_m.get(id, MagicDataLib.Para.ELEMENT),
                (lib_m.get(id, MagicDataLib.Para.RANGE) + magicDefaultRange) * 2
                );
            ob.SetActive(true);

            //範囲内の敵にダメージ
            List<MapChara> allenemy = Map.Map.getAllEnemy();
            foreach (MapChara r in allenemy.ToArray())
            {
                if (r == null) continue;
                // The distance is measured on the XZ plane only, so height differences do not
                // matter.
                if (w.isRangeXZ(player.transform.position, magicDefaultRange + lib_m.get(id, MagicDataLib.Para.RANGE), r.transform.position))
                {
                    r.particle_attack(r.transform.position);
                    r.damage(player, r, player.calcMagicDamage(player, r), true);

                    //特殊エフェクト
                    w.loadInstantiate("Prefabs/Battle/Ef/Magic/magic" + lib_m.get(id, MagicDataLib.Para.EFFECT), null, r.transform.position);
                }
            }

        }

        //使用魔法ボタン
        static bool upMagicButton_on = false;
        /// <summary>
        /// Only sets a flag, which the next Update consumes. Start calls it so the button is filled
        /// on the first frame.
        /// </summary>
        public static void upMagicButton()
        {
            upMagicButton_on = true;
        }
        void upMagicButtonLoop()
        {
            if (!upMagicButton_on) return;
            upMagicButton_on = false;
            int id = getEquipMagicID();
            // With no spell, the button is disabled and placeholder text is shown.
            if (id <= 0)
            {
                button_magic_bt.interactable = false;
                text_magic_name.text = "---";
                text_magic_mp.text = "MP---";
                return;
            }
            button_magic_bt.interactable = true;
            // The name column follows the saved language setting.
            if (SaveData.isJapanese())
            {
                text_magic_name.text = lib_m.getS(id, MagicDataLib.Para.NAME);
            }
            else
            {
                text_magic_name.text = lib_m.getS(id, MagicDataLib.Para.NAME_EN);
            }
            text_magic_mp.text = "MP" + lib_m.get(id, MagicDataLib.Para.MP);
        }


        //魔法ボタンが何かを取得
        int getEquipMagicID()
        {
            Game.Item equip = gd.sd.playerData.getEquipItem(Item.Type.EQUIP_MAGIC);
            if (equip == null || equip.isNull()) return -1;
            return gd.lib_i.get(equip.id, ItemDataLib.Para.MAGIC);
        }
    }
}
