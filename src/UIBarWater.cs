using UnityEngine;

/// <summary>A bar of the battle HUD (water, air) on its object: Online binds it, Show and Hide show it.</summary>
public class UIBarWater
{
    public string name;
    public GameObject TROOT;

    public UIBarWater(string name)
    {
        this.name = name;
    }

    public void Online(GameObject root)
    {
        TROOT = root;
    }

    public void Show()
    {
        TROOT.SetActive(true);
    }

    public void Hide()
    {
        TROOT.SetActive(false);
    }
}
