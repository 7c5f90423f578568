/*
 * Shows the global level rank: each show requests the list, and a reply with a body fills one
 * pooled card per player and the player's own card. GlobalRankCardData turns a listed user into
 * the fields a card reads, and the static requestFollow hands a follow to FriendsManager with both
 * of its callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using usercmd;

/// <summary>What a GlobalRankCard shows of one player (here the level rank: tier and stars now, and the best).</summary>
public class GlobalRankCardData
{
    public ulong id;
    public string userName;
    public uint avatar;
    public bool isFollowed;
    public uint incFans;
    public uint totalFans;
    public bool isGameRankData;
    public bool isFans;
    public uint currentRankLv;
    public uint currentRankScore;
    public uint totalRankLv;
    public uint totalRankScore;
    public uint score;
    public string animal = string.Empty;

    /// <summary>
    /// Only the level rank's fields are filled; the fans counts, score and isFans keep their
    /// defaults (zero and false), and animal stays empty.
    /// </summary>
    public GlobalRankCardData(RetGLevelRankList.LevelUser user)
    {
        id = user.Id;
        userName = user.Account;
        avatar = user.Icon;
        isFollowed = user.IsFollow;
        isGameRankData = true;
        currentRankLv = user.Level;
        currentRankScore = user.Stars;
        totalRankLv = user.MaxLevel;
        totalRankScore = user.MaxStars;
    }
}

/// <summary>
/// The global rank (GLOBALRANKUI): a card per listed player, copied from
/// ScrollRect/Viewport/Content/Item, and the player's own on SelfCard.
/// </summary>
public class GlobalRankUI : AppModule
{
    private Transform _content;
    private GameObject _item;
    private GlobalRankCard _selfCard;
    private List<GlobalRankCard> _cards = new List<GlobalRankCard>();

    protected override void OnInit()
    {
        _content = transform.Find("ScrollRect/Viewport/Content");
        _item = _content.Find("Item").gameObject;
        _item.SetActive(false);
        _selfCard = transform.Find("SelfCard").gameObject.AddComponent<GlobalRankCard>();
        // NotSelf is set to false before Init; the card stays hidden until a reply carries
        // SelfInfo.
        _selfCard.NotSelf = false;
        _selfCard.Init();
        _selfCard.Hide();
        transform.Find("CloseBtn").GetComponent<Button>().onClick.AddListener(Hide);
    }

    protected override void OnShow()
    {
        base.OnShow();
        // The reply comes through a one-time listener, so each show fills the list once.
        FriendsManager.Request<RetGLevelRankList>(MsgType.GLevelRankList, null, null, ShowList);
    }

    private void ShowList(RetGLevelRankList list)
    {
        for (int i = 0; i < list.Players.Count; i++)
        {
            // The pool grows one card at a time in index order; earlier cards are reused, and
            // cards past the end of the list are hidden below.
            if (i == _cards.Count)
            {
                GameObject go = UnityEngine.Object.Instantiate(_item);
                go.transform.SetParent(_content, false);
                go.name = "Item" + (i + 1);
                GlobalRankCard card = go.AddComponent<GlobalRankCard>();
                card.Init();
                _cards.Add(card);
            }
            _cards[i].showRankCard((int)list.Players[i].Rank, new GlobalRankCardData(list.Players[i]));
        }
        for (int i = list.Players.Count; i < _cards.Count; i++)
        {
            _cards[i].Hide();
        }
        // Without SelfInfo the own card keeps what it last showed, or stays hidden.
        if (list.SelfInfo != null)
        {
            _selfCard.showRankCard((int)list.SelfInfo.Rank, new GlobalRankCardData(list.SelfInfo));
        }
    }

    /// <summary>Follows the player; onSuccess once the server has it, onFail when it refuses.</summary>
    public static void requestFollow(ulong id, string name, Action onSuccess, Action onFail)
    {
        FriendsManager.Instance.FollowPlayer(id, onSuccess, onFail);
    }
}
