using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The alert box over the screen ("AlertUI" under the top UI layer): its text, a confirm button
/// and, by style, a cancel button. A click on either hides the alert, then runs its callback.
/// Showing it again while open replaces text, buttons and callbacks; Hide closes it without a
/// callback. AlertUI is the same alert under the name the lobby calls it by.
/// </summary>
public class WithBackgroundAlert : MonoBehaviour
{
    private static WithBackgroundAlert _alert;

    private Text _contentTxt;
    private Button _confirmBtn;
    private Button _cancelBtn;
    private Text _confirmBtnTxt;
    private Text _cancelBtnTxt;
    private Action _onConfirm;
    private Action _onCancel;

    public static WithBackgroundAlert Show(string content, Action onConfirm, EnumAlertStyle style = EnumAlertStyle.CONFIRM, Action onCancel = null, string confirmBtnName = "", string cancelBtnName = "")
    {
        if (_alert == null)
        {
            GameObject go = new GameObject("AlertUI");
            go.transform.SetParent(LayerManager.topUILayer, false);
            _alert = go.AddComponent<AlertUI>();
        }
        _alert.gameObject.SetActive(true);
        _alert.transform.SetAsLastSibling();
        _alert._contentTxt.text = content;
        _alert._cancelBtn.gameObject.SetActive(style != EnumAlertStyle.CONFIRM && style != EnumAlertStyle.BLUE_BUYI);
        _alert._confirmBtnTxt.text = string.IsNullOrEmpty(confirmBtnName) ? "确定" : confirmBtnName;
        _alert._cancelBtnTxt.text = string.IsNullOrEmpty(cancelBtnName) ? "取消" : cancelBtnName;
        _alert._onConfirm = onConfirm;
        _alert._onCancel = onCancel;
        return _alert;
    }

    void Awake()
    {
        _contentTxt = transform.Find("TxtContent").GetComponent<Text>();
        _confirmBtn = transform.Find("Btns/BtnConfirm").GetComponent<Button>();
        _cancelBtn = transform.Find("Btns/BtnCancel").GetComponent<Button>();
        _confirmBtnTxt = transform.Find("Btns/BtnConfirm/Text").GetComponent<Text>();
        _cancelBtnTxt = transform.Find("Btns/BtnCancel/Text").GetComponent<Text>();
        _confirmBtn.onClick.AddListener(OnConfirmBtnClicked);
        _cancelBtn.onClick.AddListener(OnCancelBtnClicked);
    }

    private void OnConfirmBtnClicked()
    {
        Close(_onConfirm);
    }

    private void OnCancelBtnClicked()
    {
        Close(_onCancel);
    }

    public void Hide()
    {
        Close(null);
    }

    private void Close(Action callback)
    {
        gameObject.SetActive(false);
        _onConfirm = null;
        _onCancel = null;
        if (callback != null)
        {
            callback();
        }
    }
}

public class AlertUI : WithBackgroundAlert
{
}
