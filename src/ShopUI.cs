/*
 * Builds and runs the skin shop screen. OnInit wires the sub-panels, buttons and currency rows,
 * creates one item object per shop definition, and builds one page tab per item list. OnShow asks
 * the server for the shop list, and the reply becomes _pocketState, the shared record of owned
 * skins and balances that Update copies into the currency labels each frame. Buy, use and unuse
 * requests all go through homelyRequest, a one-shot HTTP listener, and their replies change
 * _pocketState, move owned items into the pocket container and mark equipped skins per kind. Later
 * code reaches item objects only through each definition's objref, so the objects must be created
 * before any tab change or reply touches them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using usercmd;

public class ShopUI : AppModule
{
    public ShopItemUI shopItemUI;
    public ShowItemUI showItemUI;
    public ShopMessageUI shopMessageUI;
    public ShopRuleUI shopRuleUI;
    public ShopMaskUI theMask;

    private Button _shareBtn;
    private Transform _mainPanel;
    public ScrollRect _scrollRect;
    private Button _backBtn;
    private Transform _mushroom;
    private Text _mushroomText;
    private Button _mushroomAddBtn;
    public Image _mushroomIcon;

    private Transform _cherry;
    private Text _cherryText;
    private Button _cherryAddBtn;
    public Image _cherryIcon;

    private Transform _pagePanel;
    private Toggle _pageDecoration;
    private Toggle _pageBags;
    private Toggle _pageWings;

    // item objects
    private Transform _inShopContainer;
    private Transform _inPocketContainer;
    private GameObject _itemWrapperPrefab;

    private RetSkinShopList _pocketState;

    public static ShopUI Instance { get; private set; }

    /// <summary>
    /// Each FindChild path must exist under this transform. A missing one returns null, and the
    /// GetComponent or AddComponent call chained to it throws. The sub-panels get their behaviour
    /// components added here and start hidden, so they open only on demand.
    /// </summary>
    protected override void OnInit()
    {
        // Set first so the static getMoneyIcon can reach the currency icons. A later ShopUI that
        // runs OnInit replaces this reference.
        Instance = this;
        shopItemUI = transform.FindChild("shopItemPanel").gameObject.AddComponent<ShopItemUI>();
        shopItemUI.gameObject.SetActive(false);
        showItemUI = transform.FindChild("showItemPanel").gameObject.AddComponent<ShowItemUI>();
        showItemUI.gameObject.SetActive(false);
        shopMessageUI = transform.FindChild("shopMessage").gameObject.AddComponent<ShopMessageUI>();
        shopMessageUI.gameObject.SetActive(false);
        shopRuleUI = transform.FindChild("rules").gameObject.AddComponent<ShopRuleUI>();
        shopRuleUI.gameObject.SetActive(false);
        theMask = transform.FindChild("theMask").gameObject.AddComponent<ShopMaskUI>();
        theMask.gameObject.SetActive(false);

        _mushroom = transform.FindChild("mushroom");
        _cherry = transform.FindChild("cherry");
        _shareBtn = transform.FindChild("shareBtn").GetComponent<Button>();
        _shareBtn.onClick.AddListener(() =>
        {
            ModuleManager.Show(ModuleType.SHARE_PANEL, null);
        });
        _mainPanel = transform.FindChild("mainPanel");
        _backBtn = transform.FindChild("mainPanel/backBtn").GetComponent<Button>();
        // Back only deactivates this object. _pocketState and the item objects stay as they are
        // until the next OnShow request replaces the state.
        _backBtn.onClick.AddListener(() => { gameObject.SetActive(false); });

        _mushroomText = _mushroom.GetComponentInChildren<Text>();
        _mushroomAddBtn = _mushroom.FindChild("showSharePanelBtn").GetComponent<Button>();
        _mushroomIcon = _mushroom.FindChild("icon").GetComponent<Image>();
        _mushroomAddBtn.onClick.AddListener(() =>
        {
            ModuleManager.Show(ModuleType.SHARE_PANEL, null);
        });

        _cherryText = _cherry.GetComponentInChildren<Text>();
        _cherryAddBtn = _cherry.FindChild("showCherryRuleBtn").GetComponent<Button>();
        _cherryIcon = _cherry.FindChild("icon").GetComponent<Image>();
        _cherryAddBtn.onClick.AddListener(() =>
        {
            shopRuleUI.show();
        });

        _pagePanel = _mainPanel.FindChild("pagePanel");
        _pagePanel.gameObject.AddComponent<ToggleGroup>();  // the prefab's group: one page tab on at a time
        _scrollRect = _mainPanel.FindChild("Scroll View").GetComponent<ScrollRect>();
        _pageDecoration = _pagePanel.FindChild("decoration").GetComponent<Toggle>();
        // The decoration toggle serves only as a template: it stays hidden and is cloned once for
        // each tab below.
        _pageDecoration.gameObject.SetActive(false);

        _inShopContainer = _mainPanel.FindChild("Scroll View/Viewport/Content/inShop");
        _inPocketContainer = _mainPanel.FindChild("Scroll View/Viewport/Content/inPocket");
        _itemWrapperPrefab = _mainPanel.FindChild("Scroll View/item wrapper").gameObject;

        // Destroy takes effect at the end of the frame, so the new objects are appended alongside
        // the old children until then.
        clearItemObjects();
        createAllItemObjectsFromDef();

        // show item page
        var items = ShopItemConfig._itemListDict.Values.ToList();
        // Tabs follow ascending pageOrder. Kind 190 never gets a tab but still counts toward
        // index, so if it sorts first, the second entry's tab starts selected.
        items.Sort((a, b) => a.pageOrder.CompareTo(b.pageOrder));
        // The index comes from the sorted list and counts entries that return early, which is what
        // the selection check below relies on.
        GeneralUtils.ForEach<ShopItemListDef>(items, (def, index) =>
        {
            if (def.kind == 190)
            {
                return;
            }
            // Each clone is re-activated because the template is inactive. Its listener acts only
            // on isOn, so the off event from the tab being left does not redraw the list.
            Toggle toggle = Instantiate(_pageDecoration);
            toggle.gameObject.SetActive(true);
            toggle.transform.SetParent(_pagePanel);
            Text text = toggle.GetComponentInChildren<Text>();
            text.text = def.name;
            toggle.onValueChanged.AddListener(isOn =>
            {
                if (isOn)
                {
                    showItemListByKind(def.kind);
                }
            });
            // && binds tighter than ||. For sorted kinds [190, 10, 20], index 0 returns early and
            // index 1 (kind 10) is switched on. That fires onValueChanged, so
            // showItemListByKind(10) runs during init.
            if (index == 0 || index == 1 && items[0].kind == 190)
            {
                toggle.isOn = true;
            }
        });

    }

    void onShowSharePanel(GameObject go)
    {
        ModuleManager.Show(ModuleType.SHARE_PANEL, null);
    }

    /// <summary>
    /// The list is requested before activation, and the reply arrives later. Until it does, the
    /// labels and pocket placement still show the previous state, or nothing on the first open.
    /// </summary>
    protected override void OnShow()
    {

        requestRefreshShopList();
        gameObject.SetActive(true);

        // DOKill(true) completes any running tween first, so repeated opens don't stack. From()
        // then animates from 0.8 up to the current scale over 0.3 seconds.
        _mainPanel.transform.DOKill(true);
        _mainPanel.transform.DOScale(0.8f, 0.3f).From();
    }

    protected override void OnHide()
    {

    }

    protected override void OnDestroy()
    {

    }

    /// <summary>
    /// The labels mirror _pocketState every frame, which is how local deductions from setMoneyState
    /// appear without a new request. Nothing is written while no list reply has arrived.
    /// </summary>
    void Update()
    {
        if (_pocketState != null)
        {
            _mushroomText.text = _pocketState.Mushroom.ToString();
            _cherryText.text = _pocketState.SFruit.ToString();
        }
    }

    /// <summary>
    /// Both containers are cleared, because refreshPocket moves owned item objects out of the shop
    /// container into the pocket one.
    /// </summary>
    public void clearItemObjects()
    {
        foreach (var inPocket in _inPocketContainer)
        {
            Destroy(((Transform)inPocket).gameObject);
        }
        foreach (var inShop in _inShopContainer)
        {
            Destroy(((Transform)inShop).gameObject);
        }
    }
    /// <summary>
    /// Every definition gets an object parented under the in-shop container, even one with no
    /// sprite; that object keeps the prefab's avatar image.
    /// </summary>
    public void createAllItemObjectsFromDef()
    {
        var itemList = ShopItemConfig._itemDict.Values.ToList();
        foreach (ShopItemDef item in itemList)
        {
            ShopItemObject itemObj = createItemObject(_itemWrapperPrefab).bind(item);
            // For itemid 12, the name passed on is "ShopItem/a12", which AssetPathUtil.GetModel
            // turns into the path looked up in the atlas.
            Sprite shopSprite = loadModelSprite("ShopItem/a" + item.itemid);
            if (shopSprite == null)
            {
                continue;
            }
            itemObj.img.sprite = shopSprite;
        }
    }
    public Sprite loadModelSprite(string id)
    {
        return ResourceManager.GetSpriteFromAtlas("shop1", AssetPathUtil.GetModel(id));

    }
    private ShopItemObject createItemObject(GameObject itemWrapperPrefab)
    {
        GameObject itemObj = Instantiate(itemWrapperPrefab);
        itemObj.transform.SetParent(_inShopContainer);
        var itemObjWrapper = itemObj.AddComponent<ShopItemObject>();
        // The avatar Image at Item/avatar is cached on the wrapper so the caller can set its
        // sprite.
        itemObjWrapper.img = itemObjWrapper.transform.FindChild("Item/avatar").GetComponent<Image>();
        return itemObjWrapper;
    }
    /// <summary>
    /// This needs _pocketState to be filled by a list reply first. Owned ids with no definition are
    /// skipped, and re-parenting an already moved object leaves it where it is.
    /// </summary>
    public void refreshPocket()
    {
        foreach (var skin in _pocketState.skins)
        {
            ShopItemDef obj;
            if (ShopItemConfig._itemDict.TryGetValue((int)skin.itemid, out obj))
            {
                obj.objref.transform.SetParent(_inPocketContainer);
            }
        }
    }
    /// <summary>
    /// Deducts the price locally instead of fetching the balance again, and clamps at zero. With
    /// Mushroom 8 and cost 5 the balance becomes 3; with Mushroom 3 and cost 5 it becomes 0. Any
    /// currency id other than the two handled only logs a warning.
    /// </summary>
    private void setMoneyState(ShopItemObject buyThisItem)
    {
        uint cost_money_id = (uint)buyThisItem.itemDef.cost_money_id;
        uint cost_money_num = (uint)buyThisItem.itemDef.cost_money_num;
        if (cost_money_id == 2001)
        {
            // lose mushroom
            if (_pocketState.Mushroom < cost_money_num)
            {
                _pocketState.Mushroom = 0;
            }
            else
            {
                _pocketState.Mushroom -= cost_money_num;
            }
        }
        else if (cost_money_id == 2002)
        {
            // lose cherry
            if (_pocketState.SFruit < cost_money_num)
            {
                _pocketState.SFruit = 0;
            }
            else
            {
                _pocketState.SFruit -= cost_money_num;
            }
        }
        else
        {
            Debug.LogWarning(cost_money_id + " unknow money id, - 2017.02.08");
        }
    }

    /// <summary>
    /// Hides every item object in both containers, then shows those listed for this kind, so one
    /// tab filters the shop and the pocket alike. An id missing from _itemListDict throws
    /// KeyNotFoundException.
    /// </summary>
    public void showItemListByKind(int id)
    {
        foreach (var skin in ShopItemConfig._itemDict.Values)
        {
            skin.objref.SetActive(false);
        }
        foreach (var skin in ShopItemConfig._itemListDict[id].itemList)
        {
            skin.objref.SetActive(true);
        }
    }

    /// <summary>
    /// Changes only local state, not the server. For owned 101 and 102 of one kind and 201 of
    /// another, equipping 102 sets 102 on, 101 off and leaves 201 unchanged. Owned skins with no
    /// definition are left alone.
    /// </summary>
    private void equipItemById(int id)
    {
        // If GetDef returns null for this id, reading kind throws.
        int kind = ShopItemConfig.GetDef(id).kind;
        foreach (var skin in _pocketState.skins)
        {
            if (skin.itemid == id)
            {
                skin.state = true;
            }
            else
            {
                var def = ShopItemConfig.GetDef((int)skin.itemid);
                if (def != null)
                {
                    if (def.kind == kind)
                    {
                        skin.state = false;
                    }
                }

            }
        }
    }

    /// <summary>
    /// The reply replaces _pocketState as a whole. Each owned record is linked to its item object
    /// so later buyedSkin checks see ownership, and only then are the owned objects moved into the
    /// pocket. A null reply only logs a warning and keeps the previous state.
    /// </summary>
    public void requestRefreshShopList()
    {
        homelyRequest<RetSkinShopList>(MsgType.SkinShopList, null, (shopList) =>
        {
            if (shopList != null)
            {
                _pocketState = shopList;
                foreach (var skin in shopList.skins)
                {
                    ShopItemDef obj;
                    if (ShopItemConfig._itemDict.TryGetValue((int)skin.itemid, out obj))
                    {
                        obj.objref.GetComponent<ShopItemObject>().buyedSkin = skin;
                    }
                }
                refreshPocket();
            }
            else
            {
                Debug.LogWarning("buy skin net error");
            }
        });
    }

    /// <summary>
    /// Leaves _pocketState untouched. Once a list reply has set it, Update overwrites this label on
    /// the next frame.
    /// </summary>
    public void requestSkinShopList()
    {
        homelyRequest<RetSkinShopList>(MsgType.SkinShopList, null, (shopList) =>
        {
            if (shopList == null) return;
            print("list shop items " + shopList.skins.Count);
            print("list mushroom " + shopList.Mushroom);
            _mushroomText.text = shopList.Mushroom.ToString();
        });
    }
    /// <summary>
    /// Only ret values 0 to 3 are handled, and any other value is ignored. On success the record is
    /// added before refreshPocket so the new object moves to the pocket, and equipItemById then
    /// switches off other skins of the same kind. The success path uses the reply's itemid, while
    /// the lack-of-money path uses the requested skinId.
    /// </summary>
    public void requestBuySkin(int skinId)
    {
        homelyRequest<RetBuySkin>(MsgType.BuySkin, idFormDict(skinId),
            (retBuy) =>
            {
                if (retBuy != null)
                {
                    if (retBuy.ret == 0)
                    {
                        // 购买成功
                        ShopItemObject thisItem = getItemObject((int)retBuy.itemid);
                        // The new record starts unequipped; equipItemById two lines below turns it
                        // on.
                        BuyedSkin skin = new BuyedSkin() { itemid = retBuy.itemid, state = false };
                        _pocketState.skins.Add(skin);
                        thisItem.buyedSkin = skin;
                        setMoneyState(thisItem);
                        refreshPocket();
                        equipItemById((int)retBuy.itemid);
                        showItemUI.showAnim(5.0f, thisItem);
                        print("buy skin succeed " + retBuy.ret);
                    }
                    else if (retBuy.ret == 1)
                    {
                        Debug.LogWarning("buy skin argument error");
                        PopManager.ShowSimpleItem("网络错误", POP_TYPE.MESSAGE, 1.5f);
                    }
                    else if (retBuy.ret == 2)
                    {
                        // the money is not enough.

                        shopMessageUI.showLackOfMoneyFor(skinId);
                        Debug.LogWarning("buy skin not enough money");
                    }
                    else if (retBuy.ret == 3)
                    {
                        // 已拥有，不能重复购买.
                        Debug.LogWarning("buy skin that you already have");
                        PopManager.ShowSimpleItem("不能重复购买", POP_TYPE.MESSAGE, 1.5f);
                    }

                }
                else
                {
                    Debug.LogWarning("buy skin net error");
                    PopManager.ShowSimpleItem("网络错误", POP_TYPE.MESSAGE, 1.5f);
                }
            });
    }
    /// <summary>
    /// Equips only when the local item object already has an owned record, and it uses the reply's
    /// itemid. The state value in the reply is only printed.
    /// </summary>
    public void requestUseSkin(int skinId)
    {
        homelyRequest<RetSkinState>(MsgType.UseSkin, idFormDict(skinId), (retState) =>
        {
            if (retState != null)
            {

                ShopItemObject thisItem = getItemObject((int)retState.itemid);
                if (thisItem.buyedSkin != null)
                {
                    equipItemById((int)retState.itemid);
                    print("use skin " + retState.itemid + " " + retState.state);
                }
                else
                {
                    Debug.LogWarning("use skin something wrong");
                    PopManager.ShowSimpleItem("网络错误", POP_TYPE.MESSAGE, 1.5f);
                }

            }
            else
            {
                Debug.LogWarning("use skin net error");
                PopManager.ShowSimpleItem("网络错误", POP_TYPE.MESSAGE, 1.5f);
            }

        });
    }
    /// <summary>
    /// Clears only this skin's state. Other skins of the same kind are not switched on.
    /// </summary>
    public void requestUnUseSkin(int skinId)
    {
        homelyRequest<usercmd.RetSkinState>(MsgType.UnuseSkin, idFormDict(skinId), (retState) =>
        {
            if (retState != null)
            {
                ShopItemObject thisItem = getItemObject((int)retState.itemid);
                if (thisItem.buyedSkin != null)
                {
                    thisItem.buyedSkin.state = false;
                    print("un use skin " + retState.itemid + " " + retState.state);
                }
                else
                {
                    Debug.LogWarning("un use skin something wrong");
                    PopManager.ShowSimpleItem("网络错误", POP_TYPE.MESSAGE, 1.5f);
                }
            }
            else
            {
                Debug.LogWarning("un use skin net error");
                PopManager.ShowSimpleItem("网络错误", POP_TYPE.MESSAGE, 1.5f);
            }
        });
    }
    /// <summary>
    /// Prints each returned player and changes no UI; only a null reply shows a popup.
    /// </summary>
    public void testRequestRank()
    {
        homelyRequest<usercmd.RetFansNumRankList>(MsgType.FansNumRankList, new Dictionary<string, string>()
        {
            {"t","2"},
            {"p","1,10"}
        }, (rankList) =>
        {
            if (rankList != null)
            {
                foreach (var player in rankList.Players)
                {
                    print(player.Id + ":" + player.Account + ":" + player.IncFanNum + ":" + player.AllFanNum);
                }

            }
            else
            {
                PopManager.ShowSimpleItem("网络错误", POP_TYPE.MESSAGE, 1.5f);
            }
        });
    }

    /// <summary>
    /// The dictionary indexer throws KeyNotFoundException for an unknown id. Otherwise this returns
    /// the ShopItemObject on that definition's objref.
    /// </summary>
    public static ShopItemObject getItemObject(int id)
    {
        ShopItemDef skinDef = ShopItemConfig._itemDict[id];
        return skinDef.objref.GetComponent<ShopItemObject>();
    }
    /// <summary>
    /// One shared dictionary serves every request, and its single "id" entry is overwritten on each
    /// call. Reuse works because homelyRequest copies the pairs into the form before it returns.
    /// </summary>
    static readonly Dictionary<string, string> _cacheItemForm = new Dictionary<string, string>();
    private static Dictionary<string, string> idFormDict(int id)
    {
        _cacheItemForm["id"] = id.ToString();
        return _cacheItemForm;
    }

    /// <summary>
    /// Builds the form, registers a listener for msgtype and sends. The listener removes itself on
    /// the first event it receives, so each call handles one reply. A non-HttpEvent still removes
    /// the listener, but action is never invoked.
    /// </summary>
    public static void homelyRequest<T>(MsgType msgtype, Dictionary<string, string> formDict, Action<T> action)
    {
        var wwwForm = HttpManager.CreateWWWForm(msgtype);
        if (formDict != null)
        {
            foreach (var kv in formDict)
            {
                wwwForm.AddField(kv.Key, kv.Value);
            }
        }
        // Declared null first so the lambda can refer to itself when unregistering.
        Action<BaseEvent> callback = null;
        callback = (be) =>
        {
            HttpManager.RemoveCmdListener(msgtype, callback);
            HttpEvent httpData = be as HttpEvent;
            if (httpData != null)
            {
                action.Invoke(httpData.GetData<T>());
            }
        };
        HttpManager.AddCmdListener(msgtype, callback);
        HttpManager.Request(wwwForm, EnumHTTPHead.Message);
    }

    /// <summary>
    /// Uses the same currency ids as setMoneyState and needs Instance set by OnInit. Any other kind
    /// returns null.
    /// </summary>
    public static Sprite getMoneyIcon(int kind)
    {
        if (kind == 2001)
        {
            return Instance._mushroomIcon.sprite;
        }
        if (kind == 2002)
        {
            return Instance._cherryIcon.sprite;
        }
        return null;
    }
}
