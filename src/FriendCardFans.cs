/*
 * Shows one fan entry on the fans page as a reusable card with head icon, account name, game
 * status, follow and fan counts, a new-fan marker and a friend badge. FriendPageFans calls Online
 * once per card to find its child widgets and hook its buttons. For each page shown it then calls
 * Insert with an entry or null, followed by Open, which either fills the widgets from DATA or
 * hides the card. The head icon opens the profile for DATA's Id, and the follow button hands DATA
 * to FriendPageFansData.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using resource;
using usercmd;


public class FriendCardFans : FriendCard
{
    private FriendPageFans MANAGERUI;

    private Image HeadIcon;
    private Image New;
    private Image FriendType;
    private Text PlayerName;
    private Text GameStatus;
    private Text FollowAndFans;
    public RetFansList.FanUser DATA;

    private Button BtnFollow;
    private Text TxtFollow;
    private Button headIconBtn;

    public FriendCardFans()
    {
    }

    private void Awake()
    {
    }

    /// <summary>
    /// Must run before any Open, because Open writes to the widgets found here. The card also
    /// starts hidden here and only becomes visible once Open finds data.
    /// </summary>
    public void Online(FriendPageFans _MANAGERUI)
    {
        MANAGERUI = _MANAGERUI;

        HeadIcon = transform.Find("HeadIcon").gameObject.GetComponent<Image>();
        New = transform.Find("New").gameObject.GetComponent<Image>();
        New.gameObject.SetActive(false);
        FriendType = transform.Find("HeadIcon/FriendType").gameObject.GetComponent<Image>();
        PlayerName = transform.Find("PlayerName").gameObject.GetComponent<Text>();
        FollowAndFans = transform.Find("FollowAndFans").gameObject.GetComponent<Text>();
        GameStatus = transform.Find("GameStatus").gameObject.GetComponent<Text>();
        BtnFollow = transform.Find("BtnFollow").gameObject.GetComponent<Button>();
        BtnFollow.onClick.AddListener(FollowOnClick);

        TxtFollow = transform.Find("BtnFollow/Text").gameObject.GetComponent<Text>();

        gameObject.SetActive(false);
        headIconBtn = transform.Find("HeadIcon").gameObject.GetComponent<Button>();
        headIconBtn.onClick.AddListener(onShowProfile);

    }

    private void onShowProfile()
    {
        // The card is reused across pages, so the click acts on whatever entry was last inserted,
        // and does nothing after Clear or Insert(null).
        if (DATA != null)
        {
            ProfileManager.ShowPanel(DATA.Id);
        }
    }


    public override void Open()
    {

        if (DATA != null)
        {
            // OnGetIcon sets the sprite when the resource manager calls back. The text fields
            // below are filled without waiting for it.
            ResourceManager.GetResource(AssetPathUtil.GetUI("HeadIcons/" + DATA.Icon.ToString()), OnGetIcon, false);
            PlayerName.text = DATA.Account;
            GameStatus.text = CheckState((PlayerStatus)DATA.State);
            // For example, Follows 12 and Fans 3 produce the two labels followed by 12 and 3,
            // joined by " / ".
            FollowAndFans.text = "关注" + DATA.Follows.ToString() + " / 粉丝" + DATA.Fans.ToString();
            // IsNew values other than 0 and 1 leave the marker as it was for the entry this card
            // showed before.
            if (DATA.IsNew == 0)
            {
                New.gameObject.SetActive(false);
            }
            else if (DATA.IsNew == 1)
            {
                New.gameObject.SetActive(true);
            }

            // CheckFriendType reads DATA.RelType, so it is only reached on this non-null branch.
            CheckFriendType();
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    private void OnGetIcon(object obj)
    {
        // A null result keeps the previous sprite, which may belong to the entry this reused card
        // showed earlier.
        if (obj != null)
        {
            GameObject PREFAB = (GameObject)obj;
            // The loaded asset is cast to a GameObject, and the sprite of its SpriteRenderer is
            // copied into the UI Image.
            HeadIcon.sprite = PREFAB.GetComponent<SpriteRenderer>().sprite;
        }
    }

    public override void Close()
    {
    }

    /// <summary>
    /// Follow and Fans hide the badge and enable the follow button. Friend shows the badge and
    /// disables the button. Any other value logs an error and leaves every widget as the previous
    /// entry set it.
    /// </summary>
    private void CheckFriendType()
    {
        FriendLevel type = (FriendLevel)DATA.RelType;
        switch (type)
        {
            case FriendLevel.Follow:
            case FriendLevel.Fans:
            {
                FriendType.gameObject.SetActive(false);
                BtnFollow.interactable = true;
                TxtFollow.text = "+关注";
            }
                break;
            case FriendLevel.Friend:
            {
                FriendType.gameObject.SetActive(true);
                BtnFollow.interactable = false;
                TxtFollow.text = "已关注";
            }
                break;
            default:
                Debug.LogError("什么鬼关系: " + type);
                break;
        }
    }

    public void Insert(RetFansList.FanUser _data)
    {
        DATA = _data;
    }

    public void Clear()
    {
        DATA = null;
    }

    private string CheckState(PlayerStatus status)
    {
        return GeneralUtils.CheckState(status);
    }

    //一键关注对方
    private void FollowOnClick()
    {
        // The button's text and interactable state are not changed here; they only change the next
        // time Open runs CheckFriendType.
        SingletonBase<FriendPageFansData>.Ins.RequestFollow(DATA);
    }
}
