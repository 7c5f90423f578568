using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A click on the object (a head icon) opens the profile of the player Id.
/// </summary>
public class ShowPlayerProfileUtil : MonoBehaviour, IPointerClickHandler
{
    public ulong Id { get; set; }

    public void OnPointerClick(PointerEventData eventData)
    {
        ProfileManager.ShowPanel(Id);
    }
}
