using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Saves a texture as a new PNG file, named by the time, in the photo folder (Application.persistentDataPath).
/// </summary>
public static class SavePhoto
{
    public static void Save(Texture2D texture)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        string path = Path.Combine(Application.persistentDataPath, "Photo" + DateTime.Now.Ticks + ".png");
        File.WriteAllBytes(path, texture.EncodeToPNG());
        Debug.Log("SavePhoto: " + path);
    }
}
