using System;
using System.Reflection;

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
}
