using System;
using UnityEngine;
using usercmd;

/// <summary>
/// Follows, blacklist and joining a friend's match, one HTTP request each with the player's id
/// (u); onSuccess runs when the reply's Ret is 0.
/// </summary>
public class FriendsManager : SingletonBase<FriendsManager>
{
    public void FollowPlayer(ulong id, Action onSuccess)
    {
        Request(MsgType.AddFollow, id, e => Done(e.GetData<RetAddFollow>().Ret, onSuccess));
    }

    public void CancelFollow(ulong id, Action onSuccess)
    {
        Request(MsgType.UnFollow, id, e => Done(e.GetData<RetUnFollow>().Ret, onSuccess));
    }

    public void AddBlackList(ulong id, Action onSuccess)
    {
        Request(MsgType.AddBanList, id, e => Done(e.GetData<RetBanList>().Ret, onSuccess));
    }

    public void CancelBlack(ulong id, Action onSuccess)
    {
        Request(MsgType.DelBanList, id, e => Done(e.GetData<RetDelBanList>().Ret, onSuccess));
    }

    /// <summary>
    /// Into the friend's running match: the room the reply names.
    /// </summary>
    public void JoinFriendGame(ulong id)
    {
        Request(MsgType.JoinFriendGame, id, e => LoginManager.TryInRoom(e.GetData<RetIntoFRoom>()));
    }

    private static void Done(uint ret, Action onSuccess)
    {
        if (ret == 0 && onSuccess != null)
        {
            onSuccess();
        }
    }

    /// <summary>
    /// The listener goes with the first reply to that command; a reply without body (an error)
    /// calls nothing.
    /// </summary>
    private void Request(MsgType cmd, ulong id, Action<HttpEvent> onReply)
    {
        Action<BaseEvent> listener = null;
        listener = evt =>
        {
            HttpManager.RemoveCmdListener(cmd, listener);
            HttpEvent e = evt as HttpEvent;
            if (e != null && e.HasBody())
            {
                onReply(e);
            }
        };
        HttpManager.AddCmdListener(cmd, listener);
        WWWForm form = HttpManager.CreateWWWForm(cmd);
        form.AddField("u", id.ToString());
        HttpManager.Request(form, EnumHTTPHead.Message);
    }
}
