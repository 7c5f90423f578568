/*
 * Drives the client view of one pet in a battle. It takes server data (PetInfo, relife, show, buff
 * and skill messages), picks the level definition and model sprite, and keeps the body, hint ring,
 * name and HP UI and effect layers in step. Effects sit on a separate EffectLayer under the actor
 * layer, with buff and skill sublayers beneath it; the Position setter moves that layer and the
 * body scale sizes it. Every tracked effect is stored in _effectDic under its URL, so adding the
 * same URL again replays or replaces one instance, and Update drops entries that have gone back to
 * the pool about once a second. SetData sets the level definition before it calls LoadModel, and
 * OnModelInit reads it.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using usercmd;

public class Pet : BaseActor
{
    /// <summary>
    /// Server data for this pet. SetData replaces it, and ChangeModel and Relife write the animal
    /// id and ball id back into it.
    /// </summary>
    private PetInfo _info;
    protected int _armyIndex = 0;
	/// <summary>
	/// The server angle negated, as set by SetNetMovePos and Show; DirectionUpdate eases the body
	/// toward it while not auto-rotating.
	/// </summary>
	protected float _netAngle;
	
    public ActorUI ACTORUI;
    public TopUI TOPUI;

    private bool _isChangeDir = false;
    /// <summary>
    /// Reused scratch vector, so Relife and Show can set a position without allocating a new one.
    /// </summary>
    private Vector3 _posHelp = Vector3.zero;
    private Vector2 _velHelp = Vector2.zero;
    /// <summary>
    /// When true, Update returns before movement, rotation and UI updates.
    /// </summary>
    private bool _isDead = false;
    private SpriteRenderer _ringRender;
    /// <summary>
    /// Current hint ring type. It is also the suffix of the "Ring/" asset path, and ChangeHintRing
    /// compares against it to skip reloading the same sprite.
    /// </summary>
    private uint _ringType = 0;
    /// <summary>
    /// 116 times the model's initial x scale. UpdateUIPos places the UI at this radius times
    /// _bodyScale plus 20 above and below the body.
    /// </summary>
    private float _bodyInitialRadius;
    /// <summary>
    /// Set by UpdateBodyScale from the size level, from 1 to 1.45.
    /// </summary>
    private float _bodyScale;
    private Color _normalColor = Color.white;
    /// <summary>
    /// Only one scale tween is kept. ClearScaleTweenerEffect kills it before a new one starts, so
    /// two tweens never fight over the transform.
    /// </summary>
    private Tweener _transfScaleTweener;

    protected Transform _effectLayer;
    protected Transform _buffEffLayer;
    private Transform _skillEffLayer;
    private Dictionary<string, SceneEffect> _effectDic;
    /// <summary>
    /// At most one transform effect exists at a time. ShowTransformEffect replaces the old one, and
    /// Invisible and Visible do nothing while it is set.
    /// </summary>
    private SceneEffect _transformEffect;
    private FloorType _curFloorType = FloorType.FloorTypeLand;
    private uint _curAreaID = 0;
    private SpriteRenderer _flashEffect;
    private Tweener _flashTweener;
    private bool _isInvisible = false;
    private LevelDef _levelDef;
    private PetAvatar _avatar;
    private SceneEffect _circleEffect;
    private SceneEffect _flyEffect;
    private BattleDef _battleDef;
    /// <summary>
    /// While true, DirectionUpdate spins the body at _autoRotateSpeed degrees per second instead of
    /// following _netAngle.
    /// </summary>
    protected bool _isAutoRotating = false;
    private float _autoRotateSpeed = 720f;
    private float _startAngle;
    private float _currAngle;

    /// <summary>
    /// Overlay on the UI layer, created the first time it is needed and afterwards only switched on
    /// and off.
    /// </summary>
    private UIContainer _mozhiEffect;
    /// <summary>
    /// Buff types currently active, each stored once. HasBuff reads it, and ResetState clears it.
    /// </summary>
    private List<uint> _buffList;

    /// <summary>
    /// Scratch list for CheckClearEffect, because the dictionary cannot be changed while its keys
    /// are being enumerated.
    /// </summary>
    private List<string> _clearList = new List<string>();
    private float _lastCheckTime;
    /// <summary>
    /// Seconds between sweeps of _effectDic for effects that are already cached.
    /// </summary>
    private float _checkInterval = 1f;

    private float _alphaChangePerFrame = 0.03f;
    private Color _curColor = Color.white;
    private float _curFrameAlphaChange = 0;

    /// <summary>
    /// The effect layers must exist before SetData, because the Position setter writes
    /// _effectLayer.localPosition.
    /// </summary>
    public Pet()
    {
        _buffList = new List<uint>();
       
        InitEffect();
    }

    public FloorType CurAreaType
    {
        get
        {
            return _curFloorType;
        }
    }

    public uint CurAreaID
    {
        get
        {
            return _curAreaID;
        }
    }

    /// <summary>
    /// Fills the pet from server data. InitUI runs before UpdateHP because UpdateHP writes to
    /// ACTORUI, and the level definition is set before LoadModel so OnModelInit can read it.
    /// </summary>
    public void SetData(PetInfo info)
    {
        _info = info;
        _container.name = _info.id.ToString();
        this.Position = info.bornPos;
        // Starts the network target at the spawn point.
        netPosition = Position;
        // An animal id missing from the level config is logged and replaced with 1, so the model
        // path and level definition below still resolve.
        if (!LevelConfig.idList.Contains(info.animalid)) {
            Debug.LogError("invalid animalid: "+info.animalid + ", curr mapid: "+SingletonBase<BattleModel>.Ins.mapID);
            info.animalid = 1;
        }
        _modelUrl = AssetPathUtil.GetModel("Actor/" + info.animalid);
        _levelDef = LevelConfig.GetDef(Info.animalid);
        this.InitUI();
        
        LoadModel(_modelUrl);
        _isDead = false;
        UpdateHP(_levelDef.hp);
        OpenBreathEffect(1.1f, 1.2f);
    }

    /// <summary>
    /// EffectLayer is parented to the actor layer, not to the pet's transform, so the rotation
    /// DirectionUpdate applies to the body does not turn it. The Position setter moves it instead.
    /// </summary>
    void InitEffect()
    {
        //init effect Layer
        GameObject effectLayerObj = new GameObject();
        _effectLayer = effectLayerObj.transform;
        _effectLayer.SetParent(LayerManager.actorLayer);
        _effectLayer.name = "EffectLayer";

        GameObject buffLayerObj = new GameObject();
        _buffEffLayer = buffLayerObj.transform;
        _buffEffLayer.SetParent(_effectLayer);
        _buffEffLayer.name = "buffEffectLayer";

        GameObject skillLayerObj = new GameObject();
        _skillEffLayer = skillLayerObj.transform;
        _skillEffLayer.SetParent(_effectLayer);
        _skillEffLayer.name = "transformEffectLayer";

        _effectDic = new Dictionary<string, SceneEffect>();
    }


    /// <summary>
    /// Runs once the model exists. It sets sorting orders from the level layer, creates the flash
    /// and hint ring, applies skins and then, in team mode, the team avatar. On mixed maps it also
    /// prepares the hidden fly effect.
    /// </summary>
    protected override void OnModelInit()
    {
        base.OnModelInit();

        _render.sortingLayerName = "Actor";
        _render.sortingOrder = _levelDef.layer;
        ACTORUI.SetSortingOrder(_levelDef.layer);

        // Both sublayers take the model's initial scale, while EffectLayer itself takes the body
        // scale, so effects grow with the body.
        _buffEffLayer.localScale = _initialScale;
        _skillEffLayer.localScale = _initialScale;
        CreateInjureFlash();
        CreateHintRing();
		
        _avatar = new PetAvatar(_levelDef);
		_avatar.SetBody(_model, _ringRender);
        _avatar.SetEquip((int)Info.equipID, (int)Info.equipLevel);

        //show skins
		int skinCnt = Info.skins.Count;
		for(int i=0; i<skinCnt; i++){
			ShopItemDef itemDef = ShopItemConfig.GetDef((int)Info.skins[i]);
            // Items of kind 103 become the circle effect on the buff layer; all other skin items
            // go to the avatar.
            if (itemDef != null && itemDef.kind == 103)
            {
                //Circle Effect
                _circleEffect = PoolManager.GetEffect(AssetPathUtil.GetModel("Ring/" + itemDef.itemid), 0, 0, "Actor");
                _circleEffect.transform.SetParent(_buffEffLayer, false);
                _circleEffect.SetSortingOrder(_levelDef.layer);
                _circleEffect.SetLayer(-9);
                CheckShowCircleEff();
            }
            else
            {
                _avatar.SetAvatar(itemDef);
            }
		}

        // The team avatar is set after the skin loop, so it is applied last.
        if (SingletonBase<BattleModel>.Ins.battleMode == BattleModeType.TEAM)
        {
            TeamDef def = TeamConfig.GetTeamDef(Info.teamDefID);
            if (def != null)
            {
                ShopItemDef avatarDef = ShopItemConfig.GetDef(def.avatarID);
                this._avatar.SetAvatar(avatarDef);
            }

        }

        if (SingletonBase<BattleModel>.Ins.mapType == MapType.MIX)
        {
            _flyEffect = PoolManager.GetEffect(AssetPathUtil.GetModel("Effect/t_20001"), 0, 0, "Actor");
            _flyEffect.transform.SetParent(_buffEffLayer, false);
            _flyEffect.SetSortingOrder(_levelDef.layer);
            _flyEffect.SetLayer(9);
            _flyEffect.IsActive = false;
            // Kept only for its land area list, which CheckInMixSky tests against the current area
            // ID.
            _battleDef = GameConfig.GetBattleDef(GameConfig.GetMapId(MapType.SKY, BattleModeType.UNLIMIT_TIME));
        }

        // For example, an initial x scale of 0.5 gives a radius of 58; at body scale 1.3 the UI
        // then sits 58 × 1.3 + 20 = 95.4 from the centre.
        this._bodyInitialRadius = 116 * this._initialScale.x;
        this.UpdateBodyScale(Info.size);
        this.UpdateUIPos();
    }
    
    /// <summary>
    /// The flash sprite is a child of the model and starts transparent. UpdateHP tweens it to white
    /// and OnInjureRecover tweens it back.
    /// </summary>
    private void CreateInjureFlash()
    {
        GameObject eff = GameObject.Instantiate(ResourceManager.GetResource(AssetPathUtil.GetEffectPath("Flash")) as GameObject);
        _flashEffect = eff.GetComponent<SpriteRenderer>();
        _flashEffect.transform.SetParent(_model.transform, false);
        _flashEffect.sortingLayerName = "ActorUI";
        _flashEffect.color = ColorUtil.TRANSPARENT;
    }

    /// <summary>
    /// Picks this pet's ring relative to the player's own pet. The own pet and teammates get SELF.
    /// A lower level gets SELF if it is within the hero's protect level, otherwise LOW. An equal
    /// level gets SAME. A higher level gets SELF if the hero is within this pet's protect level,
    /// otherwise HIGH. For example, with the hero at level 5 and protect level 2, a level 2 pet
    /// gets SELF and a level 3 pet gets LOW.
    /// </summary>
    private void CreateHintRing()
    {
        if (SingletonBase<BattleModel>.Instance.IsMyBall(Info.id))
        {
            _ringType = HintRingType.SELF;
        }
        else if (SingletonBase<BattleModel>.Ins.battleMode == BattleModeType.TEAM && SingletonBase<BattleModel>.Ins.MyInfo.TeamName == Info.teamDefID)
        {
            _ringType = HintRingType.SELF;
        }
        else
        {
            LevelDef heroDef = LevelConfig.GetDef(SingletonBase<BattleModel>.Instance.MyInfo.animalid);
            if (_levelDef.level < heroDef.level)
            {
                if (_levelDef.level <= heroDef.protectLevel)
                {
                    _ringType = HintRingType.SELF;
                }
                else
                {
                    _ringType = HintRingType.LOW;
                }
            }
            else if (_levelDef.level == heroDef.level)
            {
                _ringType = HintRingType.SAME;
            }
            else if (heroDef.level <= _levelDef.protectLevel)
            {
                _ringType = HintRingType.SELF;
            }
            else
            {
                _ringType = HintRingType.HIGH;
            }
        }

        GameObject hintRing = GameObject.Instantiate(ResourceManager.GetResource(AssetPathUtil.GetModel("Ring/" + this._ringType)) as GameObject);
        // Parented to the pet's transform, so the ring turns and scales with the body.
        hintRing.transform.SetParent(this.transform, false);
        hintRing.transform.localScale = _initialScale;
        _ringRender = hintRing.GetComponent<SpriteRenderer>();
        _ringRender.sortingLayerName = "Actor";
        // One below the body, so the ring draws underneath it.
        _ringRender.sortingOrder = _render.sortingOrder - 1;
    }

    public float NetAngle { get { return _netAngle; } }

    /// <summary>
    /// Reuses the UI objects left from an earlier SetData and only creates them the first time.
    /// Team mode shows the team ID where other modes show sex.
    /// </summary>
    protected void InitUI()
    {
        if (this.ACTORUI == null)
        {
            this.ACTORUI = new ActorUI();
        }
        this.ACTORUI.Online();
        this.ACTORUI.SetName(this.Info.name);
        if (SingletonBase<BattleModel>.Ins.battleMode == BattleModeType.TEAM)
        {
            ACTORUI.SetTeamID(Info.teamDefID);
        }
        else
        {
            this.ACTORUI.SetSex(this.Info.sex);
        }

        if (this.TOPUI == null)
        {
            this.TOPUI = new TopUI();
        }
        this.TOPUI.Online();
    }

    /// <summary>
    /// The bottom content sits below the body edge and the top content and emotion sit above it,
    /// each with a 20 unit gap, scaled by the current body scale.
    /// </summary>
    private void UpdateUIPos()
    {
        UIUtil.SetAnchoredPosition(ACTORUI.bottomContent, 0f, -this._bodyInitialRadius * this._bodyScale - 20f);
        UIUtil.SetAnchoredPosition(ACTORUI.topContent, 0f, this._bodyInitialRadius * this._bodyScale + 20f);
        UIUtil.SetAnchoredPosition(TOPUI.EMOTION, 0f, this._bodyInitialRadius * this._bodyScale + 20f);
    }

    #region update & hp

    /// <summary>
    /// Dead pets still run the base update but skip movement, rotation and UI. The UI roots are not
    /// children of the pet, so their position is copied every frame.
    /// </summary>
    public override void Update()
    {
        base.Update();

        if (_isDead)
        {
            return;
        }

        this.NetMoving();
        this.DirectionUpdate();
        _avatar.Update();

        if (this.ACTORUI != null)
        {
            ACTORUI.TROOT.transform.localPosition = Position;
            this.ACTORUI.Update();
        }
        
        if (this.TOPUI != null)
        {
            TOPUI.TROOT.transform.localPosition = Position;
            this.TOPUI.Update();
        }

        // Throttled inside to one sweep per _checkInterval.
        CheckClearEffect();
    }

    /// <summary>
    /// Stores the HP and refreshes the bar against the level's maximum. The hit flash plays only
    /// when asked for and while visible: white in 0.1 s, then OnInjureRecover fades it back in
    /// another 0.1 s.
    /// </summary>
    public void UpdateHP(uint curHp, bool showEffect = false)
    {
        this.Info.curhp = curHp;
        this.ACTORUI.UpdateHp(curHp, _levelDef.hp);

        if (showEffect && !_isInvisible)
        {
            _avatar.ShowHitEffect();
            //受伤闪烁
            _flashTweener = _flashEffect.DOColor(_normalColor, 0.1f).OnComplete(OnInjureRecover);
        }
    }

    /// <summary>
    /// The angle is negated before use; for example, a server angle of 90 becomes a z rotation of
    /// -90.
    /// </summary>
    public override void SetNetMovePos(Vector3 pos, float angle)
    {
        base.SetNetMovePos(pos, angle);
		_netAngle = angle * -1;
    }

    private void OnInjureRecover()
    {
        _flashTweener = _flashEffect.DOColor(ColorUtil.TRANSPARENT, 0.1f);
    }

    #endregion


    /// <summary>
    /// Below 50 the water lake effect shows; at 50 or above it hides.
    /// </summary>
    public void UpdateWater(uint water)
    {
        if (water < 50)
        {
            ShowWaterLakeEffect();
        }
        else
        {
            HideWaterLakeEffect();
        }
    }

    public LevelDef levelDef
    {
        get { return _levelDef; }
    }

    /// <summary>
    /// Swaps the level definition, HP, sprite, scale and sorting in place without reloading the
    /// model, then recomputes hint rings. Because Show and Relife call it, an unchanged id there
    /// leaves the current sprite and scale as they are.
    /// </summary>
    public void ChangeModel(uint newModelID)
    {
        // The same id, an id of 0 or an id missing from the level config changes nothing.
        if (newModelID == _info.animalid)
        {
            //do nothing
            return;
        } else if (newModelID == 0){
            Debug.LogError("newmodel id:"+newModelID);
            return;
		}
		LevelDef def = LevelConfig.GetDef (newModelID);
        if (def == null)
        {
            return;
        }
		_levelDef = def;
		
        // Both checks use the new level definition just assigned.
        CheckShowCircleEff();
        CheckInMixSky();
		
		_info.animalid = newModelID;
        // Outside team mode HP resets to the new level's maximum; in team mode the current HP is
        // kept.
        if (SingletonBase<BattleModel>.Ins.battleMode != BattleModeType.TEAM)
        {
            UpdateHP(_levelDef.hp);
        }
        else
        {
            UpdateHP(Info.curhp);
        }

		_modelUrl = AssetPathUtil.GetModel("Actor/" + _info.animalid);
		_render.sprite = PoolManager.GetSprite(_modelUrl);
        ChangeSortingOrder();

        // The radius comes from the config's body scale for the new id, and the ring and sublayers
        // are rescaled to the new initial scale.
        float uiScale = LevelConfig.GetBodyScale(newModelID);
        this._bodyInitialRadius = 116 * uiScale;
        ResetInitialScale(uiScale);
        _ringRender.transform.localScale = this._initialScale;

        _buffEffLayer.localScale = _initialScale;
        _skillEffLayer.localScale = _initialScale;
        // EffectLayer keeps the body scale on all three axes.
        GameObjectUtil.SetScale(_effectLayer, this._bodyScale, this._bodyScale, _bodyScale);

		// When the player's own pet changes, every other pet's ring is recomputed against the new
		// level. The pet itself, teammates in team mode and pets without a level definition are
		// skipped.
		if(SingletonBase<BattleModel>.Instance.IsMyBall(_info.id))
		{
			List<Pet> actorList = PetManager.GetPetList();
            int actorCnt = actorList.Count;
			for(int i=0; i<actorCnt; i++){
                if (actorList[i] == this || (SingletonBase<BattleModel>.Ins.battleMode == BattleModeType.TEAM && SingletonBase<BattleModel>.Ins.MyInfo.TeamName == actorList[i].Info.teamDefID))
                {
					continue;
				}
                if (actorList[i].levelDef == null)
                {
                    continue;
                }
				// Same rules as CreateHintRing, seen from the hero: a lower pet within the hero's
				// protect level gets SELF, a higher pet gets SELF when the hero is within its
				// protect level.
				if(actorList[i].levelDef.level < levelDef.level)
				{
					if(actorList[i].levelDef.level <= _levelDef.protectLevel)
					{
						actorList[i].ChangeHintRing(HintRingType.SELF);
					}
					else
					{
						actorList[i].ChangeHintRing(HintRingType.LOW);
					}
				}
				else if(actorList[i].levelDef.level == levelDef.level)
				{
					actorList[i].ChangeHintRing(HintRingType.SAME);
				}
				else if(levelDef.level <= actorList[i].levelDef.protectLevel)
				{
					actorList[i].ChangeHintRing(HintRingType.SELF);
				}
				else
				{
					actorList[i].ChangeHintRing(HintRingType.HIGH);
				}
			}
		}
        else if (!(SingletonBase<BattleModel>.Ins.battleMode == BattleModeType.TEAM && SingletonBase<BattleModel>.Ins.MyInfo.TeamName == Info.teamDefID))
        {
	        // For any other non-teammate pet, only its own ring is recomputed against the hero.
	        LevelDef heroDef = LevelConfig.GetDef(SingletonBase<BattleModel>.Instance.MyInfo.animalid);
        	if(levelDef.level < heroDef.level)
			{
				if(heroDef != null && levelDef.level <= heroDef.protectLevel)
				{
                    ChangeHintRing(HintRingType.SELF);
				}
				else
				{
                    ChangeHintRing(HintRingType.LOW);
				}
			}
			else if(levelDef.level == heroDef.level)
			{
                ChangeHintRing(HintRingType.SAME);
			}
			else if(heroDef.level <= _levelDef.protectLevel)
			{
                ChangeHintRing(HintRingType.SELF);
			}
			else
			{
                ChangeHintRing(HintRingType.HIGH);
			}
		}
		
    }

    /// <summary>
    /// Points the avatar at the new definition and moves the UI, tracked effects, circle effect and
    /// fly effect to the body's sorting order.
    /// </summary>
    protected virtual void ChangeSortingOrder()
    {
        _avatar.ChangeAnimal(_levelDef);
        ACTORUI.SetSortingOrder(_levelDef.layer);
        UpdateEffectsSortingOrder();
        if (_circleEffect != null)
        {
            _circleEffect.SetSortingOrder(_render.sortingOrder);
        }
        if (_flyEffect != null)
        {
            _flyEffect.SetSortingOrder(_render.sortingOrder);
        }
    }
    
    /// <summary>
    /// Type and ID are always stored, but the fly effect is re-evaluated only when the floor type
    /// changes; a change of area ID alone does not re-evaluate it.
    /// </summary>
    public void ChangeArea(FloorType newArea, uint newAreaID)
    {
        bool isTypeChange = newArea != CurAreaType;
        _curFloorType = newArea;
        _curAreaID = newAreaID;
        if (!isTypeChange)
        {
            return;
        }
        CheckInMixSky();
    }

    /// <summary>
    /// Only on mixed maps. The fly effect shows when the level type is not 2, the current area ID
    /// is in the land list and buff 15 is not active; otherwise it is hidden.
    /// </summary>
    private void CheckInMixSky()
    {
        if (SingletonBase<BattleModel>.Ins.mapType != MapType.MIX)
        {
            return;
        }
        if (_flyEffect != null)
        {
            if (_levelDef.type != 2)
            {
                if (_battleDef.landIDList.Contains(_curAreaID) && !HasBuff(15))
                {
                    _flyEffect.IsActive = true;
                }
                else
                {
                    _flyEffect.IsActive = false;
                }
            }
            else
            {
                _flyEffect.IsActive = false;
            }
        }
    }
    
    /// <summary>
    /// The threshold level comes from the shop config for the map type. At or above it the circle
    /// effect shows, below it the effect is hidden.
    /// </summary>
    private void CheckShowCircleEff()
    {
        uint mapType = SingletonBase<BattleModel>.Ins.mapType;
        uint level = ShopItemConfig.GetCircleShowLevel(mapType);
        if (_circleEffect != null)
        {
            if (_levelDef.level >= level)
            {
                _circleEffect.IsActive = true;
            }
            else
            {
                if (_circleEffect.IsActive)
                {
                    _circleEffect.IsActive = false;
                }
            }
        }
    }

    #region buff

    public void InWater()
    {
        ShowTransformEffect(AssetPathUtil.GetEffectPath("s_30002"));
    }

    /// <summary>
    /// RemoveTransformEffect acts only if s_30002 is the current transform effect. Visibility comes
    /// back unless the pet is going into a hole.
    /// </summary>
    public void OutWater(FloorType targetFloor)
    {
        RemoveTransformEffect(AssetPathUtil.GetEffectPath("s_30002"));
        if (targetFloor != FloorType.FloorTypeHole)
        {
            Visible();
        }
    }

    /// <summary>
    /// Does nothing while a transform effect exists or the pet is already hidden. Callers that hide
    /// the pet behind a transform effect therefore call this first. It shrinks the body to 0.3 over
    /// 0.3 s and hides the buff layer and name UI.
    /// </summary>
    public void Invisible()
    {
        if (_transformEffect != null)
        {
            return;
        }
        if (_isInvisible)
        {
            return;
        }
        _isInvisible = true;
        ClearAlphaTweenerEffect(false);
        ClearScaleTweenerEffect();
        CloseTransformEffect();
        _avatar.Invisible();
        _transfScaleTweener = this.transform.DOScale(0.3f, 0.3f);
        _buffEffLayer.gameObject.SetActive(false);
        this.ACTORUI.Hide();

    }

    /// <summary>
    /// Does nothing while a transform effect exists, so callers remove it first. It tweens the body
    /// back to the body scale over 0.3 s, and the name UI stays hidden while buff 15 is active.
    /// </summary>
    public void Visible()
    {
        if (_transformEffect != null)
        {
            return;
        }
        if (!_isInvisible)
        {
            return;
        }
        _isInvisible = false;
        ClearAlphaTweenerEffect(false);
        ClearScaleTweenerEffect();

        _avatar.Visible();

        _transfScaleTweener = this.transform.DOScale(_bodyScale, 0.3f);
        _skillEffLayer.transform.localScale = _initialScale;
        _buffEffLayer.gameObject.SetActive(true);
        if (!HasBuff(15))
        {
            this.ACTORUI.Show();
        }
        
    }
    
    /// <summary>
    /// Size levels 0, 1 and 2 map to 1, 1.15 and 1.3, and any higher level maps to 1.45. The
    /// running scale tween is killed so it cannot overwrite the new scale. While invisible the
    /// transform keeps its shrunken size, and Visible later tweens it to the new value.
    /// </summary>
    public void UpdateBodyScale(uint scaleLevel)
    {
        Info.size = scaleLevel;
        if (scaleLevel == 0)
        {
            _bodyScale = 1f;
        }
        else if (scaleLevel == 1)
        {
            _bodyScale = 1.15f;
        }
        else if (scaleLevel == 2)
        {
            _bodyScale = 1.3f;
        }
        else
        {
            _bodyScale = 1.45f;
        }

        ClearScaleTweenerEffect();

        if (!_isInvisible)
        {
            GameObjectUtil.SetScale(this.transform, _bodyScale, _bodyScale, 1f);
            GameObjectUtil.SetScale(_effectLayer, this._bodyScale, this._bodyScale, this._bodyScale);
        }
        this.UpdateUIPos();
    }

    /// <summary>
    /// No-op when the type is unchanged; otherwise the ring sprite is taken from the pool by type.
    /// </summary>
    public void ChangeHintRing(uint ringType)
    {
        if (this._ringType == ringType)
        {
            return;
        }
        this._ringType = ringType;
        string ringUrl = AssetPathUtil.GetModel("Ring/" + this._ringType);
        _ringRender.sprite = PoolManager.GetSprite(ringUrl);
    }

    public PetInfo Info
    {
        get { return _info; }
    }

    public override Vector3 Position
    {
        get
        {
            return base.Position;
        }
        set
        {
            base.Position = value;
            // Keeps the separately parented effect layer on the pet.
            _effectLayer.localPosition = value;
        }
    }

	/// <summary>
	/// Auto-rotation adds speed times delta time, for example 720 × 1/60 = 12 degrees a frame.
	/// Otherwise the body eases toward _netAngle with t = 18 × delta time, which is 0.3 at 60 fps;
	/// Lerp clamps t at 1, so below about 18 fps it snaps to the target.
	/// </summary>
	protected virtual void DirectionUpdate()
    {
		if (_isAutoRotating)
        {
            _currAngle += Time.deltaTime * _autoRotateSpeed;
            transform.localRotation = Quaternion.Euler(new Vector3(0, 0, _currAngle));
        }
        else
        {
            Quaternion newRotation = Quaternion.Lerp(this.transform.localRotation, Quaternion.Euler(0, 0, _netAngle), 18f * Time.deltaTime);
            // Only the z and w components are kept, so the result stays a rotation about the z
            // axis.
            newRotation.Set(0, 0, newRotation.z, newRotation.w);
            this.transform.localRotation = newRotation;
        }
    }

    #endregion buff

    #region functional method

    /// <summary>
    /// Brings a pet back under a new ball ID at the snapshot position. Hide effects and tracked
    /// effects are cleared before ChangeModel, and UpdateBodyScale runs after it, so the new model
    /// ends at the message's size with full HP.
    /// </summary>
    public void Relife(MsgS2CRelife msg)
    {
		ResetState(false);
        _info.id = msg.ballId;
        _posHelp.Set(msg.SnapInfo.Snapx, msg.SnapInfo.Snapy, 0);
        this.Position = _posHelp;
        netPosition = Position;
        this.ACTORUI.Show();
        ClearEffects();
        ClearHideEffect();
        _avatar.Reset();
        ChangeModel(msg.animalid);
        
        UpdateBodyScale(msg.animalsize);
        OpenBreathEffect(1.1f, 1.2f);
        UpdateHP(_levelDef.hp, false);
        this.IsActive = true;
		_moveTarget = null;
    }

    /// <summary>
    /// Reuses the pet for a ball sent by the server. The scale is reset to one first, msg.level is
    /// passed as the model id, and the rotation is snapped to the server angle so the pet does not
    /// spin in through DirectionUpdate.
    /// </summary>
    public void Show(MsgPlayerBall msg)
    {
		ResetState(false);
        OpenBreathEffect(1.1f, 1.2f);
		transform.localScale = Vector3.one;
        _posHelp = BattleUtil.ToClientPos(msg.x, msg.y, _posHelp);
        this.Position = _posHelp;
        this.ACTORUI.Show();
        ClearHideEffect();
        _avatar.Reset();
        ChangeModel(msg.level);
        UpdateBodyScale(msg.animalsize);
        UpdateHP(msg.hp);
        UpdateWater(msg.water);
        _netAngle = msg.angle * (-1);
        _transform.localRotation = Quaternion.Euler(new Vector3(0, 0, _netAngle));
        _isDead = false;
    }

    /// <summary>
    /// Marks the pet dead so Update stops moving it. Without a killer it hides at once; with one it
    /// moves toward the killer.
    /// </summary>
    public void Dead(Pet killer)
    {
        ResetState(true);
        ClearHideEffect();
        ClearEffects();
        _avatar.Reset();
		if(killer == null)
		{
			this.Hide();
		}
		else
		{
			MoveTo(killer);
		}
    }

    /// <summary>
    /// Ignored on a hole floor. Following effects go on the skill layer and are tracked by URL.
    /// Other effects come straight from the pool at the current position under the actor layer and
    /// are not tracked, so they stay where the skill was cast.
    /// </summary>
    public void ReleaseSkill(RetMsgCastSkill msg)
    {
        SkillDef skill = SkillConfig.GetDef(msg.SkillID);
        if (_curFloorType == FloorType.FloorTypeHole)
        {
            return;
        }
        if (skill != null)
        {
            if (skill.releaseEffect > 0)
            {
                string effUrl = AssetPathUtil.GetEffectPath(skill.releaseEffect.ToString());
                SceneEffect eff;
                if (skill.releaseEffFollow)
                {
                    eff = AddEffect(effUrl, _skillEffLayer, skill.releaseEffTime);
                }
                else
                {
                    int layer = 0;
                    if (_render != null)
                    {
                        layer = _render.sortingOrder;
                    }
                    eff = PoolManager.GetEffect(effUrl, skill.releaseEffTime, layer, "Actor");
                    eff.Position = this.Position;
                    eff.transform.SetParent(LayerManager.actorLayer, false);
                }
                eff.SetLayer(skill.releaseEffLayer);
                // Effect layers do not rotate with the body, so the body's rotation is copied when
                // the skill asks for it.
                if (skill.releaseEffRotate)
                {
                    eff.transform.localEulerAngles = transform.localEulerAngles;
                }
            }
        }
    }

    /// <summary>
    /// Flag 0 adds the buff type, once only, and shows its effects; any other flag removes one
    /// entry of that type and takes its effects down.
    /// </summary>
    public void UpdateBuff(MsgBufEffectNty msg, SkillDef def)
    {
        if (msg.Flag == 0)
        {
            if (!_buffList.Contains(msg.BufType))
            {
                _buffList.Add(msg.BufType);
            }
            AddBuffSpecialEffect(msg.SkillID, msg.BufType, msg.BallType, msg.BufTime);
            AddBuffEffect(msg.SkillID, msg.BufType);
        }
        else
        {
            _buffList.Remove(msg.BufType);
            RemoveBuffSpecialEffect(msg.SkillID, msg.BufType);
            RemoveBuffEffect(msg.SkillID, msg.BufType);
        }

    }

    /// <summary>
    /// A bulk resync records each buff type once, as UpdateBuff does, and shows its effects.
    /// </summary>
    public void UpdateBuffList(List<MsgBufItem> buffList)
    {
        // Types that are missing from buffList are not removed from _buffList here.
        for (int i = 0, max = buffList.Count; i < max; i++)
        {
            if (!_buffList.Contains(buffList[i].buftype))
            {
                _buffList.Add(buffList[i].buftype);
            }
            AddBuffSpecialEffect(buffList[i].SkillID, buffList[i].buftype, buffList[i].balltype, buffList[i].LeftTime);
            AddBuffEffect(buffList[i].SkillID, buffList[i].buftype);
        }
    }

    public bool HasBuff(uint buffType)
    {
        return _buffList.Contains(buffType);
    }

    /// <summary>
    /// Only the first matching branch runs. Type 8 with a ball type hides the pet behind a food
    /// model, rotation skills set the spin speed starting from the current angle, and the remaining
    /// branches change the sprite, alpha, overlay or sorting order.
    /// </summary>
    private void AddBuffSpecialEffect(uint skillID, uint buffType, uint ballType, float leftTime)
    {
        SkillDef skill = SkillConfig.GetDef(skillID);
        if (skill == null)
        {
            return;
        }
        if (buffType == 8)
        {
            string modelUrl = "";
            if (ballType > 0)
            {
                modelUrl = AssetPathUtil.GetModel("Food/" + ballType);
            }
            if (!string.IsNullOrEmpty(modelUrl))
            {
                // Invisible must run before ShowTransformEffect, because it returns early once a
                // transform effect exists.
                Invisible();
                // Resets the skill layer to unit scale so the food model is not scaled by the
                // pet's initial scale.
                GameObjectUtil.SetScale(_skillEffLayer, 1f, 1f, 1f);
                ShowTransformEffect(modelUrl);
            }

        }
        else if (skillID == 4 || skillID == 5001)//rotate
        {
            _isAutoRotating = true;
            _startAngle = transform.localRotation.eulerAngles.z;
            _currAngle = _startAngle;
            _autoRotateSpeed = 720;
        }
        else if (buffType == 13 && skillID == 13)
        {
            _isAutoRotating = true;
            _startAngle = transform.localRotation.eulerAngles.z;
            _currAngle = _startAngle;
            _autoRotateSpeed = 360;
        }
        else if ((skillID == 1003 || buffType == 20) && SingletonBase<BattleModel>.Ins.IsMyBall(Info.id))
        {
            // Shown only for the player's own pet. The overlay is created once at 100 by 100 and
            // placed first among the UI layer's children, and later adds only switch it back on.
            if (_mozhiEffect == null)
            {
                _mozhiEffect = new UIContainer(100, 100);
                if (skillID == 1003)
                {
                    _mozhiEffect.AddContent(AssetPathUtil.GetModel("Effect/moshui_01"));
                }
                if (skillID == 1110)
                {
                    _mozhiEffect.AddContent(AssetPathUtil.GetModel("Effect/111002"));
                }
                if (skillID == 1202)
                {
                    _mozhiEffect.AddContent(AssetPathUtil.GetModel("Effect/120202"));
                }
                GameObjectUtil.AddChild(LayerManager.uiLayer, _mozhiEffect.RectTransform);
                _mozhiEffect.RectTransform.SetSiblingIndex(0);
            }
            else
            {
                _mozhiEffect.SetActive(true);
            }
        }else if (skill.isChangeModel)
        {
            // On mixed and space survival maps the "a" sprite atlas is chosen by the pet's level
            // type; on other maps it is chosen by the map type.
            if (SingletonBase<BattleModel>.Ins.mapType == MapType.MIX || SingletonBase<BattleModel>.Ins.mapType == MapType.SPACE_SURVIVAL)
            {
                _render.sprite = ResourceManager.GetSpriteFromAtlas(AtlasType.BATTLE_MODEL + _levelDef.type, AssetPathUtil.GetModel("Actor/" + Info.animalid + "a"));
            }
            else
            {
                _render.sprite = ResourceManager.GetSpriteFromAtlas(AtlasType.BATTLE_MODEL + SingletonBase<BattleModel>.Ins.mapType, AssetPathUtil.GetModel("Actor/" + Info.animalid + "a"));
            }
        }
        else if (buffType == 4)
        {
            _avatar.ShowMissEffect();
        }
        else if (buffType == 15)
        {
            // The owner sees its own pet at half alpha. Other players' pets become fully
            // transparent, lose their name UI and hide the fly effect.
            if (Info.id == SingletonBase<BattleModel>.Ins.MyInfo.ballId)
            {
                _avatar.SetAlpha(0.5f);
            }
            else
            {
                if (_flyEffect != null)
                {
                    _flyEffect.IsActive = false;
                }
                _avatar.SetAlpha(0);
                this.ACTORUI.Hide();
            }
        }
        else if (skillID == 1101 && buffType == 9 || skillID == 1207 && buffType == 2)
        {
            _avatar.ChangeBodyOrder(9999);
            // A punch effect that scales to 1.8 and back to the body scale over 0.5 seconds in
            // total; the body draws at order 9999 until the buff is removed.
            ClearScaleTweenerEffect();
            _transfScaleTweener = this.transform.DOScale(1.8f, 0.25f).OnComplete(() =>
            {
                _transfScaleTweener = this.transform.DOScale(_bodyScale, 0.25f);
            });
        }
    }

    /// <summary>
    /// Reverses AddBuffSpecialEffect branch by branch. For type 8 the current transform effect is
    /// removed whatever its URL, then Visible runs, since Visible does nothing while one exists.
    /// </summary>
    private void RemoveBuffSpecialEffect(uint skillID, uint buffType)
    {
        SkillDef skill = SkillConfig.GetDef(skillID);
        if (buffType == 8)
        {
            if (_transformEffect != null)
            {
                RemoveTransformEffect(_transformEffect.modelUrl);
            }
            Visible();
        }
        else if (skill != null && skill.isChangeModel)
        {
            if (_render != null)
            {
                // Restores the normal sprite from the stored model path.
                _render.sprite = PoolManager.GetSprite(_modelUrl);
            }
        }
        else if (skillID == 4 || skillID == 5001 || buffType == 13)
        {
            // Ends the spin; DirectionUpdate then eases the body back toward the network angle.
            _isAutoRotating = false;
        }
        else if ((skillID == 1003 || buffType == 20 || skillID == 1202) && _mozhiEffect != null)
        {
            _mozhiEffect.SetActive(false);
        }
        else if (buffType == 4)
        {
            if (_avatar != null)
            {
                _avatar.HideMissEffect();
            }
        }
        else if (buffType == 15)
        {
            // Restores full alpha and the name UI, then re-checks whether the fly effect should
            // show.
            _avatar.SetAlpha(1);
            this.ACTORUI.Show();
            CheckInMixSky();
        }
        else if (skillID == 1101 && buffType == 9 || skillID == 1207 && buffType == 2)
        {
            _avatar.ChangeBodyOrder(_levelDef.layer);
        }
    }

    /// <summary>
    /// Looks up the effect for this buff type. A tracked effect is replayed from the start. A skill
    /// that hides its owner shows the effect as a transform effect after hiding the pet; any other
    /// skill shows it as a buff effect.
    /// </summary>
    private void AddBuffEffect(uint skillID, uint buffType)
    {
        SkillDef skill = SkillConfig.GetDef(skillID);
        if (skill == null)
        {
            return;
        }
        if (!skill.HasBuffEffect(buffType))
        {
            return;
        }
        string effUrl = AssetPathUtil.GetEffectPath(skill.GetBuffEffect(buffType).ToString());
        SceneEffect eff;
        if (_effectDic.ContainsKey(effUrl))
        {
            //存在，重新播放
            eff = _effectDic[effUrl];
            eff.Play(0f);
        }
        else
        {
            if (skill.isHideSelf)
            {
                this.Invisible();
                this.ShowTransformEffect(effUrl);
            }
            else
            {
                this.ShowBuffEffect(effUrl, 0, skill.buffEffFollow);
            }
        }
    }

    /// <summary>
    /// A hiding skill removes its transform effect and shows the pet again unless it is in a hole.
    /// Other skills cache their tracked effect and stop tracking it. An end effect, if configured,
    /// then plays on the skill layer for its set time.
    /// </summary>
    private void RemoveBuffEffect(uint skillID, uint buffType)
    {
        SkillDef skill = SkillConfig.GetDef(skillID);
        if (skill == null)
        {
            return;
        }
        if (!skill.HasBuffEffect(buffType))
        {
            return;
        }
        string effUrl = AssetPathUtil.GetEffectPath(skill.GetBuffEffect(buffType).ToString());
        SceneEffect eff;
        if (skill.isHideSelf)
        {
            RemoveTransformEffect(effUrl);
            if (_curFloorType != FloorType.FloorTypeHole)
            {
                Visible();
            }
        }
        else
        {
            if (_effectDic.ContainsKey(effUrl))
            {
                eff = _effectDic[effUrl];
                _effectDic.Remove(effUrl);
                eff.Cache();
            }
        }
        if (skill.endEffect > 0)
        {
            string endEffUrl = AssetPathUtil.GetEffectPath(skill.endEffect.ToString());
            AddEffect(endEffUrl, _skillEffLayer, skill.endEffTime);
        }
    }

    /// <summary>
    /// Shows s_30003 on the buff layer, for 5 seconds unless another time is given.
    /// </summary>
    public void OpenProtectedEffect(float time = 5)
    {
        string url = AssetPathUtil.GetEffectPath("s_30003");
        ShowBuffEffect(url, time);
    }

    private void ShowBuffEffect(string effUrl, float time = 0, bool isFollow = false)
    {
        if (isFollow)
        {
            // The ring is a child of the pet's transform, so a following buff effect turns and
            // scales with the body.
            AddEffect(effUrl, _ringRender.transform, time);
        }
        else
        {
            AddEffect(effUrl, _buffEffLayer, time);
        }
    }

    /// <summary>
    /// Any previous transform effect is removed first, so only one is tracked.
    /// </summary>
    private void ShowTransformEffect(string effUrl, float time = 0)
    {
        if (_transformEffect != null)
        {
            RemoveTransformEffect(_transformEffect.modelUrl);
        }
        _transformEffect = AddEffect(effUrl, _skillEffLayer, time);
    }

    public void ShowEffect(string effUrl, float time = 0)
    {
        AddEffect(effUrl, _skillEffLayer, time);
    }

    /// <summary>
    /// Three cases. A new URL gets a pooled effect at the body's sorting order (0 without a
    /// renderer), parented to the layer and tracked. A tracked effect already cached back to the
    /// pool is replaced by a fresh one. A live tracked effect is replayed with the new time and
    /// keeps its current parent, so the layer argument is not used in that case.
    /// </summary>
    private SceneEffect AddEffect(string effUrl, Transform layer, float time = 0)
    {
        SceneEffect eff;
        if (_effectDic.ContainsKey(effUrl))
        {
            eff = _effectDic[effUrl];
            if (eff.isCache)
            {
                _effectDic.Remove(effUrl);
                int layer1 = 0;
                if (_render != null)
                {
                    layer1 = _render.sortingOrder;
                }
                eff = PoolManager.GetEffect(effUrl, time, layer1, "Actor");
                eff.transform.SetParent(layer, false);
                _effectDic.Add(effUrl, eff);
            }
            else
            {
                eff.Play(time);
            }
        }
        else
        {
            int layer1 = 0;
            if (_render != null)
            {
                layer1 = _render.sortingOrder;
            }
            eff = PoolManager.GetEffect(effUrl, time, layer1, "Actor");
            eff.transform.SetParent(layer, false);
            _effectDic.Add(effUrl, eff);
        }
        return eff;
    }

    /// <summary>
    /// Returns the effect to the pool and stops tracking it; an unknown URL does nothing.
    /// </summary>
    private void RemoveEffect(string effectUrl)
    {
        if (_effectDic.ContainsKey(effectUrl))
        {
            _effectDic[effectUrl].Cache();
            _effectDic.Remove(effectUrl);
        }
    }

    /// <summary>
    /// Acts only when the URL matches the current transform effect, so removing one effect cannot
    /// take down a different one.
    /// </summary>
    private void RemoveTransformEffect(string url)
    {
        if (_transformEffect != null && _transformEffect.modelUrl.Equals(url))
        {
            RemoveEffect(_transformEffect.modelUrl);
            _transformEffect = null;
        }
    }

    /// <summary>
    /// Runs only when more than _checkInterval seconds have passed since the last sweep. Keys of
    /// cached effects are gathered first and removed after the loop.
    /// </summary>
    private void CheckClearEffect()
    {
        if (Time.time - _lastCheckTime <= _checkInterval)
        {
            return;
        }
        _lastCheckTime = Time.time;
        Dictionary<string, SceneEffect>.KeyCollection keys = _effectDic.Keys;
        foreach (string key in keys)
        {
            if (_effectDic[key].isCache)
            {
                _clearList.Add(key);
            }
        }
        int max2 = _clearList.Count;
        for (int i = 0; i < max2; i++)
        {
            _effectDic.Remove(_clearList[i]);
        }
        _clearList.Clear();
    }

    /// <summary>
    /// Caches and forgets every tracked effect, shows the buff layer again (Invisible hides it) and
    /// drops the transform effect reference.
    /// </summary>
    private void ClearEffects()
    {
        Dictionary<string, SceneEffect>.ValueCollection effs = _effectDic.Values;
        foreach (SceneEffect eff in effs)
        {
            eff.Cache();
        }
        _effectDic.Clear();
        _buffEffLayer.gameObject.SetActive(true);
        _transformEffect = null;
    }

    /// <summary>
    /// Cached entries are skipped, since they are back in the pool.
    /// </summary>
    private void UpdateEffectsSortingOrder()
    {
        if (_render == null)
        {
            return;
        }
        SceneEffect eff;
        Dictionary<string, SceneEffect>.ValueCollection.Enumerator itr = _effectDic.Values.GetEnumerator();
        while (itr.MoveNext())
        {
            eff = itr.Current;
            if (eff.isCache)
            {
                continue;
            }
            eff.SetSortingOrder(_render.sortingOrder);
        }
    }

    /// <summary>
    /// Unlike RemoveTransformEffect, this removes the current transform effect without checking its
    /// URL.
    /// </summary>
    private void CloseTransformEffect()
    {
        if (_transformEffect != null)
        {
            RemoveEffect(_transformEffect.modelUrl);
        }
        _transformEffect = null;
    }

    /// <summary>
    /// Undoes hide and flash state: it kills the tweens, restores body and ring colour, and sets
    /// the body and effect layer straight to the body scale, which undoes Invisible's shrink.
    /// </summary>
    private void ClearHideEffect()
    {
        ClearAlphaTweenerEffect(true);
        ClearScaleTweenerEffect();
        if (_render != null)
        {
            _render.color = _normalColor;
        }
        if (_ringRender != null)
        {
            _ringRender.color = _normalColor;
        }
        GameObjectUtil.SetScale(this.transform, this._bodyScale, this._bodyScale, 1f);
        GameObjectUtil.SetScale(_effectLayer, this._bodyScale, this._bodyScale, 1f);
    }

    /// <summary>
    /// isResume is passed on to the avatar. The flash tween is killed without completing, so
    /// OnInjureRecover does not run and the flash is set transparent directly.
    /// </summary>
    private void ClearAlphaTweenerEffect(bool isResume)
    {
        if (_avatar != null)
        {
            _avatar.ClearInvisibleEffect(isResume);
        }

        if (_flashTweener != null)
        {
            _flashTweener.Kill(false);
        }
        _flashTweener = null;
        if (_flashEffect != null)
        {
            _flashEffect.color = ColorUtil.TRANSPARENT;
        }
    }

    private void ClearScaleTweenerEffect()
    {
        if (_transfScaleTweener != null)
        {
            // Killing without completing leaves the scale wherever the tween had reached; callers
            // set the final scale themselves.
            _transfScaleTweener.Kill(false);
        }
        _transfScaleTweener = null;
    }
    /// <summary>
    /// Resets flags and buffs only; effects are cleared separately by the callers.
    /// </summary>
    private void ResetState(bool isDead)
    {
        _isInvisible = false;
        _isDead = isDead;
        _isAutoRotating = false;
        _buffList.Clear();
    }

    public override bool IsActive
    {
        get
        {
            return base.IsActive;
        }
        set
        {
            // The name UI follows the active state.
            base.IsActive = value;
            if (ACTORUI != null)
            {
                ACTORUI.Show(value);
            }
        }
    }

	public void ShowWaterLakeEffect()
	{
		if (this.ACTORUI != null) {
			this.ACTORUI.ShowWaterLakeEffect ();
		}
	}
	public void HideWaterLakeEffect()
	{
		if (this.ACTORUI != null) {
			this.ACTORUI.HideWaterLakeEffect ();
		}
	}

    public bool IsInvisible
    {
        get { return _isInvisible; }
    }

    public bool IsDead
    {
        get { return _isDead; }
    }

    /// <summary>
    /// The hero is only deactivated and keeps its position. Other pets move to the pool's hide
    /// position, with both UI roots, and their name UI is switched on. Then state, hide effects,
    /// tracked effects and the avatar are reset and the floor returns to land.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        bool isHero = PetManager.hero == this;
        if (isHero)
        {
            //just hide
            this.IsActive = false;
        }
        else
        {
            Position = PoolManager.HIDE_POS;
            ACTORUI.TROOT.transform.localPosition = Position;
            TOPUI.TROOT.transform.localPosition = Position;
            ACTORUI.Show();
        }
        TOPUI.HideEmotion();

        ResetState(true);
        netPosition = Position;
        ClearHideEffect();
        ClearEffects();
        this.CloseBreathEffect();
        _avatar.Reset();
        _curFloorType = FloorType.FloorTypeLand;
    }

    /// <summary>
    /// Hides first so effects and state are reset, then disposes the pooled circle and fly effects
    /// and destroys both UI roots before the base disposal.
    /// </summary>
    public override void Dispose()
    {
        this.Hide();
        if (_circleEffect != null)
        {
            _circleEffect.Dispose();
            _circleEffect = null;
        }

        if (_flyEffect != null)
        {
            _flyEffect.Dispose();
            _flyEffect = null;
        }

        _isDead = true;
        GameObject.Destroy(ACTORUI.TROOT);
        GameObject.Destroy(TOPUI.TROOT);
        base.Dispose();
    }

    #endregion functional method
}
