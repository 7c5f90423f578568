using UnityEngine;

public static class UIUtil
{
    public static void SetAnchoredPosition(RectTransform rect, float x, float y)
    {
        rect.anchoredPosition = new Vector2(x, y);
    }
}
