using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The head icon grid: one LoadHeadIcon cell per icon the player may use (cell Grid/HeadIcon (i)
/// for icon i); a cell that sets the icon raises the close event, which hides the grid.
/// </summary>
public class AccountSelectHeadIconPanel : AppModule
{
    public static string CloseAccountSelectHeadIconPanel = "CloseAccountSelectHeadIconPanel";

    private EventDispatcher _eventDispatcher = new EventDispatcher();
    private List<LoadHeadIcon> _headIcons = new List<LoadHeadIcon>();

    protected override void OnShow()
    {
        base.OnShow();
        _eventDispatcher.AddEventListener(CloseAccountSelectHeadIconPanel, OnClose);
        foreach (uint i in LoginManager.activedHeadIconList)
        {
            Transform cell = transform.Find("Grid/HeadIcon (" + i + ")");
            LoadHeadIcon headIcon = new LoadHeadIcon();
            headIcon.index = (int)i;
            headIcon.imageRect = cell.GetComponent<RectTransform>();
            headIcon.StartLoad(cell.GetComponent<Image>());
            headIcon.Show(_eventDispatcher);
            _headIcons.Add(headIcon);
        }
    }

    private void OnClose(BaseEvent e)
    {
        Hide();
    }

    protected override void OnHide()
    {
        _eventDispatcher.RemoveEventListener(CloseAccountSelectHeadIconPanel, OnClose);
        foreach (LoadHeadIcon headIcon in _headIcons)
        {
            headIcon.Hide();
            headIcon.Release();
        }
        _headIcons.Clear();
        base.OnHide();
    }
}
