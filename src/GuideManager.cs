using System.Collections.Generic;
using UnityEngine;

/// <summary>The tutorial's steps in the order they come; the modules compare them with &lt; and &gt;=.</summary>
public enum GuideStep
{
    INTRO,
    WELCOME,
    MOVE,
    FINISH_MOVE,
    RED_FOOD,
    SHOW_SPEED_BTN,
    EAT_WATER,
    STOP_MOVE,
    FINISH_STOP_MOVE,
    HIDE_IN_HOLE,
    FINISH_HID_IN_HOLE,
    ATTACK_ANIMAL,
    TO_PIG,
    BE_ATTACK_BY_MONKEY,
    ATTACK_MONKEY,
    TO_MONKEY,
    DES_SKILL,
    USE_SKILL,
    SHOW_BANANER,
    END_HORSE,
    FINISH,
}

/// <summary>A part of the tutorial (its screens, its hero, its ground): told of each new step.</summary>
public interface IGuideModule
{
    void Init();
    void Update();
    void Dispose();
    void Next();
}

/// <summary>
/// The first run's tutorial: Start makes its modules and updates them every frame; Next moves every
/// module to the next step; Destroy ends it and saves LoginPanel.ALREADY_PLAYED, so later runs go
/// straight to the lobby.
/// </summary>
public static class GuideManager
{
    public static GuidePlayer player;
    public static GuideStep Step = GuideStep.INTRO;

    private static List<IGuideModule> _modules;

    public static void Start()
    {
        Step = GuideStep.INTRO;
        _modules = new List<IGuideModule>();
        _modules.Add(new GuideUI());
        _modules.Add(new GuidePlayer());
        _modules.Add(new GuideScene());
        foreach (IGuideModule module in _modules)
        {
            module.Init();
        }
        MainEntry.AddUpdate(Update);
    }

    private static void Update()
    {
        if (_modules == null)
        {
            return;
        }
        foreach (IGuideModule module in _modules)
        {
            module.Update();
        }
    }

    public static void Next()
    {
        Step++;
        Debug.Log("Guide step " + Step);
        foreach (IGuideModule module in _modules)
        {
            module.Next();
        }
    }

    public static void Destroy()
    {
        foreach (IGuideModule module in _modules)
        {
            module.Dispose();
        }
        _modules = null;
        PlayerPrefs.SetInt(LoginPanel.ALREADY_PLAYED, 1);
    }
}
