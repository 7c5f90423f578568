/*
 * Lists up to five waiting teams from the team socket in slot views that Awake builds once. Show
 * registers handlers for the full-list reply and the refresh reply, then requests the full list.
 * Each full-list reply fills the slots and starts a SetInterval with an interval of 3 that keeps
 * sending the refresh request. Refresh replies fill the slots the same way. The refresh button
 * clears that interval and requests the full list again, which starts it anew. Hide clears the
 * interval and removes both handlers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using usercmd;
 
 
class OthersTeamView : MonoBehaviour
{
    GameObject refreshBtn;
    List<TeamItemView> teamItemViewList;
    /// <summary>
    /// Slot count. Awake expects children "TeamGroup/Team (0)" to "Team (4)", and every fill loop
    /// indexes teamItemViewList up to this bound.
    /// </summary>
    readonly int maxTeam = 5;

    private void Awake()
    {
        teamItemViewList = new List<TeamItemView>();
        for (var i = 0; i < maxTeam; i++)
        {
            GameObject item = transform.FindChild("TeamGroup/Team (" + i + ")").gameObject;
            TeamItemView itemView = item.AddComponent<TeamItemView>();
            teamItemViewList.Add(itemView);
            // Slots start hidden, so nothing shows until the first reply fills them.
            itemView.Hide();
        }

        refreshBtn = transform.FindChild("RefreshBtn").gameObject;
    }

    public void Show()
    {
        EventTriggerListener.Get(refreshBtn).onClick = onRefreshBtn;
        
        TeamSocketManager.AddCmdListener<RetWaitTeamList>(TeamCmd.WaitTeamList, onRefreshTeamList);
        TeamSocketManager.AddCmdListener<RetWaitTeamList>(TeamCmd.RefreshWaitTeamList, onRefreshTeamListBy);
        TeamSocketManager.Send(TeamCmd.WaitTeamList);
        
        gameObject.SetActive(true);
    }

    void AutoRefreshTeamList()
    {
        TeamSocketManager.Send(TeamCmd.RefreshWaitTeamList);
    }
    private void onRefreshTeamList(object obj)
    {
        RetWaitTeamList retWaitTeamList = obj as RetWaitTeamList;
        if (retWaitTeamList != null)
        {
            // The reply list is sorted in place by TId so teams keep the same slot order across
            // refreshes. With seven teams, the five lowest TIds show and the other two are left
            // out.
            retWaitTeamList.Waitlist.Sort((x, y) =>
            {
                return x.TId.CompareTo(y.TId);
            });

            for (int i = 0; i < maxTeam; i++)
            {
                TeamItemView itemView = teamItemViewList[i];
                if (i < retWaitTeamList.Waitlist.Count)
                {
                    RetWaitTeamList.TeamData itemData = retWaitTeamList.Waitlist[i];
                    itemView.Show(itemData);
                }
                else
                {
                    itemView.Hide();
                }
            }
        }
        else
        {
            for (int i = 0; i < maxTeam; i++)
            {
                TeamItemView itemView = teamItemViewList[i];
                itemView.Hide();
            }
        }


        // Polling starts only after a full-list reply has come back. onRefreshBtn and Hide clear
        // it.
        SetInterval.Start(AutoRefreshTeamList, 3);

    }

    /// <summary>
    /// Fills the slots exactly as onRefreshTeamList does but starts no interval, since the running
    /// interval is what sends this request.
    /// </summary>
    private void onRefreshTeamListBy(object obj)
    {
        RetWaitTeamList retWaitTeamList = obj as RetWaitTeamList;
        if (retWaitTeamList != null)
        {
            retWaitTeamList.Waitlist.Sort((x, y) =>
            {
                return x.TId.CompareTo(y.TId);
            });

            for (int i = 0; i < maxTeam; i++)
            {
                TeamItemView itemView = teamItemViewList[i];
                if (i < retWaitTeamList.Waitlist.Count)
                {
                    RetWaitTeamList.TeamData itemData = retWaitTeamList.Waitlist[i];
                    itemView.Show(itemData);
                }
                else
                {
                    itemView.Hide();
                }
            }
        }
        else
        {
            for (int i = 0; i < maxTeam; i++)
            {
                TeamItemView itemView = teamItemViewList[i];
                itemView.Hide();
            }
        }
    }

    private void onRefreshBtn(GameObject go)
    {
        SetInterval.Clear(AutoRefreshTeamList);
        TeamSocketManager.Send(TeamCmd.WaitTeamList);
    }

    public void Hide()
    {
        SetInterval.Clear(AutoRefreshTeamList);
        TeamSocketManager.RemoveCmdListener(TeamCmd.RefreshWaitTeamList, onRefreshTeamListBy);
        
        TeamSocketManager.RemoveCmdListener(TeamCmd.WaitTeamList, onRefreshTeamList);
                
        if (gameObject != null)
        {
            gameObject.SetActive(false);
        }
    }
}
