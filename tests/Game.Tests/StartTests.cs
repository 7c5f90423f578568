/*
 * Two smoke tests start a run with only a temporary persist directory. One checks that MainEntry's
 * startup reads its settings and begins booting; the other drives AlertUI buttons and PopManager
 * item expiry directly.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void MainEntryBootsThroughTheHostLoop()
    {
        StringWriter log = new StringWriter();
        TextWriter stdout = Console.Out;
        // Console output is captured so the boot progress line can be waited for, and finally
        // restores it even when an assertion fails.
        Console.SetOut(log);
        try
        {
            GameRun.NewRun(Path.Combine(Path.GetTempPath(), "StartTests-" + Guid.NewGuid().ToString("N")));

            // Awake has read the settings; a test could point them at its own server here.
            Assert.Same(MainEntry.Instance, EngineHost.Find("Main").GetComponent<MainEntry>());
            Assert.Equal("127.0.0.1", Initiator.instance.serverIP);
            Assert.Equal("18080", Initiator.instance.serverPort);

            Assert.True(EngineHost.RunUntil(() => log.ToString().Contains("Boot 1/4"), 10));
        }
        finally
        {
            Console.SetOut(stdout);
        }
    }
}

public class PopupTests
{
    [Fact]
    public void AlertButtonsRunTheirCallbacksAndPopItemsGoAfterTheirTime()
    {
        GameRun.NewRun(Path.Combine(Path.GetTempPath(), "PopupTests-" + Guid.NewGuid().ToString("N")));
        int confirmed = 0, cancelled = 0;

        AlertUI.Show("服务器维护中", () => confirmed++, EnumAlertStyle.BLUE_BUYI, () => cancelled++, "登录");
        Assert.Contains("服务器维护中", EngineHost.Tree("TopUIRoot/AlertUI"));
        // This style hides BtnCancel, leaving only the confirm button.
        Assert.False(EngineHost.Find("TopUIRoot/AlertUI/Btns/BtnCancel").activeSelf);
        EngineHost.Click("TopUIRoot/AlertUI/Btns/BtnConfirm");
        Assert.Equal(1, confirmed);
        Assert.False(EngineHost.Find("TopUIRoot/AlertUI").activeSelf);

        AlertUI.Show("确定离开队伍么？", () => confirmed++, EnumAlertStyle.DOUBLE, () => cancelled++, "确定", "取消");
        EngineHost.Click("TopUIRoot/AlertUI/Btns/BtnCancel");
        Assert.Equal(1, cancelled);
        // Cancel runs only the cancel callback.
        Assert.Equal(1, confirmed);

        PopManager.ShowSimpleItem("账号不存在", POP_TYPE.EVIL, 1.5f);
        EngineHost.Tick(1f);
        Assert.Contains("账号不存在", EngineHost.Tree());
        // Thirty steps of 0.1 s after the first 1 s take the item well past its 1.5 s.
        EngineHost.RunUntil(() => false, 30, 0.1f);
        Assert.DoesNotContain("账号不存在", EngineHost.Tree());
    }
}
