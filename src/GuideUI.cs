/*
 * Runs the tutorial's on-screen controls. The constructor loads an intro screen asynchronously and
 * hides the scene background; tapping the intro loads the main HUD and advances the guide. Next
 * reveals the joystick, speed-up and skill buttons, moving one shared highlight effect onto each
 * as its step arrives. Joystick and button callbacks forward to GuideManager.player and advance
 * the guide when the awaited action happens. From FINISH_MOVE on, Update refreshes the experience
 * and water bars from BattleModel.Instance.MyInfo.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class GuideUI : IGuideModule
{
    private Transform _firstUI;
    private Transform _mainUI;
    private Button _exitBtn;
    private BELVANOJoyStick _joyStick;
    private ControlArea _leftTouchArea;
    private GameObject _speedUpBtn;
    private GameObject _skillBtn;
    private GameObject _expBarGo;
    private Text _expTxt;
    private RectTransform _expBar;

    /// <summary>
    /// Static, so it persists across tutorial runs; OnGetMainUI creates it once and rebinds it to
    /// each new HUD.
    /// </summary>
    public static UIBarWater WaterBar;

    private float _pointDownTime;
    /// <summary>
    /// A release within 0.15 s of the press counts as a tap, which stops the hero.
    /// </summary>
    private float _clickResponseTime = 0.15f;
    private bool _isDragging;

    private Vector2 _scaleHelp = Vector2.zero;
    private GuidePlayer player;
    /// <summary>
    /// Set by the first joystick drag, so the experience bar is scheduled only once.
    /// </summary>
    private bool firstMove;
    /// <summary>
    /// One highlight instance, loaded for the joystick and later moved to the speed-up and skill
    /// buttons.
    /// </summary>
    private GameObject effect;
    private RectTransform bg;
    /// <summary>
    /// Set during STOP_MOVE once the hero has a non-zero direction; a tap after that completes the
    /// step.
    /// </summary>
    private bool isMoving;

    public GuideUI()
    {
        ResourceManager.GetResource(AssetPathUtil.GetUI("Guide/GuideBattleFirstUI"), OnGetFirstUI);
        // The scene's background image stays hidden until FINISH, when Next shows it again.
        bg = GameObject.Find("Canvas/Image").transform as RectTransform;
        bg.gameObject.SetActive(false);
    }

    public void Init()
    {
    }

    public void Update()
    {
        // Bars refresh only from FINISH_MOVE on, after ShowExpBar has revealed the experience bar.
        if (GuideManager.Step >= GuideStep.FINISH_MOVE)
        {
            UpdatePlayerInfo();
        }

        if (GuideManager.Step == GuideStep.STOP_MOVE && GuideManager.player.Direction != Vector3.zero && !isMoving)
        {
            isMoving = true;
        }
    }

    public void Dispose()
    {
        // Cancels delayed calls that would otherwise touch the destroyed HUD or change stage after
        // teardown.
        SetTimeout.Clear(ChangeStage);
        SetTimeout.Clear(ShowExpBar);
        // The HUD (stick, buttons, bars) goes with the tutorial instead of staying over the lobby.
        GameObject.Destroy(_mainUI.gameObject);
    }

    public void Next()
    {
        if (GuideManager.Step == GuideStep.WELCOME)
        {
            // The welcome lasts a delay of 3, then the guide moves on by itself.
            SetTimeout.Start(() => { GuideManager.Next(); }, 3);
        }
        else if (GuideManager.Step == GuideStep.MOVE)
        {
            _leftTouchArea.gameObject.SetActive(true);
            _joyStick.gameObject.SetActive(true);
            // The highlight exists only after its load callback has run.
            ShowJoyStickEffect();
        }
        else if (GuideManager.Step == GuideStep.FINISH_MOVE)
        {
            effect.SetActive(false);
            SetTimeout.Start(() => { GuideManager.Next(); }, 3);
        }
        else if (GuideManager.Step == GuideStep.SHOW_SPEED_BTN)
        {
            WaterBar.Show();
            _speedUpBtn.gameObject.SetActive(true);
            ShowSpeedUpEffect();
        }
        else if (GuideManager.Step == GuideStep.EAT_WATER)
        {
            effect.SetActive(false);
        }
        else if (GuideManager.Step == GuideStep.DES_SKILL)
        {
            _skillBtn.SetActive(true);
        }
        else if (GuideManager.Step == GuideStep.USE_SKILL)
        {
            _skillBtn.SetActive(true);
            ShowSkillBtnEffect();
        }
        else if (GuideManager.Step == GuideStep.FINISH)
        {
            ShowEnd();
            GuideTip.Hide();
            bg.gameObject.SetActive(true);
            // A large sibling index places the background after its siblings, so it draws over
            // them.
            bg.SetSiblingIndex(999);
        }
    }

    private void ShowJoyStickEffect()
    {
        ResourceManager.GetResource(AssetPathUtil.GetUI("Guide/UI002"), OnGetBtnEffect);
    }

    private void OnGetBtnEffect(object content)
    {
        effect = GameObject.Instantiate<GameObject>(content as GameObject);
        effect.transform.position = _joyStick.transform.position;
        effect.transform.localScale = Vector3.one * 1.3f;
    }

    private void ShowSpeedUpEffect()
    {
        effect.SetActive(true);
        effect.transform.localScale = Vector3.one;
        effect.transform.position = _speedUpBtn.transform.position;
    }

    private void ShowSkillBtnEffect()
    {
        effect.SetActive(true);
        effect.transform.localScale = Vector3.one;
        effect.transform.position = _skillBtn.transform.position;
    }

    private void ShowEnd()
    {
        Debug.Log("show end");
        ResourceManager.GetResource(AssetPathUtil.GetUI("Guide/UI001"), OnGetEndUI);
    }

    private void OnGetEndUI(object content)
    {
        GameObject.Instantiate(content as GameObject);
        // After a delay of 2, the guide is torn down and the UI stage is shown.
        SetTimeout.Start(ChangeStage, 2);
    }

    private void ChangeStage()
    {
        GuideManager.Destroy();
        StageManager.Show(EnumStageType.UI);
    }

    private void OnGetFirstUI(object content)
    {
        _firstUI = GameObject.Instantiate<GameObject>(content as GameObject).transform;
        _firstUI.gameObject.AddComponent<GuideTextScale>();
        _firstUI.SetParent(LayerManager.uiLayer, false);
        // Tapping anywhere on the intro screen starts the guide.
        EventTriggerHandler.Get(_firstUI.gameObject).onClick = HideFirstUI;
    }

    private void HideFirstUI(PointerEventData data)
    {
        _firstUI.SetParent(null, false);
        ResourceManager.GetResource(AssetPathUtil.GetUI("Guide/GuideBattleUI"), OnGetMainUI);
        GuideManager.Next();
    }

    private void OnGetMainUI(object content)
    {
        _mainUI = GameObject.Instantiate<GameObject>(content as GameObject).transform;
        _mainUI.SetParent(LayerManager.uiLayer, false);

        _exitBtn = _mainUI.FindChild("ExitBtn").GetComponent<Button>();
        _exitBtn.onClick.AddListener(OnExit);

        _joyStick = _mainUI.FindChild("Joystick").gameObject.AddComponent<BELVANOJoyStick>();
        // The joystick and the left touch area stay hidden until MOVE activates them.
        _joyStick.Online();
        _joyStick.gameObject.SetActive(false);

        _leftTouchArea = _mainUI.FindChild("LeftTouchArea").gameObject.AddComponent<ControlArea>();
        // The touch area is given the stick it feeds.
        _leftTouchArea.STICK = _joyStick;
        _leftTouchArea.gameObject.SetActive(false);

        _speedUpBtn = _mainUI.FindChild("SpeedUpBtn").gameObject;
        _speedUpBtn.SetActive(false);
        _skillBtn = _mainUI.FindChild("SkillBtn").gameObject;
        _skillBtn.SetActive(false);

        EventTriggerHandler.Get(_skillBtn).onPointerDown += UseSkill;
        EventTriggerHandler.Get(_speedUpBtn).onPointerDown += OnSpeedUp;
        EventTriggerHandler.Get(_speedUpBtn).onPointerUp += OnSpeedRevert;

        _joyStick.PointerDown.AddListener(OnStartChangeDir);
        _joyStick.Drag.AddListener(OnChangeDir);
        _joyStick.PointerUp.AddListener(OnStopChangeDir);

        _expBarGo = _mainUI.FindChild("ExpBar").gameObject;
        _expBar = _mainUI.FindChild("ExpBar/Bar") as RectTransform;
        _expTxt = _mainUI.FindChild("ExpBar/Text").GetComponent<Text>();
        _expBarGo.gameObject.SetActive(false);

        GameObject water = _mainUI.FindChild("WaterBar").gameObject;
        if (null == WaterBar)
        {
            WaterBar = new UIBarWater("水条");
        }
        WaterBar.Online(water);
        // Starts at 240, the same second argument UpdatePlayerInfo passes, and stays hidden until
        // SHOW_SPEED_BTN.
        WaterBar.Change(240, 240);
        WaterBar.Hide();
    }

    private void OnExit()
    {
    }

    private void UseSkill(PointerEventData eventData)
    {
        // Presses advance the guide only during USE_SKILL; in DES_SKILL the button is visible but
        // does nothing.
        if (GuideManager.Step == GuideStep.USE_SKILL)
        {
            effect.SetActive(false);
            GuideManager.Next();
        }
    }

    private void OnSpeedUp(PointerEventData eventData)
    {
        // Press and release map to SpeedUp and CancelSpeedUp; GuidePlayer keeps firing bursts
        // while the flag is held.
        WaterBar.HeroOnDash(true);
        GuideManager.player.SpeedUp();
    }

    private void OnSpeedRevert(PointerEventData eventData)
    {
        WaterBar.HeroOnDash(false);
        GuideManager.player.CancelSpeedUp();
    }

    private void OnStartChangeDir()
    {
        _pointDownTime = Time.time;
    }

    private void OnChangeDir()
    {
        _isDragging = true;
        // Each drag event hands the stick's current direction to the player, which also updates
        // its heading angle.
        GuideManager.player.Move(_joyStick.DIRECTION);

        if (!firstMove)
        {
            firstMove = true;
            SetTimeout.Start(ShowExpBar, 3);
        }
    }

    private void ShowExpBar()
    {
        _expBarGo.gameObject.SetActive(true);

        GuideManager.Next();
    }

    private void OnStopChangeDir()
    {
        _isDragging = false;
        // For example, down at 10.00 and up at 10.10 gives 0.10 < 0.15, so the hero stops. A
        // longer hold leaves the last direction in place.
        if (Time.time - _pointDownTime < _clickResponseTime)
        {
            OnStopMove();
        }
    }

    private void OnStopMove()
    {
        GuideManager.player.Stop();

        // STOP_MOVE completes only on a tap after the hero has moved, which Update records in
        // isMoving.
        if (GuideManager.Step == GuideStep.STOP_MOVE)
        {
            if (isMoving)
            {
                isMoving = false;
                GuideManager.Next();
            }
        }
        else if (GuideManager.Step == GuideStep.HIDE_IN_HOLE)
        {
            // Prevents a second advance; the hole step completes on a tap made while the pet is
            // invisible.
            if (isHiddenInHole)
            {
                return;
            }

            if (GuideManager.player.pet.IsInvisible)
            {
                isHiddenInHole = true;
                GuideManager.Next();
            }
        }
    }

    private bool isHiddenInHole;

    private void UpdatePlayerInfo()
    {
        // The fill is progress within the current form: (curExp − previous form's upgradeExp) /
        // (this form's upgradeExp − previous one), clamped to 0..1. With a previous threshold of
        // 50, a next one of 150 and curExp 60, the fill is 10/100 = 0.1.
        uint curExp = BattleModel.Instance.MyInfo.curexp;
        LevelDef lvdef = LevelConfig.GetDef(BattleModel.Instance.MyInfo.animalid);
        uint nextNeedExp = 0;
        if (null != lvdef)
        {
            nextNeedExp = lvdef.upgradeExp;
            _expTxt.text = StringUtil.NumToKString(curExp) + " (" + StringUtil.NumToKString(nextNeedExp) + " 经验进化)";
        }

        uint curNeedExp = 0;
        if (BattleModel.Instance.MyInfo.animalid > 1)
        {
            LevelDef lvdefpre = LevelConfig.GetDef(BattleModel.Instance.MyInfo.animalid - 1);
            if (null != lvdefpre)
            {
                curNeedExp = lvdefpre.upgradeExp;
            }
        }
        float cv = (float)curExp - curNeedExp;
        if (cv < 0)
        {
            cv = 0;
        }

        float nv = (float)nextNeedExp - curNeedExp;
        // A missing or non-increasing threshold falls back to 1, so the division never divides by
        // zero.
        if (nv <= 0)
        {
            nv = 1;
        }

        float v = cv / nv;
        if (v > 1)
        {
            v = 1;
        }
        else if (v < 0)
        {
            v = 0;
        }

        // Only x is scaled, so the bar shrinks horizontally about its pivot.
        _scaleHelp.Set(v, 1);
        _expBar.localScale = _scaleHelp;

        WaterBar.Change(BattleModel.Instance.MyInfo.water, 240);

        // Below 50 water, the bar shows its low state and the hero shows the water effect. The
        // same 50 triggers the SHOW_SPEED_BTN advance in GuidePlayer.Update.
        if (BattleModel.Instance.MyInfo.water < 50)
        {
            WaterBar.LowWater(true);
            PetManager.guideHero.ShowWaterLakeEffect();
        }
        else
        {
            WaterBar.LowWater(false);
            if (null != PetManager.guideHero)
            {
                PetManager.guideHero.HideWaterLakeEffect();
            }
        }

        WaterBar.Update();
    }
}
