/*
 * Turns a pointer click on this object into a call of onClick with the object itself, so one
 * method can serve several objects and tell them apart; Get adds the component only if it is
 * missing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Click callback of an object, with the clicked object: EventTriggerListener.Get(go).onClick.
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }
}
