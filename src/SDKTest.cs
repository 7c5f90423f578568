/*
 * Debug overlay of four stacked 100x100 IMGUI buttons that call SDKManager's Init, Login, LogOut
 * and Pay. It needs SDKManager.Instance already set by Awake.
 */
using UnityEngine;

public class SDKTest : MonoBehaviour
{
    void OnGUI()
    {
        if (GUI.Button(new Rect( 0, 0, 100, 100), "初始化"))
        {
            SDKManager.Instance.Init();
        }

        else if (GUI.Button(new Rect(0, 100, 100, 100), "登陆" ))
        {
            SDKManager.Instance.Login();
        }

        else if (GUI.Button(new Rect(0, 200, 100, 100), "登出" ))
        {
            SDKManager.Instance.LogOut();
        }


        else if (GUI.Button(new Rect(0, 300, 100, 100), "支付" ))
        {
            SDKManager.Instance.Pay();
        }
    }
}
