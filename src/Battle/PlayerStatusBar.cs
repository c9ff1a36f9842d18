/*
 * Keeps the player's status texts current. Any code can call upShowStatic to set a shared flag,
 * and on the next Update the bar reads level, experience, HP and MP from the player's character
 * data and rewrites the four labels. A hit calls shake, which starts the shake effect and lets
 * Update stop it after 0.4 seconds. blinkRed starts a red blink at 5% HP or less and stops it once
 * HP rises above that.
 */
using UnityEngine;
using UnityEngine.UI;
using Map;

namespace Battle
{
	//プレイヤーのステータス表示
	public class PlayerStatusBar : MonoBehaviour
	{
		public Text text_lv;			//レベル
		public Text text_lvnext;		//次のレベルまでの経験値
		public Text text_hp;		//HP
		public Text text_mp;		//MP

		public GOEffectShake ef_shake;
		public UIImageEffectBlinkColor ef_blink;

		public MapChara player;

		/// <summary>
		/// The flag is static, so one flag serves every instance, and the first Update that sees it
		/// clears it.
		/// </summary>
		static bool upShow_on=false;//ステータス表示更新フラグON

		void Start ()
		{
			
		}

		//shakeカウンタ
		float shake_c;
		
		void Update ()
		{
			shakeLoop ();

			if (upShow_on) {
				upShow_on = false;
				upShow ();
			}
		}

		public void setLv(int x){
			text_lv.text = "Lv" + x;
		}

		public void setLvNext(int x){
			text_lvnext.text = "next:" + x;
		}

		public void setHp(int hp,int hpmax){
			text_hp.text ="HP" + hp.ToString() +"<size=20>/"+hpmax+"</size>";
		}
		
		public void setMp(int mp,int mpmax){
			text_mp.text = "MP" + mp.ToString()+"<size=20>/"+mpmax+"</size>";
		}

		//ステータス表示更新フラグON
		public static void upShowStatic()
		{
			upShow_on=true;
		}

		//ステータスバー表示更新
		public void upShow(){
			if (player.cdata == null)return;
			if (player.cdata.isNull())return;

			setLv (player.cdata.getP (Chara.Para.LV));
			// Shows the experience still needed; for example, NEXTEXP 120 and EXP 85 give
			// "next:35".
			setLvNext (player.cdata.getP (Chara.Para.NEXTEXP) - player.cdata.getP (Chara.Para.EXP));
			setHp (player.cdata.getP (Chara.Para.HP), player.cdata.getHpMax (player.type));
			setMp (player.cdata.getP (Chara.Para.MP), player.cdata.getMpMax (player.type));
		}

		//ダメージ被弾時
		public void shake(){
			shake_c=0.4f;

			//演出
			ef_shake.enabled=true;
			ef_shake.rePlay();
		}

		//shakeタイマーループ
		void shakeLoop(){
			// Zero or less means no shake is running, so stop is called only once, on the frame
			// the timer crosses zero.
			if (shake_c <= 0)	return;

			shake_c-=Time.deltaTime;
			if (shake_c <= 0) {
				ef_shake.stop ();
			}
		}

		bool blinkRed_on;
		//HPが少ない時色点滅
		void blinkRed(){

			//HP5%以下でblinkスタート
			if (blinkRed_on==false) {
				if (player.cdata.getP (Chara.Para.HP)*1.0f / player.cdata.getP (Chara.Para.HPMAX) <= 0.05f) {
					//演出
					ef_blink.enabled=true;
					ef_blink.play ();
					blinkRed_on=true;
				}
			} else {
				if (player.cdata.getP (Chara.Para.HP)*1.0f / player.cdata.getP (Chara.Para.HPMAX) > 0.05f) {
					//演出
					ef_blink.stop ();
					blinkRed_on=false;
				}
			}
		}
	}
}
