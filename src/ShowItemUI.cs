using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop's preview (showItemPanel): shows a bought item's image and name for a while.
/// </summary>
public class ShowItemUI : MonoBehaviour
{
    private Image _avatar;
    private Text _nameText;
    private float _hideTime;

    void Awake()
    {
        _avatar = transform.FindChild("avatar").GetComponent<Image>();
        _nameText = transform.FindChild("name").GetComponent<Text>();
    }

    public void showAnim(float seconds, ShopItemObject item)
    {
        _avatar.sprite = item.img.sprite;
        _nameText.text = item.itemDef.name;
        _hideTime = Time.time + seconds;
        gameObject.SetActive(true);
    }

    void Update()
    {
        ShopUI.Instance.theMask.refresh();
        if (Time.time >= _hideTime)
        {
            gameObject.SetActive(false);
        }
    }
}
