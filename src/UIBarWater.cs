using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bar of the battle HUD (water, air) on its object: Online binds it, Show and Hide show it;
/// Change keeps a value that Update shows (the child Bar's fill and the Text); HeroOnDash and
/// LowWater show or hide its dash and low-water marks.
/// </summary>
public class UIBarWater
{
    public string name;
    public GameObject TROOT;

    private uint _cur;
    private uint _max;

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

    public void Change(uint cur, uint max)
    {
        _cur = cur;
        _max = max;
    }

    public void Update()
    {
        TROOT.transform.FindChild("Bar").GetComponent<Image>().fillAmount = _max > 0 ? (float)_cur / _max : 0;
        TROOT.transform.FindChild("Text").GetComponent<Text>().text = _cur.ToString();
    }

    public void HeroOnDash(bool on)
    {
        TROOT.transform.FindChild("Dash").gameObject.SetActive(on);
    }

    public void LowWater(bool on)
    {
        TROOT.transform.FindChild("LowWater").gameObject.SetActive(on);
    }
}
