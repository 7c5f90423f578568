/*
 * Wraps the profile screen's HTTP calls in static methods and turns each reply into an event on
 * one shared dispatcher. Each public request method builds a form for its message type, registers
 * a static handler with HttpManager, then sends the request. The handler unregisters itself first,
 * reads the HttpEvent body and re-dispatches it under one of the string constants for UI
 * listeners. ShowPanel records the viewed player before showing the panel. Static fields carry
 * state between a request and its handler, such as the pending photo id or thumbnail.
 */
using UnityEngine;
using System;
using HTTPCMD;
using usercmd;
using DG.Tweening;

public class ProfileManager
{
    /// <summary>
    /// Event names passed to Dispatcher.DispatchEvent; listeners subscribe through AddEventListener
    /// with these same strings.
    /// </summary>
    public const string GET_USER_DETAIL_INFO = "getUserDetailInfo";
    public const string GET_USER_HONOR_LIST = "getUserHonorList";
    public const string GET_MATCH_LIST = "getMatchList";
    public const string SET_SIGN_ERROR = "setSignError";
    public const string GET_PHOTO_LIST = "getPhotoList";
    public const string DELETE_PHOTO = "deletePhoto";
    public const string PRAISE_PHOTO = "praisePhoto";
    public const string UN_PRAISE_PHOTO = "unPraisePhoto";
    public const string SET_ICON_SUCCESS = "setIconSuccess";

    /// <summary>
    /// Backing store for Dispatcher; stays null until the property is first read.
    /// </summary>
    private static EventDispatcher _dispatcher;

    /// <summary>
    /// Last detail reply stored by OnGetUserDetail; Hide sets it back to null.
    /// </summary>
    public static RetSnsDetailInfo UserInfo;
    /// <summary>
    /// Player shown by the profile panel, set by ShowPanel; OnGetUserDetail compares this field,
    /// not the argument given to GetUserDetailInfo, with the logged-in id.
    /// </summary>
    public static ulong playerID;

    /// <summary>
    /// Nickname copied from the last detail reply.
    /// </summary>
    public static string playerName;

    /// <summary>
    /// Photo id of the latest praise or unpraise request, read back by its handler because the
    /// reply carries no id to the handler; a second request sent before the first reply overwrites
    /// it.
    /// </summary>
    public static string photoID;

    /// <summary>
    /// Thumbnail path kept by SetIcon until onSetIconSuccess copies it into
    /// LoginManager.headPassIcon.
    /// </summary>
    public static string miniPic;
    #region 事件系统
    public static void AddEventListener(string type, Action<BaseEvent> listener)
    {
        Dispatcher.AddEventListener(type, listener);
    }

    public static void RemoveEventListener(string type, Action<BaseEvent> listener)
    {
        Dispatcher.RemoveEventListener(type, listener);
    }

    /// <summary>
    /// Creates the dispatcher lazily on first use, so listeners added before any request and events
    /// dispatched later share one instance.
    /// </summary>
    public static EventDispatcher Dispatcher
    {
        get
        {
            if (_dispatcher == null)
            {
                _dispatcher = new EventDispatcher();
            }
            return _dispatcher;
        }
    }
    #endregion
    /// <summary>
    /// Clears only the cached detail reply; playerID, playerName and the photo fields keep their
    /// values.
    /// </summary>
    public static void Hide()
    {
        UserInfo = null;
    }

    /// <summary>
    /// Stores the id before showing the module, so code run by the panel can read playerID.
    /// </summary>
    public static void ShowPanel(ulong id)
    {
        playerID = id;
        ModuleManager.Show(ModuleType.PROFILE_PANEL);
    }

    public static void GetUserDetailInfo(ulong playerID)
    {
        WWWForm _form = HttpManager.CreateWWWForm(MsgType.SnsDetailInfo);
        _form.AddField("u", playerID.ToString());
        // The listener goes on before sending and comes off in OnGetUserDetail, pairing one
        // callback with each request.
        HttpManager.AddCmdListener(MsgType.SnsDetailInfo, OnGetUserDetail);
        HttpManager.Request(_form, EnumHTTPHead.Message);
    }

    static void OnGetUserDetail(BaseEvent evt)
    {
        // Unregisters first so the handler runs once per request; a non-HttpEvent or a reply
        // without a body ends here with no event, so listeners never hear of that outcome.
        HttpManager.RemoveCmdListener(MsgType.SnsDetailInfo, OnGetUserDetail);
        HttpEvent e = evt as HttpEvent;
        if (e != null && e.HasBody())
        {
            RetSnsDetailInfo data = e.GetData<RetSnsDetailInfo>();

            UserInfo = data;

            // Copies the fetched player's icon into LoginManager only when the profile is the
            // player's own.
            if (playerID == LoginManager.playerId)
            {
                LoginManager.headIconIndex = data.Icon;

                LoginManager.headPassIcon = data.PassIcon;
            }

            playerName = data.NickName;

            // Listeners receive the whole RetSnsDetailInfo after UserInfo and playerName have
            // already been updated.
            Dispatcher.DispatchEvent(GET_USER_DETAIL_INFO, data);
        }
    }

    public static void GetUserHonor(ulong playerID)
    {
        WWWForm _form = HttpManager.CreateWWWForm(MsgType.HonorList);
        _form.AddField("u", playerID.ToString());
        HttpManager.AddCmdListener(MsgType.HonorList, OnGetUserHonor);
        HttpManager.Request(_form, EnumHTTPHead.Message);
    }

    static void OnGetUserHonor(BaseEvent evt)
    {
        HttpManager.RemoveCmdListener(MsgType.HonorList, OnGetUserHonor);
        HttpEvent e = evt as HttpEvent;
        if (e != null && e.HasBody())
        {
            RetHonorList data = e.GetData<RetHonorList>();

            Dispatcher.DispatchEvent(GET_USER_HONOR_LIST, data);
        }
    }

    public static void GetMatchList(ulong playerID)
    {
        WWWForm _form = HttpManager.CreateWWWForm(MsgType.MatchList);
        _form.AddField("u", playerID.ToString());
        HttpManager.AddCmdListener(MsgType.MatchList, OnGetMatchList);
        HttpManager.Request(_form, EnumHTTPHead.Message);
    }

    static void OnGetMatchList(BaseEvent evt)
    {
        HttpManager.RemoveCmdListener(MsgType.MatchList, OnGetMatchList);
        HttpEvent e = evt as HttpEvent;
        if (e != null && e.HasBody())
        {
            RetMatchList data = e.GetData<RetMatchList>();

            Dispatcher.DispatchEvent(GET_MATCH_LIST, data);
        }
        else
        {
            // An empty reply counts as no matches: this popup, saying no matches were played
            // recently, replaces the event, so GET_MATCH_LIST listeners are not called.
            PopManager.ShowSimpleItem("近期尚未进行任何比赛");
        }
    }

    public static void SetUserSign(string str)
    {
        WWWForm _form = HttpManager.CreateWWWForm(MsgType.SetUserSign);
        // Form key "s" carries the new text; the reply handler dispatches no event either way.
        _form.AddField("s", str);
        HttpManager.AddCmdListener(MsgType.SetUserSign, OnSetUserSign);
        HttpManager.Request(_form, EnumHTTPHead.Message);
    }

    static void OnSetUserSign(BaseEvent evt)
    {
        HttpManager.RemoveCmdListener(MsgType.SetUserSign, OnSetUserSign);
        HttpEvent e = evt as HttpEvent;
        if (e != null && e.HasBody())
        {
        }
    }

    public static void UpdateLocation(string str)
    {
        WWWForm _form = HttpManager.CreateWWWForm(MsgType.UpdateLocalDesc);
        _form.AddField("desc", str);
        HttpManager.AddCmdListener(MsgType.UpdateLocalDesc, OnUpdateLocationDesc);
        HttpManager.Request(_form, EnumHTTPHead.Message);
    }

    static void OnUpdateLocationDesc(BaseEvent evt)
    {
        HttpManager.RemoveCmdListener(MsgType.UpdateLocalDesc, OnUpdateLocationDesc);
        HttpEvent e = evt as HttpEvent;
        if (e != null && e.HasBody())
        {

        }
        else
        {
            // Popup text reads "network error"; it appears only when the reply is missing or has
            // no body, while a reply with a body produces nothing.
            PopManager.ShowSimpleItem("网络错误");
        }
    }

    public static void GetPhotoList(ulong playerID)
    {
        WWWForm _form = HttpManager.CreateWWWForm(MsgType.GetPhotoList);
        // Unlike the other player-keyed requests, this one sends the id under key "t".
        _form.AddField("t", playerID.ToString());
        HttpManager.AddCmdListener(MsgType.GetPhotoList, OnGetPhotoList);
        HttpManager.Request(_form, EnumHTTPHead.Message);
    }

    static void OnGetPhotoList(BaseEvent evt)
    {
        HttpManager.RemoveCmdListener(MsgType.GetPhotoList, OnGetPhotoList);
        HttpEvent e = evt as HttpEvent;
        if (e != null)
        {
            if (e.HasBody())
            {
                RetPhotoList data = e.GetData<RetPhotoList>();
                Dispatcher.DispatchEvent(GET_PHOTO_LIST, data);
            }
            else
            {
                // A reply without a body still raises GET_PHOTO_LIST, with null data, so listeners
                // must handle null.
                Dispatcher.DispatchEvent(GET_PHOTO_LIST, null);
            }
        }
    }

    public static void LookOverPhoto(string photoID)
    {
        WWWForm _form = HttpManager.CreateWWWForm(MsgType.ShowPhoto);
        _form.AddField("t", photoID);
        HttpManager.AddCmdListener(MsgType.ShowPhoto, OnShowPhoto);
        HttpManager.Request(_form, EnumHTTPHead.Message);
    }

    static void OnShowPhoto(BaseEvent evt)
    {
        HttpManager.RemoveCmdListener(MsgType.ShowPhoto, OnShowPhoto);
        HttpEvent e = evt as HttpEvent;
        if (e != null && e.HasBody())
        {
        }
    }

    public static void PraisePhoto(string pid)
    {
        photoID = pid;
        WWWForm _form = HttpManager.CreateWWWForm(MsgType.Praise);
        _form.AddField("t", pid);
        HttpManager.AddCmdListener(MsgType.Praise, OnPraisePhoto);
        HttpManager.Request(_form, EnumHTTPHead.Message);
    }

    static void OnPraisePhoto(BaseEvent evt)
    {
        HttpManager.RemoveCmdListener(MsgType.Praise, OnPraisePhoto);
        HttpEvent e = evt as HttpEvent;
        if (e != null)
        {
            // Dispatches whenever the event is an HttpEvent, without checking the body, and passes
            // the stored photoID rather than anything from the reply.
            Dispatcher.DispatchEvent(PRAISE_PHOTO, photoID);
        }
    }

    public static void DelPraisePhoto(string pid)
    {
        photoID = pid;
        WWWForm _form = HttpManager.CreateWWWForm(MsgType.DelPraise);
        _form.AddField("t", pid);
        HttpManager.AddCmdListener(MsgType.DelPraise, OnDelPraisePhoto);
        HttpManager.Request(_form, EnumHTTPHead.Message);
    }

    static void OnDelPraisePhoto(BaseEvent evt)
    {
        HttpManager.RemoveCmdListener(MsgType.DelPraise, OnDelPraisePhoto);
        HttpEvent e = evt as HttpEvent;
        if (e != null)
        {
            // Same rule as OnPraisePhoto: any HttpEvent, body or not, raises UN_PRAISE_PHOTO with
            // the last stored id.
            Dispatcher.DispatchEvent(UN_PRAISE_PHOTO, photoID);
        }
    }

    public static void DelPhoto(string photoID)
    {
        WWWForm _form = HttpManager.CreateWWWForm(MsgType.DelPhoto);
        _form.AddField("t", photoID);
        HttpManager.AddCmdListener(MsgType.DelPhoto, OnDelPhoto);
        HttpManager.Request(_form, EnumHTTPHead.Message);
    }

    static void OnDelPhoto(BaseEvent evt)
    {
        HttpManager.RemoveCmdListener(MsgType.DelPhoto, OnDelPhoto);
        HttpEvent e = evt as HttpEvent;
        if (e != null)
        {
            // DELETE_PHOTO carries null, so listeners cannot learn from the event which photo was
            // removed.
            Dispatcher.DispatchEvent(DELETE_PHOTO, null);
        }
    }

    public static void SetIcon(uint iconIndex,string pid,string Thumb198)
    {
        // Kept in a static field because onSetIconSuccess receives no request data.
        miniPic = Thumb198;

        HttpManager.AddCmdListener(MsgType.SetIcon, onSetIconSuccess);

        WWWForm _form = HttpManager.CreateWWWForm(MsgType.SetIcon);
        // Sends the logged-in id, not playerID, so this request always targets the local player's
        // icon.
        _form.AddField("u", LoginManager.playerId.ToString());
        _form.AddField("i", iconIndex.ToString());
        // pid must be non-null, since ToString is called on it before the form is sent.
        _form.AddField("p", pid.ToString());
        HttpManager.Request(_form, EnumHTTPHead.Message);

    }

    /// <summary>
    /// Runs for any reply to SetIcon without inspecting e, then updates the login thumbnail and
    /// raises SET_ICON_SUCCESS with no data.
    /// </summary>
    static void onSetIconSuccess(BaseEvent e)
    {
        HttpManager.RemoveCmdListener(MsgType.SetIcon, onSetIconSuccess);
        LoginManager.headPassIcon = miniPic;
        Dispatcher.DispatchEvent(SET_ICON_SUCCESS, null);
    }

}
