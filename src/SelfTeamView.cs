/*
 * Shows the player's own team: up to five member slots, a title with the leader's name and head
 * count, a start button, an invite button and a toggle that lets everyone join. Show registers
 * handlers for team socket replies and Hide removes them. The member list arrives in InviteList
 * replies and is sorted with the leader first. Only the leader gets the everyone-may-join toggle
 * wired up. The last server choice for it is kept in PlayerPrefs and restored each time the roster
 * arrives. The static flags on TeamPanel decide whether the toggle is visible and whether the
 * start button sends.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using usercmd;
using System;

class SelfTeamView : MonoBehaviour
{
	int teamMaxPlayer = 5;
	Text teamName;
	GameObject startMatchBtn;
	GameObject inviteBtn;
	List<TeamPlayerView> teamPlayerViewList;
	Toggle allEnjoyBtn;


	/// <summary>
	/// PlayerPrefs key that stores the AllEnjoyType value between sessions.
	/// </summary>
	readonly string SelfTeamViewAllEnjoy="SelfTeamViewAllEnjoy";

	/// <summary>
	/// NotSet is 0, the value PlayerPrefs.GetInt returns when the key is missing, so an unset
	/// choice is read as NotSet.
	/// </summary>
	enum AllEnjoyType{
		NotSet=0,
		NotAllow=1,
		Allow=2,
	}

	bool isTeamLeader;

	/// <summary>
	/// Creates one TeamPlayerView on each of the five "TeamGroup/Player (i)" children and hides
	/// them all until a roster arrives.
	/// </summary>
	void Awake()
	{
		teamPlayerViewList = new List<TeamPlayerView> ();
		teamName = transform.FindChild ("TeamName").GetComponent<Text> ();
		for (int i = 0; i < teamMaxPlayer; i++) {
			GameObject go = transform.FindChild ("TeamGroup/Player (" + i + ")").gameObject;
			TeamPlayerView teamPlayerView = go.AddComponent<TeamPlayerView> ();
			teamPlayerViewList.Add (teamPlayerView);
			teamPlayerView.Hide();
		}
		startMatchBtn = transform.FindChild ("StartMatchBtn").gameObject;
		inviteBtn = transform.FindChild ("InviteBtn").gameObject;
		allEnjoyBtn = transform.FindChild ("AllEnjoy").GetComponent<Toggle> ();
		teamName.text = string.Empty;
	}

	public void Show ()
	{
		isTeamLeader = false;
		this.gameObject.SetActive (true);

		TeamSocketManager.AddCmdListener<RetChooseSyncTeam> (TeamCmd.ChooseSyncTeam, onChooseAllowAllJoin);
		TeamSocketManager.AddCmdListener<RetCreateTeam> (TeamCmd.CreateTeam, onCreateTeamSuccess);
		TeamSocketManager.AddCmdListener<RetTeamInviteList> (TeamCmd.InviteList, onUpdateTeamPlayerList);
		EventTriggerListener.Get (startMatchBtn).onClick = onStartMatchBtn;
		EventTriggerListener.Get (inviteBtn).onClick = onInviteBtn;
		// The toggle appears only when the panel was not opened through an invite.
		if (!TeamPanel.isShowByInvite) {
			allEnjoyBtn.gameObject.SetActive (true);
		} else {
			allEnjoyBtn.gameObject.SetActive (false);
		}
		// With an existing team the roster is requested at once; otherwise it is expected after
		// the team is created.
		if (TeamPanel.isHasTeam) {
			RefreshTeam ();
		}
	}

	void RefreshTeam ()
	{
		TeamSocketManager.Send (TeamCmd.InviteList);
	}

	void onChooseAllowAllJoin (object obj)
	{
		RetChooseSyncTeam retChooseAllowAllJoin = obj as RetChooseSyncTeam;
		PlayerPrefs.SetInt (SelfTeamViewAllEnjoy,retChooseAllowAllJoin.ChooseType?(int)AllEnjoyType.Allow:(int)AllEnjoyType.NotAllow);

	}

	void onUpdateTeamPlayerList (object obj)
	{
		isTeamLeader = false;
		RetTeamInviteList retTeamInviteList = obj as RetTeamInviteList;
		if (retTeamInviteList != null) {
			// Leader first, then members by ascending Id, so slot order is the same on every
			// refresh.
			retTeamInviteList.Players.Sort ((x, y) => {
				if (x.IsLeader != y.IsLeader) {
					return x.IsLeader ? -1 : 1;
				}
				return x.Id.CompareTo (y.Id);
			});
			for (int i = 0; i < teamMaxPlayer; i++) {
				TeamPlayerView teamPlayerView = teamPlayerViewList [i];
				// Slots past the member count are hidden. For example, three players fill slots 0
				// to 2, hide 3 and 4, and give a "(3/5)" title.
				if (i <= retTeamInviteList.Players.Count - 1) {
					if (retTeamInviteList.Players [i].IsLeader) {
						teamName.text = retTeamInviteList.Players [i].Account + "的队伍(" + retTeamInviteList.Players.Count + "/" + teamMaxPlayer + ")";

						if (retTeamInviteList.Players [i].Id == LoginManager.playerId) {
							isTeamLeader = true;
						}
					}
					teamPlayerView.Show (retTeamInviteList.Players [i]);
				} else {
					teamPlayerView.Hide ();
				}
			}
		} else {
			for(int i=0;i<teamMaxPlayer;i++){
				TeamPlayerView teamPlayerView = teamPlayerViewList [i];
				teamPlayerView.Hide ();
			}
			teamName.text = string.Empty;
		}

		// The listener is added before isOn is set, so restoring a stored value that differs from
		// the toggle raises onValueChanged and sends that choice to the server.
		if (isTeamLeader) {
			allEnjoyBtn.onValueChanged.AddListener (onChangeEnjoyBtn);

			AllEnjoyType allEnjoyType = (AllEnjoyType)PlayerPrefs.GetInt (SelfTeamViewAllEnjoy);
			switch (allEnjoyType) {
				case AllEnjoyType.NotAllow:
				allEnjoyBtn.isOn = false;
					break;
				case AllEnjoyType.NotSet:
				case AllEnjoyType.Allow:
				// NotSet, Allow and any unknown stored value all switch the toggle on; only
				// NotAllow switches it off.
				default:
				allEnjoyBtn.isOn = true;

					break;
			}
		}
	}

	void onCreateTeamSuccess (object obj)
	{
		RetCreateTeam retCreateTeam = obj as RetCreateTeam;
		// Right after creation the local player is the only member, so the title shows their own
		// account with a count of 1.
		teamName.text = LoginManager.Account + "的队伍(" + 1 + "/" + teamMaxPlayer + ")";

	}

	void onChangeEnjoyBtn (bool isOn)
	{
		ReqChooseSyncTeam reqAllowAllJoin = new ReqChooseSyncTeam ();
		// Sends the toggle's current state; the reply is saved to PlayerPrefs by
		// onChooseAllowAllJoin.
		reqAllowAllJoin.ChooseType = allEnjoyBtn.isOn;
		TeamSocketManager.Send (TeamCmd.ChooseSyncTeam, reqAllowAllJoin);
	}

	void onInviteBtn (GameObject go)
	{
		ModuleManager.Show (ModuleType.TeamInvite_Panel);
	}

	void onStartMatchBtn (GameObject go)
	{
		// Reads the static leader flag kept by TeamPanel, not this view's own isTeamLeader field;
		// a non-leader gets a short popup instead of a request.
		if (TeamPanel.isTeamLeader) {
			TeamSocketManager.Send (TeamCmd.StartGame);
		} else {
			PopManager.ShowSimpleItem ("只有队长才能点开始游戏", POP_TYPE.NORMAL,  1.5f);
		}
	}

	public void Hide ()
	{
		TeamSocketManager.RemoveCmdListener (TeamCmd.ChooseSyncTeam, onChooseAllowAllJoin);
		TeamSocketManager.RemoveCmdListener (TeamCmd.CreateTeam, onCreateTeamSuccess);
		TeamSocketManager.RemoveCmdListener (TeamCmd.InviteList, onUpdateTeamPlayerList);
		allEnjoyBtn.onValueChanged.RemoveListener (onChangeEnjoyBtn);
		this.gameObject.SetActive (false);
		isTeamLeader = false;

	}

}
