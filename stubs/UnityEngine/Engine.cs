// A plain stand-in for the Unity engine, so the game's own scripts build and run on .NET.
// It holds the scene as data and runs scripts the way Unity does (Awake/OnEnable/Start/Update/
// LateUpdate/OnDisable/OnDestroy, coroutines, end-of-frame Destroy); it renders nothing.
// The game's scenes and prefabs are not part of the sources, so where they would hold an object:
//   - Transform.Find/FindChild and GameObject.Find create the named object blank on that lookup;
//   - GetComponent<T>() of an engine component type (Text, Image, Button, ...) adds it blank;
//     a project MonoBehaviour is never added implicitly (GetComponent returns null until code adds it);
//   - Resources.Load of a prefab without a file gives a blank GameObject named after it, and a
//     sprite or texture is a blank one.
// The host (EngineHost, Host.cs) runs the frames and feeds input; see it for the frame order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal int id = ++nextId;
		internal bool destroyed, destroyQueued;
		string _name = "";

		public virtual string name { get => _name; set => _name = value ?? ""; }
		public int GetInstanceID() => id;
		internal Object CloneShallow() { var o = (Object)MemberwiseClone(); o.id = ++nextId; o.destroyQueued = false; return o; }
		public override string ToString() => name + " (" + GetType().Name + ")";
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
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Runtime.DestroyNow(obj); }
		// No scene loading here: everything already outlives it.
		public static void DontDestroyOnLoad(Object obj) { }
		public static Object Instantiate(Object original) => Runtime.Clone(original, null, false);
		public static Object Instantiate(Object original, Transform parent) => Runtime.Clone(original, parent, false);
		public static Object Instantiate(Object original, Transform parent, bool worldPositionStays) => Runtime.Clone(original, parent, worldPositionStays);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var o = Runtime.Clone(original, null, false);
			var t = Runtime.TransformOf(o);
			if (t != null) { t.position = position; t.rotation = rotation; }
			return o;
		}
		public static T Instantiate<T>(T original) where T : Object => (T)Runtime.Clone(original, null, false);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Runtime.Clone(original, parent, false);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Runtime.Clone(original, parent, worldPositionStays);
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (var go in Runtime.AllObjects(false)) { var c = go.FindComponent(typeof(T)); if (c != null) return (T)(Object)c; }
			return null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var list = new List<T>();
			foreach (var go in Runtime.AllObjects(false)) foreach (var c in go.components) if (c is T t && !c.destroyed) list.Add(t);
			return list.ToArray();
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfField = true;
		internal bool isAsset;   // a loaded prefab: not in the scene, runs no scripts
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (var t in components) AddComponent(t);
		}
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
		public bool active { get => activeSelf; set => SetActive(value); }
		public void SetActive(bool value)
		{
			if (value == activeSelfField) return;
			bool was = activeInHierarchy;
			activeSelfField = value;
			if (was != activeInHierarchy) Runtime.ActivationChanged(this, !was);
		}
		public bool CompareTag(string t) => tag == t;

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
		// The stand-in's rule: an engine component the unwritten prefab would carry is added blank when asked for.
		internal static bool IsBlankable(Type type) =>
			type.Assembly == typeof(GameObject).Assembly && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract
			&& !type.IsGenericTypeDefinition && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour);
		public Component GetComponent(Type type)
		{
			var c = FindComponent(type);
			if (c == null && IsBlankable(type) && !destroyed) { c = AddComponent(type); c.Blank(); }
			return c;
		}
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(string type)
		{
			foreach (var c in components) if (c.GetType().Name == type && !c.destroyed) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			var l = new List<T>();
			foreach (var c in components) if (c is T t && !c.destroyed) l.Add(t);
			return l.ToArray();
		}
		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			foreach (var go in Runtime.Walk(this, includeInactive))
			{
				var c = go.FindComponent(typeof(T));
				if (c != null) return (T)(object)c;
			}
			return GetComponent<T>();
		}
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var l = new List<T>();
			foreach (var go in Runtime.Walk(this, includeInactive)) foreach (var c in go.components) if (c is T t && !c.destroyed) l.Add(t);
			return l.ToArray();
		}
		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t.parentField) { var c = t.gameObject.FindComponent(typeof(T)); if (c != null) return (T)(object)c; }
			return default;
		}

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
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
			if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.DontRequireReceiver)
		{
			foreach (var go in Runtime.Walk(this, false)) go.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}

		// Unity finds active objects; where the unwritten scene would hold the object, it is created blank.
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			GameObject root = null;
			if (slash < 0 && !name.StartsWith("/"))
			{
				foreach (bool inactive in new[] { false, true })
					foreach (var go in Runtime.AllObjects(inactive)) if (go.name == first && (inactive || go.activeInHierarchy)) return go;
			}
			foreach (bool inactive in new[] { false, true })
			{
				foreach (var t in Runtime.roots) if (t.name == first && (inactive || t.gameObject.activeSelf)) { root = t.gameObject; break; }
				if (root != null) break;
			}
			if (root == null) root = new GameObject(first);
			return slash < 0 ? root : root.transform.Find(path.Substring(slash + 1)).gameObject;
		}
		public static GameObject FindWithTag(string tag)
		{
			foreach (var go in Runtime.AllObjects(false)) if (go.tag == tag) return go;
			return null;
		}
		public static GameObject CreatePrimitive(PrimitiveType type) => new GameObject(type.ToString());
	}

	public class Component : Object
	{
		internal GameObject gameObjectField;
		public GameObject gameObject => gameObjectField;
		public Transform transform => gameObjectField.transform;
		public override string name { get => gameObjectField.name; set => gameObjectField.name = value; }
		internal virtual void Blank() { }
		public string tag { get => gameObjectField.tag; set => gameObjectField.tag = value; }
		public T GetComponent<T>() => gameObjectField.GetComponent<T>();
		public Component GetComponent(Type type) => gameObjectField.GetComponent(type);
		public T[] GetComponents<T>() => gameObjectField.GetComponents<T>();
		public T GetComponentInChildren<T>() => gameObjectField.GetComponentInChildren<T>();
		public T GetComponentInChildren<T>(bool includeInactive) => gameObjectField.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>() => gameObjectField.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObjectField.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => gameObjectField.GetComponentInParent<T>();
		public bool CompareTag(string t) => gameObjectField.tag == t;
		public void SendMessage(string methodName) => gameObjectField.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => gameObjectField.SendMessage(methodName, value);
		public void SendMessage(string methodName, object value, SendMessageOptions o) => gameObjectField.SendMessage(methodName, value, o);
		public void BroadcastMessage(string methodName, object value = null) => gameObjectField.BroadcastMessage(methodName, value);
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
		public bool isActiveAndEnabled => enabledField && gameObject != null && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;
		public bool useGUILayout = true;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			if (!gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!"); return null; }
			return Runtime.Start(this, routine);
		}
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			var m = Runtime.FindMethod(GetType(), methodName, value);
			if (m == null) return null;
			var r = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			var c = StartCoroutine(r);
			if (c != null) c.methodName = methodName;
			return c;
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.Stop(); }
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (var c in Runtime.coroutines.ToArray()) if (c.owner == this && c.root == routine) c.Stop();
		}
		public void StopCoroutine(string methodName)
		{
			foreach (var c in Runtime.coroutines.ToArray()) if (c.owner == this && c.methodName == methodName) c.Stop();
		}
		public void StopAllCoroutines()
		{
			foreach (var c in Runtime.coroutines.ToArray()) if (c.owner == this) c.Stop();
		}
		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			var m = Runtime.FindMethod(GetType(), methodName, null);
			if (m == null) { Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called."); return; }
			Runtime.invokes.Add(new Runtime.Invocation { owner = this, method = m, at = Time.time + time, repeat = repeatRate });
		}
		public void CancelInvoke() => Runtime.invokes.RemoveAll(i => i.owner == this);
		public void CancelInvoke(string methodName) => Runtime.invokes.RemoveAll(i => i.owner == this && i.method.Name == methodName);
		public bool IsInvoking(string methodName) => Runtime.invokes.Exists(i => i.owner == this && i.method.Name == methodName);
		public static void print(object message) => Debug.Log(message);
	}

	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentField;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 localPositionField;
		internal Quaternion localRotationField = Quaternion.identity;
		internal Vector3 localScaleField = Vector3.one;

		public Transform parent { get => parentField; set => SetParent(value, true); }
		public Transform root { get { var t = this; while (t.parentField != null) t = t.parentField; return t; } }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public virtual Vector3 localPosition { get => localPositionField; set => localPositionField = value; }
		public Quaternion localRotation { get => localRotationField; set => localRotationField = value; }
		public Vector3 localScale { get => localScaleField; set => localScaleField = value; }
		public Vector3 localEulerAngles { get => localRotationField.eulerAngles; set => localRotationField = Quaternion.Euler(value); }
		public Quaternion rotation
		{
			get => parentField == null ? localRotationField : parentField.rotation * localRotationField;
			set => localRotationField = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => parentField == null ? localScaleField : Vector3.Scale(parentField.lossyScale, localScaleField);
		public Vector3 position
		{
			get => parentField == null ? localPosition : parentField.TransformPoint(localPosition);
			set => localPosition = parentField == null ? value : parentField.InverseTransformPoint(value);
		}
		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(s.x != 0 ? v.x / s.x : 0, s.y != 0 ? v.y / s.y : 0, s.z != 0 ? v.z / s.z : 0);
		}
		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 forward => rotation * Vector3.forward;
		public void Translate(Vector3 d, Space space = Space.Self) => position += space == Space.Self ? rotation * d : d;
		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
		public void Rotate(Vector3 euler) => localRotationField = localRotationField * Quaternion.Euler(euler);
		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
		public void SetPositionAndRotation(Vector3 p, Quaternion r) { position = p; rotation = r; }
		public void LookAt(Vector3 target)
		{
			Vector3 d = target - position;
			rotation = Quaternion.Euler(0, 0, Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg);
		}

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentField || destroyed) return;
			for (var a = p; a != null; a = a.parentField) if (a == this) return;
			Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
			bool was = gameObject.activeInHierarchy;
			if (parentField != null) parentField.children.Remove(this); else Runtime.roots.Remove(this);
			parentField = p;
			if (p != null) p.children.Add(this); else if (!gameObject.isAsset) Runtime.roots.Add(this);
			if (worldPositionStays)
			{
				position = wp; rotation = wr;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScaleField = new Vector3(ps.x != 0 ? ws.x / ps.x : 0, ps.y != 0 ? ws.y / ps.y : 0, ps.z != 0 ? ws.z / ps.z : 0);
			}
			if (was != gameObject.activeInHierarchy) Runtime.ActivationChanged(gameObject, !was);
		}
		List<Transform> Siblings => parentField != null ? parentField.children : Runtime.roots;
		public int GetSiblingIndex() => Siblings.IndexOf(this);
		public void SetSiblingIndex(int index)
		{
			var s = Siblings; s.Remove(this);
			s.Insert(Mathf.Clamp(index, 0, s.Count), this);
		}
		public void SetAsFirstSibling() => SetSiblingIndex(0);
		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
		public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.parentField) if (t == p) return true; return false; }
		public void DetachChildren() { foreach (var c in children.ToArray()) c.SetParent(null); }

		// The named descendant; where the unwritten prefab would hold it, it is created blank now.
		public Transform Find(string path)
		{
			if (path == null) return null;
			var t = this;
			foreach (var part in path.Split('/'))
			{
				if (part.Length == 0) continue;
				if (part == "..") { t = t.parentField ?? t; continue; }
				Transform next = null;
				foreach (var c in t.children) if (c.name == part && !c.destroyed) { next = c; break; }
				if (next == null)
				{
					var go = new GameObject(part, t.gameObject.isAsset);
					go.layer = t.gameObject.layer;
					go.transform.SetParent(t, false);
					next = go.transform;
				}
				t = next;
			}
			return t;
		}
		public Transform FindChild(string path) => Find(path);
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100, 100);
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		// No layout pass: the anchored position is the local position's x/y (anchors at the pivot).
		public Vector2 anchoredPosition { get => localPositionField; set => localPositionField = new Vector3(value.x, value.y, localPositionField.z); }
		public Vector3 anchoredPosition3D { get => localPositionField; set => localPositionField = value; }
		public Vector2 offsetMin { get => anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
		public Vector2 offsetMax { get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
		public Rect rect => new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y);
		public enum Axis { Horizontal, Vertical }
		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			if (axis == Axis.Horizontal) sizeDelta = new Vector2(size, sizeDelta.y); else sizeDelta = new Vector2(sizeDelta.x, size);
		}
		public void GetWorldCorners(Vector3[] corners)
		{
			Rect r = rect;
			corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin)); corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax));
			corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax)); corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin));
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;      // the current yield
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
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}
	public sealed class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float until;
		public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting => Time.realtimeSinceStartup < until;
	}
	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> pred;
		public WaitUntil(Func<bool> predicate) { pred = predicate; }
		public override bool keepWaiting => !pred();
	}
	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> pred;
		public WaitWhile(Func<bool> predicate) { pred = predicate; }
		public override bool keepWaiting => pred();
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float h = 8) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
}
