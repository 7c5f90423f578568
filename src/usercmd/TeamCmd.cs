/*
 * Numbers the team server's commands from 1 to 19 with no gaps. Each value is the command id on
 * the wire, so existing numbers must not change.
 */
namespace usercmd
{
	/// <summary>Commands of the team server's TCP frames (TeamSocketManager).</summary>
	public enum TeamCmd
	{
		Login = 1,
		ErrorCmd = 2,
		PushMsgCmd = 3,
		BReConnect = 4,
		JoinTeam = 5,
		CreateTeam = 6,
		DissTeam = 7,
		LeaveTeam = 8,
		JoinUserTeam = 9,
		InviteList = 10,
		TeamInvite = 11,
		TeamKickUser = 12,
		ChooseSyncTeam = 13,
		WaitTeamList = 14,
		RefreshWaitTeamList = 15,
		StartGame = 16,
		ChangeName = 17,
		RefreshName = 18,
		OnlineFriendList = 19,
	}
}
