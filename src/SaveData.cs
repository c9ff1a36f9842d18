/*
 * Holds one player's persistent game state as public fields: currencies, sound settings, map and
 * event progress, shop and story flags, network credentials and report timestamps. The language
 * flag and player name are static, so they belong to the type rather than any one instance.
 * whenSave copies the language into englishSave, and whenLoad copies it back and rebuilds
 * playerData against the given GameData. Array sizes come from the static count constants when an
 * instance is created, so changing a constant later does not resize existing arrays.
 */
using UnityEngine;
using System.Collections.Generic;
using Game;
using GameSystem;
using Map;
using Battle;
using EventSys;

//セーブデータ
public class SaveData
{
	/// <summary>
	/// Static, so it is shared by every SaveData instance rather than stored per save.
	/// </summary>
	public static string playerName = string.Empty;
	public int gp = 0;						//ガチャポイント
	public int medal = 0;					//ブレイブメダル
	public int loginDays = 0;				//ログイン日数
	public int gold = 0;
	/// <summary>
	/// Static, so it survives replacing the SaveData instance; englishSave carries it into and out
	/// of a save.
	/// </summary>
	public static bool english = false;		//英語ならtrue日本ならfalse

	public float volumeBgm = 1;
	public float volumeSe = 1;

	/// <summary>
	/// Five entries, the same count as the strings in angoJp and angoEn.
	/// </summary>
	public bool[] ango = new bool[5];
	public static string[] angoJp = new string[]{ "バババズ", "ズバマオ", "カクシバズバ", "ズバノアオリュウ", "ストリコンプバ" };
	public static string[] angoEn = new string[]{ "bababazu", "zubamao", "secretzuba", "zabanooaryu", "storycompba" };
	
	public float playTime;

	public int mapID;			//プレイヤーが現在いるマップ

	public Game.PlayerData playerData = new Game.PlayerData ();

	public int combo_num;
	public float attack_up_per = 1;
	
	public static int MAPNUM_MAX = 50;
	public Map.MapData[] mapData = new Map.MapData[MAPNUM_MAX];

	public List<Battle.Battle.EnemyAliveFlag> bossAF = new List<Battle.Battle.EnemyAliveFlag> ();

	public static int EVENT_VARIABLES_MAX = 200;
	public int[] eventVariables = new int[EVENT_VARIABLES_MAX];
	public bool combo;
	public bool comboUltra;

	public static int SHOPSELLITEMDATA_MAX = 20;
	public EventSys.Shop.SellItemData[] shopSellItemData = new EventSys.Shop.SellItemData[SHOPSELLITEMDATA_MAX];

	public static int STORYNUM = 12;		//ストーリー数
	public static int SHOP_NUM = 10;
	public bool[] storyUnlock = new bool[STORYNUM];
	public bool[] storyRead = new bool[STORYNUM];

	public int[] shopBuyNum = new int[SHOP_NUM];

	public int meat;		//肉
	//shopBuyNum = [肉1回目の購入数,肉増やす1回目の購入数,肉増やす2回目の購入数,肉増やす3回目の購入数,肉増やす4回目の購入数、肉増やす5回目の購入数]

	public static int[] shopBuyNumMax = new int[]{ 0, 1, 1, 4, 6, 1 };
	/// <summary>
	/// Has six entries like shopBuyNumMax, whereas shopBuyNum has SHOP_NUM (10) slots.
	/// </summary>
	public static int[] shopBuyMeat = new int[]{ 0, 500, 1500, 1000, 500, 2000 };
	
	public bool syura;
	public bool syuraOn;

	/// <summary>
	/// Starts at -1, below any non-negative version number.
	/// </summary>
	public int bugreportListVer = -1;
	public int infoListVer = -1;

	public int sleepMeat_num = 1;
	public int sleepMeat_box = 24;


	public bool[] passwordShop = new bool[200];
	public SimpleRankingData rankData = new SimpleRankingData ();

	//ネットパス
	public string userID = string.Empty;
	public string userPass = string.Empty;
		
	//config設定登録
	public bool networkBan;		//ネットワークメニューが使えるか？
	public int netBattleWinNum;		//ネットワーク戦勝利数
	public bool firstHelpSumi;		//ヘルプを一度読んだら（ネットの確認バトル誘導メッセージ時）

	//for ios
	public bool liteMode;
	public bool infoIcon_new;

	#region for bugReport

	public string limitTimeRankingNet = string.Empty;
	public string loginBonusTime = string.Empty;
	public string infoLimitTime = string.Empty;
	public string bugReportLimitTime = string.Empty;		//バグ報告した時間、バグ報告できる時間
	public bool bugReport_reportBan;		//バグレポート送信途中にエラーで送信できなくなった時に更新
	public int bugReport_report_userReportID_count;		//バグレポート送信途中にエラーで送信できなくなった時に送信できる
	#endregion
	

	/// <summary>
	/// Captures the static language flag and the current map id into instance fields, then has
	/// playerCharaDataSave take its values from playerCharaData.
	/// </summary>
	public void whenSave ()
	{
		englishSave = english;
		// Reads the live static map id so the saved value reflects where the player is at save
		// time.
		mapID = Map.Map.mapID;

		//セーブ時にステータスをセットしてリンクを切る
		playerData.playerCharaDataSave.setChara (playerData.playerCharaData);
	}

	public static void setEnglish (bool b)
	{
		english = b;
	}

	public static bool isJapanese ()
	{
		return !english;
	}

	//読み込み時に実行
	public bool englishSave;

	/// <summary>
	/// Counterpart of whenSave: restores the static language flag from englishSave, then
	/// initializes playerData against gd.
	/// </summary>
	public void whenLoad (GameData gd)
	{
		//ロード時に外部データorSaveDataをリンク
		english = englishSave;
		playerData.init (gd);
	}

}
