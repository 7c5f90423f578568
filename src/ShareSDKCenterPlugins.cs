/*
 * Starts sharing in two ways. The one-argument methods call methods on the current Android
 * activity through the Unity player class, passing an image path or a single string. The overloads
 * that take a PlatformType build a ShareContent and hand it to the ShareSDK component on the
 * GameObject named Main. Before each such share they look that component up again and set
 * ShareResultHandler as its handler, so the outcome is logged and failures are shown as a tip.
 */
using System.Collections;
using cn.sharesdk.unity3d;
using UnityEngine;
using System;

public class ShareSDKCenterPlugins : SingletonBase<ShareSDKCenterPlugins>
{
    /// <summary>
    /// Set anew on every platform share from the GameObject named Main, so it is null until the
    /// first such call.
    /// </summary>
    private ShareSDK ssdk;
    /// <summary>
    /// App官网地址
    /// </summary>
    public static string OFFICIAL_URL = "http://www.game-site.example/";
    public void ShareImage(string imagePath)
    {
        Debug.Log("Share imagePath, " + imagePath);
        AndroidJavaClass jclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        if (jclass != null)
        {
            AndroidJavaObject jobj = jclass.GetStatic<AndroidJavaObject>("currentActivity");
            if (jobj != null)
            {
                jobj.Call("showImageShare", imagePath);
            }
        }
    }
    public void Share(ulong id, string account)
    {
        Debug.Log("Share uid, " + id + " account, " + account);

        //调用java的分享
        AndroidJavaClass jclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        if (jclass != null)
        {
            AndroidJavaObject jobj = jclass.GetStatic<AndroidJavaObject>("currentActivity");
            if (jobj != null)
            {
                // The Java side gets uid and account joined by a pipe, e.g. uid 42 and account abc
                // give "42|abc".
                jobj.Call("showShare", id + "|" + account);
            }
        }
    }
    public void ShareImage(PlatformType type, string imagePath)
    {
        Debug.Log("ShareImage type, " + type + " imagePath, " + imagePath);

        ShareContent content = new ShareContent();
        content.SetImagePath(imagePath);

        content.SetShareType(2);
        // Find returns null when no GameObject named Main exists, and the GetComponent call would
        // then throw.
        ssdk = GameObject.Find("Main").GetComponent<ShareSDK>();
        ssdk.shareHandler = ShareResultHandler;
        ssdk.ShareContent(type, content);
    }
    public void Share(ulong uid, string account, PlatformType type)
    {
        Debug.Log("Share uid, " + uid + " account, " + account + " type, " + type);
        // Escaping keeps characters such as & or = in the account from breaking the query string
        // of the link built below.
        account = Uri.EscapeDataString(account);
        ShareContent content = new ShareContent();
        // Only the SinaWeibo text carries the link inline; other platforms get the link only
        // through SetUrl.
        if (type == PlatformType.SinaWeibo)
        {
            content.SetText("模拟丛林，强者生存，准备好了么？让我们向着食物链顶端进发吧！ " + OFFICIAL_URL + "cl/index_ms_az.html?id=" + uid + "&Account=" + account);
        }
        else
        {
            content.SetText("模拟丛林，强者生存，准备好了么？让我们向着食物链顶端进发吧！");
        }
        content.SetImageUrl("http://download.game-cdn.example/mopeImg/1.png");
        content.SetTitle("丛林大作战，体验动物进化之路！");
        // The link is OFFICIAL_URL plus a page path, with the uid and the escaped account as the
        // id and Account query values.
        content.SetUrl(OFFICIAL_URL + "cl/index_ms_az.html?id=" + uid + "&Account=" + account);
        content.SetComment("模拟丛林，强者生存，准备好了么？让我们向着食物链顶端进发吧！");
        content.SetShareType(4);
        ssdk = GameObject.Find("Main").GetComponent<ShareSDK>();
        ssdk.shareHandler = ShareResultHandler;
        ssdk.ShareContent(type, content);
    }
    void ShareResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        Debug.Log("ShareResultHandler state:" + state);
        if (state == ResponseState.Success)
        {
            Debug.Log("share result, " + MiniJSON.jsonEncode(result));
        }
        else if (state == ResponseState.Fail)
        {
            // On failure the error_msg entry of the result is shown as a 1.5 s tip, and both error
            // fields are logged.
            PopManager.ShowSimpleItem(result["error_msg"].ToString(), POP_TYPE.TIPS, 1.5f);
            Debug.Log("fail...error code=" + result["error_code"] + ";error msg=" + result["error_msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            Debug.Log("share cancel");
        }
    }
}
