/*
 * Drives a swipeable vehicle carousel. Show binds the first model's value-change events to the
 * view handlers and wires the buttons, and Hide unbinds all of it, so the two must be paired. A
 * drag slides the Scroll container; on release a 0.1 s DOTween move brings the neighbouring slot
 * to the centre, the index wraps, the new model repaints the view and the container snaps back to
 * rest. The use button posts an EquOnOff request whose reply is applied to the vehicle captured at
 * send time. Child views hide the avatar and restore it from a one-shot hide callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.SceneManagement;

class Vehicle : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    Button makerBtn;
    Text makerTxt;
    Button infoBtn;
    Toggle dot;
    List<Toggle> dotList;
    VehicleModel currentVehicleModel;
    VehicleModel useVehicleModel;   // the vehicle of the use request awaiting its reply
    Text vName;
    Text childName;
    RectTransform progressBar;
    Text progressTxt;
    Button useBtn;
    Text useBtnTxt;
    Vector3 startDragPoint;
    Vector3 endDragPoint;

    List<VehicleModel> vehicleModelMap;
    bool isUsing = false;
    float progress;
    int currentVehicleIndex;
    Avatar avatar;
    Button avatarBtn;
    Button avatarBtn2;
    readonly int maxStarCount = 7;
    /// <summary>
    /// Width of the progress bar at 100%; Progress_OnValueChange scales it by the percentage.
    /// </summary>
    readonly int maxProgressWidth = 219;
    GameObject scroll;
    RectTransform scrollRectTransform;
    /// <summary>
    /// Left, centre and right avatar slots in that order, filled in Awake; OnEndDrag relies on
    /// index 0 being the left slot and index 2 the right one.
    /// </summary>
    List<GameObject> scrollAvatarList;
    List<Vector3> scrollAvatarInitPosition;
    /// <summary>
    /// Rest position of Scroll; every drag offset is applied to it and every snap-back returns to
    /// it.
    /// </summary>
    Vector3 scrollInitPosition;
    /// <summary>
    /// Slide tween from the last OnEndDrag; its completion callback is detached when a new drag
    /// starts or when the timeout snap-back runs first.
    /// </summary>
    Tweener tweener;
    Text _mushroomText;
    Button _mushroomAddBtn;
    Text _cherryText;
    Button _cherryAddBtn;

    /// <summary>
    /// True only while Show runs its first UpdateView, which makes Lv_OnValueChange draw the avatar
    /// through a 0.1 s timeout instead of at once.
    /// </summary>
    bool isInit = true;

    /// <summary>
    /// Every child is found by a fixed path, and a missing one throws here. Dot1 becomes the
    /// template that Show clones for each further vehicle.
    /// </summary>
    public void Awake()
    {
        scroll = transform.FindChild("Scroll").gameObject;

        scrollRectTransform = scroll.GetComponent<RectTransform>();
        scrollInitPosition = scroll.transform.position;

        // The centre slot carries the Avatar component, so the displayed vehicle is always drawn
        // in the middle of the three.
        avatar = scroll.transform.FindChild("Avatar").gameObject.AddComponent<Avatar>();

        scrollAvatarList = new List<GameObject>();
        scrollAvatarInitPosition = new List<Vector3>();
        GameObject go;
        go = scroll.transform.FindChild("LeftAvatar").gameObject;
        scrollAvatarInitPosition.Add(go.transform.position);
        scrollAvatarList.Add(go);
        go = scroll.transform.FindChild("Avatar").gameObject;
        scrollAvatarInitPosition.Add(go.transform.position);
        scrollAvatarList.Add(go);
        go = scroll.transform.FindChild("RightAvatar").gameObject;
        scrollAvatarInitPosition.Add(go.transform.position);
        scrollAvatarList.Add(go);

        dotList = new List<Toggle>();

        makerBtn = scroll.transform.FindChild("Avatar/MakerBtn").GetComponent<Button>();
        makerTxt = scroll.transform.FindChild("Avatar/MakerBtn/Text").GetComponent<Text>();

        infoBtn = transform.FindChild("InfoBtn").GetComponent<Button>();
        dot = transform.FindChild("DotGroup/Dot1").GetComponent<Toggle>();
        dot.interactable = false;
        dotList.Add(dot);

        vName = scroll.transform.FindChild("Avatar/Detail").GetComponent<Text>();
        childName = scroll.transform.FindChild("Avatar/Detail/Name").GetComponent<Text>();
        progressTxt = scroll.transform.FindChild("Avatar/Detail/ProgressTxt").GetComponent<Text>();
        progressBar = scroll.transform.FindChild("Avatar/Detail/ProgressBar").GetComponent<RectTransform>();

        useBtn = scroll.transform.FindChild("Avatar/Detail/UseBtn").GetComponent<Button>();
        useBtnTxt = useBtn.GetComponentInChildren<Text>();

        avatarBtn = avatar.transform.FindChild("ShowerBtn").GetComponent<Button>();
        avatarBtn2 = avatar.transform.GetComponent<Button>();

        Transform shroom = transform.FindChild("mushroom");
        Transform cherry = transform.FindChild("cherry");
        _mushroomText = shroom.GetComponentInChildren<Text>();
        _mushroomAddBtn = shroom.FindChild("showSharePanelBtn").GetComponent<Button>();
        _cherryText = cherry.GetComponentInChildren<Text>();
        _cherryAddBtn = cherry.FindChild("showCherryRuleBtn").GetComponent<Button>();
    }

    /// <summary>
    /// Cancels the pending snap-back, so a slide left over from the previous swipe cannot move the
    /// container while the user drags again.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        startDragPoint = eventData.pressPosition;
        SetTimeout.Clear(InitScrollRect);
        if (tweener != null) tweener.OnComplete(null);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (currentVehicleModel != null)
        {
            Vector2 currPos = eventData.position;
            float offset = currPos.x - startDragPoint.x;
            // One world unit per 100 pixels of horizontal drag: dragging 250 px right shifts the
            // container by 2.5. Nothing moves before Show has bound a model.
            scroll.transform.position = scrollInitPosition + new Vector3(offset / 100, 0, 0);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (currentVehicleModel == null)
        {
            return;
        }
        // Puts the container back at rest first, so the tween below starts from the origin the
        // slot positions were measured against.
        scroll.transform.position = scrollInitPosition;

        Vector2 currPos = eventData.position;
        float offset = currPos.x - startDragPoint.x;

        GameObject targetGO = null;
        // moveX is the distance that brings the chosen side slot onto the centre slot, so the
        // carousel slides one step before the content swaps.
        Vector3 centerPos = scrollAvatarInitPosition[1];
        float moveX = 0;
        // A rightward drag (positive offset) steps back to the previous vehicle and a leftward one
        // steps forward; a drag ending exactly where it began changes nothing.
        if (offset > 0)
        {
            currentVehicleIndex--;
            targetGO = scrollAvatarList[0];
            moveX = centerPos.x - targetGO.transform.position.x;
        }
        else if (offset < 0)
        {
            currentVehicleIndex++;
            targetGO = scrollAvatarList[2];
            moveX = centerPos.x - targetGO.transform.position.x;
        }
        if (offset != 0)
        {
            tweener = scrollRectTransform.DOMoveX(scroll.transform.position.x + moveX, 0.1f);
            tweener.OnComplete(onInitScrollRect);
            // Wraps the index at both ends. With three vehicles, stepping back from 0 gives -1,
            // which passes the first check and becomes 2; stepping forward from 2 gives 3, which
            // becomes 0.
            currentVehicleIndex = currentVehicleIndex < vehicleModelMap.Count ? currentVehicleIndex : 0;
            currentVehicleIndex = currentVehicleIndex >= 0 ? currentVehicleIndex : vehicleModelMap.Count - 1;
            SetNewVehicleModel();
            UpdateView();
            // Fallback snap-back 0.15 s later, after the 0.1 s tween should have ended; whichever
            // of this and onInitScrollRect runs first cancels the other.
            SetTimeout.Start(InitScrollRect, 0.15f);
        }
    }
    /// <summary>
    /// Tween completion: drops the fallback timeout and returns the container to rest, with the new
    /// vehicle now drawn in the centre slot.
    /// </summary>
    private void onInitScrollRect()
    {
        SetTimeout.Clear(InitScrollRect);
        scroll.transform.position = scrollInitPosition;
    }

    /// <summary>
    /// Timeout path: detaches the tween's completion callback before resetting, so the reset is not
    /// done twice.
    /// </summary>
    private void InitScrollRect()
    {
        if (tweener != null) tweener.OnComplete(null);
        scroll.transform.position = scrollInitPosition;
    }

    /// <summary>
    /// Moves the four value subscriptions from the previous model to the one at
    /// currentVehicleIndex, so only the displayed vehicle drives the view. Each subscription is
    /// undone here or in Hide.
    /// </summary>
    void SetNewVehicleModel()
    {
        if (currentVehicleModel != null)
        {
            currentVehicleModel.progress.OnValueChange -= Progress_OnValueChange;
            currentVehicleModel.isHave.OnValueChange -= IsHave_OnValueChange;
            currentVehicleModel.isUsing.OnValueChange -= IsUsing_OnValueChange;
            currentVehicleModel.lv.OnValueChange -= Lv_OnValueChange;
        }

        currentVehicleModel = vehicleModelMap[currentVehicleIndex];
        currentVehicleModel.progress.OnValueChange += Progress_OnValueChange;
        currentVehicleModel.isHave.OnValueChange += IsHave_OnValueChange;
        currentVehicleModel.isUsing.OnValueChange += IsUsing_OnValueChange;
        currentVehicleModel.lv.OnValueChange += Lv_OnValueChange;
    }

    /// <summary>
    /// Clears the using flag on every vehicle without raising change events; onSyncUseOrUnUse calls
    /// it just before marking the newly used vehicle, so that one is left as the only flag set.
    /// </summary>
    void ClearUsingState()
    {
        for (int i = 0; i < vehicleModelMap.Count; i++)
        {
            var vm = vehicleModelMap[i];
            vm.isUsing.SetSilently(false);
        }
    }

    /// <summary>
    /// Redraws the avatar and both name texts from the current definition. During Show the avatar
    /// is drawn through a 0.1 s timeout, which Hide cancels.
    /// </summary>
    void Lv_OnValueChange()
    {
        if (isInit)
        {
            SetTimeout.Start(DelayShowAvatar, .1f);
        }
        else
        {
            avatar.Show(currentVehicleModel.vehicleDef);
        }
        vName.text = currentVehicleModel.vehicleDef.name;
        childName.text = currentVehicleModel.vehicleDef.childName;
    }

    void DelayShowAvatar()
    {
        avatar.Show(currentVehicleModel.vehicleDef);         
    }

    /// <summary>
    /// Caches the flag in isUsing and switches the use button between its two labels;
    /// onSyncUseOrUnUse also calls it directly.
    /// </summary>
    void IsUsing_OnValueChange()
    {
        isUsing = currentVehicleModel.isUsing.Value;
        if (isUsing)
        {
            useBtnTxt.text = "解除";
        }
        else
        {
            useBtnTxt.text = "驾乘";
        }
    }

    /// <summary>
    /// Ownership decides whether the use button is visible and which of two labels the maker button
    /// carries.
    /// </summary>
    void IsHave_OnValueChange()
    {
        if (currentVehicleModel.isHave.Value)
        {
            useBtn.gameObject.SetActive(true);
            makerTxt.text = "升星";
        }
        else
        {
            useBtn.gameObject.SetActive(false);
            makerTxt.text = "合成";
        }
    }

    /// <summary>
    /// progress is a percentage: at 40 the text shows 40% and the bar is 219 × 40 × 0.01 = 87.6
    /// wide, at a fixed height of 19.
    /// </summary>
    void Progress_OnValueChange()
    {
        progress = currentVehicleModel.progress.Value;
        progressTxt.text = "收集进度：" + progress + "%";
        progressBar.sizeDelta = new Vector2(maxProgressWidth * progress * 0.01f, 19);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Binds to the given list and starts at its first entry. Dots are cloned from the template
    /// only while there are fewer dots than vehicles, so surplus dots from a longer earlier list
    /// remain. Each call adds the listeners again, so Hide must run before the next Show.
    /// </summary>
    public void Show(List<VehicleModel> vehicleModelMap)
    {
        this.vehicleModelMap = vehicleModelMap;
        int currCount = dotList.Count;
        for (int i = currCount; i < vehicleModelMap.Count; i++)
        {
            var go = UnityEngine.Object.Instantiate(dot.gameObject);
            go.transform.SetParent(dot.transform.parent);
            go.transform.localScale = Vector3.one;
            var toggle = go.GetComponent<Toggle>();
            dotList.Add(toggle);
        }

        currentVehicleIndex = 0;
        SetNewVehicleModel();

        gameObject.SetActive(true);

        makerBtn.onClick.AddListener(onShowMakerView);
        useBtn.onClick.AddListener(onUseOrUnUse);
        avatarBtn.onClick.AddListener(onShowAvatar);
        avatarBtn2.onClick.AddListener(onShowAvatar);
        infoBtn.onClick.AddListener(onShowNotice);
        _mushroomAddBtn.onClick.AddListener(onShowGetMushroom);
        _cherryAddBtn.onClick.AddListener(onShowGetCherry);

        // The currency counters follow the login-wide values until Hide unsubscribes them.
        LoginManager.jiangguo.OnValueChange += Jiangguo_OnValueChange;
        LoginManager.mushRoom.OnValueChange += Mogu_OnValueChange;

        isInit = true;
        // Pushes every current value through the handlers, so the view is filled without waiting
        // for a change event.
        UpdateView();
        isInit = false;
    }

    void Mogu_OnValueChange()
    {
        _mushroomText.text = LoginManager.mushRoom.Value.ToString();
    }

    void Jiangguo_OnValueChange()
    {
        _cherryText.text = LoginManager.jiangguo.Value.ToString();
    }

    /// <summary>
    /// Hides the avatar while the share panel is open and waits for the module manager's hide event
    /// to show it again; the handler removes itself, so it runs once.
    /// </summary>
    void onShowGetMushroom()
    {
        avatar.Hide();
        ModuleManager.AddEventListener("hide", onHideShareGamePanel);
        ModuleManager.Show(ModuleType.SHARE_PANEL);
    }

    void onHideShareGamePanel(BaseEvent obj)
    {
        ModuleManager.RemoveEventListener("hide", onHideShareGamePanel);
        avatar.Show();
    }

    /// <summary>
    /// Same one-shot pattern as onShowGetMushroom, for the rules panel.
    /// </summary>
    void onShowGetCherry()
    {
        avatar.Hide();
        ModuleManager.AddEventListener("hide", onHideRulesOfPanel);
        ModuleManager.Show(ModuleType.RULESOFJIANGUO_PANEL);
    }

    void onHideRulesOfPanel(BaseEvent obj)
    {
        ModuleManager.RemoveEventListener("hide", onHideRulesOfPanel);
        avatar.Show();
    }

    /// <summary>
    /// The notice, avatar and maker child views all reuse VehiclePanel_onHideChildViewHandler. That
    /// handler unsubscribes itself and reshows the avatar when the panel reports that the child
    /// view has closed.
    /// </summary>
    void onShowNotice()
    {
        avatar.Hide();
        VehiclePanel.onHideChildViewHandler += VehiclePanel_onHideChildViewHandler;
        VehiclePanel.FireShowNoticeHandler();
    }

    void onShowAvatar()
    {
        avatar.Hide();
        VehiclePanel.onHideChildViewHandler += VehiclePanel_onHideChildViewHandler;
        VehiclePanel.FireShowAvatarHandler(currentVehicleModel.id);
    }

    void onShowMakerView()
    {
        // At or above the definition's maxLv only a message appears and the avatar stays visible;
        // below it the maker view opens for the current model.
        if (currentVehicleModel.lv.Value >= currentVehicleModel.vehicleDef.maxLv)
        {
            PopManager.ShowSimpleItem("已经满星");
            return;
        }

        avatar.Hide();
        VehiclePanel.onHideChildViewHandler += VehiclePanel_onHideChildViewHandler;
        VehiclePanel.FireShowMakerHandler(currentVehicleModel);
    }

    void VehiclePanel_onHideChildViewHandler(bool isHideByMakerSuccess)
    {
        VehiclePanel.onHideChildViewHandler -= VehiclePanel_onHideChildViewHandler;
        avatar.Show();
    }

    /// <summary>
    /// The reply listener is registered before sending. flag is 1 when the vehicle is in use (a
    /// release request) and 0 otherwise. The model is kept in useVehicleModel because the user may
    /// swipe before the reply arrives.
    /// </summary>
    void onUseOrUnUse()
    {
        HttpManager.AddCmdListener(usercmd.MsgType.EquOnOff, onSyncUseOrUnUse);
        useVehicleModel = currentVehicleModel;
        WWWForm form = HttpManager.CreateWWWForm(usercmd.MsgType.EquOnOff);
        form.AddField("id", currentVehicleModel.id);
        form.AddField("flag", currentVehicleModel.isUsing.Value ? "1" : "0");
        HttpManager.Request(form, EnumHTTPHead.Message);
    }

    /// <summary>
    /// Reply codes: sucess is 0, doNotHave is 3 and alreadyUsing follows as 4; any other code
    /// matches no case and shows nothing.
    /// </summary>
    enum VehicleUseSyncState
    {
        sucess,
        doNotHave = 3,
        alreadyUsing
    }

    void onSyncUseOrUnUse(BaseEvent evt)
    {
        // The listener is dropped on the first reply, so each request handles one response.
        HttpManager.RemoveCmdListener(usercmd.MsgType.EquOnOff, onSyncUseOrUnUse);
        HttpEvent httpEvent = evt as HttpEvent;
        if (httpEvent.HasBody())
        {
            var msg = httpEvent.GetData<usercmd.RetMsgEquOnOff>();
            VehicleUseSyncState state = (VehicleUseSyncState)msg.Ret;
            switch (state)
            {
                case VehicleUseSyncState.sucess:
                    // The local flag decides the direction. A vehicle not in use becomes the only
                    // one in use, after every flag has been cleared silently.
                    // IsUsing_OnValueChange is then called directly and refreshes the label from
                    // the displayed vehicle, which may differ from the one toggled.
                    if (!useVehicleModel.isUsing.Value)
                    {
                        ClearUsingState();
                        useVehicleModel.isUsing.Value = true;
                        IsUsing_OnValueChange();
                        PopManager.ShowSimpleItem("骑乘成功");
                    }
                    else
                    {
                        useVehicleModel.isUsing.Value = false;
                        IsUsing_OnValueChange();
                        PopManager.ShowSimpleItem("解除成功");
                    }
                    break;
                case VehicleUseSyncState.doNotHave:
                    PopManager.ShowSimpleItem("还没有拥有该载具");
                    break;
                case VehicleUseSyncState.alreadyUsing:
                    PopManager.ShowSimpleItem("已经骑乘该载具");
                    break;
            }
        }
    }

    /// <summary>
    /// Runs every handler once to repaint the whole view from the current model and both currency
    /// values, then switches on the dot at the current index.
    /// </summary>
    void UpdateView()
    {
        Lv_OnValueChange();
        IsHave_OnValueChange();
        IsUsing_OnValueChange();
        Progress_OnValueChange();
        Jiangguo_OnValueChange();
        Mogu_OnValueChange();

        if (currentVehicleModel != null)
        {
            Toggle toggle = dotList[currentVehicleIndex];
            toggle.isOn = true;
        }
    }

    /// <summary>
    /// Undoes everything Show and the child-view flows registered and cancels both pending
    /// timeouts. Removing a handler that was never added does nothing for C# events or UnityEvent
    /// listeners.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);

        SetTimeout.Clear(InitScrollRect);
        SetTimeout.Clear(DelayShowAvatar);
        if (currentVehicleModel != null)
        {
            currentVehicleModel.progress.OnValueChange -= Progress_OnValueChange;
            currentVehicleModel.isHave.OnValueChange -= IsHave_OnValueChange;
            currentVehicleModel.isUsing.OnValueChange -= IsUsing_OnValueChange;
            currentVehicleModel.lv.OnValueChange -= Lv_OnValueChange;
        }
        LoginManager.jiangguo.OnValueChange -= Jiangguo_OnValueChange;
        LoginManager.mushRoom.OnValueChange -= Mogu_OnValueChange;
        ModuleManager.RemoveEventListener("hide", onHideRulesOfPanel);
        ModuleManager.RemoveEventListener("hide", onHideShareGamePanel);
        HttpManager.RemoveCmdListener(usercmd.MsgType.EquOnOff, onSyncUseOrUnUse);
        VehiclePanel.onHideChildViewHandler -= VehiclePanel_onHideChildViewHandler;

        useBtn.onClick.RemoveListener(onUseOrUnUse);
        avatarBtn.onClick.RemoveListener(onShowAvatar);
        avatarBtn2.onClick.RemoveListener(onShowAvatar);
        makerBtn.onClick.RemoveListener(onShowMakerView);
        infoBtn.onClick.RemoveListener(onShowNotice);
        _mushroomAddBtn.onClick.RemoveListener(onShowGetMushroom);
        _cherryAddBtn.onClick.RemoveListener(onShowGetCherry);
    }
}
