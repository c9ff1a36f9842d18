// The map and its battles, played as the example plays them, then the rules they rest on.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Harness;
using Para = Map.Chara.Para;

public class BattleTests
{
	/// <summary>
	/// Read anew through Play at each use, never stored, so after the player dies the game-over
	/// test can see it turn null.
	/// </summary>
	static MapChara P { get { return Play.Player(); } }
	static string Bgm { get { return Gd.GetComponent<AudioSource>().clip.name; } }
	static Text UiText(string path) { return GameObject.Find("Canvas").transform.FindChild(path).GetComponent<Text>(); }

	// Runs s seconds of frames, keeping the lines the small text bar shows meanwhile.
	static string seen = "";
	/// <summary>
	/// Plays s seconds at 60 frames a second, so Run(4) is 240 frames. After each frame the bar's
	/// line is added only if seen does not already end with it, so a message held on screen for
	/// many frames is kept once, and so is one shown twice in a row. Because seen is static, each
	/// test that reads it empties it first.
	/// </summary>
	static void Run(float s)
	{
		// The Text is fetched once; checking its GameObject's activeInHierarchy each frame keeps
		// text left on a hidden bar out of seen.
		Text bar = GameObject.Find("SmallTextBar").GetComponent<Game.SmallTextBar>().text;
		for (int i = 0; i < s * 60; i++)
		{
			Play.Frames(1);
			if (bar.gameObject.activeInHierarchy && !seen.EndsWith(bar.text + "\n")) seen += bar.text + "\n";
		}
	}

	[Fact]
	public void MapBuildsAroundThePlayerAndFreesFarTiles()
	{
		NewGame(0.3f);
		Assert.Equal("sound/bgm/Game/field", Bgm);
		Assert.Equal("Starting Plains", UiText("text_mapName").text);
		Assert.True(GameObject.Find("Jimen").transform.childCount >= 169);
		Assert.DoesNotContain("ENEMY", Play.Show());
		Play.Wait(0.3f);	// 0.5 s after their tiles: the encounter points' enemies
		Assert.Contains("  Slime ENEMY tile 23,14 ", Play.Show());
		Assert.Contains("  Goblin ENEMY tile 27,13 ", Play.Show());
		Assert.Contains("  Golem ENEMY tile 20,24 ", Play.Show());
		Assert.Contains("  Event1 NPC tile 27,15 ", Play.Show());

		Play.Wait(1);
		Assert.Contains("  Player PLAYER tile 26,17 ", Play.Show());	// the map's start
		Play.TapAt(20, -10); Play.Wait(6);
		Play.TapAt(10, -4); Play.Wait(8);	// Event3's tile, 31,17, is over MAPTIPDEL_RANGE/2 away
		Assert.DoesNotContain("Event3", Play.Show());
		// isMapTipAri takes the row before the column: Event3's tile 31,17 is asked as (17, 31),
		// and the player's goal 10,-4, tile 10,4, as (4, 10).
		Assert.False(Map.Map.isMapTipAri(17, 31));
		Assert.True(Map.Map.isMapTipAri(4, 10));
		// Each test here ends by requiring Host.errors to be empty, so an error logged at any
		// point of the play fails it.
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TapWalksUiTapsAreIgnoredDragTurnsTheCamera()
	{
		NewGame(1);
		Play.TapAt(26, -14);
		Play.Wait(1);
		Near(26, -14, P);
		// The ray is cut at the plane y = 0.05 by solving origin.y + t · direction.y = 0.05 for t,
		// which gives the ground point under the panel; a tap there must leave the player where it
		// stood.
		Ray r = Camera.main.ScreenPointToRay(new Vector3(50, 425, 0));	// the status panel's place
		Vector3 under = r.origin + r.direction * ((0.05f - r.origin.y) / r.direction.y);
		Play.TapAt(under.x, under.z);
		Play.Wait(1);
		Near(26, -14, P);

		Play.Drag(216, 0);
		Assert.Equal(180, Camera.main.transform.rotation.eulerAngles.y, 0);
		Play.TapAt(26, -17);
		Play.Wait(1);
		Near(26, -17, P);
		Near(P.transform.position.x, P.transform.position.z, GameObject.Find("CameraCtr").transform, 0.01f);
		// From row 17, a tap at z -17.7 lands on row 18, since -17.7 rounds to -18.
		Play.TapAt(26, -17.7f);
		Play.Wait(1);
		Assert.Contains("  Player PLAYER tile 26,18 ", Play.Show());	// rows round like columns
		MapChara npc = Play.Find("Event1");
		// move() starts a walk rather than a jump: one frame on, the NPC is short of its goal one
		// unit east, and half a second on, it is there.
		Vector3 to = npc.transform.localPosition + new Vector3(1, 0, 0);
		npc.move(to);
		Play.Frames(1);
		Assert.NotEqual(to, npc.transform.localPosition);	// it walks there
		Play.Wait(0.5f);
		Assert.Equal(to, npc.transform.localPosition);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AKillGivesExpGoldAndLevelsUp()
	{
		NewGame(1);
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
		Assert.Contains("  text_name: Slime\n", Play.Show().Replace("\r", ""));
		Assert.Contains("  text: 5\n", Play.Show().Replace("\r", ""));
		// At most five more hits, each followed by 0.9 s for the attack to finish; the engine's ==
		// reports a destroyed object as null, so the loop ends once the slime is gone.
		for (int i = 0; i < 5 && slime != null; i++) { Play.Tap("Slime"); Run(0.9f); }
		Assert.NotNull(P.transform.FindChild("Lvup(Clone)"));
		Run(6);
		Assert.Contains("Killed Slime!\nGet 1gold!\nGet 3 exp!\nUp 1 level!!\n", seen);
		Assert.Equal(2, P.cdata.getP(Para.LV));
		Assert.Equal(GameData.getNextExp(2), P.cdata.getP(Para.NEXTEXP));
		Assert.Equal(1, Gd.getGold());
		Assert.True(Gd.isZakoDead(40, 20, 24));
		Assert.Contains("text_lv: Lv2", Play.Show());
		// Both bars are made and drawn a frame before HP changes, so only the static upShowStatic
		// call can put HP7 on each.
		MapChara[] two = { Play.Find("Goblin"), Play.Find("Golem") };
		foreach (MapChara e in two) Battle.Battle.addNewEnemyStatusBar(e);
		Play.Frames(1);
		foreach (MapChara e in two) e.cdata.setP(Para.HP, 7);
		Battle.EnemyStatusBar.upShowStatic();
		Play.Frames(1);
		Assert.Equal(2, Play.Show().Split('\n').Count(l => l.Contains("text_hp: HP7<size=14>")));	// every bar refreshes
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void EnemiesWanderChaseAndHitAFeatherRevivesThenTheGameIsOver()
	{
		NewGame(1);
		seen = "";
		MapChara goblin = Play.Find("Goblin");
		Run(4);
		Near(27, -13, goblin, 3.01f);
		Assert.False(goblin.transform.position == new Vector3(27, 0.5f, -13));	// wandered near its post
		// Standing next to the goblin draws an attack; the foe that Warned returns must be within
		// its attack_range plus 0.5, and failures print its name and both positions.
		Play.TapAt(27, -14);
		Run(0.1f);
		MapChara foe = Warned();
		Assert.True(Vector3.Distance(foe.transform.position, P.transform.position) <= foe.attack_range + 0.5f, foe.cdata.name_en + foe.transform.position+P.transform.position);
		Run(2);
		int hp = P.cdata.getHp();
		Assert.True(hp < 10, foe.cdata.name_en + foe.transform.position+P.transform.position);
		// The < after the number keeps HP1 from matching the text of HP10.
		Assert.Contains("text_hp: HP" + hp + "<", Play.Show());

		// With HP 1 and one of item 2, the next hit is survived by using the item: its count drops
		// to 0 and the message names it.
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
		// The first click keeps the Game scene; only a click two seconds later loads Title.
		Assert.True(Play.Click("button_over"));
		Assert.Equal("Game", Host.sceneName);
		Play.Wait(2);
		Assert.True(Play.Click("button_over"));
		Play.Frames(1);
		Assert.Equal("Title", Host.sceneName);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void APerfectGuardCutsTheHitRaisesComboAndMpWhichDecays()
	{
		NewGame(1);
		P.cdata.setP(Para.MPMAX, 3);
		Play.TapAt(23.5f, -15);
		MapChara foe = Warned();
		CommandGauge gauge = GameObject.Find("gauge_guard").GetComponent<CommandGauge>();
		while (gauge.getPer() < 0.47f) Play.Frames(1);
		Assert.True(Play.Click("gauge_guard"));
		Assert.Equal("Perfect!!!", gauge.text_success.text);
		Play.Frames(2);
		Assert.Equal(10, P.cdata.getHp());
		Assert.Equal(foe.cdata.getHpMax(MapChara.Type.ENEMY) - 5, foe.cdata.getHp());	// the perfect guard's counter
		Assert.Equal(1, Gd.getComboNum());
		Assert.Equal(1, P.cdata.getMp());
		string shown = Play.Show();
		Assert.Contains("text_combo: 1", shown);
		Assert.Contains("text_up: x1.5", shown);
		// Up to eight seconds for the combo to run out, then three frames for the HUD to show it;
		// the attack multiplier is 1 again.
		for (int i = 0; i < 8 * 60 && Gd.getComboNum() > 0; i++) Play.Frames(1);
		Play.Frames(3);
		Assert.Contains("text_combo: 0", Play.Show());
		Assert.Equal(1f, Gd.getAttackUpPer());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void MagicHitsEveryEnemyInRangeThoughTheFirstDies()
	{
		NewGame(1);
		// Item 401 brings the spell; with MP 3 and every enemy at HP 1, one cast costs 2 MP and
		// leaves only the Golem.
		Gd.sd.playerData.equipAndReturnItemBox(new Game.Item(Gd.lib_i, 401));
		P.cdata.setP(Para.MP, 3);
		foreach (MapChara e in Map.Map.getAllEnemy()) e.cdata.setP(Para.HP, 1);
		Assert.True(Play.Click("button_magic"));
		Assert.Equal(1, P.cdata.getMp());
		Assert.Equal(new[] { "Golem" }, Map.Map.getAllEnemy().Where(e => e != null).Select(e => e.cdata.name_en));	// beyond the spell's 6
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ABossWakesWithItsMusicGoesBackToItsPostAndStaysDead()
	{
		NewGame(1);
		MapChara golem = Play.Find("Golem");
		Assert.NotNull(golem.transform.FindChild("BossIcon(Clone)"));
		P.cdata.setP(Para.HPMAX, 999);
		P.cdata.setP(Para.HP, 999);
		Play.Drag(216, 0);
		for (int i = 0; i < 2; i++)	// a wander under way at the return does not carry it off
		{
			if (i > 0) Play.Drag(216, 0);	// face north, then south again
			Play.TapAt(22, -21);
			Play.Wait(1.2f);
			// 1.2 s into the walk the field music has stopped; by 4.2 s the boss music plays.
			Assert.False(Gd.GetComponent<AudioSource>().isPlaying);
			Play.Wait(3);
			Assert.Equal("sound/bgm/Game/boss", Bgm);
			if (i > 0) Play.Drag(216, 0);
			Play.TapAt(30, -26);	// out of its sight: it wanders
			Play.Wait(10);
			Assert.Equal(new Vector3(20, 0.5f, -24), golem.transform.position);
			Assert.Equal("sound/bgm/Game/field", Bgm);
		}

		golem.cdata.setP(Para.HP, 1);
		P.cdata.setP(Para.POWER, 99);	// over its guard: no chance of a 0
		P.GetComponent<MoveByPlayer>().playerAttack(golem);
		Play.Frames(1);
		Assert.True(golem == null);
		// The dead boss is kept under 40_24_20, the numbers given to isBossDead joined by
		// underscores, and Single requires it to be the only entry.
		Assert.True(Gd.isBossDead(40, 24, 20));
		Assert.Equal("40_24_20", Gd.sd.bossAF.Single().key);
		Map.Map map = GameObject.Find("Map").GetComponent<Map.Map>();
		map.loadMapSet(40);
		Play.Wait(2);
		Assert.DoesNotContain("Golem", Play.Show());
		// appearEnemy refuses the dead golem's point, 24,20, yet still allows another point,
		// 13,27.
		Assert.False(map.appearEnemy(24, 20));
		Assert.True(map.appearEnemy(13, 27));
		// Map 40 is reloaded and left for only 0.2 s, so its enemies are still due when map 41
		// replaces it.
		map.loadMapSet(40);
		Play.Wait(0.2f);	// enemies due in 0.5 s
		Gd.sd.playerData.playerCharaData.setPos(6, 9);	// as the script command map does
		map.loadMapSet(41);
		Play.Wait(0.6f);
		Assert.Empty(Map.Map.getAllEnemy().Where(e => e != null));	// none of map 40's comes up in the village
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void EquipmentAddsToPowerGuardHpMpAndSetsTheMagicButton()
	{
		NewGame(1);
		Game.PlayerData pd = Gd.sd.playerData;
		Func<int, Game.Item> item = id => new Game.Item(Gd.lib_i, id);
		Assert.Equal(7, P.cdata.getPower(MapChara.Type.PLAYER));
		pd.equipAndReturnItemBox(item(153));
		pd.equipAndReturnItemBox(item(251));
		Assert.Equal(7 + 6, P.cdata.getPower(MapChara.Type.PLAYER));	// 0.2 of area 1's equipment base (lv 6: 30)
		Assert.Equal(5 + 6, P.cdata.getGuard(MapChara.Type.PLAYER));
		// equip returns null for item 301 here; getAllEquipPara then sums the three items worn: 6
		// + 3 to power and guard, nothing to HP and MP.
		Assert.Null(pd.equip(item(301)));
		Assert.Equal(new[] { 6 + 3, 6 + 3, 0, 0 }, new[] { Para.POWER, Para.GUARD, Para.HP, Para.MP }.Select(pd.getAllEquipPara));
		Assert.Equal(-0.1f, pd.getAllEquipPara(Map.Chara.ParaF.ATTACKTIME), 3);
		pd.equipAndReturnItemBox(item(401));
		pd.equipAndReturnItemBox(item(402));
		Assert.Equal(1, pd.getItemNum(401));
		Assert.Equal(12, P.cdata.getMpMax(MapChara.Type.PLAYER));
		P.recoverMp(100);
		Play.Frames(1);
		Assert.Contains("text_mp: MP12<size=20>/12<", Play.Show());
		CommandGauge gauge = P.GetComponent<MoveByPlayer>().gauge;	// the sword's -0.1: 0.7 s
		P.GetComponent<MoveByPlayer>().playerAttack(Play.Find("Slime"));
		Play.Wait(0.35f);
		// 0.35 s is half of the 0.7 s attack time, so the gauge reads 0.5.
		Assert.Equal(0.5f, gauge.getPer(), 2);
		Play.Frames(1);
		Assert.Contains("text_magic_name: Thunder\n  text_magic_mp: MP4\n", Play.Show().Replace("\r", ""));
		Assert.True(GameObject.Find("button_magic").GetComponent<Button>().interactable);
		Assert.Empty(Host.errors);
	}

	// ---- the rules the battles rest on ----
	[Fact]
	public void GuardRatingBandsAndAMissEndsTheCombo()
	{
		NewGame(1);
		Battle.Battle battle = GameObject.Find("Battle").GetComponent<Battle.Battle>();
		CommandGauge g = battle.gauge_guard;
		Assert.True(Battle.Battle.startGuardGauge(1.6f, Play.Find("Goblin")));
		Play.Frames(1);
		foreach (var c in new[] { Tuple.Create(0.59f, "Wonderful!", 1), Tuple.Create(0.69f, "Good!", 2),
			Tuple.Create(0.27f, "Nice!", 3), Tuple.Create(0.8f, "Miss!", 0) })
		{
			// The gauge's width is set straight to 100 times the fraction, so the rating comes
			// from the width alone; the combo grows 1, 2, 3 with each rated guard, and the Miss at
			// 0.8 returns it to 0.
			g.img_gauge.rectTransform.sizeDelta = new Vector2(100 * c.Item1, 10);
			battle.button_guard();
			Assert.Equal(c.Item2, g.text_success.text);
			Assert.Equal(c.Item3, Gd.getComboNum());
		}
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ExpForTwoLevelsGivesTwoAndSpellsFollowElements()
	{
		NewGame(1);
		// EXP 3 short of two levels' worth: the slime's 3 lifts LV from 1 to 3, with EXP 0 and the
		// NEXTEXP of level 3.
		P.cdata.setP(Para.EXP, GameData.getNextExp(1) + GameData.getNextExp(2) - 3);
		P.lvup(1);	// a slime's 3
		Assert.Equal(new[] { 3, 0, GameData.getNextExp(3) }, new[] { Para.LV, Para.EXP, Para.NEXTEXP }.Select(P.cdata.getP));
		P.cdata.setP(Para.LV, 29);
		P.cdata.setP(Para.EXP, P.cdata.getP(Para.NEXTEXP) - 3);
		float at = P.cdata.getPF(Map.Chara.ParaF.ATTACKTIME);
		P.lvup(1);	// to 30: the attack time bonus
		Assert.Equal(at - 0.1f, P.cdata.getPF(Map.Chara.ParaF.ATTACKTIME), 3);

		MapChara bat = Play.Find("Slime");
		bat.init(3, MapChara.Type.ENEMY, 3, 1, null);	// a bat guards with green, weak to fire, strong against thunder
		Game.PlayerData pd = Gd.sd.playerData;
		pd.equip(new Game.Item(Gd.lib_i, 401));
		// Damage is read with fire equipped, then thunder: fire gives power × 2 × 3 - guard and
		// thunder power × 3 / 2 - guard, in integer division, so power 7 gives 42 and 10 before
		// the guard.
		int fire = P.calcMagicDamage(P, bat), power = P.cdata.getPower(MapChara.Type.PLAYER), guard = bat.cdata.getGuard(MapChara.Type.ENEMY);
		pd.equip(new Game.Item(Gd.lib_i, 402));
		Assert.Equal(new[] { power * 2 * 3 - guard, power * 3 / 2 - guard }, new[] { fire, P.calcMagicDamage(P, bat) });
		Assert.Empty(Host.errors);
	}
}
