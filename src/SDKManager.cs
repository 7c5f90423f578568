/*
 * Singleton component that chooses an SDK backend in Awake and forwards Init, Login, LogOut and
 * Pay to it. CallBack parses messages separated by '|', whose first field names the event.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
public class SDKManager : MonoBehaviour
{
    private static SDKManager _Instance;
    private SDKBase m_SdkApi;

    /// <summary>
    /// Relies on UnityEngine.Object's bool conversion, so this is false before Awake runs or after
    /// the instance is destroyed.
    /// </summary>
    public static bool valid
    {
        get
        {
            return _Instance;
        }
    }

    public static SDKManager Instance
    {
        get
        {
            return _Instance;
        }
    }

    void Awake()
    {
        // Instance stays null until Awake runs, and the forwarding methods also need m_SdkApi,
        // which is set just below.
        _Instance = this;
        // The Android bridge; where its native class can't be created (off Android), the no-op base.
        try
        {
            m_SdkApi = new SDKForAndroid();
        }
        catch (System.Exception)
        {
            m_SdkApi = new SDKBase();
        }

    }

    public void Init(int flag = 0)
    {
        m_SdkApi.Init(0);
    }

    public void Login()
    {
        m_SdkApi.Login();
    }

    public void LogOut()
    {
        m_SdkApi.LogOut();
    }

    public void Pay()
    {
        m_SdkApi.Pay();
    }

    private void CallBack(string strAndroidToUnityParams)
    {
        Debug.Log("strAndroidToUnityParams = " + strAndroidToUnityParams);

        // For example, "SetGPS|x" splits into "SetGPS" and "x". BarcodeResult and SetGPS show
        // field 1 in a popup, while the other named events do nothing.
        string[] strList = strAndroidToUnityParams.Split('|');

        switch (strList[0])
        {
            case "QuitGameEvent":
                   
            break;

            case "BarcodeResult":
                Debug.Log("二维码扫描返回");
                PopManager.ShowSimpleItem("二维码扫描返回:" + strList[1],POP_TYPE.Normal,20);
            break;

            case "SetGPS":
                PopManager.ShowSimpleItem("GPS返回:" + strList[1],POP_TYPE.Normal,20);
            break;

            case "GetGPSError":
            break;

            case "RefreshGPS":
            break;

            case "SetPoiSearch":
            break;
        }
    }
}
