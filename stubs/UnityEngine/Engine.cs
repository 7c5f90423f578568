// A plain stand-in for the Unity engine, so the game's own scripts build and run on .NET; only the
// members the game calls. It holds the scene as data and runs scripts the way Unity does
// (Awake/OnEnable/Start/Update/LateUpdate/OnGUI/OnDisable/OnDestroy, coroutines, end-of-frame
// Destroy, Instantiate as a copy of the hierarchy); it renders nothing.
// The game's scenes and prefabs are not part of the sources, so where they would hold an object:
//   - Transform.Find/FindChild and GameObject.Find create the named object blank on that lookup;
//   - GetComponent<T>() of an engine component type (Text, Image, Button, ...) adds it blank;
//     a project MonoBehaviour is never added implicitly (GetComponent returns null until code adds it);
//   - Resources.Load of a prefab without a file gives a blank GameObject named after it, and a
//     sprite is a blank one (so is the sprite of a SpriteRenderer added blank).
// The host (EngineHost, Host.cs) runs the frames and feeds input; Runtime.cs has the frame itself.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		int id = ++nextId;
		internal bool destroyed, destroyQueued;
		string _name = "";

		public virtual string name { get => _name; set => _name = value ?? ""; }
		public override string ToString() => name + " (" + GetType().Name + ")";
		internal Object CloneShallow() { var o = (Object)MemberwiseClone(); o.id = ++nextId; o.destroyQueued = false; return o; }
		// Unity's null test: a destroyed object equals null.
		internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => o is Object u ? this == u : o == null && IsNull(this);
		public override int GetHashCode() => id;

		public static void Destroy(Object obj) { if (!IsNull(obj)) Runtime.QueueDestroy(obj); }
		public static void Destroy(Object obj, float t)
		{
			if (t <= 0) Destroy(obj);
			else if (!IsNull(obj)) Runtime.Delay(t, () => Destroy(obj));
		}
		// There is one scene and it is never unloaded.
		public static void DontDestroyOnLoad(Object obj) { }
		public static Object Instantiate(Object original) => Runtime.Clone(original);
		public static T Instantiate<T>(T original) where T : Object => (T)Runtime.Clone(original);
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfField = true;
		internal bool isAsset;   // a loaded prefab: not in the scene, runs no scripts
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool asset)
		{
			this.name = name; isAsset = asset;
			var t = new RectTransform();
			t.gameObjectField = this;
			components.Add(t);
			if (!asset) Runtime.roots.Add(t);
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public bool activeSelf => activeSelfField;
		public bool activeInHierarchy
		{
			get { for (var t = transform; t != null; t = t.parentField) if (!t.gameObject.activeSelfField) return false; return !isAsset && !destroyed; }
		}
		public void SetActive(bool value)
		{
			if (value == activeSelfField) return;
			bool was = activeInHierarchy;
			activeSelfField = value;
			if (was != activeInHierarchy) Runtime.ActivationChanged(this, !was);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type)) return transform;
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObjectField = this;
			components.Add(c);
			Runtime.Added(c);
			return c;
		}

		internal Component FindComponent(Type type)
		{
			foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		internal List<T> FindComponents<T>()
		{
			var l = new List<T>();
			foreach (var c in components) if (c is T t && !c.destroyed) l.Add(t);
			return l;
		}
		// The stand-in's rule: an engine component the unwritten prefab would carry is added blank when asked for.
		static bool IsBlankable(Type type) =>
			type.Assembly == typeof(GameObject).Assembly && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract
			&& type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour);
		public Component GetComponent(Type type)
		{
			var c = FindComponent(type);
			if (c == null && IsBlankable(type) && !destroyed) { c = AddComponent(type); c.Blank(); }
			return c;
		}
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public T GetComponentInChildren<T>()
		{
			foreach (var go in Runtime.Walk(this, false))
			{
				var c = go.FindComponent(typeof(T));
				if (c != null) return (T)(object)c;
			}
			return GetComponent<T>();
		}
		public T[] GetComponentsInChildren<T>()
		{
			var l = new List<T>();
			foreach (var go in Runtime.Walk(this, false)) l.AddRange(go.FindComponents<T>());
			return l.ToArray();
		}

		// Calls the method of that name (with the value, or without arguments) on each script of the object.
		public void SendMessage(string methodName, object value)
		{
			bool found = false;
			foreach (var c in components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || c.destroyed) continue;
				var m = Runtime.FindMethod(c.GetType(), methodName, value);
				if (m == null) continue;
				found = true;
				Runtime.Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		// Unity finds active objects by name or path; where the unwritten scene would hold it, it is created blank.
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			if (slash < 0 && !name.StartsWith("/"))
				foreach (bool inactive in new[] { false, true })
					foreach (var go in Runtime.AllObjects(inactive)) if (go.name == first && (inactive || go.activeInHierarchy)) return go;
			GameObject root = null;
			foreach (bool inactive in new[] { false, true })
			{
				foreach (var t in Runtime.roots) if (t.name == first && (inactive || t.gameObject.activeSelf)) { root = t.gameObject; break; }
				if (root != null) break;
			}
			if (root == null) root = new GameObject(first);
			return slash < 0 ? root : root.transform.Find(path.Substring(slash + 1)).gameObject;
		}
	}

	public class Component : Object
	{
		internal GameObject gameObjectField;
		public GameObject gameObject => gameObjectField;
		public Transform transform => gameObjectField.transform;
		public override string name { get => gameObjectField.name; set => gameObjectField.name = value; }
		internal virtual void Blank() { }
		public T GetComponent<T>() => gameObjectField.GetComponent<T>();
		public T GetComponentInChildren<T>() => gameObjectField.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => gameObjectField.GetComponentsInChildren<T>();
	}

	public class Behaviour : Component
	{
		[NonSerialized] internal bool enabledField = true;
		public bool enabled
		{
			get => enabledField;
			set
			{
				if (value == enabledField) return;
				enabledField = value;
				if (this is MonoBehaviour mb && gameObject.activeInHierarchy && mb.awoken) Runtime.Call(mb, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled => enabledField && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		public static void print(object message) => Debug.Log(message);

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			if (!gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!"); return null; }
			return Runtime.Start(this, routine);
		}
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentField;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 localPositionField;
		internal Quaternion localRotationField = Quaternion.identity;
		internal Vector3 localScaleField = Vector3.one;

		public Transform parent { get => parentField; set => SetParent(value, true); }
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public Vector3 localPosition { get => localPositionField; set => localPositionField = value; }
		public Quaternion localRotation { get => localRotationField; set => localRotationField = value; }
		public Vector3 localScale { get => localScaleField; set => localScaleField = value; }
		public Vector3 localEulerAngles { get => localRotationField.eulerAngles; set => localRotationField = Quaternion.Euler(value); }
		internal Quaternion rotation
		{
			get => parentField == null ? localRotationField : parentField.rotation * localRotationField;
			set => localRotationField = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
		}
		internal Vector3 lossyScale => parentField == null ? localScaleField : Vector3.Scale(parentField.lossyScale, localScaleField);
		public Vector3 position
		{
			get => parentField == null ? localPositionField : parentField.position + parentField.rotation * Vector3.Scale(parentField.lossyScale, localPositionField);
			set
			{
				if (parentField == null) { localPositionField = value; return; }
				Vector3 v = Quaternion.Inverse(parentField.rotation) * (value - parentField.position), s = parentField.lossyScale;
				localPositionField = new Vector3(s.x != 0 ? v.x / s.x : 0, s.y != 0 ? v.y / s.y : 0, s.z != 0 ? v.z / s.z : 0);
			}
		}

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentField || destroyed) return;
			for (var a = p; a != null; a = a.parentField) if (a == this) return;
			Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
			bool was = gameObject.activeInHierarchy;
			Detach();
			parentField = p;
			if (p != null) p.children.Add(this); else if (!gameObject.isAsset) Runtime.roots.Add(this);
			if (worldPositionStays) SetWorld(wp, wr, ws);
			if (was != gameObject.activeInHierarchy) Runtime.ActivationChanged(gameObject, !was);
		}
		internal void Detach() { if (parentField != null) parentField.children.Remove(this); else Runtime.roots.Remove(this); }
		internal void SetWorld(Vector3 wp, Quaternion wr, Vector3 ws)
		{
			position = wp; rotation = wr;
			Vector3 ps = parentField == null ? Vector3.one : parentField.lossyScale;
			localScaleField = new Vector3(ps.x != 0 ? ws.x / ps.x : 0, ps.y != 0 ? ws.y / ps.y : 0, ps.z != 0 ? ws.z / ps.z : 0);
		}
		List<Transform> Siblings => parentField != null ? parentField.children : Runtime.roots;
		public int GetSiblingIndex() => Siblings.IndexOf(this);
		public void SetSiblingIndex(int index)
		{
			var s = Siblings; s.Remove(this);
			s.Insert(Mathf.Clamp(index, 0, s.Count), this);
		}
		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

		// The named descendant; where the unwritten prefab would hold it, it is created blank now.
		public Transform Find(string path)
		{
			if (path == null) return null;
			var t = this;
			foreach (var part in path.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (var c in t.children) if (c.name == part && !c.destroyed) { next = c; break; }
				if (next == null)
				{
					var go = new GameObject(part, t.gameObject.isAsset) { layer = t.gameObject.layer };
					go.transform.SetParent(t, false);
					next = go.transform;
				}
				t = next;
			}
			return t;
		}
		public Transform FindChild(string path) => Find(path);
	}

	// Every object's transform is a RectTransform here: the blank objects stand for UI prefabs' parts.
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100, 100);
		// No layout pass: the anchored position is the local position's x/y (anchors at the pivot).
		public Vector2 anchoredPosition { get => localPositionField; set => localPositionField = new Vector3(value.x, value.y, localPositionField.z); }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;      // what it yielded last
		internal float resumeAt;
		internal int frame;
		internal bool done;
		internal void Stop() { done = true; stack.Clear(); Runtime.coroutines.Remove(this); }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}
}
