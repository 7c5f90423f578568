using UnityEngine;

/// <summary>A UI box of a given size holding prefabs (AddContent), e.g. a full-screen effect.</summary>
public class UIContainer
{
    private GameObject _root;

    public UIContainer(int width, int height)
    {
        _root = new GameObject("UIContainer");
        RectTransform.sizeDelta = new Vector2(width, height);
    }

    public RectTransform RectTransform
    {
        get { return _root.GetComponent<RectTransform>(); }
    }

    public void AddContent(string url)
    {
        GameObject content = GameObject.Instantiate(ResourceManager.GetResource(url) as GameObject);
        content.transform.SetParent(_root.transform, false);
    }

    public void SetActive(bool active)
    {
        _root.SetActive(active);
    }
}
