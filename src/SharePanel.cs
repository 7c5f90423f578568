/*
 * Slide-up sheet of share-target buttons. Awake puts it at local y -200 and builds one persistent
 * tween to y 250. Show plays that tween forward and Hide plays it backward. Each platform button
 * shares the image at imagePath when Show was given a non-empty path, and otherwise shares by
 * player id and account to that platform. Clicking the mask hides the sheet.
 */
using UnityEngine;
using cn.sharesdk.unity3d;
using UnityEngine.UI;
using DG.Tweening;

public class SharePanel : MonoBehaviour
{
    private Button Mask;
    private Button WXFriendQZone;
    private Button WXFriend;
    private Button QQ;
    private Button QQZone;
    private Button SinaWeibo;
	private string imagePath;

    void Awake()
    {
        this.transform.localPosition = new Vector3(0, -200, 0);

        Mask = transform.FindChild("Common/Mask").GetComponent<Button>();
        Mask.onClick.AddListener(Hide);

        WXFriendQZone = transform.FindChild("Buttons/WXFriendQZone").GetComponent<Button>();

        WXFriendQZone.onClick.AddListener(OnClickWXFriendQZoneEvent);

        WXFriend = transform.FindChild("Buttons/WXFriend").GetComponent<Button>();
        WXFriend.onClick.AddListener(OnClickWXFriendEvent);

        QQ = transform.FindChild("Buttons/QQ").GetComponent<Button>();
        QQ.onClick.AddListener(OnClickQQEvent);

        QQZone = transform.FindChild("Buttons/QQZone").GetComponent<Button>();
        QQZone.onClick.AddListener(OnClickQQZoneEvent);


        SinaWeibo = transform.FindChild("Buttons/SinaWeibo").GetComponent<Button>();
        SinaWeibo.onClick.AddListener(OnSinaWeibo);

        // SetAutoKill(false) keeps the tween alive after it completes, so DOPlayForward and
        // DOPlayBackwards can replay it on every show and hide.
        this.transform.DOLocalMoveY(250, 0.3f).SetAutoKill(false).SetLoops(1, LoopType.Restart);

        this.SinaWeibo.gameObject.SetActive(true);
    }

	/// <summary>
	/// Same pattern as every platform handler here; only the PlatformType differs.
	/// </summary>
	void OnSinaWeibo()
	{
		if (string.IsNullOrEmpty (imagePath))
		{
			SingletonBase<ShareSDKCenterPlugins>.Instance.Share(LoginManager.playerId, LoginManager.Account, PlatformType.SinaWeibo);
		}
		else
		{
			SingletonBase<ShareSDKCenterPlugins>.Instance.ShareImage (PlatformType.SinaWeibo,imagePath);
		}
	}

	void OnClickQQZoneEvent()
	{
		if (string.IsNullOrEmpty (imagePath))
		{
			SingletonBase<ShareSDKCenterPlugins>.Instance.Share(LoginManager.playerId, LoginManager.Account, PlatformType.QZone);
		}
		else
		{
			SingletonBase<ShareSDKCenterPlugins>.Instance.ShareImage (PlatformType.QZone,imagePath);
		}
	}
    /// <summary>
    /// The default empty path selects the player share instead of an image share.
    /// </summary>
    public void Show(string imagePath="")
    {
		this.imagePath = imagePath;
        this.gameObject.SetActive(true);
        this.transform.DOPlayForward();
    }
    public void Hide()
    {
        this.transform.DOPlayBackwards();
        // The object is deactivated right after the reverse play is started.
        this.gameObject.SetActive(false);
    }

    void OnClickWXFriendQZoneEvent()
    {
		if (string.IsNullOrEmpty (imagePath))
		{
			SingletonBase<ShareSDKCenterPlugins>.Instance.Share(LoginManager.playerId, LoginManager.Account, PlatformType.WeChatMoments);
		}
		else
		{
			SingletonBase<ShareSDKCenterPlugins>.Instance.ShareImage (PlatformType.WeChatMoments,imagePath);
		}
    }

    void OnClickWXFriendEvent()
    {
		if (string.IsNullOrEmpty (imagePath))
		{
			SingletonBase<ShareSDKCenterPlugins>.Instance.Share(LoginManager.playerId, LoginManager.Account, PlatformType.WeChat);
		}
		else
		{
			SingletonBase<ShareSDKCenterPlugins>.Instance.ShareImage (PlatformType.WeChat,imagePath);
		}
    }

    void OnClickQQEvent()
    {
		if (string.IsNullOrEmpty (imagePath))
		{
			SingletonBase<ShareSDKCenterPlugins>.Instance.Share(LoginManager.playerId, LoginManager.Account, PlatformType.QQ);
		}
		else
		{
			SingletonBase<ShareSDKCenterPlugins>.Instance.ShareImage (PlatformType.QQ,imagePath);
		}
    }
}
