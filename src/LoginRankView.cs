using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lobby's rank badge (visitor/Rank): the tier name from RankConf, its star slots with the
/// stars won lit, and the hidden score.
/// </summary>
public class LoginRankView : GeneralRankStarView
{
    private Text _scoreTxt;

    protected override void Awake()
    {
        base.Awake();
        _scoreTxt = transform.FindChild("Score").GetComponent<Text>();
    }

    public void Show(int lv, int score, int hideScore)
    {
        Show(lv, score);
        _scoreTxt.text = hideScore.ToString();
    }
}
