using System;
using UnityEngine;
using usercmd;

/// <summary>
/// Follows, blacklist and joining a friend's match, one HTTP request each with the player's id
/// (u); onSuccess runs when the reply's Ret is 0, a follow's onFail when it is not.
/// </summary>
public class FriendsManager : SingletonBase<FriendsManager>
{
    public void FollowPlayer(ulong id, Action onSuccess, Action onFail = null)
    {
        Request<RetAddFollow>(MsgType.AddFollow, "u", id.ToString(), r => Done(r.Ret, onSuccess, onFail));
    }

    public void CancelFollow(ulong id, Action onSuccess)
    {
        Request<RetUnFollow>(MsgType.UnFollow, "u", id.ToString(), r => Done(r.Ret, onSuccess));
    }

    public void AddBlackList(ulong id, Action onSuccess)
    {
        Request<RetBanList>(MsgType.AddBanList, "u", id.ToString(), r => Done(r.Ret, onSuccess));
    }

    public void CancelBlack(ulong id, Action onSuccess)
    {
        Request<RetDelBanList>(MsgType.DelBanList, "u", id.ToString(), r => Done(r.Ret, onSuccess));
    }

    /// <summary>
    /// Into the friend's running match: the room the reply names.
    /// </summary>
    public void JoinFriendGame(ulong id)
    {
        Request<RetIntoFRoom>(MsgType.JoinFriendGame, "u", id.ToString(), LoginManager.TryInRoom);
    }

    private static void Done(uint ret, Action onSuccess, Action onFail = null)
    {
        Action done = ret == 0 ? onSuccess : onFail;
        if (done != null)
        {
            done();
        }
    }

    /// <summary>
    /// Posts cmd with one form field (none when key is null). The listener goes with the first
    /// reply to that command; a reply without body (an error) calls nothing.
    /// </summary>
    public static void Request<T>(MsgType cmd, string key, string value, Action<T> onReply)
    {
        Action<BaseEvent> listener = null;
        listener = evt =>
        {
            HttpManager.RemoveCmdListener(cmd, listener);
            HttpEvent e = evt as HttpEvent;
            if (e != null && e.HasBody())
            {
                onReply(e.GetData<T>());
            }
        };
        HttpManager.AddCmdListener(cmd, listener);
        WWWForm form = HttpManager.CreateWWWForm(cmd);
        if (key != null)
        {
            form.AddField(key, value);
        }
        HttpManager.Request(form, EnumHTTPHead.Message);
    }
}
