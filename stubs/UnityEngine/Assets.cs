// A plain stand-in of the Unity engine: Resources and the asset and renderer types.
// No renderer and no sound device: they keep their state (and what was played, in Host.played).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		// A registered prefab, else a file under Resources/ (a TextAsset), else a blank placeholder.
		public static Object Load(string path) { return Host.LoadAsset(path, null); }
		public static T Load<T>(string path) where T : Object { return (T)Host.LoadAsset(path, typeof(T)); }

		// Missing art gives blank frames, enough for the indexes the code uses.
		public static T[] LoadAll<T>(string path) where T : Object
		{
			// Always 32 blank placeholders named path_0 to path_31, whatever lies under the path;
			// Unity returns only the assets it finds there, which can be none.
			T[] all = new T[32];
			for (int i = 0; i < all.Length; i++) all[i] = (T)Host.Placeholder(path + "_" + i, typeof(T));
			return all;
		}

		/// <summary>
		/// Frees nothing here, unlike Unity, which unloads assets no longer referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public class AsyncOperation { }

	public class TextAsset : Object
	{
		readonly string content;
		internal TextAsset() { }
		internal TextAsset(string text) { content = text; }
		public string text { get { return content; } }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public float spatialBlend = 1;
		[NonSerialized] bool playing;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; Host.played.Add(clip == null ? "" : clip.name); }
		public void Pause() { playing = false; }
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip clip) { Host.played.Add(clip == null ? "" : clip.name); }
	}

	public class Texture : Object
	{
		internal int w = 32, h = 32;
		public virtual int width { get { return w; } }
		public virtual int height { get { return h; } }
	}

	public enum TextureFormat { RGB24 = 3 }

	public class Texture2D : Texture
	{
		Color[] pixels;
		internal Texture2D() { pixels = new Color[w * h]; }
		public Texture2D(int width, int height) { w = width; h = height; pixels = new Color[w * h]; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = color; }
		public void Apply() { }
	}

	public class Sprite : Object
	{
		internal Rect area = new Rect(0, 0, 32, 32);
		public Rect rect { get { return area; } }
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(area.width / 100f, area.height / 100f, 0)); } }
	}

	public class Material : Object
	{
		public Texture mainTexture;
		[NonSerialized] internal Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public void SetColor(string name, Color color) { colors[name] = color; }
	}

	public class Renderer : Component
	{
		bool on = true;
		public bool enabled { get { return on; } set { on = value; } }
		public Material sharedMaterial;
		[NonSerialized] Material instance;
		// Like Unity, the first read makes this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (instance == null) { instance = sharedMaterial != null ? Object.Instantiate(sharedMaterial) : new Material(); sharedMaterial = instance; }
				return instance;
			}
		}
		public bool isVisible { get { return on && gameObject.activeInHierarchy; } }
		public int sortingLayerID;
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class ParticleSystem : Component
	{
		public float startRotation;
		public float startSize = 1;
		public float startSpeed = 5;
		internal float duration = 1;
		[NonSerialized] float born = Host.time;
		/// <summary>
		/// True for the first second of Host.time after the component was made and false after
		/// that, whatever the code does; in Unity it follows Play, Stop and the system's own
		/// duration.
		/// </summary>
		public bool isPlaying { get { return Host.time - born < duration; } }
	}

	public struct AnimatorStateInfo
	{
		public float normalizedTime { get; internal set; }
		public int fullPathHash { get; internal set; }
		public int shortNameHash { get; internal set; }
	}

	public class AnimatorControllerParameter
	{
		public string name { get; internal set; }
	}

	// No animation controller runs here: the state and parameters are what the host set (Host.SetAnimator).
	public class Animator : Behaviour
	{
		[NonSerialized] internal AnimatorStateInfo state;
		[NonSerialized] internal AnimatorControllerParameter[] paras = new AnimatorControllerParameter[0];
		public AnimatorControllerParameter[] parameters { get { return paras; } }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return state; }

		// CRC-32 of the name, as Unity hashes state names.
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			return (int)~crc;
		}
	}

	public class AnimationState { }

	public class Animation : Behaviour
	{
		[NonSerialized] internal Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationState this[string name] { get { AnimationState s; return states.TryGetValue(name, out s) ? s : null; } }
	}

	public class NavMeshAgent : Behaviour { }

	public class GUISkin : Object
	{
		public GUIStyle box { get; internal set; } = new GUIStyle();
	}
}
