/*
 * Drives one avatar slot in a head-icon picker. StartLoad fetches this slot's icon asset and
 * copies its sprite into an Image. Show pops the slot in after a per-slot delay and only then
 * makes it clickable. A click either sends a set-icon request or, if that avatar is already the
 * current one, shows the success popup and closes the picker. Hide cancels the timer, the request
 * listener and the click handler, and Release returns the loaded asset.
 */
using DG.Tweening;
using UnityEngine;
using System;
using UnityEngine.UI;
internal class LoadHeadIcon
{
    public RectTransform imageRect;
    private Image image;
    public int index;
    private string url;
    private EventDispatcher eventDispatcher;
    /// <summary>
    /// The slot index maps to an icon id by this offset: index 3 gives id 1003, which is used both
    /// in the asset path "HeadIcons/1003" and in the request fields.
    /// </summary>
    private readonly int startHeadIconId = 1000;
    private int headIconIndex;
    private readonly string defaultHeadIconName = "HeadIcon (";
    private readonly string defaultHeadIconNameRight = ")";
    public void StartLoad(Image image)
    {
        this.image = image;
        url = AssetPathUtil.GetUI("HeadIcons/" + (startHeadIconId + index));
        ResourceManager.GetResource(url, OnGetMyIcon);
    }

    public void Show(EventDispatcher eventDispatcher)
    {
        this.eventDispatcher = eventDispatcher;
        imageRect.gameObject.SetActive(false);
        // Slots are staggered by 0.1 s each, so index 3 appears 0.3 s after Show.
        SetTimeout.Start(TweenImage, index * 0.1f);
    }

    public void Hide()
    {
        SetTimeout.Clear(TweenImage);
        HttpManager.RemoveCmdListener(usercmd.MsgType.SetIcon, onSetIconSuccess);
        EventTriggerListener.Get(imageRect.gameObject).onClick = null;
    }

    private void TweenImage()
    {
        if (imageRect != null)
        {
            imageRect.gameObject.SetActive(true);
            imageRect.localScale = new Vector2(0.3f, 0.3f);
            imageRect.DOScale(0.95f, 0.1f).SetEase(Ease.OutBounce);
            // The click handler is attached only after the pop-in, so Show has already stored the
            // eventDispatcher that both click outcomes use.
            EventTriggerListener.Get(imageRect.gameObject).onClick = onSelectHeadIcon;
        }
    }

    void onSelectHeadIcon(GameObject go)
    {
        headIconIndex = index + startHeadIconId;
        if (headIconIndex != LoginManager.headIconIndex)
        {
            // The listener is added for each request and removed in onSetIconSuccess or in Hide,
            // so one successful reply runs the handler once.
            HttpManager.AddCmdListener(usercmd.MsgType.SetIcon, onSetIconSuccess);
            WWWForm wwwForm = HttpManager.CreateWWWForm(usercmd.MsgType.SetIcon);
            wwwForm.AddField("u", LoginManager.playerId.ToString());
            wwwForm.AddField("i", headIconIndex);
            wwwForm.AddField("p", headIconIndex);
            HttpManager.Request(wwwForm, EnumHTTPHead.Message);
        }
        else
        {
            PopManager.ShowSimpleItem("设置头像成功", POP_TYPE.Normal);
            eventDispatcher.DispatchEvent(AccountSelectHeadIconPanel.CloseAccountSelectHeadIconPanel);
        }
    }

    private void onSetIconSuccess(BaseEvent obj)
    {
        HttpManager.RemoveCmdListener(usercmd.MsgType.SetIcon, onSetIconSuccess);
        PopManager.ShowSimpleItem("设置头像成功", POP_TYPE.Normal);
        LoginManager.headIconIndex = (uint)headIconIndex;
        LoginManager.DispatchEvent("UpdateAccount", null);
        eventDispatcher.DispatchEvent(AccountSelectHeadIconPanel.CloseAccountSelectHeadIconPanel);
    }

    public void Release()
    {
        ResourceManager.Release(url, OnGetMyIcon);
    }

    private void OnGetMyIcon(object obj)
    {
        GameObject source = UnityEngine.Object.Instantiate((GameObject) obj);
        if (image != null)
        {
            image.sprite = source.GetComponent<SpriteRenderer>().sprite;
        }
        UnityEngine.Object.Destroy(source);
    }
}
