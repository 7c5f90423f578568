using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// The battle's joystick: a press fires PointerDown, a drag sets DIRECTION, the unit vector from
/// the press point to the pointer (screen axes, y up), and fires Drag, the release fires PointerUp.
/// </summary>
public class BELVANOJoyStick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public UnityEvent PointerDown = new UnityEvent();
    public UnityEvent Drag = new UnityEvent();
    public UnityEvent PointerUp = new UnityEvent();
    public Vector3 DIRECTION;

    /// <summary>The stick at rest.</summary>
    public void Online()
    {
        DIRECTION = Vector3.zero;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        PointerDown.Invoke();
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector3 delta = eventData.position - eventData.pressPosition;
        if (delta.magnitude <= 0)
        {
            return;
        }
        DIRECTION = delta / delta.magnitude;
        Drag.Invoke();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        PointerUp.Invoke();
    }
}
