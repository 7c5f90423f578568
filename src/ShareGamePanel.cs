/*
 * Invite and share panel. On show it requests today's and total reward counts over HTTP
 * (ShareData, type 2), loads the player's head icon asynchronously, and fetches a short share URL
 * through ShareTool. The icon callback builds a 154×154 QR code of the personal share URL with the
 * icon texture passed in. Button listeners are added in OnShow and removed in OnHide. The share
 * button calls the ShareSDK plugin directly, while the child SharePanel is only hidden here.
 */
using UnityEngine;
using usercmd;
using cn.sharesdk.unity3d;
using UnityEngine.UI;
using DG.Tweening;
public class ShareGamePanel: AppModule
{
    private Text todayRewardTxt;
    private Text totalRewardTxt;
    private Text myUrlTxt;        //我的邀请码
    private Button saveBtn;
    private Button copyUrlBtn;      //复制URL
    private Image QRCodeImage;
    private Button closeBtn;
    private Button shareBtn;
    private Image gameIcon;

    private SharePanel m_SharePanel;
    private Transform _mainPanel;

    protected override void OnInit()
    {
        base.OnInit();
        todayRewardTxt = transform.Find("mainPanel/Today").GetComponent<Text>();
        totalRewardTxt = transform.Find("mainPanel/Total").GetComponent<Text>();
        myUrlTxt        = transform.Find("mainPanel/URL").GetComponent<Text>();
        saveBtn         = transform.Find("mainPanel/Save").gameObject.GetComponent<Button>();
        closeBtn        = transform.Find("mainPanel/Close").gameObject.GetComponent<Button>();
        copyUrlBtn      = transform.Find("mainPanel/Copy").gameObject.GetComponent<Button>();
        shareBtn         = transform.Find("mainPanel/Share").gameObject.GetComponent<Button>();
        gameIcon        = transform.Find("mainPanel/GameIcon").GetComponent<Image>();
        QRCodeImage     = transform.Find("mainPanel/QRCode").GetComponent<Image>();
        // Stays empty until ShowShortUrl fills it from the ShareTool callback.
        myUrlTxt.text = string.Empty;
        m_SharePanel = transform.FindChild("mainPanel/SharePanel").gameObject.AddComponent<SharePanel>();

        _mainPanel = transform.FindChild("mainPanel");
    }


    protected override void OnShow()
    {
        base.OnShow();
        m_SharePanel.Hide();

        // Placeholders until onUpdateRewardTxt receives the server counts.
        todayRewardTxt.text = "0";
        totalRewardTxt.text = "0";

        ResourceManager.GetResource(AssetPathUtil.GetUI("HeadIcons/" + LoginManager.headIconIndex), OnGetMyIcon, false);

        closeBtn.onClick.AddListener(onClose);
        shareBtn.onClick.AddListener(onClickShareZone);
        copyUrlBtn.onClick.AddListener(onCopyURL);
        saveBtn.onClick.AddListener(onSaveQRCodeImage);

        ShareTool.Instance.LongUrlToShort(ShowShortUrl);

        HttpManager.AddCmdListener(MsgType.ShareData, onUpdateRewardTxt);
        var form = HttpManager.CreateWWWForm(MsgType.ShareData);
        form.AddField("id", LoginManager.playerId.ToString());
        form.AddField("type", 2);
        HttpManager.Request(form, EnumHTTPHead.Message);

        // Completes any running tween before replaying the scale-in from 0.8.
        _mainPanel.transform.DOKill(true);
        _mainPanel.transform.DOScale(0.8f, 0.3f).From();
    }

   private void OnGetMyIcon(object obj)
    {
        // Unity's overloaded null check skips the work if the Image was destroyed before the
        // asynchronous load returned.
        if (gameIcon != null)
        {
            // The loaded prefab is instantiated only to read its SpriteRenderer sprite, and the
            // clone is destroyed again below.
            GameObject tmpicon = GameObject.Instantiate((GameObject)obj);
            gameIcon.sprite = tmpicon.GetComponent<SpriteRenderer>().sprite;

            QRCodeImage.sprite = ShareTool.Instance.CreateQRCode(ShareTool.Instance.PersonalShareUrl, gameIcon.sprite.texture, 154, 154);

            GameObject.Destroy(tmpicon);
        }
    }

    protected override void OnHide()
    {
        base.OnHide();
        m_SharePanel.Hide();
        closeBtn.onClick.RemoveListener(onClose);
        shareBtn.onClick.RemoveListener(onClickShareZone);
        copyUrlBtn.onClick.RemoveListener(onCopyURL);
        saveBtn.onClick.RemoveListener(onSaveQRCodeImage);
        HttpManager.RemoveCmdListener(MsgType.ShareData, onUpdateRewardTxt);
    }

    void onUpdateRewardTxt(BaseEvent obj)
    {
        HttpEvent e = (HttpEvent)obj;
        if (e.HasBody())
        {
            var data = e.GetData<RetShareObject>();
            todayRewardTxt.text = data.daynum.ToString();
            totalRewardTxt.text = data.totalnum.ToString();
        } 
    }

    private void CopyInviteCode()
    {
        CopyText.Copy(ShareTool.Instance.ShortUrl);
    }

    private void SaveQRCode()
    {
        Debug.Log("SaveQRCode...");
        if (QRCodeImage.sprite != null)
        {
            SavePhoto.Save(QRCodeImage.sprite.texture);
        }
    }

    private void ShowShortUrl()
    {
        myUrlTxt.text = ShareTool.Instance.ShortUrl;
    }

    #region 按钮点击事件
    void onSaveQRCodeImage()
    {
        SaveQRCode();
    }

    void onCopyURL()
    {
        CopyInviteCode();
    }
    /// <summary>
    /// OnHide removes the button and HTTP listeners before Destroy, then ModuleManager is told the
    /// share module is hidden.
    /// </summary>
    void onClose()
    {
        OnHide();
        Destroy();
        ModuleManager.DispatchEvent("hide", ModuleType.SHARE_PANEL);
    }

    void onClickShareZone()
    {
		// Shares by player id and account without choosing a platform, unlike the per-platform
		// buttons in SharePanel.
		SingletonBase<ShareSDKCenterPlugins>.Instance.Share(LoginManager.playerId,LoginManager.Account);
    }
    #endregion
}
