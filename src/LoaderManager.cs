/*
 * Fetches each url once and shares the result: Load hands over a cached WWW at once, adds the
 * callback to the waiting list while a fetch runs, or starts DoLoad, which caches the WWW and
 * calls each waiting callback when it succeeds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum EnumResouceType
{
    HTTP_RESOUCE,
    Texture
}

/// <summary>
/// Loads remote files (photos) through WWW on MainEntry's coroutines and hands the finished WWW
/// to every callback waiting for that url. A failed load is logged and calls nobody back.
/// </summary>
public static class LoaderManager
{
    private static Dictionary<string, List<Action<object>>> _waiting = new Dictionary<string, List<Action<object>>>();
    private static Dictionary<string, WWW> _loaded = new Dictionary<string, WWW>();

    public static void Load(string url, EnumResouceType type, Action<object> callback)
    {
        WWW done;
        if (_loaded.TryGetValue(url, out done))
        {
            callback(done);
            return;
        }
        List<Action<object>> list;
        if (_waiting.TryGetValue(url, out list))
        {
            list.Add(callback);
            return;
        }
        // The first caller's list is made before the coroutine starts, so later calls for the same
        // url join it instead of fetching again.
        _waiting[url] = new List<Action<object>>() { callback };
        MainEntry.Instance.StartCoroutine(DoLoad(url));
    }

    public static void Unload(string url, Action<object> callback)
    {
        List<Action<object>> list;
        if (_waiting.TryGetValue(url, out list))
        {
            list.Remove(callback);
        }
        // Dropping the cached WWW makes the next Load of this url fetch it anew.
        _loaded.Remove(url);
    }

    private static IEnumerator DoLoad(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        // The list is taken and its entry dropped before the error check, so after a failure its
        // callbacks are never called and the next Load starts a fresh fetch.
        List<Action<object>> list = _waiting[url];
        _waiting.Remove(url);
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("LoaderManager: " + url + " failed: " + www.error);
            yield break;
        }
        _loaded[url] = www;
        foreach (Action<object> callback in list)
        {
            callback(www);
        }
    }
}
