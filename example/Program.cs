// The start: does the engine's part (scenes, prefabs, frames at 60 a second of game time) and
// plays the game from typed commands, one a line, until the end of input or `quit`.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main()
	{
		Play.Start();
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit" && !Host.quit)
		{
			try { Console.Write(Play.Run(line)); }
			catch (Exception e) { Console.Error.WriteLine("[stand-in] " + e); }	// as Unity logs an exception in a UI call and goes on
		}
	}
}

// What a typed command does; tests call the same.
public static class Play
{
	// Registers the world and loads the title (a fresh stand-in, a fixed seed).
	public static void Start()
	{
		Host.Reset();
		Host.Seed(1);
		World.Register();
		Host.LoadScene("Title");
		Frames(1);
	}

	public static string Run(string line)
	{
		string[] w = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return "";
		string arg = line.Trim().Substring(w[0].Length).Trim();
		switch (w[0])
		{
			case "wait": Wait(F(w[1])); return "";
			case "click": return Click(w[1], w.Length > 2 ? int.Parse(w[2]) : 1) ? "" : "no button " + arg + "\n";
			case "tap": return Tap(arg) ? "" : "nothing to tap: " + arg + "\n";
			case "tapat": TapAt(F(w[1]), F(w[2])); return "";
			case "drag": Drag(F(w[1]), F(w[2])); return "";
			case "show": return Show();
			case "equip": GameData gd = GameObject.Find("GameData").GetComponent<GameData>();	// PlayerData's public call; nothing in the game makes it
				Game.Item item = new Game.Item(gd.lib_i, int.Parse(w[1]));
				if (!Game.Item.isEquipItem(item)) return "not equipment: " + item.nameEn + "\n";
				gd.sd.playerData.equipAndReturnItemBox(item); return "";
			case "dialog": GameObject.Find("GameData").GetComponent<GameData>().makeWindowOK(arg, arg); return "";	// GameData's public call; nothing in the game makes it
			default: return "commands: wait S, click NAME [N], tap NAME, tapat X Z, drag DX DY, show, equip ITEMID, dialog TEXT, quit\n";
		}
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	public static void Frames(int n) { for (int i = 0; i < n; i++) Host.Frame(); }
	public static void Wait(float seconds) { Frames((int)Math.Round(seconds * 60)); }

	static IEnumerable<T> Active<T>() where T : Component
	{
		foreach (GameObject g in Host.Scene())
		{
			T c = g.GetComponent<T>();
			if (c != null && g.activeInHierarchy) yield return c;
		}
	}

	// Clicks the n-th (from 1) active UI button of that name and runs a frame. As in Unity, where
	// a click is handled within a frame, objects made by the last frame have started by then.
	public static bool Click(string name, int n = 1)
	{
		Frames(1);
		Button b = Active<Button>().Where(x => x.name == name).Skip(n - 1).FirstOrDefault();
		bool clicked = Host.Click(b);
		Frames(1);
		return clicked;
	}

	// A map character's name as show prints it: Player, an enemy's English name, or Event<id>.
	public static string Label(MapChara mc)
	{
		if (mc.type == MapChara.Type.PLAYER) return "Player";
		if (mc.type == MapChara.Type.ENEMY) return mc.cdata.name_en;
		EventSys.Object eo = mc.GetComponent<EventSys.Object>();
		return eo != null ? "Event" + eo.eventID : mc.name;
	}

	public static MapChara Player() { return Active<MapChara>().FirstOrDefault(m => m.type == MapChara.Type.PLAYER); }

	// The active map character of that name (or object name) nearest the player.
	public static MapChara Find(string name)
	{
		MapChara p = Player();
		Vector3 at = p != null ? p.transform.position : Vector3.zero;
		return Active<MapChara>().Where(m => Label(m) == name || m.name == name)
			.OrderBy(m => Vector3.Distance(m.transform.position, at)).FirstOrDefault();
	}

	// Taps a world object: mouse down at its screen point, up on the next frame.
	public static bool Tap(string name)
	{
		MapChara mc = Find(name);
		if (mc == null) return false;
		TapScreen(Host.WorldToScreenPoint(Camera.main, mc.transform.position));
		return true;
	}

	// Taps the ground at world x, z.
	public static void TapAt(float x, float z)
	{
		TapScreen(Host.WorldToScreenPoint(Camera.main, new Vector3(x, 0.05f, z)));
	}

	public static void TapScreen(Vector3 p)
	{
		Host.SetMouse(p, true);
		Frames(1);
		Host.SetMouse(p, false);
		Frames(1);
	}

	// Swipes from the screen's middle by dx, dy pixels: held a moment, moved, let go.
	public static void Drag(float dx, float dy)
	{
		Vector3 c = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		Host.SetMouse(c, true);
		Frames(15);
		for (int i = 1; i <= 15; i++)
		{
			Host.SetMouse(c + new Vector3(dx * i / 15, dy * i / 15, 0), true);
			Frames(1);
		}
		Host.SetMouse(c + new Vector3(dx, dy, 0), false);
		Frames(1);
	}

	// The scene's name, the buttons one can click, the camera, the music, every active UI text and every active map character.
	public static string Show()
	{
		StringWriter o = new StringWriter();
		o.WriteLine("scene " + Host.sceneName);
		o.WriteLine("buttons: " + string.Join(" ", Active<Button>().Where(Host.Clickable).Select(b => b.name)));
		Transform cam = Camera.main != null ? Camera.main.transform : null;
		if (cam != null) o.WriteLine(string.Format(CultureInfo.InvariantCulture, "camera at x {0:0.0} z {1:0.0}, facing {2:0} degrees", cam.position.x, cam.position.z, cam.rotation.eulerAngles.y));
		GameObject gd = GameObject.Find("GameData");
		AudioSource bgm = gd != null ? gd.GetComponent<AudioSource>() : null;	// MySound's first source plays the music
		if (bgm != null && bgm.clip != null) o.WriteLine("music: " + bgm.clip.name + (bgm.isPlaying ? "" : " (stopped)"));
		foreach (Text t in Active<Text>())
			if (t.enabled && t.text != "") o.WriteLine("  " + t.name + ": " + t.text.Replace("\n", " / "));
		foreach (MapChara m in Active<MapChara>())
		{
			if (m.cdata == null) continue;
			o.WriteLine(string.Format("  {0} {1} tile {2},{3} HP {4}/{5} MP {6}/{7}", Label(m), m.type,
				m.cdata.tipPosY, m.cdata.tipPosX, m.cdata.getHp(), m.cdata.getHpMax(m.type),
				m.cdata.getMp(), m.cdata.getMpMax(m.type)));
		}
		return o.ToString();
	}
}
