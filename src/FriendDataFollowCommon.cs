using System;
using usercmd;

/// <summary>
/// The follow of a battle result row: follows the player's Id through FriendsManager; on success the
/// row's data is marked followed and onDone runs (the row refreshes).
/// </summary>
public class FriendDataFollowCommon : SingletonBase<FriendDataFollowCommon>
{
    public void RequestFollow(EndPlayer player, Action onDone)
    {
        FriendsManager.Ins.FollowPlayer(player.Id, () =>
        {
            player.IsFollow = true;
            if (onDone != null)
            {
                onDone();
            }
        });
    }
}
