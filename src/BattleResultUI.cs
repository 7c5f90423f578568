/*
 * Fills and runs the end-of-battle result panel. Awake caches child widgets by path and hides the
 * panel; Show, called later with an end-room message, activates it, which lets Start wire the
 * buttons. The head icon loads asynchronously into OnGetHeadIcon, and each player row is filled by
 * its UICardResult. Back and continue both close the socket before leaving.
 */
using UnityEngine;
using UnityEngine.UI;
using usercmd;

internal class BattleResultUI : MonoBehaviour
{
    Text _myRankTxt, _myNameTxt, _myAccountTxt, _myLengthTxt, _myKillTxt;
    RectTransform _playerListContent;
    Transform _playerListItem;
    Button _btnBack, _btnShareImage, _btnContinue;
    Color _selfNameColor, _normalNameColor;
    Image _rewardIcon;
    Text _rewardTxt;
    Image _headIcon;
    string _headUrl;
    // Use this for initialization
    public void Awake()
    {
        _myRankTxt = transform.FindChild("TxtMyRank").GetComponent<Text>();
        _myNameTxt = transform.FindChild("TxtMyName").GetComponent<Text>();
        _myAccountTxt = transform.FindChild("TxtMyAccount").GetComponent<Text>();
        _myLengthTxt = transform.FindChild("TxtMyLength").GetComponent<Text>();
        _myKillTxt = transform.FindChild("TxtMyKill").GetComponent<Text>();
        _playerListContent = transform.FindChild("PlayerScrollView/Viewport/Content").transform as RectTransform;
        // This one row doubles as the first entry and the clone template.
        _playerListItem = _playerListContent.FindChild("PlayerListItem");
        _btnBack = transform.FindChild("BtnBack").GetComponent<Button>();
        _btnShareImage = transform.FindChild("BtnShareImage").GetComponent<Button>();
        _btnContinue = transform.FindChild("BtnContinue").GetComponent<Button>();
        _headIcon = transform.FindChild("ImgMyHead").GetComponent<Image>();
        gameObject.SetActive(false);
        // Captured before any change so it keeps the prefab's colour; the grey below is 76/255,
        // about 0.3 per channel.
        _selfNameColor = _myNameTxt.color;
        _normalNameColor = new Color(76.0f / 255.0f, 76.0f / 255.0f, 76.0f / 255.0f);
        _rewardIcon = transform.FindChild("Reward/Image").GetComponent<Image>();
        _rewardTxt = transform.FindChild("Reward/Text").GetComponent<Text>();
    }
    public void Show(MsgEndRoom data)
    {
        gameObject.SetActive(true);
        _myNameTxt.text = LoginManager.Name;
        _myAccountTxt.text = LoginManager.Account;
        _myRankTxt.text = "" + data.UserSelf.Rank;
        _myLengthTxt.text = "" + data.UserSelf.Score;
        _headUrl = AssetPathUtil.GetUI("HeadIcons/" + data.UserSelf.Icon);
        ResourceManager.GetResource(_headUrl, OnGetHeadIcon, false);

        // With no level definition for this kill count, the fixed default title is shown.
        LevelDef def = LevelConfig.GetDef(data.UserSelf.KillNum);
        if (def != null)
        {
            _myKillTxt.text = def.name;
        }
        else
        {
            _myKillTxt.text = "兔子";
        }
        int length = data.players.Count;
        // The template row itself takes the first player, so players needs at least one entry.
        SetPlayerData(_playerListItem, data.players[0]);
        for (int i = 1; i < length; i++)
        {
            RectTransform rect = Instantiate(_playerListItem.gameObject).transform as RectTransform;
            rect.SetParent(_playerListContent, false);
            // Rows step down 75 units each: i = 3 lands at y = -225.
            rect.anchoredPosition = new Vector2(0, i * -75);
            SetPlayerData(rect, data.players[i]);
        }
        Vector2 vect = _playerListContent.sizeDelta;
        // Content height matches the row count so scrolling reaches the last row; four players
        // give 300.
        vect.y = length * 75;
        _playerListContent.sizeDelta = vect;
        // -1 marks the daily reward cap: the icon is hidden and the cap message replaces the
        // amount.
        if (data.UserSelf.AddMoney == -1)
        {
            _rewardIcon.gameObject.SetActive(false);
            _rewardTxt.text = "今日已达上限";
        }
        else
        {
            _rewardTxt.text = "x" + data.UserSelf.AddMoney;
        }
        //在这里预先加载任务星级的界面
        ModuleManager.Show(ModuleType.RANKSTAR_PANEL, null);
    }
    void OnGetHeadIcon(object prefab)
    {
        // Only the sprite of the loaded prefab's SpriteRenderer is copied into the UI image.
        _headIcon.sprite = (prefab as GameObject).GetComponent<SpriteRenderer>().sprite;
    }
    public void Start()
    {
        _btnBack.onClick.AddListener(OnReturn);
        _btnContinue.onClick.AddListener(OnContinue);
        _btnShareImage.onClick.AddListener(OnShareImage);
    }

    void OnShareImage()
    {
        ModuleManager.Show(ModuleType.SHARESCREENSHOT_PANEL, null);
    }


    private void SetPlayerData(Transform item, EndPlayer info)
    {
        //如果上个流程正常，那么每一个条目应该都有各自的脚本组件
        //没得话就以防万一添加一个
        UICardResult card = item.gameObject.GetComponent<UICardResult>();
        if (card == null)
        {
            card = item.gameObject.AddComponent<UICardResult>();
        }
        card.Online(info);
    }

    void OnReturn()
    {
        SocketManager.Close(false);
        StageManager.Show(EnumStageType.UI);
    }
    void OnContinue()
    {
        SocketManager.Close(false);
        // Running the coroutine on MainEntry.Instance keeps it alive even if this panel is hidden
        // or destroyed.
        MainEntry.Instance.StartCoroutine(LoginManager.TryInRoom());
    }
}
