using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens the screens: each ModuleType names the AppModule class that shows it. A module is made
/// once from its prefab (named as the class) under LayerManager.uiLayer and kept until destroyed.
/// A type whose class is not in the program logs that and shows nothing.
/// </summary>
public class ModuleManager
{
    // Class names rather than types: the screens come into the build with their own areas.
    private static readonly Dictionary<ModuleType, string> _classes = new Dictionary<ModuleType, string>
    {
        { ModuleType.LOGIN_PANEL, "LoginPanel" },
        { ModuleType.SHOPUI, "ShopUI" },
        { ModuleType.GLOBALRANKUI, "GlobalRankUI" },
        { ModuleType.SHARE_PANEL, "ShareGamePanel" },
        { ModuleType.SHARESCREENSHOT_PANEL, "ShareScreenshotPanel" },
        { ModuleType.RULESOFJIANGUO_PANEL, "RulesOfGetJiangGuoPanel" },
        { ModuleType.SIGN_PANELl, "SignPanel" },
        { ModuleType.VEHICLE_PANEL, "VehiclePanel" },
        { ModuleType.Team_Panel, "TeamPanel" },
        { ModuleType.TeamInvite_Panel, "TeamInvitePanel" },
        { ModuleType.TEAM_ACTIVITY_PANEL, "TeamActivityPanel" },
        { ModuleType.FRIEND_FINDPLAYER, "FriendUIFindPlayer" },
        { ModuleType.FRIEND_YAOYIYAO, "FriendUIYaoYiYao" },
        { ModuleType.RANKSTAR_PANEL, "RankStarPanel" },
        { ModuleType.PROFILE_PANEL, "ProfilePanel" },
        { ModuleType.ACCOUNT_HEADICON_SELECT_PANEL, "AccountSelectHeadIconPanel" },
    };

    private static Dictionary<ModuleType, AppModule> _modules = new Dictionary<ModuleType, AppModule>();
    private static EventDispatcher _dispatcher = new EventDispatcher();

    public static AppModule Show(ModuleType type, object data = null)
    {
        string className;
        Type moduleClass = null;
        if (_classes.TryGetValue(type, out className))
        {
            moduleClass = typeof(ModuleManager).Assembly.GetType(className);
        }
        if (moduleClass == null || !typeof(AppModule).IsAssignableFrom(moduleClass))
        {
            Debug.Log("ModuleManager: the screen " + type + (className == null ? " is not part of this program" : " is not in this build yet"));
            return null;
        }
        AppModule module;
        if (!_modules.TryGetValue(type, out module) || module == null)
        {
            GameObject go = (GameObject)GameObject.Instantiate((GameObject)ResourceManager.GetResource(AssetPathUtil.GetUI(className)));
            go.name = className;
            go.transform.SetParent(LayerManager.uiLayer, false);
            go.SetActive(true);
            module = (AppModule)go.AddComponent(moduleClass);
            module.moduleType = type;
            _modules[type] = module;
        }
        module.transform.SetAsLastSibling();
        module.Open(data);
        DispathcEvent("show", type);
        return module;
    }

    internal static void Remove(AppModule module)
    {
        AppModule known;
        if (_modules.TryGetValue(module.moduleType, out known) && ReferenceEquals(known, module))
        {
            _modules.Remove(module.moduleType);
        }
    }

    public static void AddEventListener(string type, Action<BaseEvent> listener)
    {
        _dispatcher.AddEventListener(type, listener);
    }

    public static void RemoveEventListener(string type, Action<BaseEvent> listener)
    {
        _dispatcher.RemoveEventListener(type, listener);
    }

    public static void DispathcEvent(string type, object eventObj = null)
    {
        _dispatcher.DispatchEvent(type, eventObj);
    }
}
