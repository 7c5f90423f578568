// Engine stand-in (see Engine.cs): the host entry the player program and the tests share.
// Everything game-side runs on the thread that calls these methods; a WWW reply that arrives on
// another thread is handed over at the start of the next Tick.
// A frame (Tick): time advances; queued main-thread work; due delayed Destroys; Start of new scripts;
// Update; coroutines (null, WaitForSeconds, WWW, nested); LateUpdate; OnGUI; WaitForEndOfFrame; Destroy.
using System;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class EngineHost
	{
		// Clears the scene and the engine's statics, and sets the data folder (Resources) and the persistent folder (PlayerPrefs).
		public static void Reset(string dataPath, string persistentDataPath)
		{
			Runtime.Clear();
			Time.Reset();
			Application.dataPath = dataPath ?? "";
			Application.persistentDataPath = persistentDataPath ?? "";
			PlayerPrefs.Reset();
			Resources.Reset();
			GUIUtility.systemCopyBuffer = "";
		}

		public static void Tick(float dt)
		{
			Time.Advance(dt);
			Runtime.Frame();
		}

		// Runs frames until the condition holds (true) or maxFrames have run (false). While a WWW is
		// in flight, each frame first waits (at most 100 ms) for network traffic to come back.
		public static bool RunUntil(Func<bool> condition, int maxFrames, float dt = 1 / 30f)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition()) return true;
				if (WWW.inFlight > 0) WWW.finished.Wait(100);
				Tick(dt);
			}
			return condition();
		}

		// The object at a hierarchy path from the root ("UIRoot/LoginPanel/BtnShop"), inactive ones too; null if absent.
		// A part "name[n]" is the n-th child of that name, from 0 (same-named clones: "pagePanel/decoration(Clone)[1]").
		public static GameObject Find(string path)
		{
			if (string.IsNullOrEmpty(path)) return null;
			var parts = path.Trim('/').Split('/');
			Transform t = Nth(Runtime.roots, parts[0]);
			for (int i = 1; i < parts.Length && t != null; i++) t = Nth(t.children, parts[i]);
			return t?.gameObject;
		}
		static Transform Nth(System.Collections.Generic.List<Transform> list, string part)
		{
			int n = 0, open = part.LastIndexOf('[');
			if (part.EndsWith("]") && open > 0 && int.TryParse(part.Substring(open + 1, part.Length - open - 2), out n)) part = part.Substring(0, open);
			foreach (var c in list) if (c.name == part && n-- == 0) return c;
			return null;
		}
		static GameObject Need(string path) => Find(path) ?? throw new ArgumentException("No object at " + path);
		static T Need<T>(string path) where T : Component =>
			Need(path).FindComponent(typeof(T)) as T ?? throw new ArgumentException("No " + typeof(T).Name + " at " + path);

		static PointerEventData Pointer(GameObject go)
		{
			Vector3 p = go.transform.position;
			var pos = new Vector2(p.x + Screen.width / 2f, p.y + Screen.height / 2f);
			return new PointerEventData { position = pos, pressPosition = pos };
		}
		// As Unity's ExecuteEvents: the event goes to the object, or its nearest parent, with enabled handlers of it.
		static GameObject Send<T>(GameObject go, PointerEventData e, Action<T, PointerEventData> f) where T : IEventSystemHandler
		{
			for (var t = go.transform; t != null; t = t.parent)
			{
				var hs = t.gameObject.FindComponents<T>().FindAll(h => !(h is Behaviour b) || b.isActiveAndEnabled);
				if (hs.Count == 0) continue;
				foreach (var h in hs) f(h, e);
				return t.gameObject;
			}
			return null;
		}

		// Input is handled as in a frame of its own: the objects it destroys are gone when it returns.
		static bool Input(bool result)
		{
			Runtime.FlushDestroys();
			return result;
		}

		// A tap on the object: pointer down, up and click, in one instant. False when the object is not
		// active (nothing there to hit) or nothing takes the press or the click.
		public static bool Click(string path) => Input(Tap(path));
		static bool Tap(string path)
		{
			var go = Need(path);
			if (!go.activeInHierarchy) return false;
			var e = Pointer(go);
			bool down = Send<IPointerDownHandler>(go, e, (h, d) => h.OnPointerDown(d)) != null;
			bool up = Send<IPointerUpHandler>(go, e, (h, d) => h.OnPointerUp(d)) != null;
			return Send<IPointerClickHandler>(go, e, (h, d) => h.OnPointerClick(d)) != null || down || up;
		}

		// Enters the text into the InputField and ends the edit (onValueChanged, then onEndEdit).
		public static bool Type(string path, string text)
		{
			var f = Need<InputField>(path);
			if (!f.Usable) return false;
			f.text = text;
			f.onEndEdit.Invoke(f.text);
			return Input(true);
		}

		// Clicks the Toggle when it is not already in that state; true when it ends in that state.
		public static bool Toggle(string path, bool on)
		{
			var t = Need<Toggle>(path);
			if (t.isOn != on) Tap(path);
			return Input(t.isOn == on);
		}

		public static bool Select(string path, int index)
		{
			var d = Need<Dropdown>(path);
			if (!d.Usable || index < 0) return false;
			d.value = index;
			return Input(true);
		}

		// Press on the object, move by (dx, dy) screen pixels, hold there for HoldFrames frames (about 0.2 s:
		// a finger's drag is no tap, and "drag <path> 0 0" holds a button), release: pointer down, begin
		// drag, drag, end drag and pointer up to their handlers. False when nothing takes any of them.
		const int HoldFrames = 6;
		public static bool Drag(string path, float dx, float dy)
		{
			var go = Need(path);
			if (!go.activeInHierarchy) return false;
			var e = Pointer(go);
			bool down = Send<IPointerDownHandler>(go, e, (h, d) => h.OnPointerDown(d)) != null;
			e.position = e.pressPosition + new Vector2(dx, dy);
			bool began = Send<IBeginDragHandler>(go, e, (h, d) => h.OnBeginDrag(d)) != null;
			bool dragged = Send<IDragHandler>(go, e, (h, d) => h.OnDrag(d)) != null;
			for (int i = 0; i < HoldFrames; i++) Tick(1 / 30f);
			bool ended = Send<IEndDragHandler>(go, e, (h, d) => h.OnEndDrag(d)) != null;
			bool up = Send<IPointerUpHandler>(go, e, (h, d) => h.OnPointerUp(d)) != null;
			return Input(down || began || dragged || ended || up);
		}

		// Presses the OnGUI button with this label in the next frame.
		public static void Gui(string label) => Runtime.guiRequests.Add(label);

		// A native message (Android's UnitySendMessage): the method of the named object's scripts gets the text.
		public static bool Send(string objectName, string method, string text)
		{
			foreach (var go in Runtime.AllObjects(true))
				if (go.name == objectName) { go.SendMessage(method, text); return Input(true); }
			Debug.LogError("SendMessage: no object named " + objectName);
			return false;
		}

		// The active hierarchy (from a path, or all of it), one object a line, with the UI state that shows
		// and the positions on ActorRoot.
		public static string Tree(string path = null)
		{
			var sb = new StringBuilder();
			if (path != null)
			{
				var go = Find(path);
				if (go == null) return "(no object at " + path + ")\n";
				if (go.activeInHierarchy) Print(go.transform, 0, sb);
			}
			else foreach (var r in Runtime.roots.ToArray()) if (r.gameObject.activeSelf) Print(r, 0, sb);
			return sb.ToString();
		}
		static void Print(Transform t, int depth, StringBuilder sb)
		{
			sb.Append(' ', depth * 2).Append(t.name);
			// What lies on the battle's layer shows where it stands, so the player can steer to it.
			var p = t.parentField;
			if (p != null && p.parentField == null && p.name == "ActorRoot")
				sb.Append(FormattableString.Invariant($"  at ({t.localPosition.x:0.0}, {t.localPosition.y:0.0})"));
			foreach (var c in t.gameObject.components)
			{
				if (c.destroyed || c is Behaviour b && !b.enabled) continue;
				switch (c)
				{
					case Text x: sb.Append("  Text:\"").Append(Esc(x.text)).Append('"'); break;
					case InputField x: sb.Append("  Input:\"").Append(Esc(x.text)).Append('"'); break;
					case Toggle x: sb.Append("  Toggle:").Append(x.isOn ? "on" : "off").Append(x.interactable ? "" : "(disabled)"); break;
					case Button x: sb.Append("  Button").Append(x.interactable ? "" : "(disabled)"); break;
					case Dropdown x: sb.Append("  Dropdown:").Append(x.value); break;
				}
			}
			sb.Append('\n');
			foreach (var c in t.children.ToArray()) if (c.gameObject.activeSelf && !c.destroyed) Print(c, depth + 1, sb);
		}
		static string Esc(string s) => s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\"", "\\\"");
	}
}
