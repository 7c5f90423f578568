/*
 * Shows one user as a card: Online binds the child widgets and the follow click once, then each
 * Open stores a user record, fills the widgets from it and shows the card. A follow click passes
 * this card back to the owning UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendCardYaoYiYao : MonoBehaviour
{
    public FriendUIYaoYiYao MANAGERUI;
    public Image HeadIcon;
    public Text PlayerName;
    public Text Distance;
    public Button BtnFollow;
    public Text TxtFollow;

    public usercmd.RetUser DATA;

    /// <summary>
    /// Must run before Open, because CheckStatus and the click handler use the widgets found here
    /// by child path.
    /// </summary>
    public void Online()
    {
        HeadIcon = transform.Find("HeadIcon").GetComponent<Image>();
        PlayerName = transform.Find("PlayerName").GetComponent<Text>();
        Distance = transform.Find("Distance").GetComponent<Text>();
        BtnFollow = transform.Find("BtnFollow").GetComponent<Button>();
        TxtFollow = transform.Find("BtnFollow/TxtFollow").GetComponent<Text>();


        BtnFollow.onClick.AddListener(FollowOnClick);
    }

    public void Open(usercmd.RetUser _data)
    {
        DATA = _data;
        CheckStatus();
        gameObject.SetActive(true);
    }


    public void Close()
    {
        gameObject.SetActive(false);
    }


    void CheckStatus()
    {
        // The icon arrives through a callback, so its sprite may be set after the name and
        // distance texts.
        ResourceManager.GetResource(AssetPathUtil.GetUI("HeadIcons/" + DATA.Icon), (obj) => { 
            GameObject icon = (GameObject)obj;
            HeadIcon.sprite = icon.GetComponent<SpriteRenderer>().sprite;
        }, false);
        PlayerName.text = DATA.Account;
        Distance.text = DATA.Distance + "m";

        // The button is disabled for users already marked as friends, and its label switches to
        // match.
        BtnFollow.interactable = !DATA.IsFriend;

        if (DATA.IsFriend)
        {
            TxtFollow.text = "已关注";
        }
        else
        {
            TxtFollow.text = "+关注";
        }
    }

    void FollowOnClick()
    {
        MANAGERUI.Follow(this);
    }

}
