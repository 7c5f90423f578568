using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using cn.sharesdk.unity3d;

/// <summary>
/// The start object's script ("Main"): hosts the game's coroutines, runs the frame pumps other
/// classes register and boots the game: configs, cached account, login, then the UI stage.
/// </summary>
public class MainEntry : MonoBehaviour
{
    public static MainEntry Instance;

    private static readonly List<Action> _pumps = new List<Action>();
    private static readonly List<Action> _nextFrame = new List<Action>();

    /// <summary>Runs pump once every frame from now on (network dispatch, timers...).</summary>
    public static void AddUpdate(Action pump)
    {
        if (!_pumps.Contains(pump))
        {
            _pumps.Add(pump);
        }
    }

    /// <summary>Runs action once, in the next frame.</summary>
    public static void RunInNextFrame(Action action)
    {
        _nextFrame.Add(action);
    }

    void Awake()
    {
        Instance = this;
        // The scene's Main object carries the start settings, the ShareSDK component and the
        // platform bridge with its debug buttons.
        if (GetComponent<Initiator>() == null)
        {
            gameObject.AddComponent<Initiator>();
        }
        if (GetComponent<ShareSDK>() == null)
        {
            gameObject.AddComponent<ShareSDK>();
        }
        if (GetComponent<SDKManager>() == null)
        {
            gameObject.AddComponent<SDKManager>();
        }
        if (GetComponent<SDKTest>() == null)
        {
            gameObject.AddComponent<SDKTest>();
        }
    }

    void Start()
    {
        LoadConfigs();
    }

    void Update()
    {
        Action[] actions = _nextFrame.ToArray();
        _nextFrame.Clear();
        foreach (Action action in actions)
        {
            Run(action);
        }
        foreach (Action pump in _pumps.ToArray())
        {
            Run(pump);
        }
    }

    private static void Run(Action action)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    // ---- The boot, one step after another ----

    /// <summary>Step 1: load the configs; step 2 follows on ConfigManager's COMPLETE.</summary>
    private void LoadConfigs()
    {
        Debug.Log("Boot 1/4: load the configs");
        ConfigManager.AddEventListener(BaseEvent.COMPLETE, OnConfigsLoaded);
        ConfigManager.Setup();
    }

    /// <summary>Step 2: read the cached account; then step 3.</summary>
    private void OnConfigsLoaded(BaseEvent evt)
    {
        Debug.Log("Boot 2/4: read the cached account");
        ConfigManager.RemoveEventListener(BaseEvent.COMPLETE, OnConfigsLoaded);
        LoginManager.InitAccountCache();
        Login();
    }

    /// <summary>Step 3: log in with the cached account; step 4 follows on "loginSuccess".</summary>
    private void Login()
    {
        Debug.Log("Boot 3/4: log in at " + Initiator.instance.serverIP + ":" + Initiator.instance.serverPort);
        SceneLoadingPanel.Instance.SetTitle("正在登录...");
        LoginManager.AddEventListener("loginSuccess", OnLoginSuccess);
        LoginManager.Login(LoginManager.Account, LoginManager.Password);
    }

    /// <summary>Step 4: show the UI stage with the lobby, or, on the first run, the tutorial, which ends in it.</summary>
    private void OnLoginSuccess(BaseEvent evt)
    {
        Debug.Log("Boot 4/4: show the UI stage");
        LoginManager.RemoveEventListener("loginSuccess", OnLoginSuccess);
        SceneLoadingPanel.Instance.Hide();
        TeamInviteAlert.Setup();
        TeamReconnectAlert.Setup();
        if (PlayerPrefs.HasKey(LoginPanel.ALREADY_PLAYED))
        {
            StageManager.Show(EnumStageType.UI);
        }
        else
        {
            GuideManager.Start();
        }
    }
}
