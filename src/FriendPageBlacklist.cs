/*
 * Pages the blacklist held in FriendBlacklistData across five card objects found under List.
 * OnAwake adds the card components, hooks the page buttons and registers this page with
 * FriendPageBlacklistData. Open(true) marks this page as chosen in FriendManagerData and requests
 * the blacklist. Refresh shows or hides the pager and redraws page 1. Turn checks the requested
 * page against the page count and fills every card with an entry or null.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.Events;
using UnityEngine.UI;
using usercmd;


public class FriendPageBlacklist : FriendPage
{
    public GameObject TurnPage;
    public GameObject Title;
    public Text PageIndex;
    public Button BtnLeft;
    public Button BtnRight;
    public InputField SearchBox;
    public Dropdown FilterBox;

    /// <summary>
    /// The number of cards is the page size. Both GetMaxPage and GetData receive CARDS.Count, which
    /// is 5 after OnAwake.
    /// </summary>
    private List<FriendCardBlacklist> CARDS = new List<FriendCardBlacklist>();

    /// <summary>
    /// One-based. GetData receives CurrentPage - 1.
    /// </summary>
    private int CurrentPage = 1;

    private List<RetBanInfoList.BanInfoMsg> CurrentPageDatas = new List<RetBanInfoList.BanInfoMsg>();

    public FriendPageBlacklist()
    {
    }

    public override void OnAwake()
    {
        Title = transform.Find("Title").gameObject;
        TurnPage = transform.Find("TurnPage").gameObject;

        CARDS.Add(transform.Find("List/Card1").gameObject.AddComponent<FriendCardBlacklist>());
        CARDS.Add(transform.Find("List/Card2").gameObject.AddComponent<FriendCardBlacklist>());
        CARDS.Add(transform.Find("List/Card3").gameObject.AddComponent<FriendCardBlacklist>());
        CARDS.Add(transform.Find("List/Card4").gameObject.AddComponent<FriendCardBlacklist>());
        CARDS.Add(transform.Find("List/Card5").gameObject.AddComponent<FriendCardBlacklist>());

        PageIndex = transform.Find("TurnPage/PageIndex").GetComponent<Text>();

        BtnLeft = transform.Find("TurnPage/BtnLeft").GetComponent<Button>();
        BtnLeft.onClick.AddListener(LeftOnClick);

        BtnRight = transform.Find("TurnPage/BtnRight").GetComponent<Button>();
        BtnRight.onClick.AddListener(RightOnClick);

        SingletonBase<FriendPageBlacklistData>.Ins.Setup(this);
    }

    public override void Open(bool show)
    {
        gameObject.SetActive(show);
        // Title is a separate object, so it has to be toggled together with the page.
        Title.SetActive(show);

        if (show == true)
        {
            SingletonBase<FriendManagerData>.Ins.OnChoose(this);
            SingletonBase<FriendPageBlacklistData>.Ins.RequestGetBlacklist();
        }
    }

    public override void Refresh()
    {
        Check();
        Turn(1);
    }

    public void Check()
    {
        // With no players the pager is hidden, so the page label cannot show a stale value.
        if (SingletonBase<FriendBlacklistData>.Ins.PLAYERS.Count == 0)
        {
            TurnPage.gameObject.SetActive(false);
        }
        else
        {
            TurnPage.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Re-renders from the cached CurrentPageDatas without asking FriendBlacklistData again. Only
    /// cards that hold an entry are touched; the rest keep their state.
    /// </summary>
    public void RefreshCurrentPage()
    {
        for (int i = 0; i < CurrentPageDatas.Count; i = i + 1)
        {
            CARDS[i].Insert(CurrentPageDatas[i]);
            CARDS[i].Open();
        }
    }

    //左翻页
    public void LeftOnClick()
    {
        int NewPage = CurrentPage - 1;
        Turn(NewPage);
    }

    //右翻页
    public void RightOnClick()
    {
        int NewPage = CurrentPage + 1;
        Turn(NewPage);
    }

    public void Turn(int NewPage)
    {
        int MaxPage = SingletonBase<FriendBlacklistData>.Ins.GetMaxPage(CARDS.Count);

        // A page out of range keeps CurrentPage and the label, but the cards are still refilled
        // below. For example, Left on page 1 asks for page 0, which is rejected, and page 1 is
        // redrawn. With MaxPage 0, Turn(1) is rejected as well.
        if (NewPage > 0 && NewPage <= MaxPage)
        {
            CurrentPage = NewPage;
            PageIndex.text = NewPage.ToString() + "/" + MaxPage.ToString();
        }

        // For example, page 2 with five cards calls GetData(1, 5).
        CurrentPageDatas = SingletonBase<FriendBlacklistData>.Ins.GetData(CurrentPage - 1, CARDS.Count);

        // Cards beyond the entries returned get Insert(null), so none of them keeps an entry from
        // a previous page.
        for (int i = 0; i < CARDS.Count; i = i + 1)
        {
            if (i < CurrentPageDatas.Count)
            {
                CARDS[i].Insert(CurrentPageDatas[i]);
            }
            else
            {
                CARDS[i].Insert(null);
            }

            CARDS[i].Open();
        }
    }
}
