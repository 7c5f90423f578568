/*
 * Loads every game configuration at startup, hands each to its parser, then announces completion
 * through a static event dispatcher. Setup either preloads the XML asset bundles or goes straight
 * to the completion step. OnXMLConfigLoadComplete then parses the XML configs one after another in
 * a fixed order, including one file per map number, and requests five binary tables that are
 * parsed in their callbacks. COMPLETE is dispatched from the Activity callback, so listeners
 * should be added through AddEventListener before Setup runs.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
// Controller
public class ConfigManager
{
    /// <summary>
    /// Map numbers whose XML files are loaded alongside the fixed list; adding a map here is enough
    /// for it to be preloaded and parsed.
    /// </summary>
    private static List<string> _mapList;
    private static List<string> _loadList;
    /// <summary>
    /// Private dispatcher behind the static listener methods; it is only used to dispatch
    /// BaseEvent.COMPLETE.
    /// </summary>
    private static EventDispatcher _eventDispatcher;
	public static void Setup()
	{
        // With asset bundles, the bundle for each XML file must be preloaded before GetResource
        // can return it. This list mirrors the resources read in OnXMLConfigLoadComplete, so a
        // config added there needs an entry here too.
        if (Global.IsUseAB)
        {
            _loadList = new List<string>();
            _loadList.Add(ResourceManager.GetAssetBundleName(AssetPathUtil.GetXML("LanguageConfig")));
            _loadList.Add(ResourceManager.GetAssetBundleName(AssetPathUtil.GetXML("NameConfig")));
            _loadList.Add(ResourceManager.GetAssetBundleName(AssetPathUtil.GetXML("locationcfg")));
            _loadList.Add(ResourceManager.GetAssetBundleName(AssetPathUtil.GetXML("dirtywordconfig")));
            _loadList.Add(ResourceManager.GetAssetBundleName(AssetPathUtil.GetXML("level")));
            _loadList.Add(ResourceManager.GetAssetBundleName(AssetPathUtil.GetXML("animal")));
            _loadList.Add(ResourceManager.GetAssetBundleName(AssetPathUtil.GetXML("animalEx")));
            _loadList.Add(ResourceManager.GetAssetBundleName(AssetPathUtil.GetXML("layer")));
            _loadList.Add(ResourceManager.GetAssetBundleName(AssetPathUtil.GetXML("game")));
            _loadList.Add(ResourceManager.GetAssetBundleName(AssetPathUtil.GetXML("food")));
            _loadList.Add(ResourceManager.GetAssetBundleName(AssetPathUtil.GetXML("shop")));
            _loadList.Add(ResourceManager.GetAssetBundleName(AssetPathUtil.GetXML("rules")));
            _loadList.Add(ResourceManager.GetAssetBundleName(AssetPathUtil.GetXML("sign")));
            _loadList.Add(ResourceManager.GetAssetBundleName(AssetPathUtil.GetXML("rank")));
            _loadList.Add(ResourceManager.GetAssetBundleName(AssetPathUtil.GetXML("teamname")));
            _loadList.Add(ResourceManager.GetAssetBundleName(AssetPathUtil.GetXML("qq")));
            _loadList.Add(ResourceManager.GetAssetBundleName(AssetPathUtil.GetXML("mapUnlock")));
            _loadList.Add(ResourceManager.GetAssetBundleName(AssetPathUtil.GetXML("Vehicle")));
            _loadList.Add(ResourceManager.GetAssetBundleName(AssetPathUtil.GetXML("VehicleDesc")));
            _loadList.Add(ResourceManager.GetAssetBundleName(AssetPathUtil.GetXML("survive")));

            // Each map's XML bundle is added after the fixed configs, with the map number as the
            // file name.
            foreach (string map_no in _mapList)
            {
                _loadList.Add(ResourceManager.GetAssetBundleName(AssetPathUtil.GetXML(map_no)));
            }

            ResourceManager.Preload(_loadList, OnXMLConfigLoadComplete);
        }
        else
        {
            // Without asset bundles nothing is preloaded, and parsing starts at once.
            OnXMLConfigLoadComplete();
        }

	}

    /// <summary>
    /// Runs before the first use of any static member, so _mapList and the dispatcher exist before
    /// Setup reads them or AddEventListener touches them.
    /// </summary>
    static ConfigManager()
    {
        _mapList = new List<string>(){"1001","1002","1003","1004",
        "1005","1006","1007","1008","1009","1010",
        "1101" ,"1201"
        };

        _eventDispatcher = new EventDispatcher();
    }

    /// <summary>
    /// The handlers run one after another in this order, and any exception stops the rest,
    /// including the binary requests below.
    /// </summary>
    static void OnXMLConfigLoadComplete()
    {
        // 通过业务逻辑来分发相应的XML
        OnLanguageLoadComplete(ResourceManager.GetResource(AssetPathUtil.GetXML("LanguageConfig")));
        OnNameConfigLoadComplete(ResourceManager.GetResource(AssetPathUtil.GetXML("NameConfig")));
        OnLocationConfigLoadComplete(ResourceManager.GetResource(AssetPathUtil.GetXML("locationcfg")));
        OnDirtyWordConfigLoadComplete(ResourceManager.GetResource(AssetPathUtil.GetXML("dirtywordconfig")));
        OnLevelConfigLoadComplete(ResourceManager.GetResource(AssetPathUtil.GetXML("level")));
        OnPetConfigLoadComplete(ResourceManager.GetResource(AssetPathUtil.GetXML("animal")));
        OnAnimalExConfigLoadComplete(ResourceManager.GetResource(AssetPathUtil.GetXML("animalEx")));
        OnLayerConfigLoadComplete(ResourceManager.GetResource(AssetPathUtil.GetXML("layer")));
        OnGameConfigLoadComplete(ResourceManager.GetResource(AssetPathUtil.GetXML("game")));
        OnFoodConfigLoadComplete(ResourceManager.GetResource(AssetPathUtil.GetXML("food")));
        OnShopItemConfigLoadComplete(ResourceManager.GetResource(AssetPathUtil.GetXML("shop")));
        OnRulesConfigLoadComplete(ResourceManager.GetResource(AssetPathUtil.GetXML("rules")));
        OnSignItemConfigLoadComplete(ResourceManager.GetResource(AssetPathUtil.GetXML("sign")));
        OnRankConfigLoadComplete(ResourceManager.GetResource(AssetPathUtil.GetXML("rank")));
        OnTeamConfigLoadComplete(ResourceManager.GetResource(AssetPathUtil.GetXML("teamname")));
        OnQQConfigLoadComplete(ResourceManager.GetResource(AssetPathUtil.GetXML("qq")));
        OnMapUnlockConfigLoadComplete(ResourceManager.GetResource(AssetPathUtil.GetXML("mapUnlock")));
        OnVehicleConfigLoadComplete(ResourceManager.GetResource(AssetPathUtil.GetXML("Vehicle")));
        OnVehicleDescConfigLoadComplete(ResourceManager.GetResource(AssetPathUtil.GetXML("VehicleDesc")));
        OnSurviveConfigLoadComplete(ResourceManager.GetResource(AssetPathUtil.GetXML("survive")));

        // Every map number goes through the same handler: one MapConfig.Parse call per map, so 12
        // calls for the 12 entries.
        foreach (string map_no in _mapList)
        {
            OnMapConfigLoadComplete(ResourceManager.GetResource(AssetPathUtil.GetXML(map_no)));
        }

        // Binary tables are fetched by a path built from configPath and BYTES_SUFFIX, and each is
        // parsed in its callback rather than here.
        ResourceManager.GetBinaryResource(AssetPathUtil.configPath + "item" + AssetPathUtil.BYTES_SUFFIX, OnItemConfigLoadComplete);
        // Vehicle data arrives twice: the XML handler above and this bytes handler both call
        // VehicleConfig.Parse, with different argument types.
        ResourceManager.GetBinaryResource(AssetPathUtil.configPath + "vehicle" + AssetPathUtil.BYTES_SUFFIX, OnVehicleBytesLoadComplete);
        ResourceManager.GetBinaryResource(AssetPathUtil.configPath + "RankStar" + AssetPathUtil.BYTES_SUFFIX, OnRankStarConfigLoadComplete);
        ResourceManager.GetBinaryResource(AssetPathUtil.configPath + "Skill" + AssetPathUtil.BYTES_SUFFIX, OnSkillConfigLoadComplete);
        // Activity is requested last, and only its callback raises COMPLETE.
        ResourceManager.GetBinaryResource(AssetPathUtil.configPath + "Activity" + AssetPathUtil.BYTES_SUFFIX, OnActivityConfigLoadComplete);
    }

    #region complete

    static void OnSurviveConfigLoadComplete(object content)
    {
        // XML handlers cast content to TextAsset, so any other type throws InvalidCastException.
        TextAsset ta = (TextAsset)content;
        SurviveConfig.Parse(LoadXml(ta, "config"));
    }
    
    static void OnVehicleDescConfigLoadComplete(object content)
    {
        // Stores the asset's string form as it is instead of parsing it as XML.
        VehicleConfig.vehicleDesc = content.ToString();
    }

    static void OnVehicleBytesLoadComplete(object content)
    {
        // Binary handlers cast content to byte[] for parsers that read packed records.
        VehicleConfig.Parse((byte[])content);
    }

    /// <summary>
    /// 物品配置加载完毕
    /// </summary>
    /// <param name="content"></param>
    static void OnItemConfigLoadComplete(object content)
    {
        ItemConf.Parse((byte[])content);
    }
    /// <summary>
    /// 载具配置加载完毕
    /// </summary>
    /// <param name="content"></param>
    static void OnVehicleConfigLoadComplete(object content)
    {
        TextAsset ta = (TextAsset)content;
        VehicleConfig.Parse(LoadXml(ta, "config"));
    }

    /// <summary>
    /// 地图解锁加载完毕
    /// </summary>
    /// <param name="content"></param>
    static void OnMapUnlockConfigLoadComplete(object content)
    {
        TextAsset ta = (TextAsset)content;
        MapUnlockConfig.Parse(LoadXml(ta, "config"));
    }

    /// <summary>
    /// 昵称库加载完毕
    /// </summary>
    /// <param name="content"></param>
    static void OnQQConfigLoadComplete(object content)
    {
        TextAsset ta = (TextAsset)content;
        QQConfig.Parse(LoadXml(ta, "config"));
    }

    static void OnTeamConfigLoadComplete(object content)
    {
        TextAsset ta = (TextAsset)content;
        TeamConfig.Parse(LoadXml(ta, "config"));
    }

    /// <summary>
    /// 段位配置加载完毕
    /// </summary>
    /// <param name="obj"></param>
    static void OnRankStarConfigLoadComplete(object obj)
    {
        RankConf.Parse((byte[])obj);
    }

    static void OnRankConfigLoadComplete(object content)
    {
        TextAsset ta = (TextAsset)content;
        RankConfig.Parse(LoadXml(ta, "config"));
    }

    /// <summary>
    /// 根据等级获取段位
    /// </summary>
    /// <param name="lv"></param>
    /// <returns></returns>
    static public RankStarDef GetRankConf(int lv)
    {
        // Reads from RankConf, which this class fills only in the RankStar callback.
        return RankConf.GetRankConf(lv);
    }

	static void OnSignItemConfigLoadComplete(object content)
	{
		TextAsset ta = (TextAsset)content;
		// The sign config receives the raw text and parses it itself through its singleton.
		SignConfig.Instance.Setup(ta.text);
	}

	static void OnMapConfigLoadComplete(object content)
	{
        TextAsset ta = (TextAsset)content;
		// Called once per map number, each time with that map's raw text.
		MapConfig.Parse(ta.text);
	}

    static void OnLanguageLoadComplete(object content)
    {
        TextAsset ta = (TextAsset)content;
        // These handlers use LoadXml's default root "Config", while most others pass "config".
        // SelectSingleNode is case-sensitive, so the name must match each file's root element
        // exactly.
        LanguageConfig.Parse(LoadXml(ta));

    }

    static void OnNameConfigLoadComplete(object content)
    {
        TextAsset ta = (TextAsset)content;
        NameConfig.Parse(LoadXml(ta));
    }

    static void OnLocationConfigLoadComplete(object content)
    {
        TextAsset ta = (TextAsset)content;
        LocationConfig.Ins.Parse(LoadXml(ta));
    }

    static void OnDirtyWordConfigLoadComplete(object content)
    {
        TextAsset ta = (TextAsset)content;
        DirtyWordConfig.Parse(LoadXml(ta));
    }

    static void OnLevelConfigLoadComplete(object content)
    {
        TextAsset ta = (TextAsset)content;
        LevelConfig.Parse(LoadXml(ta, "config"));
    }

    static void OnLayerConfigLoadComplete(object content)
    {
        TextAsset ta = (TextAsset)content;
        LayerConfig.Parse(LoadXml(ta, "config"));
    }

    static void OnPetConfigLoadComplete(object content)
    {
        TextAsset ta = (TextAsset)content;
        PetConfig.Parse(LoadXml(ta, "config"));
    }

    static void OnAnimalExConfigLoadComplete(object content)
    {
        TextAsset ta = (TextAsset)content;
        // AnimalExConfig is a singleton, so Parse fills the shared Ins instance.
        AnimalExConfig.Ins.Parse(LoadXml(ta, "config"));
    }

    static void OnGameConfigLoadComplete(object content)
    {
        TextAsset ta = (TextAsset)content;
        GameConfig.Parse(LoadXml(ta, "config"));
    }

    static void OnFoodConfigLoadComplete(object content)
    {
        TextAsset ta = (TextAsset)content;
        FoodConfig.Parse(LoadXml(ta, "config"));
    }

    static void OnShopItemConfigLoadComplete(object content)
    {
        TextAsset ta = (TextAsset)content;
        ShopItemConfig.Parse(LoadXml(ta, "config"));
    }

    static void OnRulesConfigLoadComplete(object content)
    {
        TextAsset ta = (TextAsset)content;
        RulesConfig.Parse(LoadXml(ta, "config"));
    }
    /// <summary>
    /// 技能加载完毕
    /// </summary>
    /// <param name="content"></param>
    static void OnSkillConfigLoadComplete(object content)
    {
        SkillConfig.Parse((byte[])content);
    }
    /// <summary>
    /// 活动加载完毕
    /// </summary>
    /// <param name="content"></param>
    static void OnActivityConfigLoadComplete(object content)
    {
        // Dispatches COMPLETE with no data once activity data is parsed; this is the only place
        // the event fires.
        ActivityConfig.Parse((byte[])content);

        _eventDispatcher.DispatchEvent(BaseEvent.COMPLETE, null);
    }

    #endregion

	/// <summary>
	/// Returns the named root node, or null when it is absent or the text fails to parse. On
	/// failure the exception is only logged, the empty document yields no node, and the caller's
	/// parser receives null.
	/// </summary>
	static XmlNode LoadXml(TextAsset xmlAsset, string nodeName = "Config")
	{
        XmlDocument xmlDoc = new XmlDocument();
        try
        {
            xmlDoc.LoadXml(xmlAsset.text);
        }
        catch (Exception e)
        {
            // Logging instead of rethrowing lets the remaining configs still load.
            Debug.Log(e.Message);
        }
        return xmlDoc.SelectSingleNode(nodeName);
	}

    /// <summary>
    /// The listener methods forward to the private dispatcher. A COMPLETE listener must be added
    /// before the Activity callback fires, so add it before Setup.
    /// </summary>
    public static bool HasEventListener(string type)
    { 
        return _eventDispatcher.HasEventListener(type);
    }

    public static void AddEventListener(string type, Action<BaseEvent> listener)
    {
        _eventDispatcher.AddEventListener(type, listener);
    }

    public static void RemoveEventListener(string type, Action<BaseEvent> listener)
    {
        _eventDispatcher.RemoveEventListener(type, listener);
    }
}
