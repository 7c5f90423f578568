using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A touch area beside the joystick: a press, drag or release on it works the joystick STICK, so a
/// tap anywhere on the area is a tap on the stick.
/// </summary>
public class ControlArea : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public BELVANOJoyStick STICK;

    public void OnPointerDown(PointerEventData eventData)
    {
        STICK.OnPointerDown(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        STICK.OnDrag(eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        STICK.OnPointerUp(eventData);
    }
}
