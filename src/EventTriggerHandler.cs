/*
 * Relays the EventSystem's pointer click, down and up calls on this object to the matching
 * delegates and passes the pointer data through. Get reuses the object's handler when it already
 * has one, so every caller going through Get shares one component.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Pointer callbacks of an object, with the pointer's data: EventTriggerHandler.Get(go).onClick,
/// onPointerDown, onPointerUp.
/// </summary>
public class EventTriggerHandler : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    public delegate void PointerDelegate(PointerEventData eventData);

    public PointerDelegate onClick;
    public PointerDelegate onPointerDown;
    public PointerDelegate onPointerUp;

    /// <summary>
    /// Adds the component only when the object has none; callers set delegates on the returned
    /// handler, and assigning one with = replaces what an earlier caller set.
    /// </summary>
    public static EventTriggerHandler Get(GameObject go)
    {
        EventTriggerHandler handler = go.GetComponent<EventTriggerHandler>();
        if (handler == null)
        {
            handler = go.AddComponent<EventTriggerHandler>();
        }
        return handler;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // An unset delegate turns the event into a no-op.
        if (onClick != null)
        {
            onClick(eventData);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (onPointerDown != null)
        {
            onPointerDown(eventData);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (onPointerUp != null)
        {
            onPointerUp(eventData);
        }
    }
}
