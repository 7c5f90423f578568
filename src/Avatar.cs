using UnityEngine;

/// <summary>
/// The picture of a vehicle at one star level in the vehicle screen. The picture itself is art
/// this program lacks: the object is shown or hidden, and keeps the def it shows.
/// </summary>
public class Avatar : MonoBehaviour
{
    public VehicleDef vehicleDef;

    public void Show(VehicleDef def)
    {
        vehicleDef = def;
        Show();
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
