using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One star slot of the rank-star panel: the slot shows, its child Light is the star won.
/// </summary>
public class RankStarView : MonoBehaviour
{
    public int index;

    public void Show(bool empty)
    {
        gameObject.SetActive(true);
        transform.Find("Light").gameObject.SetActive(!empty);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void LevelUp()
    {
        transform.Find("Light").gameObject.SetActive(true);
    }

    public void LevelDown()
    {
        transform.Find("Light").gameObject.SetActive(false);
    }
}

/// <summary>
/// One season reward of the rank-star panel: the item's icon (Icon) and its count (Num).
/// </summary>
public class RankStarRewardView : MonoBehaviour
{
    public void Show(uint id, uint num)
    {
        gameObject.SetActive(true);
        transform.Find("Icon").GetComponent<Image>().sprite = ResourceManager.GetSpriteFromAtlas(AtlasType.ITEM, AssetPathUtil.GetUI("Items/" + id));
        transform.Find("Num").GetComponent<Text>().text = "x" + num;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
