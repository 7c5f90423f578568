/*
 * Shows one team-invite popup on the top UI layer, cloned from a hidden template that Setup loads,
 * so Setup must run before the first show. The static reference tracks at most one alert at a
 * time. A second show call reuses that alert: it replays the pop-in scale and overwrites the text,
 * style, callbacks and button labels. A button click clears the reference, runs its callback and
 * destroys the object. HideTeamInviteAlert destroys it without running any callback.
 */
using System;
using Day.ResourceManager;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

//-------------------------
//----------队伍邀请提示框---------
//---------------------------
public class TeamInviteAlert : MonoBehaviour
{
    /// <summary>
    /// The alert currently shown, or null; ShowTeamInviteAlert reuses it instead of creating a
    /// second one.
    /// </summary>
    private static TeamInviteAlert inviteInTeamAlert;

    private Text _contentTxt;

    private Button _confirmBtn;

    private Text _confirmBtnTxt;

    private Button _cancelBtn;

    private Text _cancelBtnTxt;

    /// <summary>
    /// Set on every show by SetCallBack and cleared by Hide, so a destroyed alert holds no
    /// handlers.
    /// </summary>
    private Action _onConfirm;
    private Action _onCancel;

    public static void ShowTeamInviteAlert(string content, Action OnConfirm, EnumAlertStyle style = 0, Action OnCancel = null, string confirmBtnName = "", string cancelBtnName = "")
    {
        if (inviteInTeamAlert != null)
        {
            GameObject go = inviteInTeamAlert.gameObject;

            RectTransform gorect = go.GetComponent<RectTransform>();
            // Starts at 30% size and tweens to full size over 0.3 seconds; OutBack overshoots
            // slightly before settling, so even a reused alert pops in again.
            gorect.localScale = new Vector2(0.3f, 0.3f);
            gorect.DOScale(1f, 0.3f).SetEase(Ease.OutBack);
        }
        else
        {
            if (_teamInvitePrefab != null)
            {
                // The template copy is inactive, so its clone is too; activating it before
                // AddComponent makes Awake run at once and find the child controls that the
                // setters below need.
                GameObject go = GameObject.Instantiate(_teamInvitePrefab);
                go.SetActive(true);
                go.AddComponent<TeamInviteAlert>();
                RectTransform gorect = go.GetComponent<RectTransform>();
                gorect.localScale = new Vector2(0.3f, 0.3f);
                gorect.DOScale(1f, 0.3f).SetEase(Ease.OutBack);
                inviteInTeamAlert = go.GetComponent<TeamInviteAlert>();
                // Passing false keeps the template's local position, scale and rotation under the
                // new parent instead of its world placement.
                gorect.SetParent(_root, false);
            }
        }
        inviteInTeamAlert.gameObject.SetActive(true);
        // All four setters run on every call, so a reused alert shows only the latest request's
        // values.
        inviteInTeamAlert.SetStyle(style);
        inviteInTeamAlert.SetContent(content);
        inviteInTeamAlert.SetCallBack(OnConfirm, OnCancel);
        inviteInTeamAlert.SetBtnName(confirmBtnName, cancelBtnName);
    }

    public static void HideTeamInviteAlert()
    {
        if (inviteInTeamAlert != null)
        {
            inviteInTeamAlert.Hide();
            inviteInTeamAlert = null;
        }
    }

    private static Transform _root;
    private static GameObject _teamInvitePrefab;

    public static void Setup()
    {
        // The parent must be set first, because OnGetAppModule attaches the template under it.
        _root = LayerManager.topUILayer;
        object obj = ResourceManager.GetResource(AssetPathUtil.GetUI("TeamInviteAlertUI"));
        OnGetAppModule(obj);
    }

    private static void OnGetAppModule(object content)
    {
        // The loaded asset is cloned once into a hidden template; every alert shown later is a
        // clone of this copy, not of the asset.
        _teamInvitePrefab = GameObject.Instantiate((GameObject)content);
        RectTransform rect = _teamInvitePrefab.GetComponent<RectTransform>();
        rect.SetParent(_root, false);
        _teamInvitePrefab.SetActive(false);
    }

    void Awake()
    {
        // These paths must match the child names in the prefab layout.
        _contentTxt = transform.FindChild("TxtContent").GetComponent<Text>();
        _confirmBtn = transform.FindChild("Btns/BtnConfirm").GetComponent<Button>();
        _cancelBtn = transform.FindChild("Btns/BtnCancel").GetComponent<Button>();
        _confirmBtnTxt = transform.FindChild("Btns/BtnConfirm/Text").GetComponent<Text>();
        _cancelBtnTxt = transform.FindChild("Btns/BtnCancel/Text").GetComponent<Text>();
        _confirmBtn.onClick.AddListener(OnConfirmBtnClicked);
        _cancelBtn.onClick.AddListener(OnCancelBtnClicked);
    }

    public void SetStyle(EnumAlertStyle style)
    {
        // Only the cancel button's visibility differs between the two handled styles; any other
        // style leaves both buttons as they were.
        if (style == EnumAlertStyle.CONFIRM)
        {
            _confirmBtn.gameObject.SetActive(true);
            _cancelBtn.gameObject.SetActive(false);
        }
        else if (style == EnumAlertStyle.CONFIRM_CANCEL)
        {
            _confirmBtn.gameObject.SetActive(true);
            _cancelBtn.gameObject.SetActive(true);
        }
    }

    public void SetContent(string content)
    {
        _contentTxt.text = content;
    }

    public void SetCallBack(Action OnConfirm, Action OnCancel = null)
    {
        _onConfirm = OnConfirm;
        _onCancel = OnCancel;
    }

    public void SetBtnName(string confirmBtnName = "", string cancelBtnName = "")
    {
        // An empty name keeps the label the button already has: the prefab text on a new alert, or
        // an earlier custom label on a reused one.
        if (confirmBtnName != string.Empty)
        {
            _confirmBtnTxt.text = confirmBtnName;
        }
        if (cancelBtnName != string.Empty)
        {
            _cancelBtnTxt.text = cancelBtnName;
        }
    }

    /// <summary>
    /// The static reference is cleared before the callback runs, so a new alert the callback shows
    /// is a new object; the Hide call that follows destroys only this one.
    /// </summary>
    private void OnConfirmBtnClicked()
    {
        inviteInTeamAlert = null;
        if (_onConfirm != null)
        {
            _onConfirm();
        }
        Hide();
    }

    private void OnCancelBtnClicked()
    {
        // As with confirm, the reference is cleared before the callback, so an alert the callback
        // opens is not destroyed by the Hide below.
        inviteInTeamAlert = null;
        if (_onCancel != null)
        {
            _onCancel();
        }
        Hide();
    }

    /// <summary>
    /// Hide does not clear the static reference; the buttons and HideTeamInviteAlert do.
    /// </summary>
    public void Hide()
    {
        _onConfirm = null;
        _onCancel = null;
        _contentTxt.text = string.Empty;
        _confirmBtnTxt.text = "确定";
        _cancelBtnTxt.text = "取消";
        gameObject.SetActive(false);
        GameObject.Destroy(gameObject);
    }
}
