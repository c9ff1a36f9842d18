using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using EventSys;
using Xunit;

// Each test plays a fresh game in one process: the game's statics go back to what a new process
// has (defaults, then the static initializers), then the example loads the title.
public static class Harness
{
	public static void Start()
	{
		foreach (Type t in typeof(GameData).Assembly.GetTypes())
		{
			if (t.IsGenericTypeDefinition || t.Name.Contains("<")) continue;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			if (t.TypeInitializer != null) t.TypeInitializer.Invoke(null, null);
		}
		Play.Start();
	}

	public static GameData Gd { get { return GameObject.Find("GameData").GetComponent<GameData>(); } }
	public static ScriptCtr Sc { get { return GameObject.Find("ScriptCtr").GetComponent<ScriptCtr>(); } }

	// A new game after wait seconds; no rare event seen yet (the system save may hold some from other tests).
	public static void NewGame(float wait = 5)
	{
		Start();
		Array.Clear(Gd.csd.rEvents, 0, Gd.csd.rEvents.Length);
		Assert.True(Play.Click("button_new")); Play.Wait(wait);
	}

	// The text window's text, "" while it is closed.
	public static string Said() { Text t = Sc.scriptCtrData.textSys.text; return t.gameObject.activeInHierarchy ? t.text : ""; }

	public static void Next(float wait = 1) { Assert.True(Play.Click("button_tap")); Play.Wait(wait); }

	// Frames until the condition holds (at most s seconds).
	public static bool Until(Func<bool> c, float s = 5)
	{
		for (int i = 0; i < s * 60 && !c(); i++) Play.Frames(1);
		return c();
	}

	// The first tap walks up to the event, the second starts its script.
	public static void Talk(string name)
	{
		Assert.True(Play.Tap(name)); Play.Wait(1);
		Assert.True(Play.Tap(name)); Play.Wait(1.5f);
		Assert.False(Sc.isEnd());
	}

	public static void Near(float x, float z, Component c, float d = 0.3f)
	{
		Vector3 p = c.transform.position;
		Assert.True(Math.Abs(p.x - x) < d && Math.Abs(p.z - z) < d, c.name + " at " + p);
	}

	// Waits for an enemy's warning: the guard gauge starts; returns that enemy.
	public static MapChara Warned()
	{
		Button guard = GameObject.Find("gauge_guard").GetComponent<Button>();
		for (int i = 0; i < 600 && !guard.interactable; i++) Play.Frames(1);
		return Map.Map.getAllEnemy().First(e => e != null && e.transform.FindChild("Balloon_battle(Clone)") != null);
	}
}
