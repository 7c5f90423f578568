using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One map of the lobby's carousel (its MapUnlockDef): its name, best score and lock. A map with
/// unlockLevel 0 is always open, any other once the achievements list holds its id. The New tag
/// shows the first time the open map is seen; a click on an open map goes into a match there.
/// </summary>
public class MapSelectView : MonoBehaviour
{
    public int mapType;
    public bool isOpen = false;
    private MapUnlockDef _def;

    public MapSelectorType MapSelectorType
    {
        set
        {
            _def = MapUnlockConfig.mapUnlockDefList.Find(d => d.mapSelectorTypeIndex == (int)value);
            transform.FindChild("Name").GetComponent<Text>().text = _def.name;
            GetComponent<Button>().onClick.AddListener(OnClickMap);
            UpdateLockable();
        }
    }

    private string NewTagKey
    {
        get { return "mapNewTagShown" + _def.mapId; }
    }

    public bool IsNewTagShown
    {
        get { return PlayerPrefs.GetInt(NewTagKey) == 1; }
    }

    public void Show()
    {
        gameObject.SetActive(true);
        UpdateLockable();
        UpdateScore();
        transform.FindChild("New").gameObject.SetActive(isOpen && !IsNewTagShown);
        if (isOpen)
        {
            PlayerPrefs.SetInt(NewTagKey, 1);
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void UpdateLockable()
    {
        isOpen = _def.unlockLevel == 0 || LoginManager.achlistList.Contains(_def.mapId);
        transform.FindChild("Lock").gameObject.SetActive(!isOpen);
    }

    public void UpdateScore()
    {
        uint score;
        SingletonBase<BattleModel>.Instance.highestScores.TryGetValue((int)_def.mapId, out score);
        transform.FindChild("Score").GetComponent<Text>().text = score.ToString();
    }

    private void OnClickMap()
    {
        if (!isOpen)
        {
            return;
        }
        BattleDef battle = GameConfig.GetBattleDef(_def.mapId);
        BattleModel.Instance.mapID = _def.mapId;
        BattleModel.Instance.mapType = battle.mapType;
        BattleModel.Instance.battleMode = battle.battleMode;
        MainEntry.Instance.StartCoroutine(LoginManager.TryInRoom());
    }
}
