/*
 * Fills one end-of-match result row for an EndPlayer. Awake caches the row's child widgets, and
 * Online stores the player, draws the texts and starts an asynchronous head-icon load. RefreshUI
 * redraws from the stored data and is also the callback after a follow request. The local player's
 * row, matched against BattleModel.Instance.myID, gets a highlight colour and no follow button.
 * OnDestroy releases the icon load with the same path and callback it was registered with.
 */
using UnityEngine;
using UnityEngine.UI;
using usercmd;
using user;

public class UICardResult : MonoBehaviour
{
    Text rankTxt;
    Text nameTxt;
    Text accountTxt;
    Text lengthTxt;
    Text killTxt;
    Button BtnFollow;
    Text TxtFollow;
    EndPlayer DATA;
    Color SelfColor;
    Color NormalColor;

    Image _imgHead;

    string _url;
    public void Awake()
    {
        rankTxt = transform.FindChild("TxtRank").GetComponent<Text>();
        nameTxt = transform.FindChild("TxtName").GetComponent<Text>();
        accountTxt = transform.FindChild("TxtAccount").GetComponent<Text>();
        lengthTxt = transform.FindChild("TxtLength").GetComponent<Text>();
        killTxt = transform.FindChild("TxtKill").GetComponent<Text>();
        BtnFollow = transform.FindChild("Image").GetComponent<Button>();
        BtnFollow.onClick.AddListener(OnFollow);
        TxtFollow = transform.FindChild("Image/Text").GetComponent<Text>();
        SelfColor = new Color(0, 0.6f, 0);
        NormalColor = new Color(0.29803923f, 0.29803923f, 0.29803923f);
        _imgHead = transform.FindChild("ImgHead").GetComponent<Image>();
    }
    public void Online(EndPlayer _data)
    {
        DATA = _data;
        RefreshUI();

        // For Icon 3, the name passed to AssetPathUtil.GetUI is "HeadIcons/3". The resulting path
        // is kept so OnDestroy can release it.
        _url = AssetPathUtil.GetUI("HeadIcons/"+_data.Icon);
        ResourceManager.GetResource(_url,OnGetIcon, false);
    }

    private void OnGetIcon(object prefab)
    {
        // The loaded asset is read as a GameObject, and the sprite of its SpriteRenderer is copied
        // into the head image.
        _imgHead.sprite = (prefab as GameObject).GetComponent<SpriteRenderer>().sprite;
    }

    public void RefreshUI()
    {
        rankTxt.text = DATA.Rank.ToString();
        nameTxt.text = DATA.Name.ToString();
        accountTxt.text = DATA.UName.ToString();
        lengthTxt.text = DATA.Score.ToString();
        // Once followed, the button is disabled, so a second follow request cannot be sent from
        // this row.
        BtnFollow.interactable = !DATA.IsFollow;
        if (DATA.IsFollow)
        {
            TxtFollow.text = "已关注";
        }
        else
        {
            TxtFollow.text = "+关注";
        }


        // Shows the level definition's name for AnimalId, or a fixed fallback text when there is
        // no definition.
        LevelDef def = LevelConfig.GetDef(DATA.AnimalId);
        if (def != null)
        {
            killTxt.text = def.name;
        }
        else
        {
            killTxt.text = "兔子";
        }

        if (DATA.Id == BattleModel.Instance.myID)
        {
            nameTxt.color = SelfColor;
            BtnFollow.gameObject.SetActive(false);
        }
        else
        {
            nameTxt.color = NormalColor;
            BtnFollow.gameObject.SetActive(true);
        }
    }

    void OnFollow()
    {
        // Passes RefreshUI as the completion callback, so the row redraws from DATA after the
        // request.
        FriendDataFollowCommon.Ins.RequestFollow(DATA, RefreshUI);
    }

    /// <summary>
    /// Release must receive the same path and callback given to GetResource in Online.
    /// </summary>
    public void OnDestroy()
    {
        ResourceManager.Release(_url, OnGetIcon, false);
    }
}
