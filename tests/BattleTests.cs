// The map and battle jobs (issue 4), played as the example plays them, then the rules they rest on.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Para = Map.Chara.Para;

public class BattleTests
{
	static GameData Gd { get { return GameObject.Find("GameData").GetComponent<GameData>(); } }
	static MapChara P { get { return Play.Player(); } }
	static string Bgm { get { return Gd.GetComponent<AudioSource>().clip.name; } }
	static Text UiText(string path) { return GameObject.Find("Canvas").transform.FindChild(path).GetComponent<Text>(); }

	static void NewGame()
	{
		Harness.Start();
		Assert.True(Play.Click("button_new"));
		Play.Wait(1);
	}

	// Runs s seconds of frames, keeping the lines the small text bar shows meanwhile.
	static string seen = "";
	static void Run(float s)
	{
		Text bar = GameObject.Find("SmallTextBar").GetComponent<Game.SmallTextBar>().text;
		for (int i = 0; i < s * 60; i++)
		{
			Play.Frames(1);
			if (bar.gameObject.activeInHierarchy && !seen.EndsWith(bar.text + "\n")) seen += bar.text + "\n";
		}
	}

	static void Near(float x, float z, Component c, float d = 0.3f)
	{
		Vector3 p = c.transform.position;
		Assert.True(Math.Abs(p.x - x) < d && Math.Abs(p.z - z) < d, c.name + " at " + p);
	}

	[Fact]
	public void MapBuildsAroundThePlayerAndFreesFarTiles()
	{
		Harness.Start();
		Play.Click("button_new");
		Play.Wait(0.3f);
		Assert.Equal("sound/bgm/Game/field", Bgm);
		Assert.Equal("Starting Plains", UiText("text_mapName").text);
		Assert.True(GameObject.Find("Jimen").transform.childCount >= 169);
		Assert.DoesNotContain("ENEMY", Play.Show());
		Play.Wait(0.3f);	// 0.5 s after their tiles: the encounter points' enemies
		Assert.Contains("  Slime ENEMY tile 23,14 ", Play.Show());
		Assert.Contains("  Goblin ENEMY tile 29,13 ", Play.Show());
		Assert.Contains("  Golem ENEMY tile 20,24 ", Play.Show());
		Assert.Contains("  Event1 NPC tile 27,15 ", Play.Show());

		Map.Map.MAPTIPDEL_RANGE = 3;	// map 40 is smaller than the real range
		Play.Frames(2);
		Assert.False(Map.Map.isMapTipAri(0, 0));
		Assert.True(Map.Map.isMapTipAri(17, 26));
		Assert.True(GameObject.Find("Jimen").transform.childCount < 100);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TapWalksUiTapsAreIgnoredDragTurnsTheCamera()
	{
		NewGame();
		Play.TapAt(26, -14);
		Play.Wait(1);
		Near(26, -14, P);
		Vector3 under = Host.WorldToScreenPoint(Camera.main, new Vector3(25.2f, 0.05f, -12.2f));
		Assert.True(Math.Abs(under.x - 50) < 40 && Math.Abs(under.y - 425) < 25);	// the status panel's place
		Play.TapAt(25.2f, -12.2f);
		Play.Wait(1);
		Near(26, -14, P);

		Play.Drag(216, 0);
		Assert.Equal(180, Camera.main.transform.rotation.eulerAngles.y, 0);
		Play.TapAt(26, -17);
		Play.Wait(1);
		Near(26, -17, P);
		Near(P.transform.position.x, P.transform.position.z, GameObject.Find("CameraCtr").transform, 0.01f);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AKillGivesExpGoldAndLevelsUp()
	{
		NewGame();
		seen = "";
		Play.Drag(216, 0);	// face south, where the nearest slime is
		MapChara slime = Play.Find("Slime");
		Assert.True(Play.Tap("Slime"));
		Play.Wait(1);
		Assert.True(Vector3.Distance(P.transform.position, slime.transform.position) <= 1.5f);
		P.cdata.setP(Para.EXP, P.cdata.getP(Para.NEXTEXP) - 3);
		Play.Tap("Slime");
		Play.Frames(2);
		Assert.Equal(10, slime.cdata.getHp());
		Assert.Contains("  text: 5\n", Play.Show().Replace("\r", ""));
		for (int i = 0; i < 5 && slime != null; i++) { Play.Tap("Slime"); Run(0.9f); }
		Assert.NotNull(P.transform.FindChild("Lvup(Clone)"));
		Run(6);
		Assert.Contains("Killed Slime!\nGet 1gold!\nGet 3 exp!\nUp 1 level!!\n", seen);
		Assert.Equal(2, P.cdata.getP(Para.LV));
		Assert.Equal(GameData.getNextExp(2), P.cdata.getP(Para.NEXTEXP));
		Assert.Equal(1, Gd.getGold());
		Assert.True(Gd.isZakoDead(40, 20, 24));
		Assert.Contains("text_lv: Lv2", Play.Show());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void EnemiesWanderChaseAndHitAFeatherRevivesThenTheGameIsOver()
	{
		NewGame();
		seen = "";
		MapChara goblin = Play.Find("Goblin");
		Run(4);
		Near(29, -13, goblin, 3.01f);
		Assert.False(goblin.transform.position == new Vector3(29, 0.5f, -13));	// wandered near its post
		Play.TapAt(27, -14);
		Run(0.1f);
		Button guard = GameObject.Find("gauge_guard").GetComponent<Button>();
		for (int i = 0; i < 600 && !guard.interactable; i++) Play.Frames(1);
		MapChara foe = Map.Map.getAllEnemy().First(e => e != null && e.transform.FindChild("Balloon_battle(Clone)") != null);
		Assert.True(Vector3.Distance(foe.transform.position, P.transform.position) <= foe.attack_range + 0.5f, foe.cdata.name_en + foe.transform.position+P.transform.position);
		Run(2);
		int hp = P.cdata.getHp();
		Assert.True(hp < 10, foe.cdata.name_en + foe.transform.position+P.transform.position);
		Assert.Contains("text_hp: HP" + hp + "<", Play.Show());

		P.cdata.setP(Para.HP, 1);
		Gd.sd.playerData.addItem(2, 1);
		Run(4);
		Assert.Contains("Tippoke used Phoenix Feather!\n", seen);
		Assert.Equal(0, Gd.sd.playerData.getItemNum(2));
		P.cdata.setP(Para.HP, 1);
		for (int i = 0; i < 300 && P != null; i++) Play.Frames(1);
		Assert.Null(P);
		Play.Frames(2);
		Assert.Contains(" button_over", Play.Show().Split('\n')[1]);
		Assert.Equal("sound/bgm/Game/over", Bgm);
		Assert.True(Play.Click("button_over"));
		Assert.Equal("Game", Host.sceneName);
		Play.Wait(2);
		Assert.True(Play.Click("button_over"));
		Play.Frames(1);
		Assert.Equal("Title", Host.sceneName);
		Assert.Empty(Host.errors);
	}
}
