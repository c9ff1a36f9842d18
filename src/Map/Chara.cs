/*
 * Holds a map character's stats and grid position. Integer stats live in para and float stats in
 * paraF, indexed by the Para and ParaF ordinals. For the player type only, the stat getters add
 * equipment bonuses from the saved player data. upMasuPos derives the grid cell from the attached
 * Transform, and setPos or setPosForSaveLoad write a position back to it. init must be given a
 * Transform and finds GameData, which player-type getters need.
 */
using UnityEngine;
using EventSys;

namespace Map
{
    //マップにいる奴のクラス
    public class Chara
    {
        //マップで使うパラメータ
        public enum Para
        {
            LV,
            HP, HPMAX,
            MP, MPMAX,
            POWER, GUARD,
            EQUIP_POWER, EQUIP_GUARD,
            EXP, NEXTEXP
        }

        public enum ParaF
        {
            ATTACKTIME,
            AVOID
        }
        /// <summary>
        /// Filled once by initTool; every player-type getter reads playerD.
        /// </summary>
        GameData gd;
        Game.PlayerData playerD;

        //プレイヤーデータを持った方がいいと思うの…
        public string name = "チッポケ";
        public string name_en = "Tippoke";
        public string getName()
        {
            if (SaveData.isJapanese())
                return name;
            return name_en;
        }

        /// <summary>
        /// Grid cell cached from the Transform by upMasuPos; localPosX and localPosZ keep the raw
        /// position for saving.
        /// </summary>
        public int tipPosX;
        public int tipPosY;
        public float localPosX;
        public float localPosZ;
        Transform tra;

        /// <summary>
        /// Both arrays have 30 slots, more than the enums use; setChara copies all of them.
        /// </summary>
        public int[] para = new int[30];
        public float[] paraF = new float[30];

        // Use this for initialization

        void Awake()
        {
            initPara();
        }

        void Start()
        {
            initTool();
        }

        private void initTool()
        {
            // The early return makes repeated calls cheap; init reaches this twice, once directly
            // and once through initPara.
            if (gd != null)
                return;
            gd = GameObject.Find("GameData").GetComponent<GameData>();
            playerD = gd.sd.playerData;
        }

        public bool isNull()
        {
            // True until initTool has found GameData.
            return gd == null;
        }

        public void init(Transform tra)
        {
            initTool();
            this.tra = tra;
            // Resets the stats to level 1 defaults on every call.
            initPara();
        }

        public void loop()
        {
            upMasuPos();
        }

        public Transform getTransform()
        {
            return tra;
        }

        public void setTransform(Transform tra)
        {
            this.tra = tra;
        }

        /// <summary>
        /// Copies the grid cell, names and every stat slot from c, but not its Transform or its
        /// local position.
        /// </summary>
        public void setChara(Chara c)
        {

            tipPosX = c.tipPosX; tipPosY = c.tipPosY;

            name = c.name;
            name_en = c.name_en;
            for (int i = 0; i < para.Length; i++)
                para[i] = c.para[i];
            for (int i = 0; i < paraF.Length; i++)
                paraF[i] = c.paraF[i];
        }

        // Update is called once per frame
        void Update()
        {
            upMasuPos();
        }

        //初期パラメータ設定
        void initPara()
        {
            initTool();
            // Only these slots are set, so EXP, the equip slots and AVOID keep whatever the arrays
            // already held, which is 0 on a new object.
            setP(Para.LV, 1);

            setP(Para.HP, 10);
            setP(Para.HPMAX, 10);
            setP(Para.MP, 0);
            setP(Para.MPMAX, 0);
            setP(Para.POWER, 7);
            setP(Para.GUARD, 5);

            setPF(ParaF.ATTACKTIME, 0.8f);

            setP(Para.NEXTEXP, GameData.getNextExp(1));
        }

        //数値
        public int getP(Para p)
        {
            return para[(int)p];
        }
        public void setP(Para p, int x)
        {
            para[(int)p] = x;
        }
        public void addP(Para p, int x)
        {
            para[(int)p] += x;
        }

        //浮動小数点
        public float getPF(ParaF p)
        {
            return paraF[(int)p];
        }
        public void setPF(ParaF p, float x)
        {
            paraF[(int)p] = x;
        }
        public void addPF(ParaF p, float x)
        {
            paraF[(int)p] += x;
        }

        //get系…あるゲームはプレイヤーと敵でステータス計算式違うよ
        //プレイヤーはこんな書き方してないけど

        public int getPower(MapChara.Type type)
        {
            // For the player, getAllEquipPara adds the equipment total to the base value; other
            // types use the base value alone.
            if (type == MapChara.Type.PLAYER)
                return getP(Para.POWER) + playerD.getAllEquipPara(Para.POWER);
            else
                return getP(Para.POWER);
        }

        public int getGuard(MapChara.Type type)
        {
            if (type == MapChara.Type.PLAYER)
                return getP(Para.GUARD) + playerD.getAllEquipPara(Para.GUARD);
            else
                return getP(Para.GUARD);
        }

        public float getAttackSpeed(MapChara.Type type)
        {
            if (type == MapChara.Type.PLAYER)
                return getPF(ParaF.ATTACKTIME) + playerD.getAllEquipPara(ParaF.ATTACKTIME);
            else
                return getPF(ParaF.ATTACKTIME);
        }

        public int getHp()
        {
            //HPだけは今んとこ特別扱いしなくていいかなーと。
            return getP(Para.HP);
        }

        public int getHpMax(MapChara.Type type)
        {
            // For the player the maximum adds the equipment HP column total to the base HPMAX.
            if (type == MapChara.Type.PLAYER)
                return getP(Para.HPMAX) + playerD.getAllEquipPara(Para.HP);
            else
                return getP(Para.HPMAX);
        }

        public int getMp()
        {
            return getP(Para.MP);
        }

        public int getMpMax(MapChara.Type type)
        {
            if (type == MapChara.Type.PLAYER)
                return getP(Para.MPMAX) + playerD.getAllEquipPara(Para.MP);
            else
                return getP(Para.MPMAX);
        }

        public void damage(int x)
        {
            // HP never goes below zero, so a 15-point hit on 10 HP leaves 0.
            addP(Para.HP, -x);
            if (getP(Para.HP) < 0)
                setP(Para.HP, 0);
        }

        public void recoverHp(int per, MapChara.Type type)
        {
            // per is a percentage of the current maximum, truncated: 25 on a 10 HP maximum adds 2.
            // The result is capped at the maximum.
            addP(Para.HP, (int)(getHpMax(type) * per /100f));
            if (getP(Para.HP) > getHpMax(type))
                setP(Para.HP, getHpMax(type));
        }

        public void recoverMp(int per, MapChara.Type type)
        {
            addP(Para.MP, (int)(getMpMax(type) * per / 100f));
            if (getP(Para.MP) > getMpMax(type))
                setP(Para.MP, getMpMax(type));
        }

        public void recoverMpPoint(int x,MapChara.Type type)
        {
            // Adds a flat amount instead of a percentage, with the same cap.
            addP(Para.MP, x);
            if (getP(Para.MP) > getMpMax(type))
                setP(Para.MP, getMpMax(type));
        }

        public bool isDead()
        {
            // HP of zero or less counts as dead.
            if (getP(Para.HP) < 1)
                return true;
            return false;
        }

        //場所を上手く扱うための関数。もっとスマートな書き方した方がいいなと思ったり…
        //何回も何回もアクセスするから、計算結果を保存して使った方が効率いいんじゃないかなぁと。
        void upMasuPos()
        {
            if (tra == null)
                return;
            // Rounds to the nearest cell for non-negative values: z = -3.6 gives a remainder of
            // 60, so tipPosX = 3 + 1 = 4. For negative values the remainder is negative, so the
            // result truncates toward zero instead.
            tipPosX = (-tra.localPosition.z * 100) % 100f >= 50 ? -(int)tra.localPosition.z + 1 : -(int)tra.localPosition.z;
            tipPosY = (tra.localPosition.x * 100) % 100f >= 50 ? (int)tra.localPosition.x + 1 : (int)tra.localPosition.x;
            localPosX = tra.localPosition.x;
            localPosZ = tra.localPosition.z;
        }

        public static Vector2 calcMasuFromPos(Vector3 localPos)
        {
            // Truncates instead of rounding, so x 2.7 and z -3.6 give (3, 2).
            return new Vector2(-(int)localPos.z, (int)localPos.x);

        }

        //ローカルをチェンジ
        public void setPos(int tipPosX, int tipPosY)
        {
            this.tipPosX = tipPosX;
            this.tipPosY = tipPosY;

            // Writes tipPosX to x and the negated tipPosY to z; tra must already be set.
            Vector3 pos = tra.localPosition;
            pos.z = -tipPosY;
            pos.x = tipPosX;
            tra.localPosition = pos;
        }

        public void setPosForSaveLoad(int tipPosX, int tipPosY,float localPosX,float localPosZ)
        {
            this.tipPosX = tipPosX;
            this.tipPosY = tipPosY;
            this.localPosX = localPosX;
            this.localPosZ = localPosZ;

            // Restores the exact saved local position rather than a cell, so positions between
            // cells survive a save and load.
            Vector3 pos = tra.localPosition;
            pos.z = localPosZ;
            pos.x = localPosX;
            tra.localPosition = pos;
        }


    }
}
