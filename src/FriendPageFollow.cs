/*
 * Pages the followed users held in FriendFollowData, five per page across the card objects under
 * List. Open(true) resets the check mark, marks this page as chosen and requests indices 0 to 9999
 * through FriendPageFollowData. Turn then only reads from FriendFollowData and sends no further
 * requests. Search text, sort choice and check mark each update FriendFollowData and refresh
 * through FriendPageFollowData.MAINUI, which returns to page 1.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.Events;
using UnityEngine.UI;
using usercmd;

public class FriendPageFollow : FriendPage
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
    /// The number of cards is the page size, passed to both GetMaxPage and GetData.
    /// </summary>
    private List<FriendCardFollow> CARDS = new List<FriendCardFollow>();

    private int CurrentPage = 1;

    private List<RelationUser> CurrentPageDatas = new List<RelationUser>();

    public FriendPageFollow()
    {
    }

    public override void OnAwake()
    {
        Title = transform.Find("Title").gameObject;

        SearchBox = transform.Find("SEARCHBOX").gameObject.GetComponent<InputField>();
        SearchBox.onValueChanged.AddListener(SearchBoxOnChangeValue);
        SearchBox.onEndEdit.AddListener(SearchBoxOnEndEdit);

        FilterBox = transform.Find("FILTERBOX").gameObject.GetComponent<Dropdown>();
        FilterBox.onValueChanged.AddListener(FilterBoxOnChangeValue);

        TurnPage = transform.Find("TurnPage").gameObject;

        CheckMark = transform.Find("CheckMark").gameObject.GetComponent<Toggle>();
        CheckMark.onValueChanged.AddListener(CheckMarkOnChange);

        // FriendCardFollow finds its own widgets in Awake, so unlike the fans page there is no
        // Online call.
        CARDS.Add(transform.Find("List/Card1").gameObject.AddComponent<FriendCardFollow>());
        CARDS.Add(transform.Find("List/Card2").gameObject.AddComponent<FriendCardFollow>());
        CARDS.Add(transform.Find("List/Card3").gameObject.AddComponent<FriendCardFollow>());
        CARDS.Add(transform.Find("List/Card4").gameObject.AddComponent<FriendCardFollow>());
        CARDS.Add(transform.Find("List/Card5").gameObject.AddComponent<FriendCardFollow>());

        PageIndex = transform.Find("TurnPage/PageIndex").GetComponent<Text>();

        BtnLeft = transform.Find("TurnPage/BtnLeft").GetComponent<Button>();
        BtnLeft.onClick.AddListener(LeftOnClick);

        BtnRight = transform.Find("TurnPage/BtnRight").GetComponent<Button>();
        BtnRight.onClick.AddListener(RightOnClick);

        SingletonBase<FriendPageFollowData>.Ins.Setup(this);
    }

    public override void Open(bool show)
    {
        gameObject.SetActive(show);
        Title.SetActive(show);

        // Setting CheckMark.isOn to false raises CheckMarkOnChange if the toggle was on, clearing
        // that filter and refreshing.
        if (show == true)
        {
            //每次打开关闭 checkmark
            CheckMark.isOn = false;
            SingletonBase<FriendManagerData>.Ins.OnChoose(this);

            SingletonBase<FriendPageFollowData>.Ins.RequestOpen(FriendPageFollowData.Action.Open, 0, 9999);
        }
        else
        {
            // Clearing the text raises SearchBoxOnChangeValue with an empty string, which shows
            // the check mark again and resets the search filter.
            SearchBox.text = string.Empty;
        }
    }

    public override void Refresh()
    {
        Check();
        Turn(1);
    }

    /// <summary>
    /// Re-renders from the cached page data without asking FriendFollowData again. Cards beyond the
    /// cached count are left as they are.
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

    public void Check()
    {
        if (SingletonBase<FriendFollowData>.Ins.PLAYERS.Count == 0)
        {
            TurnPage.gameObject.SetActive(false);
        }
        else
        {
            TurnPage.gameObject.SetActive(true);
        }
    }

    public void Turn(int NewPage)
    {
        int MaxPage = SingletonBase<FriendFollowData>.Ins.GetMaxPage(CARDS.Count);

        // A page out of range keeps CurrentPage and the label, and the cards are refilled for the
        // current page.
        if (NewPage > 0 && NewPage <= MaxPage)
        {
            CurrentPage = NewPage;
            PageIndex.text = NewPage.ToString() + "/" + MaxPage.ToString();
        }

        // Zero-based page index: page 3 with five cards calls GetData(2, 5).
        CurrentPageDatas = SingletonBase<FriendFollowData>.Ins.GetData(CurrentPage - 1, CARDS.Count);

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

    public void SearchBoxOnChangeValue(string txt)
    {
        // While search text is present, the check mark is switched off and hidden; switching it
        // off fires its own handler if it was on. Empty text shows it again without changing its
        // value.
        if (txt.Length > 0)
        {
            CheckMark.isOn = false;
            CheckMark.gameObject.SetActive(false);
        }
        else if (txt.Length <= 0)
        {
            CheckMark.gameObject.SetActive(true);
        }

        // Filtering runs first, then the refresh rebuilds the pager and returns to page 1.
        SingletonBase<FriendFollowData>.Ins.SearchBox(txt);
        SingletonBase<FriendPageFollowData>.Ins.MAINUI.Refresh();
    }

    public void SearchBoxOnEndEdit(string txt)
    {
    }

    public void FilterBoxOnChangeValue(int index)
    {
        // The dropdown index is cast straight to SortType1, so the option order has to match that
        // enum.
        SingletonBase<FriendFollowData>.Ins.Sort((SortType1)index);
        SingletonBase<FriendPageFollowData>.Ins.MAINUI.Refresh();
    }

    public void CheckMarkOnChange(bool isChecked)
    {
        SingletonBase<FriendFollowData>.Ins.CheckMark(isChecked);
        SingletonBase<FriendPageFollowData>.Ins.MAINUI.Refresh();
    }
}
