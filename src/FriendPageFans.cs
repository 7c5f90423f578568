/*
 * Pages the fan list five per card set. The page count comes from the server-side total
 * FriendManagerData.FansNum rather than from the fans already loaded into FriendFansData. Open
 * computes that count, resets the check mark and sort dropdown, and requests entries 0 to 99. Turn
 * requests the next block of 100 when the user comes within ten pages of the loaded data. Search
 * text, sort choice and check mark each update FriendFansData and then refresh the page through
 * FriendPageFansData.MAINUI.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.Events;
using UnityEngine.UI;
using usercmd;

public class FriendPageFans : FriendPage
{
    public GameObject TurnPage;
    public GameObject Title;
    public Toggle CheckMark;
    public Text PageIndex;
    public Button BtnLeft;
    public Button BtnRight;
    public InputField SearchBox;
    public Dropdown FilterBox;

    /// <summary>
    /// Number of pages for all fans, never below 1 once Open has run. It can exceed the number of
    /// pages loaded so far.
    /// </summary>
    private int totalPage = 0;
    private List<FriendCardFans> CARDS = new List<FriendCardFans>();
    /// <summary>
    /// Page size used by the fetch-index math. It matches the five cards added in OnAwake and must
    /// stay in step with them.
    /// </summary>
    private readonly int maxPageFansCount = 5;
    private int CurrentPage = 1;
    private List<RetFansList.FanUser> CurrentPageDatas = new List<RetFansList.FanUser>();

    public FriendPageFans()
    {
    }

    public override void OnAwake()
    {
        Title = transform.Find("Title").gameObject;

        SearchBox = transform.Find("SEARCHBOX").gameObject.GetComponent<InputField>();
        SearchBox.onValueChanged.AddListener(SearchBoxOnChangeValue);

        FilterBox = transform.Find("FILTERBOX").gameObject.GetComponent<Dropdown>();
        FilterBox.onValueChanged.AddListener(FilterBoxOnChangeValue);

        TurnPage = transform.Find("TurnPage").gameObject;

        CheckMark = transform.Find("CheckMark").gameObject.GetComponent<Toggle>();
        CheckMark.onValueChanged.AddListener(CheckMarkOnChange);

        CARDS.Add(transform.Find("List/Card1").gameObject.AddComponent<FriendCardFans>());
        CARDS.Add(transform.Find("List/Card2").gameObject.AddComponent<FriendCardFans>());
        CARDS.Add(transform.Find("List/Card3").gameObject.AddComponent<FriendCardFans>());
        CARDS.Add(transform.Find("List/Card4").gameObject.AddComponent<FriendCardFans>());
        CARDS.Add(transform.Find("List/Card5").gameObject.AddComponent<FriendCardFans>());

        for (int i = 0; i < CARDS.Count; i = i + 1)
        {
            // Online has to run before any Open, because it looks up each card's widgets. It also
            // hides each card until data arrives.
            CARDS[i].Online(this);
        }

        PageIndex = transform.Find("TurnPage/PageIndex").GetComponent<Text>();

        BtnLeft = transform.Find("TurnPage/BtnLeft").GetComponent<Button>();
        BtnLeft.onClick.AddListener(LeftOnClick);

        BtnRight = transform.Find("TurnPage/BtnRight").GetComponent<Button>();
        BtnRight.onClick.AddListener(RightOnClick);

        SingletonBase<FriendPageFansData>.Ins.Setup(this);
    }

    public override void Open(bool show)
    {
        // Example: FansNum 23 gives 23 / 5 = 4.6, rounded up to 5 pages. FansNum 0 gives 0, which
        // the next line raises to 1.
        totalPage = Mathf.CeilToInt(SingletonBase<FriendManagerData>.Ins.FansNum / (float)maxPageFansCount);
        totalPage = totalPage <= 0 ? 1 : totalPage;

        gameObject.SetActive(show);
        Title.SetActive(show);

        // Setting CheckMark.isOn to false raises CheckMarkOnChange when the toggle was on, which
        // clears the filter in FriendFansData and refreshes.
        if (show)
        {
            //每次打开关闭 checkmark
            CheckMark.isOn = false;
            SingletonBase<FriendManagerData>.Ins.OnChoose(this);
            // Setting the dropdown value raises FilterBoxOnChangeValue only when it differs from
            // the current one, re-sorting by the stored type.
            FilterBox.value = (int)SingletonBase<FriendFansData>.Ins.CurrentSortType;
            // Entries 0 to 99 are 100 fans, or 20 pages of five.
            SingletonBase<FriendPageFansData>.Ins.RequestGetFans(0, 99, FriendPageFansData.REQUEST.New);
        }
        else
        {
            // Clearing the text raises SearchBoxOnChangeValue with an empty string, so the search
            // filter is reset for the next opening.
            SearchBox.text = string.Empty;
        }
    }

    public override void Refresh()
    {
        Check();
        Turn(1);
    }

    public void Check()
    {
        if (SingletonBase<FriendFansData>.Ins.PLAYERS.Count == 0)
        {
            TurnPage.gameObject.SetActive(false);
        }
        else
        {
            TurnPage.gameObject.SetActive(true);
        }
    }

    public void RefreshCurrentPage()
    {
        for (int i = 0; i < CurrentPageDatas.Count; i++)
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
        // MaxPage counts the pages already held in FriendFansData. Navigation itself is checked
        // against totalPage, and MaxPage only drives the prefetch below.
        int MaxPage = SingletonBase<FriendFansData>.Ins.GetMaxPage(CARDS.Count);

        if (NewPage > 0 && NewPage <= totalPage)
        {
            CurrentPage = NewPage;
            PageIndex.text = NewPage + "/" + totalPage;

            // Example: 100 fans loaded gives MaxPage 20. From page 10 on, if totalPage exceeds 20
            // and no fetch is running, the next block is requested. isRequestGetFans blocks
            // duplicate requests while one is pending.
            if (CurrentPage >= MaxPage - 10 && MaxPage < totalPage && !SingletonBase<FriendPageFansData>.Ins.isRequestGetFans)
            {
                // With MaxPage 20, the start index is 20 * 5 = 100 and the end index is 199.
                int nextStartIndex = MaxPage * this.maxPageFansCount;
                int nextEndIndex = nextStartIndex + 100 - 1;
                SingletonBase<FriendPageFansData>.Ins.RequestGetFans(nextStartIndex, nextEndIndex, FriendPageFansData.REQUEST.Get);
            }
        }

        // Uses CurrentPage, which is unchanged when NewPage was rejected above.
        CurrentPageDatas = SingletonBase<FriendFansData>.Ins.GetData(CurrentPage - 1, CARDS.Count);

        for (int i = 0; i < CARDS.Count; i++)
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

    public void SearchBoxOnChangeValue(string txt)
    {
        SingletonBase<FriendFansData>.Ins.SearchBox(txt);
        // The refresh goes through FriendPageFansData.MAINUI and, through Refresh, returns the
        // view to page 1.
        SingletonBase<FriendPageFansData>.Ins.MAINUI.Refresh();
    }

    public void FilterBoxOnChangeValue(int index)
    {
        // The dropdown index is cast straight to SortType2, so the option order has to match that
        // enum.
        SingletonBase<FriendFansData>.Ins.Sort((SortType2)index);
        SingletonBase<FriendPageFansData>.Ins.MAINUI.Refresh();
    }

    public void CheckMarkOnChange(bool isChecked)
    {
        SingletonBase<FriendFansData>.Ins.CheckMark(isChecked);
        SingletonBase<FriendPageFansData>.Ins.MAINUI.Refresh();
    }
}
