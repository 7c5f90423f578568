using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop's message pane (shopMessage): which money is short for an item; OK closes it.
/// </summary>
public class ShopMessageUI : MonoBehaviour
{
    private Text _msgText;

    void Awake()
    {
        _msgText = transform.FindChild("msg").GetComponent<Text>();
        transform.FindChild("okBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
        });
    }

    /// <summary>Names the item's money (cost_money_id in the item table: 2001 小蘑菇, 2002 小浆果).</summary>
    public void showLackOfMoneyFor(int itemId)
    {
        ShopItemDef def = ShopItemConfig.GetDef(itemId);
        _msgText.text = ItemConf.itemDic[(uint)def.cost_money_id].name + "不足，不能购买" + def.name;
        gameObject.SetActive(true);
    }

    void Update()
    {
        ShopUI.Instance.theMask.refresh();
    }
}
