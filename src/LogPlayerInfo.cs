/// <summary>
/// A popup showing one searched player's details with a follow button. Online must run first: it
/// finds the child widgets by path and wires the mask click to Close and the follow click to
/// FollowOnClick. Open then stores the player, shows the popup, loads the head icon and fills in
/// the age, account and follow state. FollowOnClick passes the stored player to the manager's
/// Follow.
/// </summary>
public class LogPlayerInfo : UnityEngine.MonoBehaviour
{
    private FriendUIFindPlayer MANAGERUI;
    public UnityEngine.UI.Button BtnMask;
    public UnityEngine.UI.Image HeadIcon;
    public UnityEngine.UI.Text AgeAndLocation;
    public UnityEngine.UI.Text AcountID;
    public UnityEngine.UI.Button BtnFollow;
    private UnityEngine.UI.Text TxtFollow;
    private usercmd.RetSearchUser PLAYER;
    public LogPlayerInfo() {}
    
    public void Online(FriendUIFindPlayer _MANAGERUI)
    {
        MANAGERUI = _MANAGERUI;
        BtnMask = transform.Find("BtnMask").GetComponent<UnityEngine.UI.Button>();
        BtnMask.onClick.AddListener(Close);
        HeadIcon = transform.Find("Table/HeadIcon").GetComponent<UnityEngine.UI.Image>();
        AgeAndLocation = transform.Find("Table/AgeAndLocation").GetComponent<UnityEngine.UI.Text>();
        AcountID = transform.Find("Table/AgeAndLocation/AcountID").GetComponent<UnityEngine.UI.Text>();
        BtnFollow = transform.Find("Table/BtnFollow").GetComponent<UnityEngine.UI.Button>();
        BtnFollow.onClick.AddListener(FollowOnClick);
        TxtFollow = transform.Find("Table/BtnFollow/Text").GetComponent<UnityEngine.UI.Text>();
    }
    
    public void Open(usercmd.RetSearchUser player)
    {
        // Kept so a later follow click can pass this same player to the manager.
        PLAYER = player;
        string ageText = player.Age.ToString();
        string account = player.Account;
        gameObject.SetActive(true);
        // The asset path is built from the player's Icon number, and the loaded object's
        // SpriteRenderer sprite is copied into HeadIcon.
        ResourceManager.GetResource(AssetPathUtil.GetUI("HeadIcons/" + player.Icon.ToString()), obj =>
        {
            UnityEngine.GameObject iconObject = (UnityEngine.GameObject)obj;
            HeadIcon.sprite = iconObject.GetComponent<UnityEngine.SpriteRenderer>().sprite;
        }, false);
        AgeAndLocation.text = ageText + "岁";
        AcountID.text = account;
        // Players who are already friends get a disabled button and the followed label; others get
        // the follow label.
        BtnFollow.interactable = !player.IsFriend;
        TxtFollow.text = player.IsFriend ? "已关注" : "+关注";
    }
    
    public void Close()
    {
        gameObject.SetActive(false);
    }
    
    public void FollowOnClick()
    {
        MANAGERUI.Follow(PLAYER);
    }
}
