using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Short messages over the screen: each is a "PopItem" under the top UI layer whose Text shows
/// the message, removed after its time in seconds. ITEM_TIPS_BOTTOM ones sit low on the screen.
/// </summary>
public static class PopManager
{
    public static void ShowSimpleItem(string msg, POP_TYPE type = POP_TYPE.NORMAL, float time = 1.5f)
    {
        GameObject item = new GameObject("PopItem");
        item.transform.SetParent(LayerManager.topUILayer, false);
        item.transform.localPosition = new Vector3(0, type == POP_TYPE.ITEM_TIPS_BOTTOM ? -250 : 0, 0);
        item.transform.Find("Text").GetComponent<Text>().text = msg;
        SetTimeout.Start(() => Object.Destroy(item), time);
    }
}
