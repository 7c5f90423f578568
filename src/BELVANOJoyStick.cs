using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// The battle's joystick: a drag on it sets DIRECTION, the unit vector from the press point to
/// the pointer (screen axes, y up), and fires Drag.
/// </summary>
public class BELVANOJoyStick : MonoBehaviour, IDragHandler
{
    public UnityEvent Drag = new UnityEvent();
    public Vector3 DIRECTION;

    /// <summary>The stick at rest.</summary>
    public void Online()
    {
        DIRECTION = Vector3.zero;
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
}
