using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the game's assets from the data folder through Resources.Load (which keeps them).
/// Local loads are synchronous, so a callback runs before the call returns and callbacks run in
/// the order they were asked for (ConfigManager relies on this: COMPLETE after every table).
/// </summary>
public static class ResourceManager
{
    public static string GetAssetBundleName(string path)
    {
        return StripSuffix(path).ToLower() + ".assetbundle";
    }

    /// <summary>
    /// Calls onComplete: there are no bundles here, the assets are local and load when asked.
    /// </summary>
    public static void Preload(List<string> list, Action onComplete)
    {
        if (onComplete != null)
        {
            onComplete();
        }
    }

    public static object GetResource(string path)
    {
        return Load(path);
    }

    public static void GetResource(string path, Action<object> callback, bool isCache = true)
    {
        object res = Load(path);
        if (callback != null)
        {
            callback(res);
        }
    }

    /// <summary>
    /// Calls back with the file's bytes (a .bytes table), or null if it is missing.
    /// </summary>
    public static void GetBinaryResource(string path, Action<object> callback)
    {
        TextAsset ta = Load(path) as TextAsset;
        byte[] bytes = ta != null ? ta.bytes : null;
        if (bytes == null)
        {
            Debug.Log("ResourceManager: no binary resource " + path);
        }
        if (callback != null)
        {
            callback(bytes);
        }
    }

    /// <summary>
    /// Nothing is pending (loads are synchronous) and Resources keeps the assets, so there is
    /// nothing to let go of here.
    /// </summary>
    public static void Release(string path, Action<object> callback, bool isCache = true)
    {
    }

    public static Sprite GetSpriteFromAtlas(string atlas, string path)
    {
        return Resources.Load<Sprite>(path);
    }

    private static object Load(string path)
    {
        object res = Resources.Load(StripSuffix(path));
        if (res == null)
        {
            Debug.Log("ResourceManager: no resource " + path);
        }
        return res;
    }

    /// <summary>
    /// Resources.Load takes the path without its file suffix.
    /// </summary>
    private static string StripSuffix(string path)
    {
        int dot = path.LastIndexOf('.');
        if (dot > path.LastIndexOf('/'))
        {
            return path.Substring(0, dot);
        }
        return path;
    }
}

// Namespaces that some files name in a using directive; ResourceManager itself is global.
namespace Day.ResourceManager { }
namespace resource { }
namespace HTTPCMD { }
namespace Framework { }
namespace user { }
