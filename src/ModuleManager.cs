/*
 * Maps each screen type to its module class, builds the module from the UI prefab named after that
 * class the first time it is shown and reuses it afterwards. Show brings it to the top, opens it
 * with the given data and dispatches "show" with the type to listeners. Remove clears the registry
 * entry, so a later Show makes the module anew.
 */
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
    /// <summary>
    /// The class's Name is also the prefab's name, so each type listed here needs a UI prefab named
    /// exactly as its class.
    /// </summary>
    private static readonly Dictionary<ModuleType, Type> _classes = new Dictionary<ModuleType, Type>
    {
        { ModuleType.LOGIN_PANEL, typeof(LoginPanel) },
        { ModuleType.SHOPUI, typeof(ShopUI) },
        { ModuleType.GLOBALRANKUI, typeof(GlobalRankUI) },
        { ModuleType.SHARE_PANEL, typeof(ShareGamePanel) },
        { ModuleType.SHARESCREENSHOT_PANEL, typeof(ShareScreenshotPanel) },
        { ModuleType.RULESOFJIANGUO_PANEL, typeof(RulesOfGetJiangGuoPanel) },
        { ModuleType.SIGN_PANELl, typeof(SignPanel) },
        { ModuleType.VEHICLE_PANEL, typeof(VehiclePanel) },
        { ModuleType.Team_Panel, typeof(TeamPanel) },
        { ModuleType.TeamInvite_Panel, typeof(TeamInvitePanel) },
        { ModuleType.TEAM_ACTIVITY_PANEL, typeof(TeamActivityPanel) },
        { ModuleType.FRIEND_FINDPLAYER, typeof(FriendUIFindPlayer) },
        { ModuleType.FRIEND_YAOYIYAO, typeof(FriendUIYaoYiYao) },
        { ModuleType.RANKSTAR_PANEL, typeof(RankStarPanel) },
        { ModuleType.PROFILE_PANEL, typeof(ProfilePanel) },
        { ModuleType.ACCOUNT_HEADICON_SELECT_PANEL, typeof(AccountSelectHeadIconPanel) },
    };

    /// <summary>
    /// Holds at most one module per type; an entry may still refer to a module whose object was
    /// destroyed.
    /// </summary>
    private static Dictionary<ModuleType, AppModule> _modules = new Dictionary<ModuleType, AppModule>();
    private static EventDispatcher _dispatcher = new EventDispatcher();

    public static AppModule Show(ModuleType type, object data = null)
    {
        Type moduleClass;
        if (!_classes.TryGetValue(type, out moduleClass))
        {
            Debug.Log("ModuleManager: the screen " + type + " is not part of this program");
            return null;
        }
        string className = moduleClass.Name;
        AppModule module;
        // Unity's overloaded == treats a destroyed module as null, so a destroyed module is
        // rebuilt as well as a missing one.
        if (!_modules.TryGetValue(type, out module) || module == null)
        {
            GameObject go = GameObject.Instantiate((GameObject)ResourceManager.GetResource(AssetPathUtil.GetUI(className)));
            go.name = className;
            go.transform.SetParent(LayerManager.uiLayer, false);
            // The object is active when AddComponent runs, so the module's Awake runs inside
            // AddComponent, before moduleType is set and before Open.
            go.SetActive(true);
            module = (AppModule)go.AddComponent(moduleClass);
            module.moduleType = type;
            _modules[type] = module;
        }
        // Being the last sibling under uiLayer draws the module above the other panels, also when
        // it was already open.
        module.transform.SetAsLastSibling();
        module.Open(data);
        // Listeners of "show" receive the ModuleType as the event's object, after Open has run.
        DispatchEvent("show", type);
        return module;
    }

    internal static void Remove(AppModule module)
    {
        AppModule known;
        // The entry goes only when it still refers to this very module, so an older module of the
        // same type being removed cannot drop the newer one.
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

    public static void DispatchEvent(string type, object eventObj = null)
    {
        _dispatcher.DispatchEvent(type, eventObj);
    }
}
