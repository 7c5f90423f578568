using UnityEngine;

/// <summary>
/// Small layout helpers for UI objects.
/// </summary>
public static class UIUtil
{
    public static void SetSize(RectTransform rect, float w, float h)
    {
        rect.sizeDelta = new Vector2(w, h);
    }

    public static void SetAnchoredPosition(RectTransform rect, float x, float y)
    {
        rect.anchoredPosition = new Vector2(x, y);
    }
}
