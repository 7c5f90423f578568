/*
 * Base for the screens that ModuleManager opens. Open stores the given data, activates the object,
 * runs OnInit on the first Open only and then OnShow. Hide runs OnHide, then sends ModuleManager a
 * hide event with moduleType.
 */
using UnityEngine;

/// <summary>
/// A screen that ModuleManager opens: OnInit runs once, before the first OnShow; data holds what
/// Show was given.
/// </summary>
public class AppModule : MonoBehaviour
{
    public object data;
    public ModuleType moduleType;
    private bool _inited = false;

    internal void Open(object showData)
    {
        data = showData;
        gameObject.SetActive(true);
        if (!_inited)
        {
            _inited = true;
            OnInit();
        }
        OnShow();
    }

    protected virtual void OnInit()
    {
    }

    protected virtual void OnShow()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// An override that skips base.OnHide leaves the object active after Hide.
    /// </summary>
    protected virtual void OnHide()
    {
        gameObject.SetActive(false);
    }

    protected virtual void OnDestroy()
    {
        ModuleManager.Remove(this);
    }

    public void Hide()
    {
        OnHide();
        ModuleManager.DispatchEvent("hide", moduleType);
    }

    public void Destroy()
    {
        ModuleManager.Remove(this);
        Destroy(gameObject);
    }

    public void SetSiblingIndex(int index)
    {
        transform.SetSiblingIndex(index);
    }
}
