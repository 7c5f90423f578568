/*
 * Forwards the SDK calls to static methods of the Java class com.sdk.api.API through Unity's
 * Android bridge. It also holds button handlers for quitting, continuing and a group-join request.
 */
using UnityEngine;

public class SDKForAndroid : SDKBase
{
    private AndroidJavaClass m_jc;

    public SDKForAndroid()
    {
        // SDKManager catches any exception from this constructor and falls back to the empty
        // SDKBase.
        m_jc = new AndroidJavaClass("com.sdk.api.API");
    }

    public override void Init(int flag = 0)
    {
        if (m_jc != null)
        {
            m_jc.CallStatic("Init", 0);
        }
    }

    public override void Login()
    {
        if (m_jc != null)
        {
            m_jc.CallStatic("Login");
        }
    }

    public override void LogOut()
    {
        if (m_jc != null)
        {
            m_jc.CallStatic("LogOut");
        }
    }

    public override void Pay()
    {
        if (m_jc != null)
        {
            m_jc.CallStatic("Pay");
        }
    }

    //退出
    public void OnClickLeftBtnEvent()
    {
        Application.Quit();
    }

    //继续游戏
    public void OnClickRightBtnEvent()
    {
        Debug.Log("OnClickRightBtnEvent 被掉用了");
    }

    //申请加入QQ交流群
    public void OnClickAddGroup()
    {
        // Each native call is guarded, so a missing Java class object turns the call into a no-op.
        if (m_jc != null)
        {
            m_jc.CallStatic("OnClickAddGroupEvent");
        }
    }

	public void OnClickCloseEvent()
    {
		// Closing is handled like continuing the game, so it only writes a log line.
		OnClickRightBtnEvent();
    }

}
