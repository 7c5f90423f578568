using Renvoro.Ui;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The profile screen of ProfileManager.playerID: its one tab is HomePanel on child Home, told
/// whether the profile is the player's own; CloseBtn hides the screen.
/// </summary>
public class ProfilePanel : AppModule
{
    private IProfilePanel _homePanel;

    protected override void OnInit()
    {
        _homePanel = new HomePanel(transform.Find("Home"));
        transform.Find("CloseBtn").GetComponent<Button>().onClick.AddListener(Hide);
    }

    protected override void OnShow()
    {
        base.OnShow();
        _homePanel.SetIsMine(ProfileManager.playerID == LoginManager.playerId);
        _homePanel.Show();
    }

    protected override void OnHide()
    {
        _homePanel.Hide();
        ProfileManager.Hide();
        base.OnHide();
    }

    protected override void OnDestroy()
    {
        _homePanel.Destroy();
        base.OnDestroy();
    }
}

namespace Renvoro.Ui
{
    /// <summary>
    /// A tab of the profile screen.
    /// </summary>
    public interface IProfilePanel
    {
        void Show();
        void Hide();
        void Destroy();
        void SetIsMine(bool b);
    }
}
