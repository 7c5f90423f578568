// Engine stand-in (see Engine.cs): the scene's runtime — script lifecycle, coroutines, Destroy, Instantiate, the frame.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Runtime
	{
		internal static readonly List<Transform> roots = new List<Transform>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<(float at, Action action)> timers = new List<(float, Action)>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		internal static readonly ConcurrentQueue<Action> mainThread = new ConcurrentQueue<Action>();
		internal static readonly List<string> guiRequests = new List<string>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static void Clear()
		{
			foreach (var t in roots.ToArray()) MarkDestroyed(t.gameObject);
			roots.Clear(); behaviours.Clear(); coroutines.Clear(); timers.Clear(); toDestroy.Clear(); guiRequests.Clear();
			while (mainThread.TryDequeue(out _)) { }
		}

		// ---- lifecycle ----
		// The script's method of that name, the most derived first: one taking the argument, else one taking none.
		internal static MethodInfo FindMethod(Type type, string name, object arg, bool withArg = true)
		{
			MethodInfo best = null;
			for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					var ps = m.GetParameters();
					if (withArg && ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) return m;
					if (ps.Length == 0 && best == null) best = m;
				}
			return best;
		}
		static MethodInfo Lifecycle(Type type, string name)
		{
			lock (methods)
			{
				if (!methods.TryGetValue((type, name), out var m)) methods[(type, name)] = m = FindMethod(type, name, null, false);
				return m;
			}
		}
		internal static void Call(MonoBehaviour mb, string name)
		{
			var m = Lifecycle(mb.GetType(), name);
			if (m != null) Call(mb, m, null);
		}
		internal static void Call(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try
			{
				if (m.Invoke(mb, args) is IEnumerator e && mb.gameObject.activeInHierarchy) Start(mb, e);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
		}

		internal static void Added(Component c)
		{
			if (!(c is MonoBehaviour mb)) return;
			behaviours.Add(mb);
			if (c.gameObject.activeInHierarchy) Wake(mb);
		}
		static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
			if (mb.enabledField && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
		}

		// go's activeInHierarchy changed: wake/enable or disable the scripts of the part of its subtree that follows it.
		internal static void ActivationChanged(GameObject go, bool active)
		{
			var list = new List<GameObject>();
			Collect(go, list);
			foreach (var g in list)
				foreach (var c in g.components.ToArray())
				{
					if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
					if (active) { if (g.activeInHierarchy) Wake(mb); }
					else
					{
						StopCoroutines(mb);
						if (mb.awoken && mb.enabledField) Call(mb, "OnDisable");
					}
				}
		}
		static void Collect(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (var c in go.transform.children.ToArray()) if (c.gameObject.activeSelfField) Collect(c.gameObject, list);
		}

		internal static IEnumerable<GameObject> Walk(GameObject go, bool includeInactive)
		{
			if (!includeInactive && !go.activeInHierarchy) yield break;
			var stack = new Stack<Transform>();
			stack.Push(go.transform);
			while (stack.Count > 0)
			{
				var t = stack.Pop();
				if (t.destroyed) continue;
				yield return t.gameObject;
				for (int i = t.children.Count - 1; i >= 0; i--)
					if (includeInactive || t.children[i].gameObject.activeSelfField) stack.Push(t.children[i]);
			}
		}
		internal static IEnumerable<GameObject> AllObjects(bool includeInactive)
		{
			foreach (var r in roots.ToArray()) foreach (var g in Walk(r.gameObject, includeInactive)) yield return g;
		}

		// ---- destroy ----
		internal static void QueueDestroy(Object o)
		{
			if (o.destroyQueued) return;
			o.destroyQueued = true;
			toDestroy.Add(o);
		}
		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				var all = new List<GameObject>(Walk(go, true));
				bool active = go.activeInHierarchy;
				foreach (var g in all)
					foreach (var c in g.components.ToArray())
						if (c is MonoBehaviour mb) Finish(mb, active && g.activeInHierarchy);
				go.transform.Detach();
				go.transform.parentField = null;
				MarkDestroyed(go);
			}
			else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (o is Component c)
			{
				if (c is MonoBehaviour mb) Finish(mb, c.gameObject.activeInHierarchy);
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
			else o.destroyed = true;
		}
		static void Finish(MonoBehaviour mb, bool active)
		{
			if (mb.destroyed) return;
			StopCoroutines(mb);
			if (mb.awoken && active && mb.enabledField) Call(mb, "OnDisable");
			if (mb.awoken) Call(mb, "OnDestroy");
			behaviours.Remove(mb);
			mb.destroyed = true;
		}
		static void MarkDestroyed(GameObject go)
		{
			foreach (var g in new List<GameObject>(Walk(go, true)))
			{
				foreach (var c in g.components) { if (c is MonoBehaviour mb) behaviours.Remove(mb); c.destroyed = true; }
				g.destroyed = true;
			}
		}

		internal static void Delay(float t, Action a) => timers.Add((Time.time + t, a));

		// ---- instantiate ----
		// Instantiate: a copy of the object's whole hierarchy at the root, at the original's world place.
		internal static Object Clone(Object original)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) return original.CloneShallow();
			var map = new Dictionary<Object, Object>();
			var pairs = new List<(Component, Component)>();
			var root = CopyTree(src, map, pairs);
			foreach (var (s, d) in pairs) CopyFields(s, d, map);
			root.name = src.name + "(Clone)";
			roots.Add(root.transform);
			root.transform.SetWorld(src.transform.position, src.transform.rotation, src.transform.lossyScale);
			foreach (var (s, d) in pairs) if (d is MonoBehaviour mb) behaviours.Add(mb);
			if (root.activeInHierarchy) ActivationChanged(root, true);
			return map[original];
		}
		static GameObject CopyTree(GameObject s, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
		{
			var d = new GameObject(s.name, true) { isAsset = false, activeSelfField = s.activeSelfField, layer = s.layer };
			map[s] = d;
			var st = (RectTransform)s.transform; var dt = (RectTransform)d.transform;
			map[st] = dt;
			dt.localPositionField = st.localPositionField; dt.localRotationField = st.localRotationField; dt.localScaleField = st.localScaleField;
			dt.sizeDelta = st.sizeDelta;
			for (int i = 1; i < s.components.Count; i++)
			{
				var c = s.components[i];
				if (c.destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObjectField = d;
				d.components.Add(n);
				map[c] = n;
				pairs.Add((c, n));
			}
			foreach (var ch in s.transform.children)
			{
				if (ch.destroyed) continue;
				var dc = CopyTree(ch.gameObject, map, pairs).transform;
				dc.parentField = dt;
				dt.children.Add(dc);
			}
			return d;
		}
		// Copies what Unity would serialize: an engine component's state, a script's public fields of serializable types.
		// References into the copied hierarchy point at the copies; events and delegates start empty.
		static void CopyFields(Component s, Component d, Dictionary<Object, Object> map)
		{
			if (s is Behaviour sb) ((Behaviour)d).enabledField = sb.enabledField;
			for (var t = s.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Runtime).Assembly;
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Unity copies the listeners of a UnityEvent that were added in the Inspector,
					// so a clone's button handlers are kept there. This stub skips every
					// UnityEvent field, so a cloned event has none of the original's listeners.
					if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 || typeof(Delegate).IsAssignableFrom(f.FieldType) || typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType)) continue;
					// Unity also copies private script fields marked [SerializeField]. Here a
					// script's private field is never copied, whatever its attributes, so the
					// clone keeps the value its constructor or initializer gave it.
					if (!engine && (!f.IsPublic || !Serializable(f.FieldType))) continue;
					f.SetValue(d, Remap(f.GetValue(s), map));
				}
			}
		}
		static bool Serializable(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| t.IsValueType && t.Assembly == typeof(Runtime).Assembly
				|| !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace?.StartsWith("System") != true;
		}
		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out var n) ? n : o;
			if (v is Array a)
			{
				var c = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsPrimitive) for (int i = 0; i < c.Length; i++) c.SetValue(Remap(c.GetValue(i), map), i);
				return c;
			}
			if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var c = (IList)Activator.CreateInstance(v.GetType());
				foreach (var e in l) c.Add(Remap(e, map));
				return c;
			}
			return v;
		}

		// ---- coroutines ----
		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}
		static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (var c in coroutines.ToArray()) if (c.owner == mb) c.Stop();
		}
		static void Step(Coroutine c)
		{
			c.waitFor = null;
			c.frame = Time.frameCount;
			while (!c.done)
			{
				if (Object.IsNull(c.owner) || !c.owner.gameObject.activeInHierarchy) { c.Stop(); return; }
				var top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); c.Stop(); return; }
				if (c.done) return;
				if (!moved)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) { c.done = true; coroutines.Remove(c); return; }
					continue;
				}
				var y = top.Current;
				if (y is IEnumerator e2) { c.stack.Push(e2); continue; }
				c.waitFor = y;
				if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
				return;
			}
		}
		static void Resume(bool endOfFrame)
		{
			foreach (var c in coroutines.ToArray())
			{
				if (c.done) continue;
				var y = c.waitFor;
				bool go = endOfFrame ? y is WaitForEndOfFrame
					: c.frame < Time.frameCount && (y is WaitForSeconds ? Time.time >= c.resumeAt : y is Coroutine other ? other.done : !(y is WaitForEndOfFrame));
				if (go) Step(c);
			}
		}

		// ---- the frame ----
		internal static void Frame()
		{
			while (mainThread.TryDequeue(out var a))
			{
				try { a(); } catch (Exception e) { Debug.LogException(e); }
			}
			foreach (var t in timers.ToArray())
				if (Time.time >= t.at && timers.Remove(t)) t.action();
			foreach (var mb in behaviours.ToArray())
				if (!mb.started && !mb.destroyed && mb.awoken && mb.isActiveAndEnabled) { mb.started = true; Call(mb, "Start"); }
			// No FixedUpdate runs in this frame and there is no physics step. Unity calls
			// FixedUpdate on a fixed timestep ahead of Update, so scripts that move things in
			// FixedUpdate do nothing here.
			foreach (var mb in behaviours.ToArray())
				if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Call(mb, "Update");
			Resume(false);
			foreach (var mb in behaviours.ToArray())
				if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Call(mb, "LateUpdate");
			// OnGUI runs once a frame here. Unity calls it at least twice per frame, once for each
			// GUI event such as Layout and Repaint.
			foreach (var mb in behaviours.ToArray())
				if (!mb.destroyed && mb.isActiveAndEnabled) Call(mb, "OnGUI");
			guiRequests.Clear();
			Resume(true);
			FlushDestroys();
		}
		internal static void FlushDestroys()
		{
			while (toDestroy.Count > 0)
			{
				var list = toDestroy.ToArray();
				toDestroy.Clear();
				foreach (var o in list) DestroyNow(o);
			}
		}
	}
}
