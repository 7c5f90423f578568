/*
 * Captures a screenshot, shows it as a preview and passes its path to the Android image share.
 * OnShow asks Unity to write a screenshot under a random file name and keeps the panel hidden.
 * After 0.3 s, ShowContent reveals and scales in the panel and polls every 0.1 s for the file.
 * Once the file exists it is read into a preview texture; after 20 failed checks a tip is shown
 * instead. Either way, the share starts on the next frame. OnHide stops both timers, removes the
 * close listener and destroys the preview texture.
 */
using System;
using System.IO;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShareScreenshotPanel : AppModule
{
    private Button closeBtn;
    private RawImage screenshot;
    private string imagePath;
    private GameObject content;
    private string imageName;
    /// <summary>
    /// Random.Range excludes this upper bound, so file names run from ClScreenshot1 to
    /// ClScreenshot9999999.
    /// </summary>
    private readonly int maxImageIndex = 10000000;
    /// <summary>
    /// At the 0.1 s poll interval, 20 checks give the file about 2 s to appear before polling
    /// stops.
    /// </summary>
    private readonly int maxCheckScreenshotExists = 20;
    private int currentCheckScreenshotExists;
    private SharePanel m_SharePanel;
    private GameObject backGround;
    protected override void OnInit()
    {
        base.OnInit();
        content = transform.FindChild("Content").gameObject;
        backGround = transform.FindChild("BackGround").gameObject;
        closeBtn = transform.FindChild("Content/CloseBtn").gameObject.GetComponent<Button>();
        screenshot = transform.FindChild("Content/Screenshot").GetComponent<RawImage>();
        m_SharePanel = transform.FindChild("Content/SharePanel").gameObject.AddComponent<SharePanel>();
    }


    protected override void OnShow()
    {
        base.OnShow();
        m_SharePanel.Hide();
        currentCheckScreenshotExists = 0;
        content.SetActive(false);
        backGround.SetActive(false);
        CaptureScreenshot();
        // Clears any poll left from an earlier showing before ShowContent starts a new one.
        SetInterval.Clear(CheckScreenshotExists);
        SetTimeout.Start(ShowContent, 0.3f);


        string effectpath = AssetPathUtil.GetEffectPath("UI004");
        ResourceManager.GetResource(effectpath, onGetEffect);


        closeBtn.onClick.AddListener(onClose);
    }

    void onGetEffect(object obj)
    {
        GameObject g = UnityEngine.Object.Instantiate(obj as GameObject);
        g.name = "ScreenShotEffect";
        UnityEngine.Object.Destroy(g, 1.0f);
    }


    void CaptureScreenshot()
    {
        // The random suffix gives each capture its own file name, so an older file with the same
        // path is unlikely to be picked up.
        imageName = "ClScreenshot" + UnityEngine.Random.Range(1, maxImageIndex).ToString();
        Application.CaptureScreenshot(imageName);
        // With a bare file name, CaptureScreenshot writes to persistentDataPath on mobile and to
        // the project folder elsewhere, which is dataPath without /Assets.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            imagePath = Application.persistentDataPath;
        }
        else
        {
            imagePath = Application.dataPath.Replace("/Assets", null);
        }
        imagePath = Path.Combine(imagePath, imageName);
        Debug.Log("imagePath " + imagePath);
    }

    byte[] LoadFromCacheDirect()
    {
        // Reads the whole file into a single buffer sized from the stream length.
        using (Stream sourceStream = File.OpenRead(imagePath))
        {
            byte[] readBuffer = new byte[sourceStream.Length];
            int bytesRead = sourceStream.Read(readBuffer, 0, (int)sourceStream.Length);
            return readBuffer;
        }
    }



    void ShowContent()
    {
        content.SetActive(true);
        backGround.SetActive(true);
        SetInterval.Start(CheckScreenshotExists, 0.1f);
        // Runs one check at once instead of waiting 0.1 s for the first interval tick.
        CheckScreenshotExists();
        // DOKill(true) completes any running tween first; From() then scales from 0.8 up to the
        // current scale over 0.5 s.
        content.transform.DOKill(true);
        content.transform.DOScale(0.8f, 0.5f).From();
    }

    void StartShare()
    {
        // The share call is deferred to the next frame, after the preview texture has been
        // assigned in the same frame.
        MainEntry.RunInNextFrame(Share);
    }

    void Share()
    {
        ShareSDKCenterPlugins.Instance.ShareImage(imagePath);
    }

    void CheckScreenshotExists()
    {
        // The counter rises before the test, so the 20th call that finds no file ends polling.
        currentCheckScreenshotExists++;
        if (File.Exists(imagePath))
        {
            SetInterval.Clear(CheckScreenshotExists);
            byte[] bs = LoadFromCacheDirect();
            if (bs != null)
            {
                Texture2D texture = new Texture2D(1, 1, TextureFormat.RGB24, false);
                texture.LoadImage(bs);
                screenshot.texture = texture;
                StartShare();
            }
            else
            {
                PopManager.ShowSimpleItem("截屏分享失败，请稍后再试。", POP_TYPE.TIPS,1.5f);
                StartShare();
            }
        }
        else if (currentCheckScreenshotExists >= maxCheckScreenshotExists)
        {
            SetInterval.Clear(CheckScreenshotExists);
            PopManager.ShowSimpleItem("截屏分享失败，请稍后再试。", POP_TYPE.TIPS,1.5f);
            StartShare();
        }
    }


    void onClose()
    {
        Destroy();
    }


    protected override void OnHide()
    {
        base.OnHide();
        SetInterval.Clear(CheckScreenshotExists);
        SetTimeout.Clear(ShowContent);
        closeBtn.onClick.RemoveListener(onClose);
        // The texture was created in CheckScreenshotExists, so it is destroyed here to free it
        // before the next capture.
        if (screenshot.texture != null)
        {
            UnityEngine.Object.Destroy(screenshot.texture);
            screenshot.texture = null;
        }
    }

    protected override void OnDestroy()
    {
        // Calling OnHide here means destroying the panel also stops the timers and frees the
        // texture.
        OnHide();
        base.OnDestroy();
    }
}
