using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lobby's rank badge (visitor/Rank): the tier name from RankConf, its star slots with the
/// stars won lit, and the hidden score.
/// </summary>
public class LoginRankView : MonoBehaviour
{
    private const int maxStar = 5;
    private Text _rankName;
    private Text _scoreTxt;

    void Awake()
    {
        _rankName = transform.FindChild("RankName").GetComponent<Text>();
        _scoreTxt = transform.FindChild("Score").GetComponent<Text>();
    }

    public void Show(int lv, int score, int hideScore)
    {
        RankStarDef conf = ConfigManager.GetRankConf(lv);
        _rankName.text = conf.name;
        for (int i = 0; i < maxStar; i++)
        {
            Transform star = transform.FindChild("Star (" + i + ")");
            star.gameObject.SetActive(i < conf.Star);
            star.FindChild("Light").gameObject.SetActive(i < score);
        }
        _scoreTxt.text = hideScore.ToString();
    }
}
