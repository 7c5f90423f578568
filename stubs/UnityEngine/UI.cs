// Engine stand-in (see Engine.cs): UnityEvents, the UI components and the event system's handler interfaces.
// Input reaches the UI as Unity's event system delivers it: the host (EngineHost) sends pointer
// down/up/click and the drag events to the handler components of the object at a path, or of its
// nearest parent that has one; Button and Toggle react in their click handlers.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public abstract class UnityEventBase
	{
		readonly List<Delegate> listeners = new List<Delegate>();
		protected void Add(Delegate d) { if (d != null) listeners.Add(d); }
		protected void Remove(Delegate d) { int i = listeners.LastIndexOf(d); if (i >= 0) listeners.RemoveAt(i); }
		protected void Fire(params object[] args)
		{
			foreach (var d in listeners.ToArray())
			{
				try { d.DynamicInvoke(args); }
				catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			}
		}
	}
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) => Add(call);
		public void RemoveListener(UnityAction call) => Remove(call);
		public void Invoke() => Fire();
	}
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) => Add(call);
		public void RemoveListener(UnityAction<T0> call) => Remove(call);
		public void Invoke(T0 a) => Fire(a);
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

	public class PointerEventData
	{
		public Vector2 position, pressPosition;
	}

	public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform => (RectTransform)transform;
	}

	public class Text : Graphic
	{
		string t = "";
		public string text { get => t; set => t = value ?? ""; }
		// No font metrics here: a 14-pixel font, about a half-em per character, one line.
		public float preferredWidth => t.Length * 7f;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		float fill = 1;
		public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
	}

	public class RawImage : Graphic
	{
		public Texture texture;
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		internal bool Usable => isActiveAndEnabled && interactable;
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
		public void OnPointerClick(PointerEventData e) { if (Usable) onClick.Invoke(); }
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool on;
		// The unwritten prefab would tie a toggle to the ToggleGroup of its parent: that is its group here.
		ToggleGroup Group => transform.parent == null ? null : transform.parent.gameObject.FindComponent(typeof(ToggleGroup)) as ToggleGroup;
		public bool isOn
		{
			get => on;
			set
			{
				if (on == value) return;
				var g = isActiveAndEnabled ? Group : null;
				if (g != null && !g.isActiveAndEnabled) g = null;
				var others = new List<Toggle>();
				if (g != null)
					foreach (Transform s in transform.parent)
						if (s != transform && s.gameObject.FindComponent(typeof(Toggle)) is Toggle o && o.isActiveAndEnabled && o.on) others.Add(o);
				if (!value && g != null && others.Count == 0) return;   // the group keeps one toggle on
				on = value;
				if (value) foreach (var o in others) o.isOn = false;
				onValueChanged.Invoke(on);
			}
		}
		public void OnPointerClick(PointerEventData e) { if (Usable) isOn = !isOn; }
	}

	public class ToggleGroup : UIBehaviour { }

	public class InputField : Selectable
	{
		public class OnChangeEvent : UnityEvent<string> { }
		public class SubmitEvent : UnityEvent<string> { }
		public OnChangeEvent onValueChanged = new OnChangeEvent();
		public SubmitEvent onEndEdit = new SubmitEvent();
		string t = "";
		public string text
		{
			get => t;
			set
			{
				value = value ?? "";
				if (value == t) return;
				t = value;
				onValueChanged.Invoke(t);
			}
		}
	}

	// The options are in the unwritten prefab: any index the host selects is taken.
	public class Dropdown : Selectable
	{
		public class DropdownEvent : UnityEvent<int> { }
		public DropdownEvent onValueChanged = new DropdownEvent();
		int v;
		public int value
		{
			get => v;
			set { if (value == v) return; v = value; onValueChanged.Invoke(v); }
		}
	}

	public class ScrollRect : UIBehaviour { }
}
