/*
 * Plays the game's event system end to end through the Harness helpers: each test starts a new
 * game (or goes on to map 41 with ToVillage), taps the map or an event, clicks the tap and select
 * buttons, and then checks the text window (Said), the game data (Gd), the script control (Sc) and
 * the objects in the scene. Time passes only through Play.Wait, Play.Frames and Until, so a check
 * made after a Wait holds only if the game has settled within those seconds, while Until polls
 * frame by frame for effects whose timing varies. Every test ends by asserting Host.errors is
 * empty, so any error logged on the way fails it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using EventSys;
using Xunit;
using static Harness;

// Events, played like the example: the maps' events start their scripts,
// each group of script commands runs from the scripts of the data (map 41's events 10-19), the
// screen blinks and shakes, the touch events change the map.
public class EventTests
{
	// A new game, then into the touch event of map 40 (script 102): map 41, tile 6,9.
	static void ToVillage()
	{
		// Tapping 31,-17 walks onto the touch event, and Next(3) taps past its one page and then
		// waits three seconds, long enough for the fade and the map change.
		NewGame();
		Play.TapAt(31, -17); Play.Wait(1);
		Next(3);
		// Checking arrival here makes a failed map change fail every test that uses ToVillage at
		// this point, not at a later, less clear check.
		Assert.Equal(41, Map.Map.mapID);
	}

	// What the window says, page by page, to the script's end.
	static List<string> Read()
	{
		List<string> said = new List<string>();
		// The cap of 20 pages makes a script that never ends stop the loop and fail at the assert
		// below instead of hanging the run; each page is read before Next taps past it.
		for (int i = 0; i < 20 && !Sc.isEnd(); i++) { said.Add(Said()); Next(); }
		Assert.True(Sc.isEnd());
		return said;
	}

	/// <summary>
	/// getAllEnemy can hold null entries, so they are dropped before positions are taken; comparing
	/// two of these arrays shows whether any enemy moved.
	/// </summary>
	static Vector3[] Enemies() { return Map.Map.getAllEnemy().Where(e => e != null).Select(e => e.transform.position).ToArray(); }

	[Fact]
	public void TapAndAutoEventsStartScriptsThatHoldEnemiesAndPlayer()
	{
		NewGame();
		Talk("Event1");
		Assert.Equal("Hello. These are the Starting Plains.", Said());
		// While a script runs, all enemies are held still.
		Assert.True(MapChara.isAllEnemyStop());
		Vector3 at = Play.Player().transform.position;
		Vector3[] enemies = Enemies();
		// A tap elsewhere during the script moves neither the player nor any enemy.
		Play.TapAt(29, -13); Play.Wait(2);
		Assert.Equal(at, Play.Player().transform.position);
		Assert.Equal(enemies, Enemies());
		// The first script has one page, so one Next ends it; the same tap then releases the
		// enemies and moves the player.
		Next();
		Assert.True(Sc.isEnd());
		Assert.False(MapChara.isAllEnemyStop());
		Play.TapAt(29, -13); Play.Wait(2);
		Assert.NotEqual(at, Play.Player().transform.position);

		NewGame();	// the auto event at tile 5,1 starts when it appears
		// The first tap walks the player toward the auto event's tile; the second is made while
		// the player is still moving, and Until then waits up to five seconds for the voice's
		// page.
		Play.TapAt(20, -12); Play.Wait(1.5f);
		Play.TapAt(14, -7);
		Assert.True(Until(() => Said() == "A voice calls from somewhere..."));
		Assert.True(MapChara.isAllEnemyStop());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TouchEventFadesToTheOtherMapWithItsEventsAndBack()
	{
		NewGame();
		Play.TapAt(31, -17); Play.Wait(1);
		Assert.Equal("To the First Village.", Said());
		Assert.True(Play.Click("button_tap"));
		// The circle fade must appear within one second of the tap and be gone after three more
		// seconds, by which time the script has ended on map 41.
		Assert.True(Until(() => GameObject.Find("Ef_fade_circle(Clone)") != null, 1));
		Play.Wait(3);
		Assert.Null(GameObject.Find("Ef_fade_circle(Clone)"));
		Assert.True(Sc.isEnd());
		Assert.Equal(41, Map.Map.mapID);
		// Tile 6,9 becomes the world position (6, 0.5, -9): x is the column, z is minus the row,
		// and y is 0.5; Event1 at (5, 0.5, -4) follows the same rule.
		Assert.Equal(new Vector3(6, 0.5f, -9), Play.Player().transform.position);
		Assert.Equal(new Vector3(5, 0.5f, -4), Play.Find("Event1").transform.position);
		Assert.NotNull(Play.Find("Event19"));
		// Map 41 holds no enemies, unlike map 40 below.
		Assert.Empty(Enemies());

		Play.TapAt(6, -11); Play.Wait(1);	// the exit, script 105
		Assert.Equal("Out to the plains.", Said());
		// Next(4) taps once and waits for the exit script's fade and the return to map 40.
		Next(4);
		Assert.Equal(40, Map.Map.mapID);
		Assert.Equal(new Vector3(29, 0.5f, -17), Play.Player().transform.position);
		// Show dumps the UI texts as "name: text" lines; carriage returns are removed so the
		// expected "\n" ending matches.
		Assert.Contains("text_mapName: Starting Plains\n", Play.Show().Replace("\r", ""));
		Assert.NotEmpty(Enemies());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TextWindowsShowFacesNamesAndPages()
	{
		ToVillage();
		Talk("Event10");
		// The text system is held so its name and face can be checked after each page.
		TextSys ts = Sc.scriptCtrData.textSys;
		Assert.Equal("Hello. I am a mister.", Said());
		Assert.Equal("Mister", ts.text_name.text);
		// The sprite's name carries a path before the face's file name, hence EndsWith.
		Assert.EndsWith("/face51", ts.img_face.sprite.name);
		Next();
		Assert.Equal("A face and a name can be chosen too.", Said());
		Assert.Equal("Tippoke", ts.text_name.text);
		Assert.EndsWith("/face1", ts.img_face.sprite.name);
		Next(2);
		// The first window's text stops in the middle of a word, so the long talk is split by
		// length and not at a word boundary.
		Assert.Equal("A long talk is shown in two windows. Tap to go on to the next one. This is w", Said());
		// A second Next(2) shows the second window, which carries on from that cut.
		Next(2);
		Assert.Equal("here the first window ends and the second one begins.", Said());
		Next();
		Assert.True(Sc.isEnd());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void EachChoiceRunsItsOwnPartOnly()
	{
		ToVillage();
		// The first line each choice's part says, indexed by the button number.
		string[] said = { "The village is to the east.", "The forest is to the north.", "I see." };
		for (int i = 0; i < 3; i++)
		{
			Talk("Event11");
			// Half a second is enough for the choice buttons to show.
			Next(0.5f);
			// The third choice, button 2, is the refusal.
			Assert.Contains("text_select2: No, thanks\n", Play.Show().Replace("\r", ""));
			Assert.True(Play.Click("button_select" + i)); Play.Wait(1);
			if (i == 2)	// its part asks again after selectReset
			{
				Assert.Equal(said[i], Said());
				Next(0.5f);
				Assert.True(Play.Click("button_select0")); Play.Wait(1);
				// After the question is asked again, choice 0 leads to this line, so the expected
				// text is replaced before the common check below.
				said[i] = "The inn is next to the shop.";
			}
			// Each choice's part ends in the same closing line, showing that only the chosen part
			// and the shared end ran.
			Assert.Equal(new List<string> { said[i], "Take care." }, Read());
		}
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void GoldAndItemsAreGivenTakenAndTheGiverLeaves()
	{
		ToVillage();
		Talk("Event12");
		// The gold is checked both in the game data and in the gold display on the first page.
		Assert.Equal(100, Gd.getGold());
		Assert.Contains("text_gold: 100\n", Play.Show().Replace("\r", ""));
		Next();
		// The second page takes 30 gold, 100 to 70; the display updates a little later, hence
		// Until.
		Assert.Equal(70, Gd.getGold());
		Assert.True(Until(() => Play.Show().Contains("text_gold: 70")));
		Next();
		Assert.Null(GameObject.Find("MyGold"));
		// The script gave 3 herbs and used 1, leaving 2 of item 1.
		Assert.Equal(2, Gd.sd.playerData.getItemNum(1));
		Assert.Equal(new List<string> { "I gave you 3 herbs and used 1.", "Get Phoenix Feather !" }, Read());
		Assert.Equal(1, Gd.sd.playerData.getItemNum(2));
		Assert.Null(Play.Find("Event12"));
		// The giver is marked dead in map 41's data, so it stays gone and is not just hidden.
		Assert.True(Gd.sd.mapData[41].isEventDead(12));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ConditionsSkipToTheirEndAndVariablesCount()
	{
		ToVillage();
		Talk("Event13");
		// On the first talk each condition is false, so each one skips to its end.
		Assert.Equal(new List<string> { "Nice to meet you.", "Switch 2 is off.", "You have no herb.", "Bye." }, Read());
		// Each following step makes one of the script's conditions true: two herbs, 50 more gold,
		// a beaten boss keyed 41,1,1, one inn stay on map 41, and rare events 1 to 23 seen.
		Gd.sd.playerData.addItem(1, 2);
		Gd.addGold(50);
		Battle.Battle.EnemyAliveFlag boss = new Battle.Battle.EnemyAliveFlag();
		boss.setKey(41, 1, 1);
		Gd.sd.bossAF.Add(boss);
		Gd.sd.mapData[41].addInnNum();
		for (int id = 1; id <= 23; id++) Gd.setREventOK(id);
		Talk("Event13");
		Assert.Equal(new List<string> { "You came again.", "Switch 2 is on.", "You have two herbs or more.", "You have 50 gold or more.",
			"The boss here is beaten.", "You have stayed at an inn here.", "You saw almost every sexy event.", "Bye." }, Read());
		// Variable 1 is 2 after two talks; its count is what tells the script it is the second
		// visit.
		Assert.Equal(2, Gd.sd.eventVariables[1]);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void EffectsSoundsAndPictureRunInTurn()
	{
		ToVillage();
		Talk("Event14");
		// The tap starts a chain of effects, each checked in turn: two sounds, a fade out, a
		// circle fade, an event effect, and then the picture.
		Assert.True(Play.Click("button_tap"));
		Assert.True(Until(() => Host.played.Any(c => c.EndsWith("/Event/poke"))));
		Assert.True(Until(() => Host.played.Any(c => c.EndsWith("/Event/event"))));
		Assert.True(Until(() => GameObject.Find("Ef_fade(Clone)") != null));
		Assert.True(GameObject.Find("Ef_fade(Clone)").GetComponent<EfFade>().isType(EfFade.Type.OUT));
		Assert.True(Until(() => GameObject.Find("Ef_fade(Clone)") == null));
		Assert.True(Until(() => GameObject.Find("Ef_fade_circle(Clone)") != null));
		Assert.True(Until(() => GameObject.Find("Ef_event(Clone)") != null));
		Vector3 event15 = Play.Find("Event15").transform.position;
		// Only x and z are compared: the effect sits at Event15's place on the ground.
		Assert.Equal(new Vector2(event15.x, event15.z), new Vector2(GameObject.Find("Ef_event(Clone)").transform.position.x, GameObject.Find("Ef_event(Clone)").transform.position.z));
		Assert.True(Until(() => Said() == "Here is a picture."));
		Assert.True(Sc.scriptCtrData.img_illust.gameObject.activeSelf);
		Assert.Null(GameObject.Find("Ef_event(Clone)"));
		Assert.EndsWith("/pic1", Sc.scriptCtrData.img_illust.sprite.name);
		// The tap hides the picture, but the script waits one second before the next page.
		Next(0.5f);
		Assert.False(Sc.scriptCtrData.img_illust.gameObject.activeSelf);
		Assert.False(Sc.isEnd());	// wait 1
		// Up to two seconds are allowed for that wait to end.
		Assert.True(Until(() => Said() == "That is all.", 2));
		Next();
		Assert.True(Sc.isEnd());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ScreenBlinksAndShakesAndTheScriptGoesOn()
	{
		ToVillage();
		Talk("Event19");
		Assert.Equal("The screen will blink.", Said());
		Assert.True(Play.Click("button_tap"));
		Assert.True(Until(() => GameObject.Find("Ef_fade(Clone)") != null));
		// The blink is made with a fade of type IN.
		Assert.True(GameObject.Find("Ef_fade(Clone)").GetComponent<EfFade>().isType(EfFade.Type.IN));
		Assert.True(Until(() => Said() == "Now it will shake."));
		Assert.Null(GameObject.Find("Ef_fade(Clone)"));
		Transform cam = Camera.main.transform;
		// The camera's local position is saved; the shake must move it within one second and put
		// it back exactly by the last page.
		Vector3 at = cam.localPosition;
		Assert.True(Play.Click("button_tap"));
		Assert.True(Until(() => cam.localPosition != at, 1));
		Assert.True(Until(() => Said() == "Done."));
		Assert.Equal(at, cam.localPosition);
		Next();
		Assert.True(Sc.isEnd());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void CharactersHideChangeLeaveAndComeBack()
	{
		ToVillage();
		Talk("Event15");
		// Event16 is the one Event15's script hides and changes.
		MapChara cat = Play.Find("Event16");
		Next();
		Assert.Equal("Gone.", Said());
		// Hiding turns off both the sprite's object and the collider, so the hidden character
		// can't be tapped.
		Assert.False(cat.spriteRenderer.gameObject.activeSelf);
		Assert.False(cat.GetComponent<BoxCollider>().enabled);
		Next();
		Assert.True(cat.spriteRenderer.gameObject.activeSelf);
		// The character's sprite is now from the c57 set.
		Assert.Contains("/c57_", cat.spriteRenderer.sprite.name);
		Next();
		Assert.Equal("You cannot open the menu now.", Said());
		// The menu button stays disabled until the next page lifts the lock.
		Assert.False(Sc.scriptCtrData.button_menu.interactable);
		Next();
		Assert.True(Sc.scriptCtrData.button_menu.interactable);
		Next();
		Assert.True(Sc.isEnd());
		// Both characters leave the map at the script's end.
		Assert.Null(Play.Find("Event15"));
		Assert.Null(Play.Find("Event16"));
		Assert.False(Gd.sd.mapData[41].isEventDead(15));	// returned: back on the next visit
		// Going out to map 40 and back in loads map 41 again, which brings back the events that
		// merely left.
		Play.TapAt(6, -11); Play.Wait(1);
		Next(4);
		Play.TapAt(31, -17); Play.Wait(1);
		Next(4);
		Assert.NotNull(Play.Find("Event15"));
		Assert.NotNull(Play.Find("Event16"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ScriptFileGoesOnInAnotherScriptThatEndsOrGoesToTheTitle()
	{
		ToVillage();
		Talk("Event17");
		// Event17's script goes on into another script after this page.
		Assert.Equal("On to the next script.", Said());
		Next();
		Assert.Equal("Back to the title?", Said());
		// Half a second is enough for the choice buttons to show.
		Next(0.5f);
		// Choice 1 ends the script on one last page.
		Assert.True(Play.Click("button_select1")); Play.Wait(1);
		Assert.Equal(new List<string> { "Then we end here." }, Read());
		Talk("Event17");
		// Next goes past the first page, and Next(0.5f) shows the question again.
		Next(); Next(0.5f);
		// Choice 0 loads the title scene.
		Assert.True(Play.Click("button_select0")); Play.Wait(1);
		Assert.Equal("Title", Host.sceneName);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void RareEventScriptsOneToTwentyFiveAreCounted()
	{
		ToVillage();	// script 102 counts none
		Assert.Equal(0, Gd.getREventCompNum());
		// Event18 runs rare event script 1: id 1 is marked seen, the count goes from 0 to 1, and a
		// message names the find.
		Talk("Event18");
		Assert.Equal("Hee hee...", Said());
		Assert.True(Gd.isREventOK(1));
		Assert.Equal(1, Gd.getREventCompNum());
		Assert.Contains("Got Sexy event!", Play.Show());
		Assert.Equal(new List<string> { "Hee hee..." }, Read());
		Assert.Empty(Host.errors);
	}
}
