// A plain stand-in of the Unity engine: immediate-mode GUI and Graphics. Nothing is drawn; each call
// is noted in Host.drawn for the frame, so that what was drawn can be read.
namespace UnityEngine
{
	public enum EventType { Repaint = 7 }

	public class Event
	{
		public static Event current { get; internal set; }
		/// <summary>
		/// Always Repaint, and OnGUI runs once a frame; Unity also calls it for layout and input
		/// events.
		/// </summary>
		public EventType type { get; internal set; } = EventType.Repaint;
	}

	public class GUIStyleState
	{
		public Color textColor;
		public Texture2D background;
	}

	public class GUIStyle
	{
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public int fontSize { get; set; }
	}

	public class GUIContent
	{
		public static GUIContent none { get { return new GUIContent(); } }
	}

	public static class GUI
	{
		static GUISkin skinNow;
		public static GUISkin skin { get { return skinNow ?? (skinNow = new GUISkin()); } }
		static void Note(string what, Rect r, string detail) { Host.drawn.Add(what + " " + r + " " + detail); }

		public static string TextField(Rect position, string text, int maxLength)
		{
			Note("TextField", position, text);
			// Nothing can be typed here, so the text comes back as given, only cut to maxLength.
			return text != null && text.Length > maxLength ? text.Substring(0, maxLength) : text;
		}
		public static void Box(Rect position, GUIContent content) { Note("Box", position, ""); }
		public static void Box(Rect position, string text) { Note("Box", position, text); }
		public static void DrawTexture(Rect position, Texture image) { Note("DrawTexture", position, image == null ? "" : image.name); }
		public static void Label(Rect position, string text) { Note("Label", position, text); }
		public static void Label(Rect position, string text, GUIStyle style) { Note("Label", position, text); }
	}

	public static class Graphics
	{
		static void Note(Rect r, Texture t, string detail) { Host.drawn.Add("Texture " + r + " " + (t == null ? "" : t.name) + detail); }
		public static void DrawTexture(Rect screenRect, Texture texture) { Note(screenRect, texture, ""); }
		public static void DrawTexture(Rect screenRect, Texture texture, Material mat) { Note(screenRect, texture, Tint(mat)); }
		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder)
		{
			Note(screenRect, texture, " from " + sourceRect);
		}
		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder, Material mat)
		{
			Note(screenRect, texture, " from " + sourceRect + Tint(mat));
		}
		static string Tint(Material mat)
		{
			string s = "";
			if (mat != null) foreach (var c in mat.colors) s += " " + c.Key + "=" + c.Value.r + "," + c.Value.g + "," + c.Value.b + "," + c.Value.a;
			return s;
		}
	}
}
