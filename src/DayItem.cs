/*
 * Shows one day of the sign-in calendar. Show stores the day's data and the dispatcher, activates
 * the cell and calls Refresh, which sets the day number and status mark and hooks the click. A
 * click sends SignEvent.ClickDayItem with that data through the dispatcher. Refresh needs
 * signDayData set, which Show does first.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A day cell of the sign-in calendar: the day number and a signed, missed or today mark, a
/// selection mark, and a click that sends SignEvent.ClickDayItem with the day's data.
/// </summary>
public class DayItem : MonoBehaviour
{
    public SignDayData signDayData;
    private EventDispatcher eventDispatcher;
    private Text dayTxt;
    private GameObject signedMark;
    private GameObject missedMark;
    private GameObject todayMark;
    private GameObject selectMark;

    private void Awake()
    {
        dayTxt = transform.FindChild("Text").GetComponent<Text>();
        signedMark = transform.FindChild("Signed").gameObject;
        missedMark = transform.FindChild("Missed").gameObject;
        todayMark = transform.FindChild("Today").gameObject;
        selectMark = transform.FindChild("Select").gameObject;
        // Cells start unselected; only Select and CancelSelect change this mark, and Refresh
        // leaves it as it is.
        selectMark.SetActive(false);
    }

    public void Show(SignDayData signDayData, EventDispatcher eventDispatcher)
    {
        gameObject.SetActive(true);
        this.signDayData = signDayData;
        this.eventDispatcher = eventDispatcher;
        Refresh();
    }

    public void Refresh()
    {
        dayTxt.text = signDayData.day.ToString();
        // Each mark is on for one status only, so a status other than these three shows no mark.
        SignStatus status = signDayData.signStatus;
        signedMark.SetActive(status == SignStatus.alreadySign);
        missedMark.SetActive(status == SignStatus.OutOfDate);
        todayMark.SetActive(status == SignStatus.signable);
        EventTriggerListener.Get(gameObject).onClick = onSelectItem;
    }

    public void Select()
    {
        selectMark.SetActive(true);
    }

    public void CancelSelect()
    {
        selectMark.SetActive(false);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void onSelectItem(GameObject go)
    {
        eventDispatcher.DispatchEventInstance(new SignEvent(SignEvent.ClickDayItem, signDayData));
    }
}
