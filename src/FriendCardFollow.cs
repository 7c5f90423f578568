/*
 * Shows one followed user on the follow page with head icon, name, counts, game status, a friend
 * badge and a join-game button. Awake finds the widgets, hooks the head icon and join buttons, and
 * hides the card. The page then fills the card with Insert followed by Open, which hides it again
 * when the entry is null. Joining, cancelling a follow and blacklisting all pass DATA to
 * FriendPageFollowData. The last two first open a MessageBox and send the request from its
 * callback.
 */
using UnityEngine;
using UnityEngine.Events;
using resource;
using usercmd;
using UnityEngine.UI;


public class FriendCardFollow : FriendCard
{
    private Image HeadIcon;
    private Image FriendType;
    private Text FollowAndFans;
    private Text PlayerName;
    private Text GameStatus;
    private Button BtnJoinGame;
    private Button headIconBtn;

    private RelationUser DATA;

    public FriendCardFollow()
    {
    }

    /// <summary>
    /// The lookups happen in Awake, so the page needs no Online-style call after adding this
    /// component.
    /// </summary>
    private void Awake()
    {
        HeadIcon = transform.Find("HeadIcon").gameObject.GetComponent<Image>();
        headIconBtn = transform.Find("HeadIcon").gameObject.GetComponent<Button>();
       
        FriendType = transform.Find("HeadIcon/FriendType").gameObject.GetComponent<Image>();
        PlayerName = transform.Find("PlayerName").gameObject.GetComponent<Text>();
        FollowAndFans = transform.Find("FollowAndFans").gameObject.GetComponent<Text>();
        GameStatus = transform.Find("GameStatus").gameObject.GetComponent<Text>();
        BtnJoinGame = transform.Find("JoinGame").gameObject.GetComponent<Button>();
        BtnJoinGame.onClick.AddListener(JoinGameOnClick);
        headIconBtn.onClick.AddListener(onShowProfile);
        gameObject.SetActive(false);
    }

    private void onShowProfile()
    {
        if (DATA != null)
        {
            ProfileManager.ShowPanel(DATA.Id);
        }
    }



    public override void Open()
    {
        if (DATA != null)
        {
            // The callback copies the loaded GameObject's SpriteRenderer sprite into HeadIcon. A
            // null result leaves the icon of the entry this reused card showed before.
            ResourceManager.GetResource(AssetPathUtil.GetUI("HeadIcons/" + DATA.Icon.ToString()), (obj) =>
            {
                if (obj != null)
                {
                    GameObject PREFAB = (GameObject)obj;
                    HeadIcon.sprite = PREFAB.GetComponent<SpriteRenderer>().sprite;
                }

            }, false);

            PlayerName.text = DATA.Account;
            FollowAndFans.text = "关注" + DATA.Follows.ToString() + " / 粉丝" + DATA.Fans.ToString();
            GameStatus.text = CheckStatus((PlayerStatus)DATA.State);
            // CheckBtn and CheckFriendType both read DATA, so they are only called once DATA is
            // known to be non-null.
            CheckBtn();
            CheckFriendType();
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    private void HandleAction(object obj)
    {

    }

    /// <summary>
    /// Joining is enabled only for GAMEING and GAMEING_CAMP; every other status disables the
    /// button.
    /// </summary>
    private void CheckBtn()
    {
        PlayerStatus status = (PlayerStatus)DATA.State;
        if (status == PlayerStatus.GAMEING || status == PlayerStatus.GAMEING_CAMP)
        {
            BtnJoinGame.interactable = true;
        }
        else
        {
            BtnJoinGame.interactable = false;
        }
    }

    private void CheckFriendType()
    {
        // Stranger, Follow and Fans hide the badge and Friend shows it. An unknown value logs an
        // error and leaves the badge as it was.
        FriendLevel type = (FriendLevel)DATA.RelType;
        switch (type)
        {
            case FriendLevel.Stranger:
                FriendType.gameObject.SetActive(false);
                break;
            case FriendLevel.Follow:
                FriendType.gameObject.SetActive(false);
                break;
            case FriendLevel.Fans:
                FriendType.gameObject.SetActive(false);
                break;
            case FriendLevel.Friend:
                FriendType.gameObject.SetActive(true);
                break;
            default:
                Debug.LogError("什么鬼关系");
                break;
        }
    }

    public override void Close()
    {
    }

    public void Insert(RelationUser _data)
    {
        DATA = _data;
    }

    public void Clear()
    {
        DATA = null;
    }

    private string CheckStatus(PlayerStatus status)
    {
        return GeneralUtils.CheckState(status);
    }

    public void JoinGameOnClick()
    {
        // Clicks go to whichever entry was last inserted into this reused card.
        SingletonBase<FriendPageFollowData>.Ins.RequestJoinRoom(DATA);
    }

    public void CancelFollowOnClick()
    {
        // BeginCancelFollow is handed to the message box as a callback, so the cancel request is
        // only sent when the box invokes it.
        SingletonBase<MessageBox>.Ins.Open("确定取消Ta的关注 ? ", BeginCancelFollow, null, "确定", "取消");
    }

    private void BeginCancelFollow()
    {
        // DATA is read when the callback runs, not when the button was clicked. If Insert replaced
        // the entry in between, the newer entry is used.
        SingletonBase<FriendPageFollowData>.Ins.RequestCancelFollow(DATA);
    }

    // 将目标加入黑名单
    public void AddBlacklistOnClick()
    {
       SingletonBase<MessageBox>.Ins.Open("是否把Ta加入黑名单 ? ", BeginAddBlacklist, null, "确定", "取消");
    }

    private void BeginAddBlacklist()
    {
        // As with cancelling, this reads DATA at confirmation time rather than at click time.
        SingletonBase<FriendPageFollowData>.Ins.RequestAddToBlacklist(DATA);
    }
}
