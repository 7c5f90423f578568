using System;

/// <summary>
/// A question with its two answers: the alert (AlertUI) with both buttons.
/// </summary>
public class MessageBox : SingletonBase<MessageBox>
{
    public void Open(string text, Action onOk, Action onCancel, string okText, string cancelText)
    {
        AlertUI.Show(text, onOk, EnumAlertStyle.CONFIRM_CANCEL, onCancel, okText, cancelText);
    }
}
