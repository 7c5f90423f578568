using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A creature's looks on its body: its skins (one per shop kind), its team's avatar and its
/// vehicle, each a sprite child of the model drawn over the body; and the hit, miss and alpha
/// effects on all of them.
/// </summary>
public class PetAvatar
{
    private LevelDef _levelDef;
    private GameObject _body;
    private SpriteRenderer _bodyRender;
    private SpriteRenderer _ring;
    private Dictionary<int, SpriteRenderer> _parts = new Dictionary<int, SpriteRenderer>();	// by shop kind; 0 is the vehicle
    private SpriteRenderer _miss;
    private float _hitLeft;
    private float _alpha = 1f;

    public PetAvatar(LevelDef def)
    {
        _levelDef = def;
    }

    public void SetBody(GameObject model, SpriteRenderer ring)
    {
        _body = model;
        _bodyRender = model.GetComponent<SpriteRenderer>();
        _ring = ring;
    }

    /// <summary>The ridden vehicle at its star level; 0 is none.</summary>
    public void SetEquip(int id, int level)
    {
        VehicleDef def;
        if (id <= 0 || !VehicleConfig.vehicleDic.TryGetValue(id, out def))
        {
            return;
        }
        AddPart(0, def.name, AssetPathUtil.GetModel("Vehicle/" + id + "_" + level));
    }

    /// <summary>A skin or team avatar replaces the part of its kind; null changes nothing.</summary>
    public void SetAvatar(ShopItemDef def)
    {
        if (def == null)
        {
            return;
        }
        AddPart(def.kind, def.name, AssetPathUtil.GetModel("Avatar/" + def.itemid));
    }

    private void AddPart(int kind, string name, string url)
    {
        SpriteRenderer part;
        if (_parts.TryGetValue(kind, out part))
        {
            GameObject.Destroy(part.gameObject);
        }
        GameObject go = new GameObject(name);
        go.transform.SetParent(_body.transform, false);
        part = go.AddComponent<SpriteRenderer>();
        part.sprite = PoolManager.GetSprite(url);
        part.sortingLayerName = "Actor";
        part.sortingOrder = _bodyRender.sortingOrder + 1;
        part.color = new Color(1, 1, 1, _alpha);
        _parts[kind] = part;
    }

    /// <summary>Ends the hit flash once its time is up.</summary>
    public void Update()
    {
        if (_hitLeft > 0)
        {
            _hitLeft -= Time.deltaTime;
            if (_hitLeft <= 0)
            {
                SetAlpha(_alpha);
            }
        }
    }

    /// <summary>The body and its parts flash red for 0.2 s.</summary>
    public void ShowHitEffect()
    {
        _hitLeft = 0.2f;
        foreach (SpriteRenderer r in Renders())
        {
            r.color = new Color(1, 0.3f, 0.3f, _alpha);
        }
    }

    public void ChangeAnimal(LevelDef def)
    {
        _levelDef = def;
        ChangeBodyOrder(def.layer);
    }

    public void Invisible()
    {
        foreach (SpriteRenderer part in _parts.Values)
        {
            part.gameObject.SetActive(false);
        }
    }

    public void Visible()
    {
        foreach (SpriteRenderer part in _parts.Values)
        {
            part.gameObject.SetActive(true);
        }
    }

    public void Reset()
    {
        _hitLeft = 0;
        Visible();
        HideMissEffect();
        SetAlpha(1f);
        ChangeBodyOrder(_levelDef.layer);
    }

    public void ShowMissEffect()
    {
        if (_miss == null)
        {
            GameObject go = new GameObject("Miss");
            go.transform.SetParent(_body.transform, false);
            _miss = go.AddComponent<SpriteRenderer>();
            _miss.sprite = PoolManager.GetSprite(AssetPathUtil.GetEffectPath("miss"));
            _miss.sortingLayerName = "ActorUI";
        }
        _miss.gameObject.SetActive(true);
    }

    public void HideMissEffect()
    {
        if (_miss != null)
        {
            _miss.gameObject.SetActive(false);
        }
    }

    public void SetAlpha(float alpha)
    {
        _alpha = alpha;
        foreach (SpriteRenderer r in Renders())
        {
            r.color = new Color(1, 1, 1, alpha);
        }
    }

    public void ChangeBodyOrder(int order)
    {
        _bodyRender.sortingOrder = order;
        foreach (SpriteRenderer part in _parts.Values)
        {
            part.sortingOrder = order + 1;
        }
    }

    /// <summary>Ends the hit flash; isResume also makes the creature fully opaque again.</summary>
    public void ClearInvisibleEffect(bool isResume)
    {
        _hitLeft = 0;
        SetAlpha(isResume ? 1f : _alpha);
    }

    private List<SpriteRenderer> Renders()
    {
        List<SpriteRenderer> list = new List<SpriteRenderer>(_parts.Values);
        list.Add(_bodyRender);
        if (_ring != null)
        {
            list.Add(_ring);
        }
        return list;
    }
}
