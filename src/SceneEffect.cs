using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An effect on the battle ground, made from its prefab by PoolManager. Play shows it; with a
/// time it goes back to the pool (Cache) when that time is up.
/// </summary>
public class SceneEffect
{
    public string modelUrl;
    public bool isCache;
    private GameObject _root;
    private SpriteRenderer _render;
    private int _order;
    private int _layer;

    public SceneEffect(string url)
    {
        modelUrl = url;
        _root = GameObject.Instantiate(ResourceManager.GetResource(url) as GameObject);
        _root.name = url.Substring(url.LastIndexOf('/') + 1);
        _render = _root.GetComponent<SpriteRenderer>();
    }

    public Transform transform
    {
        get { return _root.transform; }
    }

    public bool IsActive
    {
        get { return _root.activeSelf; }
        set { _root.SetActive(value); }
    }

    public Vector3 Position
    {
        set { _root.transform.localPosition = value; }
    }

    public void SetSortingLayer(string sortingLayer)
    {
        _render.sortingLayerName = sortingLayer;
    }

    public void SetSortingOrder(int order)
    {
        _order = order;
        _render.sortingOrder = _order + _layer;
    }

    /// <summary>Draws the effect this many steps above (or below) the order it is given.</summary>
    public void SetLayer(int layer)
    {
        _layer = layer;
        _render.sortingOrder = _order + _layer;
    }

    public void Play(float time)
    {
        isCache = false;
        _root.SetActive(true);
        SetTimeout.Clear(Cache);
        if (time > 0)
        {
            SetTimeout.Start(Cache, time);
        }
    }

    public void Cache()
    {
        SetTimeout.Clear(Cache);
        if (_root == null)
        {
            return;	// gone with the battle's ground
        }
        PoolManager.Cache(this);
    }

    public void Dispose()
    {
        SetTimeout.Clear(Cache);
        isCache = true;
        GameObject.Destroy(_root);
    }
}

/// <summary>
/// Pooled effects and sprites of the battle: a cached effect is hidden under the pool and handed
/// out again for the same prefab.
/// </summary>
public static class PoolManager
{
    public static readonly Vector3 HIDE_POS = new Vector3(-10000, -10000, 0);
    private static Dictionary<string, List<SceneEffect>> _effects = new Dictionary<string, List<SceneEffect>>();
    private static Transform _pool;

    public static SceneEffect GetEffect(string url, float time, int order, string sortingLayer)
    {
        List<SceneEffect> list;
        SceneEffect eff;
        if (_effects.TryGetValue(url, out list) && list.Count > 0)
        {
            eff = list[list.Count - 1];
            list.RemoveAt(list.Count - 1);
        }
        else
        {
            eff = new SceneEffect(url);
        }
        eff.SetSortingLayer(sortingLayer);
        eff.SetLayer(0);
        eff.SetSortingOrder(order);
        eff.transform.localPosition = Vector3.zero;
        eff.Play(time);
        return eff;
    }

    internal static void Cache(SceneEffect eff)
    {
        if (eff.isCache)
        {
            return;
        }
        eff.isCache = true;
        eff.IsActive = false;
        if (_pool == null)
        {
            _pool = new GameObject("EffectPool").transform;
            _pool.SetParent(LayerManager.actorLayer, false);
            _pool.gameObject.SetActive(false);
        }
        eff.transform.SetParent(_pool, false);
        List<SceneEffect> list;
        if (!_effects.TryGetValue(eff.modelUrl, out list))
        {
            list = new List<SceneEffect>();
            _effects[eff.modelUrl] = list;
        }
        list.Add(eff);
    }

    public static Sprite GetSprite(string url)
    {
        return Resources.Load<Sprite>(url);
    }

    /// <summary>Forgets the pool: the battle's objects are gone with ActorRoot's children.</summary>
    public static void Clear()
    {
        _effects.Clear();
        _pool = null;
    }
}
