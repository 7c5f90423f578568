using UnityEngine;

/// <summary>
/// A red badge on a button, made by RedPointManager.AddRedPoint.
/// </summary>
public class RedPoint : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
