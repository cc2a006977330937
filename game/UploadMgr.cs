/*
 * Handles HTTP transfers of images, logs and a notice script, and caches downloaded avatar
 * textures. Endpoints are built from PathMgr's server addresses when the singleton is first
 * created. Each public transfer starts a coroutine on the MonoBehaviour passed to Init, so Init
 * must run first, and results come back through callbacks when the request finishes. Downloaded
 * textures go into one dictionary shared by all the download methods, so a later request for the
 * same key is answered synchronously.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;
using System.Collections.Generic;

public class UploadMgr
{
    private static UploadMgr _inst;
    public static UploadMgr Inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = new UploadMgr();
            }
            return _inst;
        }
    }

    /// <summary>
    /// Keyed by the account string, or by the full address for DownLoadPNG2. The two DownLoadPNG
    /// overloads share keys, so an entry stored by one is served to the other.
    /// </summary>
    private Dictionary<string, Texture2D> cacheTouXiang = new Dictionary<string, Texture2D>();

    private MonoBehaviour ticker;

    /// <summary>
    /// Remaining log uploads; UploadLog decrements it on each call whether or not the upload
    /// succeeds.
    /// </summary>
    public int tryUploadLog = 3;

    /// <summary>
    /// These are field initializers that read PathMgr.Inst, so PathMgr must already hold its
    /// addresses when UploadMgr.Inst is first used.
    /// </summary>
    public string screenShotURL = "http://" + PathMgr.Inst.UseServerAddress + "/file_server/img_upload.php";
    public string loadImgURL = "http://" + PathMgr.Inst.UseServerAddress + "/file_server/upload";
    public string logUploadURL = "http://" + PathMgr.Inst.UseServerAddress + "/file_server/log_upload.php";


    public string phpArgName = "file";

    public string imgFolderURL = "http://" + PathMgr.Inst.ResSeverAddress + "/file_server/upload/";

    /// <summary>
    /// The tick count is taken once, when the instance is built, and appended as a query value.
    /// </summary>
    private string noticeConfUrl = "http://" + PathMgr.Inst.UseServerAddress + "/file_server/NoticeConf.txt?random=" + DateTime.Now.Ticks;
    public string downLoadLinkUrl = "http://" + PathMgr.Inst.UseServerAddress + "/file_server/DownloadLinkText.txt?random=" + DateTime.Now.Ticks;

    public void Init(MonoBehaviour itick)
    {
        ticker = itick;
    }


    public void UploadPNG(Texture2D tex, string pngID, Action callback)
    {
        // If Init has not set ticker, this throws NullReferenceException.
        ticker.StartCoroutine(DoUploadPNG(tex, pngID, callback));
    }

    IEnumerator DoUploadPNG(Texture2D tex, string pngID, Action callback)
    {
        // The texture is encoded as JPEG and sent as image/jpg under the file name pngID, in the
        // form field named by phpArgName.
        byte[] texData = tex.EncodeToJPG();
        WWWForm form = new WWWForm();
        string fileName = pngID;
        form.AddBinaryData(phpArgName, texData, fileName, "image/jpg");
        WWW w = new WWW(screenShotURL, form);

        yield return w;

        // On error only a log line is written and callback is not called, so a caller waiting on
        // the callback gets nothing for a failure.
        if (!string.IsNullOrEmpty(w.error))
        {
            Debug.Log(w.error);
        }
        else
        {
            callback();
        }
    }

    /// <summary>
    /// 将log上传到服务器.
    /// </summary>
    /// <param name="content">Log的所有内容，按行分割</param>
    /// <param name="fileName">上传到服务器的的文件名，要求独一无二的命名</param>
    public void UploadLog(string content, string fileName)
    {
        // With the default of 3, the fourth and later calls are dropped silently.
        if (tryUploadLog <= 0) return;

        // Encoding.Default is the platform's default code page, so the bytes depend on the device.
        byte[] bytes = System.Text.Encoding.Default.GetBytes(content);
        ticker.StartCoroutine(DoUploadLog(bytes, fileName));

        --tryUploadLog;
    }

    IEnumerator DoUploadLog(byte[] bytes, string fileName)
    {
        WWWForm form = new WWWForm();
        form.AddBinaryData(phpArgName, bytes, fileName, "application/octet-stream");
        WWW w = new WWW(logUploadURL, form);

        yield return w;

        if (!string.IsNullOrEmpty(w.error))
        {
            Debug.Log(w.error);
        }
    }

    public void DownLoadPNG(string account, Sprite sprite, Action<UnityEngine.Object> callback)
    {
        Texture2D tex;
        // On a cache hit, a new Sprite with a centre pivot is made over the cached texture and
        // passed to callback before this method returns.
        if (cacheTouXiang.TryGetValue(account, out tex))
        {
            sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            callback(sprite);
            return;
        }
        ticker.StartCoroutine(DoDownLoadPNG(account, sprite, callback));

    }

    IEnumerator DoDownLoadPNG(string account, Sprite sprite, Action<UnityEngine.Object> callback)
    {
        string picPath = imgFolderURL + account + ".png";
        WWW w = new WWW(picPath);

        yield return w;
        if (!string.IsNullOrEmpty(w.error))
        {
            Debug.Log(w.error);
            // On failure the caller's sprite comes back as a fallback and nothing is cached.
            callback(sprite);
        }
        else
        {
            // The new texture takes the fallback sprite's texture size, with mipmaps and linear
            // colour; LoadImageIntoTexture then replaces its contents with the downloaded image.
            Texture2D tex = new Texture2D(sprite.texture.width, sprite.texture.height, TextureFormat.ARGB32, true, true);
            w.LoadImageIntoTexture(tex);
            Sprite retSprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            // Cached after loading, overwriting any older entry for the same account.
            cacheTouXiang[account] = tex;


            callback(retSprite);
        }
    }




    public void DownLoadPNG(string account, double spriteWidth, double spriteHeight, Action<UnityEngine.Object> callback)
    {
        Texture2D tex;
        if (cacheTouXiang.TryGetValue(account, out tex))
        {
            callback(Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)));
            return;
        }
        ticker.StartCoroutine(DoDownLoadPNG(account, spriteWidth, spriteHeight, callback));
    }

    IEnumerator DoDownLoadPNG(string account, double spriteWidth, double spriteHeight, Action<UnityEngine.Object> callback)
    {
        // Unlike the Sprite overload, this uses loadImgURL and appends no extension.
        string picPath = loadImgURL + account;
        WWW w = new WWW(picPath);

        yield return w;
        if (!string.IsNullOrEmpty(w.error))
        {
            // Failure yields null rather than a fallback sprite.
            callback(null);
        }
        else
        {
            // Width and height are truncated from double, so 64.9 becomes 64.
            Texture2D tex = new Texture2D((int)spriteWidth, (int)spriteHeight, TextureFormat.ARGB32, true, true);
            w.LoadImageIntoTexture(tex);
            Sprite retSprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            cacheTouXiang[account] = tex;


            callback(retSprite);
        }
    }




    public void DownLoadPNG2(string account, Sprite sprite, Action<UnityEngine.Object> callback)
    {
        Texture2D tex;
        if (cacheTouXiang.TryGetValue(account, out tex))
        {
            sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            callback(sprite);
            return;
        }
        ticker.StartCoroutine(DoDownLoadPNG2(account, sprite, callback));

    }

    IEnumerator DoDownLoadPNG2(string account, Sprite sprite, Action<UnityEngine.Object> callback)
    {
        // account is used as the whole address here, so that address is also the cache key.
        string picPath = account;
        WWW w = new WWW(picPath);

        yield return w;
        if (!string.IsNullOrEmpty(w.error))
        {
            Debug.Log(w.error);
            callback(sprite);
        }
        else
        {
            Texture2D tex = new Texture2D(sprite.texture.width, sprite.texture.height, TextureFormat.ARGB32, true, true);
            w.LoadImageIntoTexture(tex);
            Sprite retSprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            cacheTouXiang[account] = tex;


            callback(retSprite);
        }
    }


    /// <summary>
    /// 下载文本文件
    /// </summary>
    /// <param name="callback"></param>
    public void DownLoadNoticeConf(UnityEngine.Events.UnityAction<bool> callback)
    {
        ticker.StartCoroutine(DoDownLoadNoticeConf(callback));
    }

    IEnumerator DoDownLoadNoticeConf(UnityEngine.Events.UnityAction<bool> callback)
    {
        // The using block disposes the WWW after the callback, or on yield break.
        using (WWW www = new WWW(noticeConfUrl))
        {
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogWarning("Get Notice Conf File: " + www.error);
                callback(false);
                yield break;
            }

            // The downloaded text is run as Lua before callback(true) is invoked.
            LuaManager.inst.DoString(www.text);

            callback(true);
        }
    }
    private string GetNewFileName(string pngID)
    {
        return pngID + ".png";
    }

    public void GetSpriteVector2(RectTransform com, Sprite sprite)
    {
        // Adds 5 to each dimension of the sprite's rect, so a 100 by 40 sprite makes the
        // RectTransform 105 by 45.
        Vector2 v2 = new Vector2(sprite.rect.width + 5, sprite.rect.height + 5);
        com.sizeDelta = v2;
    }
}
