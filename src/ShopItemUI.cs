using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop's item pane (shopItemPanel): the item's image, name and price with its money icon, and
/// buy (not owned), use (owned, not worn) or unuse (worn); close hides it.
/// </summary>
public class ShopItemUI : MonoBehaviour
{
    private ShopItemObject _item;
    private Image _avatar;
    private Text _nameText;
    private Text _priceText;
    private Image _moneyIcon;
    private Button _buyBtn;
    private Button _useBtn;
    private Button _unuseBtn;

    void Awake()
    {
        _avatar = transform.FindChild("avatar").GetComponent<Image>();
        _nameText = transform.FindChild("name").GetComponent<Text>();
        _priceText = transform.FindChild("price").GetComponent<Text>();
        _moneyIcon = transform.FindChild("price/icon").GetComponent<Image>();
        _buyBtn = transform.FindChild("buyBtn").GetComponent<Button>();
        _useBtn = transform.FindChild("useBtn").GetComponent<Button>();
        _unuseBtn = transform.FindChild("unuseBtn").GetComponent<Button>();
        _buyBtn.onClick.AddListener(() =>
        {
            ShopUI.Instance.requestBuySkin(_item.itemDef.itemid);
        });
        _useBtn.onClick.AddListener(() =>
        {
            ShopUI.Instance.requestUseSkin(_item.itemDef.itemid);
        });
        _unuseBtn.onClick.AddListener(() =>
        {
            ShopUI.Instance.requestUnUseSkin(_item.itemDef.itemid);
        });
        transform.FindChild("closeBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
        });
    }

    public void show(ShopItemObject item)
    {
        _item = item;
        _avatar.sprite = item.img.sprite;
        _nameText.text = item.itemDef.name;
        _priceText.text = item.itemDef.cost_money_num.ToString();
        _moneyIcon.sprite = ShopUI.getMoneyIcon(item.itemDef.cost_money_id);
        gameObject.SetActive(true);
        refreshButtons();
    }

    void Update()
    {
        ShopUI.Instance.theMask.refresh();
        refreshButtons();
    }

    // The item's owned skin changes in place when a reply comes, so the buttons follow it.
    private void refreshButtons()
    {
        bool owned = _item.buyedSkin != null;
        _buyBtn.gameObject.SetActive(!owned);
        _useBtn.gameObject.SetActive(owned && !_item.buyedSkin.state);
        _unuseBtn.gameObject.SetActive(owned && _item.buyedSkin.state);
    }
}
