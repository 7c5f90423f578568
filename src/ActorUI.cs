using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The UI that follows a creature (UI/ActorUI under ActorUIRoot): below the body its name (or its
/// team's name) and HP bar, above it the low-water mark.
/// </summary>
public class ActorUI
{
    public GameObject TROOT;
    public RectTransform bottomContent;
    public RectTransform topContent;

    private Text _name;
    private Text _team;
    private Image _hpBar;
    private GameObject _waterLake;
    private float _hpTarget = 1f;

    public ActorUI()
    {
        TROOT = GameObject.Instantiate(ResourceManager.GetResource(AssetPathUtil.GetUI("ActorUI")) as GameObject);
        TROOT.name = "ActorUI";
        TROOT.transform.SetParent(LayerManager.actorUILayer, false);
    }

    public void Online()
    {
        bottomContent = TROOT.transform.Find("Bottom").GetComponent<RectTransform>();
        topContent = TROOT.transform.Find("Top").GetComponent<RectTransform>();
        _name = bottomContent.Find("Name").GetComponent<Text>();
        _team = bottomContent.Find("Team").GetComponent<Text>();
        _team.gameObject.SetActive(false);
        _hpBar = bottomContent.Find("HP").GetComponent<Image>();
        _waterLake = topContent.Find("WaterLake").gameObject;
        _waterLake.SetActive(false);
    }

    public void SetName(string name)
    {
        _name.text = name;
    }

    public void SetTeamID(uint teamDefID)
    {
        TeamDef def = TeamConfig.GetTeamDef(teamDefID);
        _team.text = def != null ? def.name : string.Empty;
        _team.gameObject.SetActive(def != null);
    }

    /// <summary>Blue for a boy (0), pink for a girl.</summary>
    public void SetSex(uint sex)
    {
        _name.color = sex == 0 ? new Color(0.3f, 0.6f, 1f) : new Color(1f, 0.5f, 0.7f);
    }

    /// <summary>Creatures of a higher layer draw their UI over the lower ones'.</summary>
    public void SetSortingOrder(int order)
    {
        TROOT.transform.SetSiblingIndex(order);
    }

    public void UpdateHp(uint cur, uint max)
    {
        _hpTarget = max > 0 ? Mathf.Clamp01((float)cur / max) : 0f;
    }

    /// <summary>The HP bar runs toward the last health given.</summary>
    public void Update()
    {
        float step = 2f * Time.deltaTime;
        _hpBar.fillAmount = Mathf.Clamp(_hpTarget, _hpBar.fillAmount - step, _hpBar.fillAmount + step);
    }

    public void Hide()
    {
        TROOT.SetActive(false);
    }

    public void Show()
    {
        TROOT.SetActive(true);
    }

    public void Show(bool show)
    {
        TROOT.SetActive(show);
    }

    public void ShowWaterLakeEffect()
    {
        _waterLake.SetActive(true);
    }

    public void HideWaterLakeEffect()
    {
        _waterLake.SetActive(false);
    }
}
