/*
 * Plays the shop, the inn, the menu, the save slots, the OK dialog and the info window on map 40
 * through the Harness helpers. NewGame here adds a chosen amount of gold to a new game; Shop talks
 * to event 20 and opens its buy or sell list; Slot clicks a good twice; results are read from the
 * game data and from Shown, the UI texts as "name: text" lines. The save test deletes the Save
 * directory first, then restarts the world at the title with Harness.Start and loads from there.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using EventSys;
using Xunit;
using static Harness;

// Shop, inn, menu, save slots, the OK dialog and the info window, played
// like the example: map 40's shop (event 20, script 201) and inn (event 21, script 202) by the start.
public class ShopMenuSaveTests
{
	static Game.PlayerData Pd { get { return Gd.sd.playerData; } }
	/// <summary>
	/// Carriage returns are removed so the expected "\n" line endings match.
	/// </summary>
	static string Shown() { return Play.Show().Replace("\r", ""); }
	/// <summary>
	/// The NumSelect object exists only while a count is being picked, so its presence shows
	/// whether a good could be chosen.
	/// </summary>
	static bool Picker() { return GameObject.Find("NumSelect") != null; }

	/// <summary>
	/// Each click must succeed; a failure names the button that could not be clicked.
	/// </summary>
	static void C(params string[] names) { foreach (string n in names) Assert.True(Play.Click(n), n); }

	/// <summary>
	/// This hides Harness.NewGame in this class and adds gold after that new game starts.
	/// </summary>
	static void NewGame(int gold)
	{
		Harness.NewGame();
		Gd.addGold(gold);
	}

	// Into the shop's buy or sell list.
	static void Shop(string list)
	{
		Talk("Event20");
		Assert.Equal("This is Shop. ", Said());
		Next();
		C(list); Play.Wait(1);
	}

	// A good's slot: the first tap selects it, the second asks for the picker.
	static void Slot(int n)
	{
		// n picks which of the ShopItemBase clones gets clicked.
		Assert.True(Play.Click("ShopItemBase(Clone)", n));
		Assert.True(Play.Click("ShopItemBase(Clone)", n));
		Play.Wait(0.5f);
	}

	/// <summary>
	/// Confirms the picked count, then closes the info window that follows a deal.
	/// </summary>
	static void Ok() { C("button_ok"); Play.Wait(1); C("button_info"); Play.Wait(1); }

	[Fact]
	public void ShopBuysWithThePickerAndSellsAtHalfPrice()
	{
		NewGame(50);
		Shop("button_menu_buy");
		Slot(1);
		// The picker starts at 1, so two +1 clicks make 3.
		C("button_addNum1", "button_addNum1");
		Assert.Contains("text_num: 3\n", Shown());
		C("button_ok"); Play.Wait(1);
		// A herb costs 6, so three take 18: 50 - 18 = 32.
		Assert.Equal(50 - 3 * 6, Gd.getGold());
		Assert.Equal(3, Pd.getItemNum(1));
		Assert.Contains("text_text: Bought 3 Herb!\n", Shown());
		C("button_info", "button_cancel"); Play.Wait(1);

		C("button_menu_sell"); Play.Wait(1);
		// A full-width space comes before the good's name.
		Assert.Contains("text_normal_name: 　Herbx3\n", Shown());
		Slot(1); Ok();
		// The picker starts at 1, so one herb is sold at half its price of 6: 32 + 3 = 35.
		Assert.Equal(32 + 3, Gd.getGold());
		Assert.Equal(2, Pd.getItemNum(1));
		C("button_cancel"); Play.Wait(1);
		C("button_menu_cancel"); Play.Wait(1);
		Assert.Equal("Thanks.", Said());
		Next();
		Assert.True(Sc.isEnd());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ShopRefusesShortGoldAndFullStockAndUnlocksGoodsBySales()
	{
		NewGame(0);
		Shop("button_menu_buy");
		Slot(1);
		Assert.False(Picker());	// no gold
		Gd.addGold(1000);
		// 99 Jelly are held, and this assertion shows the shop refusing any more.
		Pd.addItem(501, 99);
		Slot(3);
		Assert.False(Picker());	// 99 Jelly held
		// With 97 held, the +10 click is held to 2.
		Pd.useItem(501, 2);
		Slot(3);
		C("button_addNum10");
		Assert.Contains("text_num: 2\n", Shown());	// room for 2 more
		C("button_numCancel"); Play.Wait(1);
		Slot(4);
		// A locked good opens no picker; its slot shows what unlocks it.
		Assert.False(Picker());	// Thunder Book: locked
		Assert.Contains("text_lock_name: 　Thunder Book\n", Shown());
		Assert.Contains("text_des: Jellyx3 Sales start to be selling these\n", Shown());

		C("button_cancel"); Play.Wait(1);
		C("button_menu_sell"); Play.Wait(1);
		// The picker starts at 1 and one +1 makes 2 Jelly sold.
		Slot(1); C("button_addNum1"); C("button_ok"); Play.Wait(1);
		Assert.Contains("text_text: Sold 2 Jelly! / \n", Shown());
		C("button_info"); Play.Wait(1);
		Assert.True(Play.Click("ShopItemBase(Clone)", 1)); Play.Wait(0.5f);	// still selected: the picker at once
		C("button_ok"); Play.Wait(1);
		// The third Jelly sold meets the three sales the description asked for, and Thunder Book
		// is added.
		Assert.Contains("text_text: Sold 1 Jelly! / Add new item! Thunder Book / \n", Shown());
		C("button_info", "button_cancel"); Play.Wait(1);
		C("button_menu_buy"); Play.Wait(1);
		Assert.Contains("text_normal_price: 36\n", Shown());
		Slot(4);
		// Now that it is unlocked, Thunder Book's slot opens the picker.
		Assert.True(Picker());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void InnTakesGoldFadesHealsAndCountsTheStay()
	{
		NewGame(25);
		MapChara p = Play.Player();
		// Damage 7 on a player with 10 HP leaves 3, which the inn then heals.
		p.cdata.damage(7);
		Talk("Event21");
		Assert.Equal("This is Inn. Would you like your stay? ", Said());
		Next();
		Assert.Contains("text_gold: 25\n", Shown());
		Next();
		Assert.Contains("text_select0: Yes(10Gold)\n", Shown());
		C("button_select0"); Play.Wait(1);
		Assert.Equal("But please go slowly.", Said());
		// The stay costs 10: 25 - 10 = 15, and map 40's stay count becomes 1.
		Assert.Equal(15, Gd.getGold());
		Assert.Equal(1, Gd.sd.mapData[40].getInnNum());
		Next(0.5f);
		Assert.NotNull(GameObject.Find("Ef_fade(Clone)"));
		Play.Wait(1);
		Assert.Equal("Zzz.....", Said());
		// HP is still 3 while the sleep page shows; it is back to the full 10 after Next(2).
		Assert.Equal(3, p.cdata.getHp());
		Next(2);
		Assert.Equal(10, p.cdata.getHp());
		Assert.Equal("See you please come.", Said());
		Next();
		Assert.True(Sc.isEnd());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void InnRefusesShortGoldAndEndsPolitelyWhenNotStaying()
	{
		// 5 gold is short of the 10 a stay costs.
		NewGame(5);
		for (int choice = 0; choice < 2; choice++)
		{
			Talk("Event21");
			Next(); Next();
			C("button_select" + choice); Play.Wait(1);
			// Choice 0 asks to stay but is refused for gold; choice 1 declines.
			Assert.Equal(choice == 0 ? "Gold is not enough. See you please come." : "Please, stayed next time.", Said());
			Next();
			Assert.True(Sc.isEnd());
		}
		// Neither path takes gold or counts a stay.
		Assert.Equal(5, Gd.getGold());
		Assert.Equal(0, Gd.sd.mapData[40].getInnNum());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void MenuShowsStatusClosesSavesAndGoesToTheTitle()
	{
		NewGame(12);
		// Equipping item 153 is what gives the "+6" on power in the status line.
		Pd.equip(new Game.Item(Gd.lib_i, 153));
		C("button_menu"); Play.Wait(1);
		Assert.True(Game.GameCtr.isScene(Game.GameCtr.Scene.MENU));
		// Opening the menu stops all enemies; closing it lets them move again.
		Assert.True(MapChara.isAllEnemyStop());
		string s = Shown();
		Assert.Contains("text_strength: Lv1 / Hp10/10+0 / Mp0/0+0 / Power7+6 / Guard5+0 / AttackTime0.8--0.1 /  / Next160\n", s);
		Assert.Contains("text_equip0: Hero Sword\n", s);
		Assert.Contains("text_gold: 12\n", s);
		Assert.Contains("text_playTime: 00:00\n", s);
		C("button_end"); Play.Wait(1);
		Assert.True(Game.GameCtr.isScene(Game.GameCtr.Scene.NORMAL));
		Assert.False(MapChara.isAllEnemyStop());

		C("button_menu"); Play.Wait(1);
		C("button_save");
		Assert.Contains("text_slot0: 1. ", Shown());
		C("button_cancel");
		// Cancel closes the slot window at once, with no wait needed.
		Assert.Null(GameObject.Find("SaveAndLoad(Clone)"));
		C("button_title"); Play.Wait(1);
		Assert.Equal("Title", Host.sceneName);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void SaveSlotsKeepMapTileLevelItemsGoldAndFlags()
	{
		// Earlier saves are removed so that slot 0 is sure to be empty.
		if (Directory.Exists("Save")) Directory.Delete("Save", true);
		NewGame(40);
		Pd.addItem(1, 2);
		Gd.sd.eventVariables[3] = 7;
		Gd.sd.mapData[40].setEventDead(21);
		Play.Player().cdata.setP(Map.Chara.Para.LV, 5);
		// The player walks away from the start so that the loaded position shows it was saved.
		Play.TapAt(28, -15); Play.Wait(2);
		Vector3 at = Play.Player().transform.position;
		C("button_menu"); Play.Wait(1);
		C("button_save", "button_slot1");
		Assert.Contains("text_text: Saved\n", Shown());
		Assert.DoesNotContain("gold", File.ReadAllText("Save/save1"));	// encrypted
		// Only the chosen slot's file is written.
		Assert.False(File.Exists("Save/save0"));

		// Start resets the statics and loads the title without starting a new game.
		Harness.Start();
		C("button_load");
		string s = Shown();
		Assert.Contains("text_slot0: 1. No data\n", s);
		// A used slot shows level, HP, MP, map name and play time.
		Assert.Contains("text_slot1: 2. Lv5 Hp10/10 Mp0/0 / Starting Plains 00:00\n", s);
		C("button_slot0"); Play.Wait(1);
		Assert.Equal("Title", Host.sceneName);	// an empty slot does not load
		C("button_slot1"); Play.Wait(5);
		Assert.Equal("Game", Host.sceneName);
		Assert.Equal(40, Map.Map.mapID);
		Assert.Equal(at, Play.Player().transform.position);
		Assert.Equal(5, Play.Player().cdata.getP(Map.Chara.Para.LV));
		Assert.Equal(40, Gd.getGold());
		Assert.Equal(2, Pd.getItemNum(1));
		Assert.Equal(7, Gd.sd.eventVariables[3]);
		// Event 21 was set dead before saving, so it is missing after the load while event 20 is
		// back.
		Assert.Null(Play.Find("Event21"));
		Assert.NotNull(Play.Find("Event20"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void OkDialogAloneTakesClicksUntilClosed()
	{
		NewGame(0);
		bool closed = false;
		// The callback runs when OK is clicked; until then other buttons can't be clicked.
		Gd.makeWindowOK("Note", "Note", () => closed = true);
		Assert.Contains("text_coment: Note\n", Shown());
		Assert.False(Play.Click("button_menu"));
		C("button_ok");
		Assert.True(closed);
		Assert.Null(GameObject.Find("MyWindow(Clone)"));
		C("button_menu"); Play.Wait(1);
		Assert.True(Game.GameCtr.isScene(Game.GameCtr.Scene.MENU));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void InfoWindowShrinksAwayAndTheBarShowsMessagesInTurn()
	{
		NewGame(0);
		// The window is given two texts, and the English one is shown.
		Game.GameCtr.infoWindow("セーブしました", "Saved");
		Assert.Contains("text_text: Saved\n", Shown());
		C("button_info"); Play.Wait(1);
		Assert.Null(GameObject.Find("Info(Clone)"));

		Game.SmallTextBar.add("one");
		Game.SmallTextBar.add("two");
		// Messages added to the bar show one at a time in the order added: "one" must go before
		// "two" appears.
		Assert.True(Until(() => Shown().Contains("  text: one\n")));
		Assert.True(Until(() => !Shown().Contains("  text: one\n")));
		Assert.True(Until(() => Shown().Contains("  text: two\n")));
		Play.Wait(2);
		// Two seconds after the last message the bar object is removed.
		Assert.Null(GameObject.Find("bar"));
		Assert.Empty(Host.errors);
	}
}
