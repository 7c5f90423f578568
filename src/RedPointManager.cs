using UnityEngine;

/// <summary>
/// Puts red badges on buttons: the badge is the RedPoint prefab, placed as the button's child
/// "RedPoint".
/// </summary>
public class RedPointManager : SingletonBase<RedPointManager>
{
    public RedPoint AddRedPoint(GameObject target)
    {
        GameObject go = GameObject.Instantiate((GameObject)ResourceManager.GetResource(AssetPathUtil.GetUI("RedPoint")));
        go.name = "RedPoint";
        go.transform.SetParent(target.transform, false);
        go.SetActive(false);
        return go.AddComponent<RedPoint>();
    }
}
