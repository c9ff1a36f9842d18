// A plain stand-in of the Unity engine: canvases, uGUI (Text, Image, Button), the event system and UnityEvent.
// A canvas's RectTransforms are laid out in screen pixels: a graphic covers sizeDelta around its position.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public Camera worldCamera;
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		// Calls wired in the editor: copied with the object, and pointed at the copy.
		internal List<PersistentCall> calls = new List<PersistentCall>();
		[NonSerialized] List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }

		// What the host uses to wire a button to a method the way the editor would.
		public void AddPersistentListener(Object target, string method, object argument = null)
		{
			calls.Add(new PersistentCall { target = target, method = method, argument = argument });
		}

		public void Invoke()
		{
			foreach (PersistentCall c in calls.ToArray())
			{
				if (c.target == null) continue;
				System.Reflection.MethodInfo m = c.target.GetType().GetMethod(c.method);
				try { m.Invoke(c.target, c.argument == null ? new object[0] : new[] { c.argument }); }
				catch (System.Reflection.TargetInvocationException e) { Host.Error(e.InnerException); }
			}
			foreach (UnityAction a in listeners.ToArray())
			{
				try { a(); }
				catch (Exception e) { Host.Error(e); }
			}
		}
	}

	[Serializable]
	internal class PersistentCall
	{
		public Object target;
		public string method;
		public object argument;
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current
		{
			get
			{
				foreach (GameObject g in Host.Scene())
				{
					EventSystem e = g.GetComponent<EventSystem>();
					if (e != null && e.enabled && g.activeInHierarchy) return e;
				}
				return null;
			}
		}

		// The active, enabled graphics under the point on canvases whose raycaster is on, topmost first.
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			foreach (GameObject g in Host.Scene())
			{
				UI.Graphic gr = g.GetComponent<UI.Graphic>();
				if (gr == null || !gr.enabled || !g.activeInHierarchy || !UI.GraphicRaycaster.TakesRays(g.transform)) continue;
				if (gr.Covers(eventData.position)) raycastResults.Insert(0, new RaycastResult { gameObject = g });
			}
		}
	}

	public class PointerEventData
	{
		public PointerEventData(EventSystem eventSystem) { }
		public Vector2 position { get; set; }
	}

	public struct RaycastResult
	{
		public GameObject gameObject { get; internal set; }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.EventSystems;

	public class Graphic : UIBehaviour
	{
		Color tint = Color.white;
		public virtual Color color { get { return tint; } set { tint = value; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }

		internal bool Covers(Vector2 p)
		{
			RectTransform r = rectTransform;
			if (r == null) return false;
			Vector3 c = r.position, s = r.lossyScale;
			float hw = Math.Abs(r.sizeDelta.x * s.x) / 2, hh = Math.Abs(r.sizeDelta.y * s.y) / 2;
			return p.x >= c.x - hw && p.x <= c.x + hw && p.y >= c.y - hh && p.y <= c.y + hh;
		}
	}

	public class Text : Graphic
	{
		string content = "";
		public virtual string text { get { return content; } set { content = value ?? ""; } }
		public virtual float preferredHeight { get { return content.Split('\n').Length * 14 * 1.2f; } }	// lines of a 14-point font
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public virtual void SetNativeSize()
		{
			if (sprite != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
		}
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : Events.UnityEvent { }
		ButtonClickedEvent clicked = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return clicked; } }
	}

	public class GraphicRaycaster : UIBehaviour
	{
		// The nearest canvas above takes rays when its GraphicRaycaster is enabled.
		internal static bool TakesRays(Transform t)
		{
			for (; t != null; t = t.parent)
				if (t.GetComponent<Canvas>() != null)
				{
					GraphicRaycaster r = t.GetComponent<GraphicRaycaster>();
					return r != null && r.enabled;
				}
			return false;
		}
	}

	public class CanvasScaler : UIBehaviour
	{
		public Vector2 referenceResolution = new Vector2(800, 600);
		public float matchWidthOrHeight;
	}
}
