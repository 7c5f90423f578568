/*
 * Shows one blacklisted player: Insert stores the entry, Open fills the row from it, and the
 * remove button asks FriendPageBlacklistData to drop the stored entry, which reloads the list once
 * the server accepts it.
 */
using UnityEngine;
using UnityEngine.UI;
using usercmd;

/// <summary>
/// One row in the blacklist: head icon, account and the button that takes the player off the list.
/// A null DATA hides the row.
/// </summary>
public class FriendCardBlacklist : FriendCard
{
    private Image HeadIcon;
    private Text PlayerName;
    private Button BtnRemove;
    private RetBanInfoList.BanInfoMsg DATA;

    private void Awake()
    {
        HeadIcon = transform.Find("HeadIcon").GetComponent<Image>();
        PlayerName = transform.Find("PlayerName").GetComponent<Text>();
        BtnRemove = transform.Find("BtnRemove").GetComponent<Button>();
        BtnRemove.onClick.AddListener(RemoveOnClick);
        // The row stays hidden until Open is called with an entry.
        gameObject.SetActive(false);
    }

    public override void Open()
    {
        if (DATA != null)
        {
            // The icon loads through a callback, so the sprite may arrive after the row is shown;
            // a null result leaves the sprite the row had before.
            ResourceManager.GetResource(AssetPathUtil.GetUI("HeadIcons/" + DATA.Icon), (obj) =>
            {
                if (obj != null)
                {
                    HeadIcon.sprite = ((GameObject)obj).GetComponent<SpriteRenderer>().sprite;
                }
            }, false);
            PlayerName.text = DATA.Account;
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public override void Close()
    {
    }

    public void Insert(RetBanInfoList.BanInfoMsg _data)
    {
        DATA = _data;
    }

    private void RemoveOnClick()
    {
        SingletonBase<FriendPageBlacklistData>.Ins.RequestRemove(DATA);
    }
}
