/*
 * Runs the team screen as an app module. It switches between the player's own team view and the
 * list of other teams, and it keeps the roster, leader and state flags that the other team views
 * read. OnShow reads its data argument as either a list of player ids to invite or a flag saying
 * the panel opened through an invite. It then either asks for the current team or creates a new
 * one. Each roster reply updates the static flags, shows join and leave notices to the leader, and
 * sends any pending invites once. Closing asks for confirmation when other members exist, then
 * dissolves or leaves the team and destroys the module.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using usercmd;

public class TeamPanel : AppModule
{
		private ToggleGroup toggleGroup;
		private Toggle selfTeamBtn;
		private Toggle listTeamBtn;
		private SelfTeamView selfTeam;
		private OthersTeamView listTeam;
		private GameObject closeBtn;

		/// <summary>
		/// Member id to account name from the last roster, used to spot who joined or left between
		/// two rosters.
		/// </summary>
		public static Dictionary<ulong, string> teamPlayers = new Dictionary<ulong, string> ();
		/// <summary>
		/// 0 means no leader has been seen yet since the last Clear.
		/// </summary>
		public static ulong teamLeaderId = 0;

		/// <summary>
		/// Ids passed in through the show data, invited as a batch on the first roster reply and
		/// then set to null.
		/// </summary>
		private List<ulong> lastGamingPlayerList; //一起玩挑战者传来的玩家
		private WithBackgroundAlert currentWithBackgroundAlert;

		/// <summary>
		/// These statics are reset in Clear and are read by other views, such as SelfTeamView's
		/// toggle visibility and start button.
		/// </summary>
		public static bool isShowByInvite = false;
		public static bool isHasOtherPlayer = false;
		public static bool isTeamLeader = false;
		public static bool isTeamPanelIn = false;
		public static bool isHasTeam = false;


		protected override void OnInit ()
		{
				base.OnInit ();
				lastGamingPlayerList = new List<ulong> ();

				toggleGroup = transform.FindChild ("ToggleGroup").GetComponent<ToggleGroup> ();
				selfTeamBtn = toggleGroup.transform.FindChild ("TeamSelfBtn").GetComponent<Toggle> ();
				listTeamBtn = toggleGroup.transform.FindChild ("TeamListBtn").GetComponent<Toggle> ();
				selfTeam = transform.FindChild ("TeamSelf").gameObject.AddComponent<SelfTeamView> ();
				listTeam = transform.FindChild ("TeamList").gameObject.AddComponent<OthersTeamView> ();

				closeBtn = transform.FindChild ("BtnClose").gameObject;
		}
		protected override void OnShow ()
		{
				// Clear runs first so handlers from an earlier show are removed before they are
				// added again, and the shared flags start from their defaults.
				Clear ();
				base.OnShow ();
				if (data != null) {
						if (data is List<ulong>) {
								isShowByInvite = false;
								this.lastGamingPlayerList = data as List<ulong>;
						} else {
								isShowByInvite = (bool)data;
						}
				} else {
						isShowByInvite = false;
				}
				TeamSocketManager.AddCmdListener<RetTeamKickUser> (TeamCmd.TeamKickUser, onKickedByLeader);
				TeamSocketManager.AddCmdListener<RetDissolveTeam> (TeamCmd.DissTeam, onDissTeam);
				TeamSocketManager.AddCmdListener<RetTeamInviteList> (TeamCmd.InviteList, onUpdateTeamPlayerList);
				selfTeamBtn.onValueChanged.AddListener (onShowSelfTeam);
				listTeamBtn.onValueChanged.AddListener (onShowTeamList);
				EventTriggerListener.Get (closeBtn).onClick = onClose;
				isTeamLeader = false;
				isHasOtherPlayer = false;
				// Set after the listener is added, so switching the toggle on calls onShowSelfTeam
				// and shows the own-team view.
				selfTeamBtn.isOn = true;
				isTeamPanelIn = true;


				// Opened through an invite, the player is already in a team, so only the roster is
				// requested; otherwise a new team is created.
				if (isShowByInvite) {
						RefreshTeam ();
				} else {
						CreateTeam ();
				}
		}

		void onKickedByLeader (object obj)
		{
				RetTeamKickUser msg = obj as RetTeamKickUser;
				// Only the kicked player's panel shows the notice and closes.
				if (msg.Id == LoginManager.playerId) {
						PopManager.ShowSimpleItem ("你已被队长移出队伍", POP_TYPE.NORMAL, 1.5f);
						onClose ();
				}
		}

		void onDissTeam (object obj)
		{
				PopManager.ShowSimpleItem ("队伍已解散", POP_TYPE.NORMAL, 1.5f);
				Destroy ();
		}

		/// <summary>
		/// The panel's own Send helpers; for these calls the server reply comes back through the
		/// registered handlers.
		/// </summary>
		void DismissTeam ()
		{
				TeamSocketManager.Send (TeamCmd.DissTeam);
		}

		void CreateTeam ()
		{
				TeamSocketManager.Send (TeamCmd.CreateTeam);
		}

		void RefreshTeam ()
		{
				TeamSocketManager.Send (TeamCmd.InviteList);
		}

		void LeaveTeam ()
		{            
				TeamSocketManager.Send (TeamCmd.LeaveTeam);
		}

		/// <summary>
		/// With other members present, a two-button alert is shown and the parameterless onClose
		/// runs only if it is confirmed. With no one else, the panel closes at once.
		/// </summary>
		void onClose (GameObject go)
		{
				if (isTeamLeader && isHasOtherPlayer) {
						currentWithBackgroundAlert = WithBackgroundAlert.Show ("确定解散队伍么？", onClose, EnumAlertStyle.Double, null, "确定", "取消");
						return;
				} else if (!isTeamLeader && isHasOtherPlayer) {
						currentWithBackgroundAlert = WithBackgroundAlert.Show ("确定离开队伍么？", onClose, EnumAlertStyle.Double, null, "确定", "取消");
						return;
				} else {
						onClose ();
				}
		}

		/// <summary>
		/// The leader dissolves the team and anyone else leaves it; the module is destroyed either
		/// way.
		/// </summary>
		void onClose ()
		{
				if (isTeamLeader) {
						DismissTeam ();
				} else {
						LeaveTeam ();
				}
				Destroy ();
		}

		void onShowTeamList (bool isOn)
		{
				if (isOn) {
						listTeam.Show ();
				} else {
						listTeam.Hide ();
				}
		}

		void onShowSelfTeam (bool isOn)
		{
				if (isOn) {
						selfTeam.Show ();
				} else {
						selfTeam.Hide ();
				}
		}

		protected override void OnHide ()
		{			
				Clear ();
				base.OnHide ();
		}

		/// <summary>
		/// Shared by OnShow, OnHide and, through OnHide, OnDestroy. It closes any open alert,
		/// removes every handler, hides both sub-views and resets all static state.
		/// lastGamingPlayerList may be null once invites have been sent, hence the check.
		/// </summary>
		private void Clear ()
		{
				if (lastGamingPlayerList != null) {
						lastGamingPlayerList.Clear ();
				}
				if (currentWithBackgroundAlert != null) {
						currentWithBackgroundAlert.Hide ();
						currentWithBackgroundAlert = null;
				}
				TeamSocketManager.RemoveCmdListener (TeamCmd.TeamKickUser, onKickedByLeader);
				TeamSocketManager.RemoveCmdListener (TeamCmd.DissTeam, onDissTeam);
				TeamSocketManager.RemoveCmdListener (TeamCmd.InviteList, onUpdateTeamPlayerList);
				selfTeamBtn.onValueChanged.RemoveListener (onShowSelfTeam);
				listTeamBtn.onValueChanged.RemoveListener (onShowTeamList);
				selfTeam.Hide ();
				listTeam.Hide ();
				teamPlayers.Clear ();
				isTeamPanelIn = false;
				isShowByInvite = false;
				isTeamLeader = false;
				isHasOtherPlayer = false;
				isHasTeam = false;
				teamLeaderId = 0;
		}

		void onUpdateTeamPlayerList (object obj)
		{
				// Any roster reply, even a null one, marks the player as having a team.
				isHasTeam = true;
				isTeamLeader = false;
				Dictionary<ulong, string> teamPlayersTemp = new Dictionary<ulong, string> ();

				RetTeamInviteList retTeamInviteList = obj as RetTeamInviteList;
				if (retTeamInviteList != null) {
						// A roster with more than one member is what makes closing ask for
						// confirmation.
						isHasOtherPlayer = retTeamInviteList.Players.Count > 1;
						for (int i = 0; i < retTeamInviteList.Players.Count; i++) {
								RetTeamInviteList.MemberData memberData = retTeamInviteList.Players [i];
								if (memberData.IsLeader) {
										if (memberData.Id == LoginManager.playerId) {
												isTeamLeader = true;
										}
										// A new leader id, when one was already known, brings the
										// player back to their own team tab.
										if (memberData.Id != teamLeaderId && teamLeaderId > 0) {
												teamLeaderId = memberData.Id;
												if (!selfTeamBtn.isOn) {
														listTeamBtn.isOn = false;
														selfTeamBtn.isOn = true;
												}
										} else {
												teamLeaderId = memberData.Id;
										}

								}
								// Dictionary.Add throws on a duplicate key, so a roster listing
								// the same Id twice would stop this method here.
								teamPlayersTemp.Add (memberData.Id, memberData.Account);
						}

						// Join and leave notices go only to the leader and never name the player
						// themself. For example, with the last roster {A, B}, the new roster {A,
						// C} and A as leader, A sees that C joined and B left.
						for (int i = 0; i < retTeamInviteList.Players.Count; i++) {
								RetTeamInviteList.MemberData memberData = retTeamInviteList.Players [i];
								if (!teamPlayers.ContainsKey (memberData.Id) && memberData.Id != LoginManager.playerId && isTeamLeader) {
										PopManager.ShowSimpleItem (memberData.Account + "加入了队伍", POP_TYPE.NORMAL, 1.5f);
								}
						}
						foreach (ulong id in teamPlayers.Keys) {
								if (!teamPlayersTemp.ContainsKey (id) && id != LoginManager.playerId && isTeamLeader) {
										string name = teamPlayers [id];
										PopManager.ShowSimpleItem (name + "离开了队伍", POP_TYPE.NORMAL, 1.5f);
								}
						}
						// The new roster replaces the old one only after both comparisons, so each
						// notice is based on the previous reply.
						teamPlayers = teamPlayersTemp;
				} else {
						isHasOtherPlayer = false;
						isTeamLeader = false;
				}
				// Pending invites go out in one request once a team exists, and the list is
				// dropped so later roster updates do not send them again.
				if (lastGamingPlayerList != null && lastGamingPlayerList.Count > 0) {
						ReqTeamInvite reqTeamInvite = new ReqTeamInvite ();
						for (int i = 0; i < lastGamingPlayerList.Count; i++) {
								reqTeamInvite.Ids.Add (lastGamingPlayerList [i]);
						}
						TeamSocketManager.Send<ReqTeamInvite> (TeamCmd.TeamInvite, reqTeamInvite);
						lastGamingPlayerList = null;
				}

		}


		protected override void OnDestroy ()
		{
				// Runs the same cleanup as hiding, so handlers and static state do not outlive the
				// module.
				OnHide ();
				base.OnDestroy ();
		}
}
