using UnityEngine;

/// <summary>
/// Puts a text on the system clipboard.
/// </summary>
public static class CopyText
{
    public static void Copy(string text)
    {
        GUIUtility.systemCopyBuffer = text;
    }
}
