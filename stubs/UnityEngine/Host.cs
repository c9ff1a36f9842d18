// A plain stand-in of the Unity engine: the frame loop, scenes, prefabs, Instantiate and Destroy,
// and the few calls a host program needs (register scenes and prefabs, set the mouse, run a frame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly List<KeyValuePair<string, Type>> placeholderTypes = new List<KeyValuePair<string, Type>>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static List<MonoBehaviour> deferredAwake;
		static bool buildingAsset;
		internal static string pendingScene;

		public static string sceneName = "";
		public static int frameCount;
		public static float time;
		public static float deltaTime = 1f / 60f;
		public static int screenWidth = 320, screenHeight = 480;
		public static string resourcesRoot = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");
		public static string openedUrl;
		public static bool quit;
		// What a script threw during a message: Unity logs it and goes on, and so does this.
		public static readonly List<Exception> errors = new List<Exception>();
		// What was played or drawn in the last frame (no sound device, no renderer here).
		public static readonly List<string> played = new List<string>();
		public static readonly List<string> drawn = new List<string>();
		// A URL's host mapped to an address on this machine, for WWW.
		public static readonly Dictionary<string, string> urlHosts = new Dictionary<string, string>();
		internal static System.Random random = new System.Random();

		internal static Vector3 mouse;
		internal static bool[] buttons = new bool[3], lastButtons = new bool[3], wantButtons = new bool[3];
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

		// ---- what the host calls ----
		public static void RegisterScene(string name, Action build) { scenes[name] = build; if (!sceneOrder.Contains(name)) sceneOrder.Add(name); }
		public static void RegisterPrefab(string path, Func<GameObject> build) { prefabBuilders[path] = build; assets.Remove(path); }
		// Missing resources under this path prefix load as blank objects of this type (default: GameObject).
		public static void PlaceholderType(string pathPrefix, Type type) { placeholderTypes.Insert(0, new KeyValuePair<string, Type>(pathPrefix, type)); }
		public static void Seed(int seed) { random = new System.Random(seed); }
		public static void SetMouse(Vector3 position, bool button0, bool button1 = false)
		{
			mouse = position; wantButtons[0] = button0; wantButtons[1] = button1;
		}
		public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }

		public static void LoadScene(string name)
		{
			pendingScene = null;
			foreach (GameObject g in scene.ToArray())
				if (g.transform.parent == null && !g.keep && !g.destroyed) DestroyNow(g);
			Action build;
			if (!scenes.TryGetValue(name, out build)) throw new ArgumentException("no scene " + name);
			sceneName = name;
			deferredAwake = new List<MonoBehaviour>();
			try { build(); }
			finally
			{
				List<MonoBehaviour> list = deferredAwake;
				deferredAwake = null;
				foreach (MonoBehaviour mb in list) if (mb.gameObject.activeInHierarchy) Awake(mb);
			}
			int level = sceneOrder.IndexOf(name);
			foreach (MonoBehaviour mb in Behaviours()) if (mb.gameObject.activeInHierarchy) Send(mb, "OnLevelWasLoaded", level);
		}

		/// <summary>
		/// One frame runs Start, Update, coroutine steps, OnGUI, then the queued destroys and any
		/// pending scene load; unlike Unity, no FixedUpdate or LateUpdate is sent.
		/// </summary>
		public static void Frame()
		{
			frameCount++;
			time += deltaTime;
			played.Clear();
			for (int i = 0; i < buttons.Length; i++) { lastButtons[i] = buttons[i]; buttons[i] = wantButtons[i]; }
			foreach (MonoBehaviour mb in Behaviours())
				if (Live(mb) && mb.awoken && !mb.started) { mb.started = true; Send(mb, "Start"); }
			foreach (MonoBehaviour mb in Behaviours())
				if (Live(mb) && mb.started) Send(mb, "Update");
			foreach (Coroutine c in coroutines.ToArray()) Step(c);
			drawn.Clear();
			Event.current = new Event();
			foreach (MonoBehaviour mb in Behaviours())
				if (Live(mb) && mb.started) Send(mb, "OnGUI");
			FlushDestroys();
			if (pendingScene != null) LoadScene(pendingScene);
		}

		// Destroys every object and forgets the loaded scene (between tests).
		public static void Reset()
		{
			foreach (GameObject g in scene.ToArray()) if (g.transform.parent == null) DestroyNow(g);
			scene.Clear(); destroyQueue.Clear(); coroutines.Clear(); errors.Clear(); assets.Clear();
			pendingScene = null; sceneName = ""; Event.current = null;
			for (int i = 0; i < 3; i++) buttons[i] = lastButtons[i] = wantButtons[i] = false;
		}

		// A click reaches a button only when it is active, interactable and its canvas takes rays.
		public static bool Click(UI.Button button)
		{
			if (!Clickable(button)) return false;
			button.onClick.Invoke();
			return true;
		}

		public static bool Clickable(UI.Button button)
		{
			return button != null && button.gameObject.activeInHierarchy && button.enabled && button.interactable && UI.GraphicRaycaster.TakesRays(button.transform);
		}

		// What an animation controller would report: its state on the base layer and its parameters.
		public static void SetAnimator(Animator animator, string state, float normalizedTime, params string[] parameters)
		{
			animator.state = new AnimatorStateInfo { shortNameHash = Animator.StringToHash(state), fullPathHash = Animator.StringToHash("Base Layer." + state), normalizedTime = normalizedTime };
			animator.paras = Array.ConvertAll(parameters, p => new AnimatorControllerParameter { name = p });
		}

		public static Vector3 WorldToScreenPoint(Camera camera, Vector3 world) { return camera.WorldToScreen(world); }

		// ---- the engine's own work ----
		// Every object in the scene, in creation order (the host lists them too).
		public static IEnumerable<GameObject> Scene() { return scene.ToArray(); }

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in scene)
				foreach (Component c in g.components) if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			return list;
		}

		static bool Live(MonoBehaviour mb)
		{
			return !mb.destroyed && !mb.pendingDestroy && mb.enabled && mb.gameObject.activeInHierarchy && !mb.gameObject.pendingDestroy;
		}

		internal static void Created(GameObject g)
		{
			if (buildingAsset) g.asset = true;
			else scene.Add(g);
		}

		internal static Component Add(GameObject g, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = g;
			g.components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !g.asset && g.activeInHierarchy)
			{
				if (deferredAwake != null) deferredAwake.Add(mb);
				else Awake(mb);
			}
			return c;
		}

		internal static void Activated(GameObject g)
		{
			if (g.asset || !g.activeInHierarchy) return;
			foreach (MonoBehaviour mb in g.GetComponentsInChildren<MonoBehaviour>())
				if (!mb.awoken && (deferredAwake == null || !deferredAwake.Contains(mb))) Awake(mb);
		}

		static void Awake(MonoBehaviour mb)
		{
			if (mb.awoken || mb.destroyed) return;
			mb.awoken = true;
			Send(mb, "Awake");
		}

		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal static void Send(Component target, string message, params object[] args)
		{
			Type t = target.GetType();
			string key = t.FullName + ":" + message + ":" + args.Length;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type s = t; s != null && m == null; s = s.BaseType)
					foreach (MethodInfo mi in s.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == message && mi.GetParameters().Length == args.Length) { m = mi; break; }
				methods[key] = m;
			}
			if (m == null) return;
			try { m.Invoke(target, args); }
			catch (TargetInvocationException e) { Error(e.InnerException); }
		}

		internal static void Error(Exception e)
		{
			errors.Add(e);
			Console.Error.WriteLine("[stand-in] " + e);
		}

		internal static void SendToObject(GameObject g, string message, object arg)
		{
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour && ((MonoBehaviour)c).enabled && !c.destroyed) Send(c, message, arg);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { routine = routine, owner = owner };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			if (c.owner.destroyed) { coroutines.Remove(c); return; }
			WWW w = c.routine.Current as WWW;
			// Only an unfinished WWW holds a coroutine back; any other yielded value resumes it on
			// the next frame, a nested coroutine included, where Unity would wait for the inner
			// one to end.
			if (w != null && !w.isDone) return;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Error(e); more = false; }
			if (!more) coroutines.Remove(c);
		}

		internal static void Destroy(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			obj.pendingDestroy = true;
			destroyQueue.Add(obj);
		}

		static void FlushDestroys()
		{
			while (destroyQueue.Count > 0)
			{
				Object[] list = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in list)
				{
					if (o.destroyed) continue;
					GameObject g = o as GameObject;
					Component c = o as Component;
					if (g != null) DestroyNow(g);
					else if (c != null && !(c is Transform)) { c.gameObject.components.Remove(c); c.destroyed = true; }
					else o.destroyed = true;
				}
			}
		}

		static void DestroyNow(GameObject g)
		{
			if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
			g.transform.parentT = null;
			MarkDestroyed(g.transform);
		}

		static void MarkDestroyed(Transform t)
		{
			foreach (Transform ch in t.children.ToArray()) MarkDestroyed(ch);
			GameObject g = t.gameObject;
			g.destroyed = true;
			// Components are only flagged: no OnDisable or OnDestroy is sent, unlike Unity.
			foreach (Component c in g.components) c.destroyed = true;
			scene.Remove(g);
		}

		// ---- Resources ----
		internal static Object LoadAsset(string path, Type type)
		{
			Func<GameObject> build;
			Object found;
			if (assets.TryGetValue(path, out found) && (type == null || type.IsInstanceOfType(found))) return found;
			if (prefabBuilders.TryGetValue(path, out build) && (type == null || type.IsAssignableFrom(typeof(GameObject))))
			{
				bool was = buildingAsset;
				buildingAsset = true;
				try { found = build(); }
				finally { buildingAsset = was; }
				found.name = path.Substring(path.LastIndexOf('/') + 1);
				return assets[path] = found;
			}
			string file = FindFile(path);
			if (file != null && (type == null || type == typeof(TextAsset) || type == typeof(Object)))
				return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			if (type == null)
			{
				type = typeof(GameObject);
				foreach (KeyValuePair<string, Type> p in placeholderTypes) if (path.StartsWith(p.Key)) { type = p.Value; break; }
			}
			// Unity's Resources.Load gives null for a path it cannot load; here such a path always
			// yields a placeholder.
			return Placeholder(path, type);
		}

		static string FindFile(string path)
		{
			string dir = Path.GetDirectoryName(Path.Combine(resourcesRoot, path));
			if (!Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
				if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) return f;
			return null;
		}

		// Missing art, sounds, materials and prefabs whose contents no code reads: blank objects.
		internal static Object Placeholder(string path, Type type)
		{
			string key = path + "|" + type.FullName;
			Object found;
			if (assets.TryGetValue(key, out found)) return found;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(GameObject))
			{
				bool was = buildingAsset;
				buildingAsset = true;
				try { found = new GameObject(name); }
				finally { buildingAsset = was; }
			}
			else
			{
				found = (Object)Activator.CreateInstance(type, true);
				found.name = path;
			}
			return assets[key] = found;
		}

		// ---- Instantiate: copies the tree, its components and their serialized fields ----
		internal static Object Clone(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			Component comp = original as Component;
			GameObject src = comp != null ? comp.gameObject : original as GameObject;
			if (src == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<MonoBehaviour> awake = new List<MonoBehaviour>();
			List<MonoBehaviour> outer = deferredAwake;
			deferredAwake = awake;
			GameObject root;
			try
			{
				root = CloneTree(src, null, map);
				foreach (KeyValuePair<Object, Object> p in map)
					if (p.Key is Component && !(p.Key is Transform)) CopyFields(p.Key, p.Value, map);
				root.name = src.name + "(Clone)";
				root.transform.localPosition = src.transform.position;
				root.transform.localRotation = src.transform.rotation;
				root.transform.localScale = src.transform.lossyScale;
			}
			finally { deferredAwake = outer; }
			foreach (MonoBehaviour mb in awake)
				if (mb.gameObject.activeInHierarchy) { if (outer != null) outer.Add(mb); else Awake(mb); }
			return comp != null ? map[comp] : root;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			Type[] rect = src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0];
			GameObject g = new GameObject(src.name, rect);
			map[src] = g;
			map[src.transform] = g.transform;
			g.layer = src.layer;
			g.tag = src.tag;
			if (!src.activeSelf) g.SetActive(false);
			if (parent != null) { g.transform.parentT = parent; parent.children.Add(g.transform); }
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			RectTransform rs = src.transform as RectTransform;
			if (rs != null) ((RectTransform)g.transform).sizeDelta = rs.sizeDelta;
			foreach (Component c in src.components)
				if (!(c is Transform) && !c.destroyed) map[c] = Add(g, c.GetType());
			foreach (Transform ch in src.transform.children)
				if (!ch.destroyed) CloneTree(ch.gameObject, g.transform, map);
			return g;
		}

		// Unity copies the serialized fields: public (or [SerializeField]) ones of serializable types.
		// The stand-in's own components copy all their fields but the [NonSerialized] ones.
		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					bool own = t.Assembly == typeof(Object).Assembly;
					// Non-public fields of game scripts are never copied, so a private field that
					// Unity would serialize with [SerializeField] keeps its initial value in the
					// clone.
					if (!own && !f.IsPublic) continue;
					if (!own && !Serializable(f.FieldType)) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsValueType) return t.Namespace == "UnityEngine" || t.IsSerializable;
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t);
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			Object o = v as Object;
			if (o != null) { Object m; return map != null && map.TryGetValue(o, out m) ? m : o; }
			Type t = v.GetType();
			if (t.IsValueType || v is string || v is Delegate) return v;
			Array a = v as Array;
			if (a != null)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			IList list = v as IList;
			if (list != null)
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object e in list) copy.Add(CopyValue(e, map));
				return copy;
			}
			// A plain object in a field gets all its fields copied, private ones too, where Unity
			// keeps only public or [SerializeField] ones.
			object obj = Activator.CreateInstance(t, true);
			for (Type s = t; s != null; s = s.BaseType)
				foreach (FieldInfo f in s.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized) f.SetValue(obj, CopyValue(f.GetValue(v), map));
			return obj;
		}
	}

	public static class Time
	{
		/// <summary>
		/// A fixed 1/60 second per frame unless the host sets Host.deltaTime; Unity measures the
		/// real time between frames.
		/// </summary>
		public static float deltaTime { get { return Host.deltaTime; } }
	}

	public static class Screen
	{
		public static int width { get { return Host.screenWidth; } }
		public static int height { get { return Host.screenHeight; } }
	}

	public enum KeyCode { Escape = 27 }

	public static class Input
	{
		public static Vector3 mousePosition { get { return Host.mouse; } }
		public static bool GetMouseButton(int button) { return Host.buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return Host.buttons[button] && !Host.lastButtons[button]; }
		public static bool GetMouseButtonUp(int button) { return !Host.buttons[button] && Host.lastButtons[button]; }
		public static bool GetKey(KeyCode key) { return Host.keys.Contains(key); }
	}

	public sealed class Random
	{
		public static int Range(int min, int max) { return max <= min ? min : Host.random.Next(min, max); }
		/// <summary>
		/// Never reaches max, since NextDouble stays below 1; Unity's float Range can return max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)Host.random.NextDouble() * (max - min); }
		public static Vector2 insideUnitCircle
		{
			get
			{
				double a = Host.random.NextDouble() * Math.PI * 2, r = Math.Sqrt(Host.random.NextDouble());
				return new Vector2((float)(Math.Cos(a) * r), (float)(Math.Sin(a) * r));
			}
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Writes to standard error, not to a Unity console or log.
		/// </summary>
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}

	public sealed class QualitySettings : Object
	{
		public static int vSyncCount { get; set; }
	}

	public sealed class RenderSettings : Object
	{
		public static bool fog { get; set; } = true;
	}

	public static class SystemInfo
	{
		/// <summary>
		/// This process's working set in megabytes, not the device's memory as in Unity.
		/// </summary>
		public static int systemMemorySize { get { return (int)(Environment.WorkingSet / (1024 * 1024)); } }
		public static string deviceUniqueIdentifier
		{
			get { return ((uint)Environment.MachineName.GetHashCode()).ToString("x8") + ((uint)Environment.UserName.GetHashCode()).ToString("x8"); }
		}
	}

	// Only the platforms the code asks about, with Unity's values; the desktop here is LinuxPlayer.
	public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Korean = 23, Spanish = 34, Unknown = 42 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

	public static class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static int targetFrameRate { get; set; } = -1;

		public static SystemLanguage systemLanguage
		{
			get
			{
				// The first word of the UI culture's English name is matched to this enum:
				// "English (United States)" gives English, and a language the enum lacks gives
				// Unknown.
				string english = System.Globalization.CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0];
				SystemLanguage l;
				return Enum.TryParse(english, out l) ? l : SystemLanguage.Unknown;
			}
		}

		public static string persistentDataPath { get { return Folder("persistentData"); } }
		public static string temporaryCachePath { get { return Folder("cache"); } }
		static string Folder(string name)
		{
			// A folder in the current working directory, created on each read.
			string p = Path.Combine(Directory.GetCurrentDirectory(), name);
			Directory.CreateDirectory(p);
			return p;
		}

		public static NetworkReachability internetReachability
		{
			get
			{
				// Any interface that is up and not loopback counts as a local network; a carrier
				// connection is never reported.
				foreach (System.Net.NetworkInformation.NetworkInterface ni in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
					if (ni.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up
						&& ni.NetworkInterfaceType != System.Net.NetworkInformation.NetworkInterfaceType.Loopback)
						return NetworkReachability.ReachableViaLocalAreaNetwork;
				return NetworkReachability.NotReachable;
			}
		}

		public static void LoadLevel(string name) { Host.pendingScene = name; }
		/// <summary>
		/// Opens nothing; the URL is only kept in Host.openedUrl.
		/// </summary>
		public static void OpenURL(string url) { Host.openedUrl = url; }
		/// <summary>
		/// Only raises Host.quit; nothing stops running here.
		/// </summary>
		public static void Quit() { Host.quit = true; }
	}

	// Kept in a file in the working folder.
	public static class PlayerPrefs
	{
		/// <summary>
		/// Each line holds a base64 key, a tab and a base64 value; every get rereads the whole file
		/// and every change rewrites it at once, where Unity may hold changes until it saves.
		/// </summary>
		const string File = "PlayerPrefs.txt";
		static Dictionary<string, string> Read()
		{
			Dictionary<string, string> d = new Dictionary<string, string>();
			if (System.IO.File.Exists(File))
				foreach (string line in System.IO.File.ReadAllLines(File))
				{
					string[] kv = line.Split('\t');
					if (kv.Length == 2) d[Unb(kv[0])] = Unb(kv[1]);
				}
			return d;
		}
		static void Write(Dictionary<string, string> d)
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> p in d) lines.Add(B(p.Key) + "\t" + B(p.Value));
			System.IO.File.WriteAllLines(File, lines.ToArray());
		}
		static string B(string s) { return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(s)); }
		static string Unb(string s) { return System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(s)); }

		public static string GetString(string key) { string v; return Read().TryGetValue(key, out v) ? v : ""; }
		public static void SetString(string key, string value) { Dictionary<string, string> d = Read(); d[key] = value; Write(d); }
		public static void DeleteKey(string key) { Dictionary<string, string> d = Read(); d.Remove(key); Write(d); }
		public static void DeleteAll() { Write(new Dictionary<string, string>()); }
	}
}
