// The classes other code calls: MyDraw, MySound, MyAlert with MyTouch, MyHash, MyWork.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static ComponentTests;

/// <summary>
/// Each test gets its own MyWork; the constructor runs ComponentTests' Run(0) and then resets Host,
/// and Dispose fails the test if any error was logged and resets Host again.
/// </summary>
public class UtilityTests : IDisposable
{
	readonly MyWork w = new MyWork();
	public UtilityTests() { Run(0); Host.Reset(); }   // ComponentTests' set-up first
	public void Dispose() { Assert.Empty(Host.errors); Host.Reset(); }

	/// <summary>
	/// Sets the host's screen size and makes a main camera with MyCamera, then runs one step so it
	/// takes effect.
	/// </summary>
	static void Display(int width, int height)
	{
		Host.screenWidth = width;
		Host.screenHeight = height;
		new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().gameObject.AddComponent<MyCamera>();
		Run(1);
	}

	[Fact]
	public void DrawsScaleToTheVirtualScreen()
	{
		try
		{
			// 640x960 is twice the 320x480 put back in finally, so every draw is doubled: a 32x16
			// texture at 10,20 lands at (20, 40, 64, 32).
			Display(640, 960);
			new GameObject("GameData").AddComponent<GameData>();
			GameMain main = Make<GameMain>("GameMain");
			MyImageNum num = Make<MyImageNum>();
			num.load("img/num");
			Run(2);
			MyDraw d = main.GetComponent<MyDraw>();
			Assert.NotNull(main.GetComponent<MyWork>());
			Texture2D tex = new Texture2D(32, 16) { name = "t" };
			Host.drawn.Clear();
			d.draw(tex, 10, 20);
			// An alpha of 0.5 shows up as the tint color's alpha.
			d.draw(tex, 10, 20, 0.5f);
			d.drawScaled(tex, 0, 0, 100, 50);
			// drawScaledC centers at 100,100 scaled 0.5: doubled, the center is 200,200 and the
			// size 32x16, so the corner is 200 - 16 = 184, 200 - 8 = 192.
			d.drawScaledC(tex, 100, 100, 0.5f);
			// The source region, 8 wide and 4 high at 8,4, becomes UV fractions of 32x16 with v
			// flipped: 8/32 = 0.25 across and 1 - (4 + 4)/16 = 0.5 up.
			d.drawCopy(tex, 0, 0, 8, 4, 8, 4);
			d.drawCopy(tex, 0, 0, 8, 4, 8, 4, 0.5f);
			// Here the region at 8,0 gives a v of 1 - 4/16 = 0.75, and the 16x16 target doubles to
			// 32x32.
			d.drawCopyScaled(tex, 0, 0, 16, 16, 8, 0, 8, 4);
			d.setColorRect(255, 0, 0);
			// The rounded fill is three rectangles: a full middle band and a top and a bottom band
			// inset by 2 pixels, all doubled from the 10x10 asked for.
			d.fillRectRound(0, 0, 10, 10);
			d.label("hi", 5, 5);
			Assert.Equal(new[] {
				"Texture (20, 40, 64, 32) t", "Texture (20, 40, 64, 32) t _TintColor=1,1,1,0.5", "Texture (0, 0, 200, 100) t",
				"Texture (184, 192, 32, 16) t", "Texture (0, 0, 16, 8) t from (0.25, 0.5, 0.25, 0.25)", "Texture (0, 0, 16, 8) t from (0.25, 0.5, 0.25, 0.25) _TintColor=1,1,1,0.5",
				"Texture (0, 0, 32, 32) t from (0.25, 0.75, 0.25, 0.25)",
				"DrawTexture (2, 0, 16, 2) ", "DrawTexture (0, 2, 20, 16) ", "DrawTexture (2, 18, 16, 2) ", "Label (10, 10, 0, 0) hi" }, Host.drawn);
			Func<int, string> digit = n => " from " + new Rect(3 * n / 32f, 0, 3 / 32f, 1);   // a 32-pixel strip of ten
			Host.drawn.Clear();
			// 120 draws the digits 1, 2 and 0; draw(7, ..., 3) draws just one 7 in the last of
			// three places, while drawZero fills the places in front with zeros.
			num.draw(120, 0, 0);
			num.draw(7, 0, 0, 3);
			num.drawZero(7, 0, 0, 3);
			Assert.Equal(new[] { 1, 2, 0, 7, 0, 0, 7 }.Select(digit), Host.drawn.Select(s => s.Substring(s.IndexOf(" from"))));
			// Each digit is 3 pixels wide, doubled to 6, so the third place starts at 2 × 6 = 12.
			Assert.StartsWith("Texture (12, 0, 6, 64)", Host.drawn[3]);   // the last of three places
		}
		finally { Host.screenWidth = 320; Host.screenHeight = 480; }
	}

	[Fact]
	public void SoundPlaysPausesAndKeepsQuietWhenOff()
	{
		MySound s = Make<MySound>("sound");
		Run(1);
		AudioSource bgm = s.GetComponent<AudioSource>();
		// bgm2 looks the name up under sound/bgm and plays it looping.
		s.bgm2("field");
		Assert.True(bgm.isPlaying && bgm.loop);
		Assert.Equal("sound/bgm/field", bgm.clip.name);
		s.bgmPause();
		Assert.False(bgm.isPlaying);
		s.bgmReplay();
		Assert.True(bgm.isPlaying);
		// seLoad2 registers effects by index: se(1) plays "select", se2(0) plays "ok".
		s.seLoad2(new[] { "ok", "select" });
		s.groupSeLoad(2, new[] { "sound/se/g0", "sound/se/g1" });
		Host.played.Clear();
		s.se(1);
		s.se2(0);
		s.se("sound/se/x");
		s.groupSePlay(2, 1);
		s.groupSePlay2(2, 0);
		Assert.Equal(new[] { "sound/se/select", "sound/se/ok", "sound/se/x", "sound/se/g1", "sound/se/g0" }, Host.played);
		try
		{
			s.setVolumeBgm(0.25f);
			s.setVolumeSe(0.5f);
			Assert.Equal(0.25f, bgm.volume);
			// The first AudioSource carries the BGM; all the others take the effect volume.
			Assert.All(s.GetComponentsInChildren<AudioSource>().Skip(1), a => Assert.Equal(0.5f, a.volume));
			MySound next = Make<MySound>("next");
			next.init();
			Assert.Equal(0.25f, next.GetComponent<AudioSource>().volume);   // kept for the next scene's sound
		}
		finally { s.setVolumeBgm(1); s.setVolumeSe(1); }
		// While the sound is off, both effects and BGM stay silent; the last BGM asked for,
		// "town", starts when setOn is called.
		s.setOff();
		Assert.False(bgm.isPlaying);
		Host.played.Clear();
		s.se(0);
		s.bgm2("town");
		Assert.Empty(Host.played);
		s.setOn();
		Assert.True(bgm.isPlaying);
		Assert.Equal(new[] { "sound/bgm/town" }, Host.played);
		s.setOff(true);
		Assert.False(bgm.isPlaying);
		s.setOn();
		// After bgmStop, unlike after bgmPause, bgmReplay does not start the music again.
		s.bgmStop();
		s.bgmReplay();
		Assert.False(bgm.isPlaying);
	}

	[Fact]
	public void AlertAnswersTapsNotHoldsOrFlicks()
	{
		Display(320, 480);
		MyTouch t = new MyTouch();
		MyAlert a = new MyAlert(t);
		// Each frame advances the host, then the touch input, then the alert's tap check, then its
		// drawing.
		Action step = () => { Host.Frame(); t.task(); a.tap(); a.draw(); };
		Action<int> steps = n => { for (int i = 0; i < n; i++) step(); };
		Action<float, float, float, int> press = (x, y, dx, frames) =>
		{
			// y is flipped with 480 - y for the mouse; the press is held for the given frames and
			// released dx to the right.
			Host.SetMouse(new Vector3(x, 480 - y, 0), true);
			steps(frames);
			Host.SetMouse(new Vector3(x + dx, 480 - y, 0), false);
			steps(12);   // released, and the dialog's closing if it answered
		};
		a.show("one\ntwo", 3, MyAlert.MODE_OKCANCEL, false);
		steps(12);
		// A 25-frame hold is not taken as a tap, and neither is a 60-pixel flick.
		press(90, 250, 0, 25);   // held on OK
		press(90, 250, 60, 1);   // flicked from OK
		Assert.False(a.isEnd());
		// The cancel button gives ok false and hands back the tag 3.
		press(225, 250, 0, 1);   // cancel
		MyAlertInfo info = a.isEndInfo();
		Assert.True(a.isEnd());
		Assert.False(info.ok);
		Assert.Equal(3, info.tag);
		a.show("again", 4, MyAlert.MODE_OKCANCEL, true);
		steps(12);
		press(90, 250, 0, 1);
		Assert.True(a.isEndInfo().ok);
		a.show("note");
		steps(12);
		// With no mode given, a tap anywhere closes the alert, and no answer is given.
		press(10, 10, 0, 1);
		Assert.True(a.isEnd());
		Assert.Null(a.isEndInfo());
		// MODE_NONE answers with end set.
		a.show("plain\ntwo", 5, MyAlert.MODE_NONE, false);
		steps(12);
		Host.drawn.Clear();
		step();
		Assert.Contains("DrawTexture (0, 214.5, 320, 51) ", Host.drawn);   // two lines' height, as show(text) makes it
		press(10, 10, 0, 1);
		Assert.True(a.isEndInfo().end);
		// The count starts at 05 with two digits and tag 7: up on the first digit makes 15, down
		// on the second makes 14.
		a.showNum(5, 2, 7);
		steps(12);
		press(140, 175, 0, 1);   // up on the first digit
		press(180, 255, 0, 1);   // down on the second
		Assert.False(a.isEnd());
		press(160, 304, 0, 1);   // OK
		info = a.isEndInfo();
		Assert.True(info.ok);
		Assert.Equal(7, info.tag);
		Assert.Equal(14, info.num);
	}

	[Fact]
	public void HashKeepsValuesThroughItsSaveString()
	{
		MyHash h = new MyHash();
		h.set("name", "勇者");
		h.set("lv", 11);
		h.set("lv", 12);   // takes the place of 11
		h.setB("on", true);
		h.setB("flags", new[] { true, false, true });
		h.set("items", new[] { "a", "b" });
		h.set("hp", new[] { 5, 0, 7 });
		MyHash h2 = new MyHash();
		// Values go through getSavesData's string form into a second hash, so each type must come
		// back whole.
		h2.setSavesData(h.getSavesData());
		Assert.Equal("勇者", h2.getS("name"));
		Assert.Equal(12, h2.get("lv"));
		Assert.True(h2.getB("on"));
		Assert.Equal(new[] { true, false, true }, h2.getBA("flags"));
		Assert.Equal(new[] { "a", "b" }, h2.getsS("items"));
		Assert.Equal(new[] { 5, 0, 7 }, h2.gets("hp"));
		// Unknown names give false, and null for the array getters.
		Assert.False(h2.isName("none"));
		Assert.Null(h2.gets("none"));
		Assert.Null(h2.getsS("none"));
	}

	[Fact]
	public void StringHelpers()
	{
		// split trims spaces around each part; split2 also drops the empty part between repeated
		// separators.
		Assert.Equal(new[] { "a", "b", "c" }, w.split(" a, b ,c", ","));
		Assert.Equal(new[] { "a", "b" }, w.split2("a<><> b", "<>"));
		// lengthB counts a full-width character as 2 and a half-width kana as 1.
		Assert.Equal(4, w.lengthB("abあ"));
		Assert.Equal(2, w.lengthB("ｱｲ"));
		Assert.Equal("007", w.zero(7, 3));
		// strCut keeps whole characters within a width of 4: a (1) + あ (2) = 3, and い would make
		// 5.
		Assert.Equal("aあ", w.strCut("aあいう", 4));
		Assert.Equal(new[] { "abc", "def", "g" }, w.splitNum("abcdefg", 3));
		// splitNumEnglish breaks at spaces into lines of up to 10, each starting with the space it
		// broke at.
		Assert.Equal(new[] { " the quick", " brown fox" }, w.splitNumEnglish("the quick brown fox", 10));
		// trimSuper removes NUL, CR, LF and tab characters but keeps ordinary spaces.
		Assert.Equal("ab c", w.trimSuper("a\0b\r\n c\t"));
	}

	static void Near(Vector2 expected, Vector2 actual) { Assert.True(expected == actual, expected + " != " + actual); }

	[Fact]
	public void NumberGeometryAndSortHelpers()
	{
		// Rounds down to two places; the comparison uses four decimals.
		Assert.Equal(1.23f, w.toRoundDown(1.2389f, 2), 4);
		Assert.Equal(100, w.numUp(150, 20));
		Assert.Equal(-10, w.numUp(5, 20));
		// calcPos2 gives the point at the given distance from the first point toward the second.
		Near(new Vector2(1, 5), w.calcPos2(new Vector2(1, 0), new Vector2(1, 10), 5));
		Near(new Vector2(3, 0), w.calcPos2(Vector2.zero, new Vector2(10, 0), 3));
		// An angle of 90 moves along +x: from (0, 1) by 2 gives (2, 1).
		Near(new Vector2(2, 1), w.calcPosDoDis(new Vector2(0, 1), 90, 2));
		Assert.True(new Vector3(1, 1, 0) == w.getPosDotToFloat(260, 140));
		Assert.False(w.isRange(Vector3.zero, 1, new Vector3(0, 5, 0.5f)));
		// isRange measures in 3D, so a height of 5 is out of range 1; isRangeXZ ignores y, leaving
		// 0.5.
		Assert.True(w.isRangeXZ(Vector3.zero, 1, new Vector3(0, 5, 0.5f)));
		Assert.True(w.hitPointRect(new Vector2(9.9f, 0), new Rect(0, 0, 10, 10)));
		// The right edge at x = 10 is outside the rectangle.
		Assert.False(w.hitPointRect(new Vector2(10, 5), new Rect(0, 0, 10, 10)));
		Assert.True(new MyWork.TilePos(1, 2) != null);
		// sortSmall orders the first array by the second's values, smallest first: 10, 20, 30 give
		// 2, 3, 1; sortBig gives the reverse.
		Assert.Equal(new[] { 2, 3, 1 }, w.sortSmall(new[] { 1, 2, 3 }, new[] { 30, 10, 20 }));
		Assert.Equal(new[] { 1, 3, 2 }, w.sortBig(new[] { 1, 2, 3 }, new[] { 30, 10, 20 }));
	}

	[Fact]
	public void DateHelpers()
	{
		// UTC midnight comes out as 9:00 Japan time.
		Assert.Equal(new DateTime(2020, 1, 1, 9, 0, 0), w.localTimeToJpTime(new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc)));
		string s = "";
		// An empty string counts as over time and is set to now, so a second call within the hour
		// is false.
		Assert.True(w.isOverTime(ref s, 1));
		Assert.False(w.isOverTime(ref s, 1));
		s = DateTime.Now.AddHours(-2).ToString();
		Assert.True(w.isOverTime(ref s, 1));
		string day = "";
		Assert.True(w.isOverTimeDay(ref day));
		Assert.False(w.isOverTimeDay(ref day));
		Assert.True(w.isOverTimeDay(DateTime.Now.AddDays(-1)));
		DateTime d = DateTime.Now.AddMonths(-1);
		Assert.True(w.isOverTimeDay(ref d));
		Assert.False(w.isOverTimeDay(ref d));
		// 3723.5 seconds split into 1 hour, 2 minutes, 3 seconds and 50 hundredths.
		Assert.Equal(new[] { 1, 2, 3, 50 }, w.calcSecond(3723.5f));
		Assert.Equal("0:1:2.25", w.calcSecondToStr(62.25f));
		Assert.Equal("99:59.99", w.calcSecondToStrMinute(3723.5f));
	}

	[Fact]
	public void TablesFilesAndMobilePaths()
	{
		// The table is split by tab into rows and columns; [0, 1] is the first row's second
		// column.
		string[,] enemies = w.loadRTextData("Data/EnemyData", "\t");
		Assert.Equal("スライム", enemies[0, 1]);
		Assert.Equal("Goblin", enemies[1, 2]);
		w.saveD("worktest/a/b.dat", "データ");
		Assert.Equal("データ", w.loadD("worktest/a/b.dat"));
		w.saveText("worktest/t.txt", "一行目\n二行目");
		// The shorter second text replaces the whole file, with nothing left over from the first.
		w.saveText("worktest/t.txt", "短い");
		Assert.Equal("短い", w.loadText("worktest/t.txt"));
		w.deleteDFile("worktest/t.txt");
		Assert.False(w.isDFile("worktest/t.txt"));
		// A missing file loads as null.
		Assert.Null(w.loadText("worktest/t.txt"));
		w.directory("worktest/c");
		Assert.True(w.isDDirectory("worktest/c"));
		Assert.Equal(Application.temporaryCachePath + "/x", w.getDPathCache("x"));
		Assert.Equal("Save/m", w.getDPath("Save/m"));
		try
		{
			// On Android, mobile saves go under persistentDataPath.
			Application.platform = RuntimePlatform.Android;
			w.saveDmobile("worktest/m", "x");
			Assert.True(System.IO.File.Exists(Application.persistentDataPath + "/worktest/m"));
			Assert.True(w.isDFileMobile("worktest/m"));
			Assert.Equal("x", w.loadDmobile("worktest/m"));
		}
		finally { Application.platform = RuntimePlatform.LinuxPlayer; }
		Assert.True(w.isNet());   // this machine's Ethernet is up
	}

	[Fact]
	public void PrefsCiphersAndSerializedClasses()
	{
		w.savePref("k", "v");
		Assert.True(w.isSaveData("k"));
		w.deletePref("k");
		Assert.False(w.isSaveData("k"));
		// Two calls give different 32-character keys.
		string key = w.makeKey32(), iv = w.makeKey32();
		Assert.Equal(32, key.Length);
		Assert.NotEqual(key, iv);
		// The text is repeated 100 times so it spans many cipher blocks.
		string text = string.Concat(Enumerable.Repeat("セーブ{\"gold\":123}", 100));
		string sealedText = w.ango(text, key, iv);
		Assert.DoesNotContain("gold", sealedText);
		Assert.Equal(text, w.trimSuper(w.hukugo(sealedText, key, iv)));   // zero padding trimmed, as GameData does
		w.setAngo32(key, iv);
		w.savePrefAngo("p", "秘密");
		// The stored preference is the encrypted form; only loadPrefAngo gives the text back.
		Assert.NotEqual("秘密", w.loadPref("p"));
		Assert.Equal("秘密", w.loadPrefAngo("p"));
		List<string> list = new List<string> { "a", "b" };
		Assert.Equal(list, (List<string>)w.stringToClass(w.classToString(list)));
	}

	[Fact]
	public void MazeIsWallsAndPassagesAllJoined()
	{
		// The same seed before each maker makes the two mazes identical.
		Host.Seed(3);
		int[,] m = w.makeMero(11, 9);
		Host.Seed(3);
		int[][] jagged = w.makeMeroJagged(11, 9);
		Assert.Equal(11, jagged.Length);
		// A breadth-first search from corner 0,0 over cells holding 0 counts every passage it can
		// reach.
		Queue<int[]> open = new Queue<int[]>(new[] { new[] { 0, 0 } });
		HashSet<int> seen = new HashSet<int> { 0 };
		while (open.Count > 0)
		{
			int[] p = open.Dequeue();
			foreach (int[] d in new[] { new[] { 1, 0 }, new[] { -1, 0 }, new[] { 0, 1 }, new[] { 0, -1 } })
			{
				int x = p[0] + d[0], y = p[1] + d[1];
				// x * 9 + y is a unique key for each cell, since y stays below 9.
				if (x >= 0 && y >= 0 && x < 11 && y < 9 && m[x, y] == 0 && seen.Add(x * 9 + y)) open.Enqueue(new[] { x, y });
			}
		}
		int passages = 0;
		for (int x = 0; x < 11; x++)
			for (int y = 0; y < 9; y++)
			{
				Assert.Equal(m[x, y], jagged[x][y]);
				Assert.InRange(m[x, y], 0, 1);
				if (x == 0 || y == 0 || x == 10 || y == 8) Assert.Equal(0, m[x, y]);   // the border is open
				else if (x % 2 == 1 && y % 2 == 1) Assert.Equal(1, m[x, y]);   // pillars between the cells
				if (m[x, y] == 0) passages++;
			}
		// The 11x9 border holds 99 - 63 = 36 open cells and the interior holds 20 pillars, so more
		// than 56 passages means at least 21 interior cells were dug.
		Assert.True(passages > 36 + 20, "dug " + (passages - 36));
		Assert.Equal(passages, seen.Count);   // every passage is reached
	}

	[Fact]
	public void AnimatorChecksReadTheStateAndParameters()
	{
		Animator a = new GameObject("a").AddComponent<Animator>();
		// The state Run is set at a normalized time of 0.5, with the parameter jump.
		Host.SetAnimator(a, "Run", 0.5f, "jump");
		Assert.False(w.isAnimatorEnd(a, "Run"));
		Assert.True(w.isAnimatorStateFullPath(a, "Base Layer.Run"));
		Assert.True(w.isAnimatorState(a, "Run"));
		Assert.False(w.isAnimatorState(a, "Walk"));
		Assert.True(w.isAnimatorPara(a, "jump"));
		Assert.False(w.isAnimatorPara(a, "fall"));
		Assert.Equal(-1, w.getAnimatorLoopNum(a, "Walk"));
		// At 2.3 the state counts as ended and has looped 2 times; jump is no longer set.
		Host.SetAnimator(a, "Run", 2.3f);
		Assert.True(w.isAnimatorEnd(a, "Run"));
		Assert.True(w.isAnimatorEndFullPath(a, "Base Layer.Run"));
		Assert.False(w.isAnimatorEndFullPath(a, "Base Layer.Walk"));
		Assert.Equal(2, w.getAnimatorLoopNum(a, "Run"));
		Assert.False(w.isAnimatorPara(a, "jump"));
	}

	[Fact]
	public void ButtonClicksCallTheirMethods()
	{
		Button b = Make<Button>("b", true);
		int got = 0;
		string name = null;
		// All three handlers are added to the same button, so one click adds 1 and 10 to make 11,
		// and sets the name.
		w.setButtonClick(b, () => got++);
		w.setButtonClick(b, x => got += x, 10);
		w.setButtonClick(b, s => name = s, "s");
		b.onClick.Invoke();
		Assert.Equal(11, got);
		Assert.Equal("s", name);
	}
}
