using System;
using QRCoder;
using UnityEngine;

/// <summary>
/// The player's invite link and QR codes: the link is the one ShareSDKCenterPlugins.Share sends,
/// and a QR code is drawn black on white with an icon in its middle.
/// </summary>
public class ShareTool : SingletonBase<ShareTool>
{
    /// <summary>
    /// Empty until LongUrlToShort has made it.
    /// </summary>
    public string ShortUrl = string.Empty;

    public string PersonalShareUrl
    {
        get { return ShareSDKCenterPlugins.OFFICIAL_URL + "cl/index_ms_az.html?id=" + LoginManager.playerId + "&Account=" + Uri.EscapeDataString(LoginManager.Account); }
    }

    /// <summary>
    /// The text the friend screen's own QR code holds: the player's account.
    /// </summary>
    public string PlayerAccount
    {
        get { return LoginManager.Account; }
    }

    /// <summary>
    /// No short-link service is named or reachable here, so the short link is the personal link itself.
    /// </summary>
    public void LongUrlToShort(Action onDone)
    {
        ShortUrl = PersonalShareUrl;
        if (onDone != null)
        {
            onDone();
        }
    }

    /// <summary>
    /// The QR code of url in a w x h texture; the icon (none when null) is scaled into the middle
    /// fifth, which the highest error correction level still reads through.
    /// </summary>
    public Sprite CreateQRCode(string url, Texture2D icon, int w, int h)
    {
        QRCodeData qr = QRCodeGenerator.GenerateQrCode(url, QRCodeGenerator.ECCLevel.H);
        int n = qr.ModuleMatrix.Count;
        Color[] pixels = new Color[w * h];
        int iconW = w / 5, iconH = h / 5;
        int iconX = (w - iconW) / 2, iconY = (h - iconH) / 2;
        for (int y = 0; y < h; y++)
        {
            for (int x = 0; x < w; x++)
            {
                // Texture rows run from the bottom, the matrix rows from the top.
                Color c = qr.ModuleMatrix[(h - 1 - y) * n / h][x * n / w] ? Color.black : Color.white;
                if (icon != null && x >= iconX && x < iconX + iconW && y >= iconY && y < iconY + iconH)
                {
                    Color ic = icon.GetPixel((x - iconX) * icon.width / iconW, (y - iconY) * icon.height / iconH);
                    c = new Color(ic.r * ic.a + c.r * (1 - ic.a), ic.g * ic.a + c.g * (1 - ic.a), ic.b * ic.a + c.b * (1 - ic.a));
                }
                pixels[y * w + x] = c;
            }
        }
        Texture2D texture = new Texture2D(w, h);
        texture.SetPixels(pixels);
        texture.Apply();
        return Sprite.Create(texture, new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// The QR code of text, 154 x 154 with no icon (the friend screen's own code).
    /// </summary>
    public Sprite CreateQRCode(string text)
    {
        return CreateQRCode(text, null, 154, 154);
    }
}
