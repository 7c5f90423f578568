// Engine stand-in (see Engine.cs): UnityEvents, the UI components and the event system's handlers.
// Input reaches the UI the way Unity's event system delivers it: the host (EngineHost) sends
// pointer down/up/click and drag events to the IPointer*/I*DragHandler components of the object
// at a path (or its nearest parent that has one); Button and Toggle react in those handlers.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

	public abstract class UnityEventBase
	{
		internal readonly List<Delegate> listeners = new List<Delegate>();
		protected void Add(Delegate d) { if (d != null) listeners.Add(d); }
		protected void Remove(Delegate d) { int i = listeners.LastIndexOf(d); if (i >= 0) listeners.RemoveAt(i); }
		public void RemoveAllListeners() => listeners.Clear();
		public int GetPersistentEventCount() => 0;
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
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) => Add(call);
		public void RemoveListener(UnityAction<T0, T1> call) => Remove(call);
		public void Invoke(T0 a, T1 b) => Fire(a, b);
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
	public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }

	public class BaseEventData
	{
		public bool used { get; private set; }
		public void Use() { used = true; }
		public GameObject selectedObject => EventSystem.current?.currentSelectedGameObject;
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left, Right, Middle }
		public PointerEventData(EventSystem eventSystem) { }
		public Vector2 position, pressPosition, delta;
		public InputButton button;
		public int clickCount, pointerId;
		public float clickTime;
		public bool dragging, eligibleForClick;
		public GameObject pointerPress, pointerDrag, pointerEnter, rawPointerPress;
		public GameObject lastPress;
		public override string ToString() => "position " + position + " delta " + delta + " press " + (pointerPress ? pointerPress.name : "none");
	}

	public class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() => isActiveAndEnabled;
	}

	public class EventSystem : UIBehaviour
	{
		static EventSystem cur;
		public static EventSystem current
		{
			get => cur ? cur : (cur = GameObject.Find("EventSystem").GetComponent<EventSystem>());
			set => cur = value;
		}
		GameObject selected;
		public GameObject currentSelectedGameObject => selected;
		public void SetSelectedGameObject(GameObject go) { selected = go; }
		public bool IsPointerOverGameObject() => false;
		public bool IsPointerOverGameObject(int pointerId) => false;
	}

	// Sends an event to the first object, from target up its parents, that has a handler of it (as ExecuteEvents does).
	public static class ExecuteEvents
	{
		public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
		{
			for (var t = root ? root.transform : null; t != null; t = t.parent)
				foreach (var c in t.gameObject.GetComponents<T>()) if (!(c is Behaviour b) || b.isActiveAndEnabled) return t.gameObject;
			return null;
		}
		public static GameObject ExecuteHierarchy<T>(GameObject root, PointerEventData data, Action<T, PointerEventData> f) where T : IEventSystemHandler
		{
			var go = GetEventHandler<T>(root);
			if (go == null) return null;
			foreach (var c in go.GetComponents<T>()) if (!(c is Behaviour b) || b.isActiveAndEnabled) f(c, data);
			return go;
		}
	}

	public class EventTrigger : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public virtual void OnPointerClick(PointerEventData e) { }
		public virtual void OnPointerDown(PointerEventData e) { }
		public virtual void OnPointerUp(PointerEventData e) { }
		public virtual void OnPointerEnter(PointerEventData e) { }
		public virtual void OnPointerExit(PointerEventData e) { }
		public virtual void OnBeginDrag(PointerEventData e) { }
		public virtual void OnDrag(PointerEventData e) { }
		public virtual void OnEndDrag(PointerEventData e) { }
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
		public RectTransform rectTransform => (RectTransform)transform;
		public virtual void SetNativeSize() { }
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { color.a = alpha; }
		public void SetAllDirty() { }
	}
	public abstract class MaskableGraphic : Graphic { public bool maskable = true; }


	public class Text : MaskableGraphic
	{
		string t = "";
		public virtual string text { get => t; set => t = value ?? ""; }
		public Font font;
		public int fontSize = 14;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool supportRichText = true;
		public float lineSpacing = 1;
		// No font metrics here: about a half-em per character, one line.
		public float preferredWidth => t.Length * fontSize * 0.5f;
		public float preferredHeight => fontSize * lineSpacing;
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
		public Sprite sprite;
		public Sprite overrideSprite;
		public Type type;
		public FillMethod fillMethod = FillMethod.Radial360;
		public bool fillClockwise = true, preserveAspect;
		public int fillOrigin;
		float fill = 1;
		public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
		public override void SetNativeSize()
		{
			if (sprite != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
		}
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture;
		public Rect uvRect = new Rect(0, 0, 1, 1);
		public override void SetNativeSize()
		{
			if (texture != null) rectTransform.sizeDelta = new Vector2(texture.width, texture.height);
		}
	}

	public class Mask : UIBehaviour { public bool showMaskGraphic = true; }
	public class RectMask2D : UIBehaviour { }
	public class Outline : UIBehaviour { public Color effectColor = Color.black; }
	public class Shadow : UIBehaviour { public Color effectColor = Color.black; }

	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
	{
		public enum Transition { None, ColorTint, SpriteSwap, Animation }
		public bool interactable = true;
		public Graphic targetGraphic;
		public Transition transition = Transition.ColorTint;
		public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
		public virtual bool IsInteractable()
		{
			for (var t = transform; t != null; t = t.parent)
			{
				var g = t.gameObject.FindComponent(typeof(CanvasGroup)) as CanvasGroup;
				if (g != null && !g.interactable) return false;
			}
			return interactable;
		}
		public virtual void OnPointerDown(PointerEventData e) { if (IsActive() && IsInteractable()) EventSystem.current.SetSelectedGameObject(gameObject); }
		public virtual void OnPointerUp(PointerEventData e) { }
		public virtual void OnPointerEnter(PointerEventData e) { }
		public virtual void OnPointerExit(PointerEventData e) { }
		public virtual void Select() => EventSystem.current.SetSelectedGameObject(gameObject);
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
		public virtual void OnPointerClick(PointerEventData e)
		{
			if (e.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable()) onClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		public enum ToggleTransition { None, Fade }
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		public ToggleTransition toggleTransition = ToggleTransition.Fade;
		public Graphic graphic;
		bool on;
		ToggleGroup g;
		public ToggleGroup group
		{
			get => g;
			set { g = value; if (g != null && on && IsActive()) g.NotifyToggleOn(this); }
		}
		public bool isOn { get => on; set => Set(value, true); }
		public void SetIsOnWithoutNotify(bool value) => Set(value, false);
		void Set(bool value, bool notify)
		{
			if (on == value) return;
			if (!value && g != null && !g.allowSwitchOff && g.IsOnlyOneOn(this) && IsActive()) return;
			on = value;
			if (value && g != null && IsActive()) g.NotifyToggleOn(this, notify);
			if (notify) onValueChanged.Invoke(on);
		}
		public virtual void OnPointerClick(PointerEventData e)
		{
			if (e.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable()) isOn = !isOn;
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		public bool allowSwitchOff;
		// The group's toggles are the active ones in the scene that name it (Unity keeps a list they register in).
		IEnumerable<Toggle> Members()
		{
			foreach (var t in FindObjectsOfType<Toggle>()) if (t.group == this && t.IsActive()) yield return t;
		}
		public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
		{
			foreach (var t in Members()) if (t != toggle && t.isOn) { if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false); }
		}
		internal bool IsOnlyOneOn(Toggle toggle) { foreach (var t in Members()) if (t != toggle && t.isOn) return false; return true; }
		public bool AnyTogglesOn() { foreach (var t in Members()) if (t.isOn) return true; return false; }
		public IEnumerable<Toggle> ActiveToggles() { foreach (var t in Members()) if (t.isOn) yield return t; }
		public void SetAllTogglesOff(bool sendCallback = true)
		{
			bool keep = allowSwitchOff; allowSwitchOff = true;
			foreach (var t in Members()) if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false);
			allowSwitchOff = keep;
		}
	}

	public class InputField : Selectable, IPointerClickHandler
	{
		public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
		public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }
		public class OnChangeEvent : UnityEvent<string> { }
		public class SubmitEvent : UnityEvent<string> { }
		public OnChangeEvent onValueChanged = new OnChangeEvent();
		public SubmitEvent onEndEdit = new SubmitEvent();
		public Text textComponent;
		public Graphic placeholder;
		public ContentType contentType;
		public LineType lineType;
		public int characterLimit;
		public bool readOnly;
		bool focused;
		string t = "";
		public string text
		{
			get => t;
			set
			{
				value = value ?? "";
				if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
				if (value == t) return;
				t = value;
				if (textComponent != null) textComponent.text = value;
				onValueChanged.Invoke(t);
			}
		}
		public bool isFocused => focused;
		public virtual void OnPointerClick(PointerEventData e) { if (IsActive() && IsInteractable()) ActivateInputField(); }
		public void ActivateInputField() { focused = true; EventSystem.current.SetSelectedGameObject(gameObject); }
		public void DeactivateInputField()
		{
			if (!focused) return;
			focused = false;
			onEndEdit.Invoke(t);
		}
		public void Select(bool activate) => ActivateInputField();
	}

	public class Dropdown : Selectable, IPointerClickHandler
	{
		public class OptionData
		{
			public string text;
			public Sprite image;
			public OptionData() { }
			public OptionData(string text) { this.text = text; }
			public OptionData(Sprite image) { this.image = image; }
			public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
		}
		public class DropdownEvent : UnityEvent<int> { }
		public List<OptionData> options = new List<OptionData>();
		public DropdownEvent onValueChanged = new DropdownEvent();
		public Text captionText;
		public Image captionImage;
		int v;
		public int value
		{
			get => v;
			set
			{
				value = options.Count == 0 ? 0 : Mathf.Clamp(value, 0, options.Count - 1);
				if (value == v) return;
				v = value;
				RefreshShownValue();
				onValueChanged.Invoke(v);
			}
		}
		public void RefreshShownValue()
		{
			if (captionText != null) captionText.text = v < options.Count ? options[v].text : "";
			if (captionImage != null) captionImage.sprite = v < options.Count ? options[v].image : null;
		}
		public void AddOptions(List<OptionData> list) { options.AddRange(list); RefreshShownValue(); }
		public void AddOptions(List<string> list) { foreach (var s in list) options.Add(new OptionData(s)); RefreshShownValue(); }
		public void AddOptions(List<Sprite> list) { foreach (var s in list) options.Add(new OptionData(s)); RefreshShownValue(); }
		public void ClearOptions() { options.Clear(); v = 0; RefreshShownValue(); }
		public virtual void OnPointerClick(PointerEventData e) { }
		public void Show() { }
		public void Hide() { }
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		public float minValue, maxValue = 1;
		public bool wholeNumbers;
		float v;
		public float value
		{
			get => v;
			set
			{
				value = Mathf.Clamp(value, minValue, maxValue);
				if (wholeNumbers) value = Mathf.Round(value);
				if (value == v) return;
				v = value; onValueChanged.Invoke(v);
			}
		}
		public float normalizedValue { get => Mathf.InverseLerp(minValue, maxValue, v); set => this.value = Mathf.Lerp(minValue, maxValue, value); }
	}

	public class Scrollbar : Selectable
	{
		public class ScrollEvent : UnityEvent<float> { }
		public ScrollEvent onValueChanged = new ScrollEvent();
		float v;
		public float size = 0.2f;
		public float value { get => v; set { value = Mathf.Clamp01(value); if (value == v) return; v = value; onValueChanged.Invoke(v); } }
	}

	// Content moves with the drag (no inertia or elastic bounds); normalized positions follow the content's offset.
	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public enum MovementType { Unrestricted, Elastic, Clamped }
		public class ScrollRectEvent : UnityEvent<Vector2> { }
		public RectTransform content, viewport;
		public bool horizontal = true, vertical = true, inertia = true;
		public MovementType movementType = MovementType.Elastic;
		public Scrollbar horizontalScrollbar, verticalScrollbar;
		public ScrollRectEvent onValueChanged = new ScrollRectEvent();
		public Vector2 velocity;
		RectTransform View => viewport != null ? viewport : (RectTransform)transform;
		float Range(int axis) => Mathf.Max(0, (axis == 0 ? content.sizeDelta.x - View.sizeDelta.x : content.sizeDelta.y - View.sizeDelta.y));
		public Vector2 normalizedPosition
		{
			get => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition);
			set { horizontalNormalizedPosition = value.x; verticalNormalizedPosition = value.y; }
		}
		public float horizontalNormalizedPosition
		{
			get { float r = Range(0); return content == null || r <= 0 ? 0 : Mathf.Clamp01(-content.anchoredPosition.x / r); }
			set { if (content == null) return; content.anchoredPosition = new Vector2(-Mathf.Clamp01(value) * Range(0), content.anchoredPosition.y); onValueChanged.Invoke(normalizedPosition); }
		}
		public float verticalNormalizedPosition
		{
			get { float r = Range(1); return content == null || r <= 0 ? 1 : Mathf.Clamp01(1 - content.anchoredPosition.y / r); }
			set { if (content == null) return; content.anchoredPosition = new Vector2(content.anchoredPosition.x, (1 - Mathf.Clamp01(value)) * Range(1)); onValueChanged.Invoke(normalizedPosition); }
		}
		public void StopMovement() { velocity = Vector2.zero; }
		public virtual void OnBeginDrag(PointerEventData e) { velocity = Vector2.zero; }
		public virtual void OnDrag(PointerEventData e)
		{
			if (content == null || !IsActive()) return;
			Vector2 p = content.anchoredPosition;
			if (horizontal) p.x += e.delta.x;
			if (vertical) p.y += e.delta.y;
			if (movementType != MovementType.Unrestricted)
			{
				p.x = Mathf.Clamp(p.x, -Range(0), 0);
				p.y = Mathf.Clamp(p.y, 0, Range(1));
			}
			content.anchoredPosition = p;
			onValueChanged.Invoke(normalizedPosition);
		}
		public virtual void OnEndDrag(PointerEventData e) { }
	}

	public class LayoutElement : UIBehaviour { public float minWidth = -1, minHeight = -1, preferredWidth = -1, preferredHeight = -1, flexibleWidth = -1, flexibleHeight = -1; public bool ignoreLayout; }
	public class ContentSizeFitter : UIBehaviour { public enum FitMode { Unconstrained, MinSize, PreferredSize } public FitMode horizontalFit, verticalFit; }
	public abstract class LayoutGroup : UIBehaviour { public RectOffset padding = new RectOffset(); public TextAnchor childAlignment; }
	public class HorizontalOrVerticalLayoutGroup : LayoutGroup { public float spacing; public bool childForceExpandWidth = true, childForceExpandHeight = true; }
	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
	public class GridLayoutGroup : LayoutGroup { public Vector2 cellSize = new Vector2(100, 100), spacing; public int constraintCount; }
	public class CanvasScaler : UIBehaviour { public Vector2 referenceResolution = new Vector2(800, 600); }
	public class GraphicRaycaster : UIBehaviour { }
	public static class LayoutRebuilder { public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { } }
}

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public class Font : Object { }
	public class RectOffset
	{
		public int left, right, top, bottom;
		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
		public int horizontal => left + right;
		public int vertical => top + bottom;
	}
}
