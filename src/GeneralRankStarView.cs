using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A rank badge: the tier name from RankConf (RankName) and its star slots (Star (i)) with the
/// stars won lit.
/// </summary>
public class GeneralRankStarView : MonoBehaviour
{
    private const int maxStar = 5;
    private Text _rankName;

    protected virtual void Awake()
    {
        _rankName = transform.FindChild("RankName").GetComponent<Text>();
    }

    public void Show(int lv, int score)
    {
        gameObject.SetActive(true);
        RankStarDef conf = ConfigManager.GetRankConf(lv);
        _rankName.text = conf.name;
        for (int i = 0; i < maxStar; i++)
        {
            Transform star = transform.FindChild("Star (" + i + ")");
            star.gameObject.SetActive(i < conf.Star);
            star.FindChild("Light").gameObject.SetActive(i < score);
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
