/*
 * Shows the friends who are online and sends a team invitation to those the player picks. Each
 * OnShow asks the team server for the online list; its reply reuses rows or clones new ones from
 * the hidden template and hides the extras. The invite button gathers the selected rows' ids,
 * sends them in one request and closes the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using usercmd;

/// <summary>
/// The team's invite screen: a FriendView row per friend online; InviteBtn invites the chosen ones
/// into the team.
/// </summary>
public class TeamInvitePanel : AppModule
{
    private RectTransform _content;
    private GameObject _item;
    private List<FriendView> _rows = new List<FriendView>();

    protected override void OnInit()
    {
        base.OnInit();
        transform.FindChild("CloseBtn").GetComponent<Button>().onClick.AddListener(Hide);
        transform.FindChild("InviteBtn").GetComponent<Button>().onClick.AddListener(OnInvite);
        _content = transform.FindChild("ScrollRect/Viewport/Content") as RectTransform;
        _item = _content.FindChild("Item").gameObject;
        // The template stays hidden; only its clones show friends.
        _item.SetActive(false);
        // Registered once for the panel's life and removed in OnDestroy.
        TeamSocketManager.AddCmdListener<RetOnlineFriendList>(TeamCmd.OnlineFriendList, OnOnlineFriendList);
    }

    protected override void OnShow()
    {
        base.OnShow();
        TeamSocketManager.Send(TeamCmd.OnlineFriendList);
    }

    void OnOnlineFriendList(object obj)
    {
        RetOnlineFriendList ret = obj as RetOnlineFriendList;
        for (int i = 0; i < ret.Players.Count; i++)
        {
            // Rows are made once, as many as the longest list, and kept.
            if (i == _rows.Count)
            {
                RectTransform row = Object.Instantiate(_item).transform as RectTransform;
                row.name = "Item (" + i + ")";
                row.SetParent(_content, false);
                // Rows are 97 units apart starting 5 down, so row 2 sits at y -199.
                row.anchoredPosition = new Vector2(0, i * -97 - 5);
                FriendView view = row.gameObject.AddComponent<FriendView>();
                view.Init();
                _rows.Add(view);
            }
            _rows[i].Show(ret.Players[i]);
        }
        // Rows beyond a shorter reply are hidden, not destroyed.
        for (int i = ret.Players.Count; i < _rows.Count; i++)
        {
            _rows[i].Hide();
        }
    }

    void OnInvite()
    {
        ReqTeamInvite req = new ReqTeamInvite();
        for (int i = 0; i < _rows.Count; i++)
        {
            if (_rows[i].IsSelected)
            {
                req.Ids.Add(_rows[i].id);
            }
        }
        // With nobody selected nothing is sent, but the panel still closes.
        if (req.Ids.Count > 0)
        {
            TeamSocketManager.Send(TeamCmd.TeamInvite, req);
        }
        Hide();
    }

    protected override void OnDestroy()
    {
        TeamSocketManager.RemoveCmdListener(TeamCmd.OnlineFriendList, OnOnlineFriendList);
        base.OnDestroy();
    }
}
