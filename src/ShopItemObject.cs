using UnityEngine;
using UnityEngine.UI;
using usercmd;

/// <summary>
/// One item of the shop (a clone of "item wrapper"): its def, its image, and the owned skin that
/// ShopUI attaches and changes in place (null while not owned). Shows the name, the price, and the
/// owned and worn marks; a click opens the item pane.
/// </summary>
public class ShopItemObject : MonoBehaviour
{
    public Image img;
    public BuyedSkin buyedSkin;
    public ShopItemDef itemDef;

    private Text _nameText;
    private Text _priceText;
    private GameObject _ownedMark;
    private GameObject _wornMark;

    /// <summary>Shows def and makes this its object (def.objref), so ShopUI finds the item by id.</summary>
    public ShopItemObject bind(ShopItemDef def)
    {
        itemDef = def;
        def.objref = gameObject;
        _nameText = transform.FindChild("Item/name").GetComponent<Text>();
        _priceText = transform.FindChild("Item/price").GetComponent<Text>();
        _ownedMark = transform.FindChild("Item/owned").gameObject;
        _wornMark = transform.FindChild("Item/worn").gameObject;
        _nameText.text = def.name;
        _priceText.text = def.cost_money_num.ToString();
        GetComponent<Button>().onClick.AddListener(() =>
        {
            ShopUI.Instance.shopItemUI.show(this);
        });
        refresh();
        return this;
    }

    void Update()
    {
        refresh();
    }

    private void refresh()
    {
        bool owned = buyedSkin != null;
        _priceText.gameObject.SetActive(!owned);
        _ownedMark.SetActive(owned);
        _wornMark.SetActive(owned && buyedSkin.state);
    }
}
