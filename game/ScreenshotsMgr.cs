/*
 * Takes and deletes screenshots and waits for image files to appear, running the work as
 * coroutines on the MonoBehaviour given to Init, which must be called before StartShare,
 * StartCapScreenshot or SetTouxiang. A loaded image is passed on to a Lua function.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;

public class ScreenshotsMgr
{
    private static ScreenshotsMgr _screenshotsMgr;

    private MonoBehaviour ticker;

    public static ScreenshotsMgr Inst
    {
        get
        {
            if (null == _screenshotsMgr)
            {
                _screenshotsMgr = new ScreenshotsMgr();
            }
            return _screenshotsMgr;
        }
    }

    public void Init(MonoBehaviour itick)
    {
        ticker = itick;
    }

    public void DesShot(string path)
    {
        if (File.Exists(path))
        {
            File.Delete(path);
        }
        else
        {
            UnityEngine.Debug.Log("删除路径不存在");
        }
    }

    public void StartShare(string path, Action callback)
    {
        ticker.StartCoroutine(Share( path,callback));
    }

    IEnumerator Share(string path,Action callback)
    {
        // Polls once per frame until the file exists, then runs the callback; there is no timeout.
        while (!File.Exists(path))
        {
            yield return null;
        }
        callback();
    }

    public void StartCapScreenshot()
    {
        ticker.StartCoroutine(CaptureScreenshotJPG());
    }

    IEnumerator CaptureScreenshotJPG()
    {
        // Waits for the end of the frame so the rendered image is complete before ReadPixels
        // copies the screen.
        yield return new WaitForEndOfFrame();
        Texture2D screenshot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenshot.Apply();
        // JPG bytes at quality 40 are written to jietu.png, and the texture is destroyed
        // afterwards to free it.
        byte[] image = screenshot.EncodeToJPG(40);
        System.IO.File.WriteAllBytes(Application.persistentDataPath + "/jietu.png", image);
        UnityEngine.Object.Destroy(screenshot);
    }


    public void SetTouxiang(string imageName)
    {
        ticker.StartCoroutine(PsTouxiang(imageName));
    }

    IEnumerator PsTouxiang(string imageName)
    {
        // After the end of frame, waits each frame for the image file, loads it with WWW and
        // passes the texture to the Lua function xiangCeEditCallBack.
        yield return new WaitForEndOfFrame();
        string filename = Application.persistentDataPath + "/" + imageName;
        while (!File.Exists(filename))
        {
            yield return null;
        }
        WWW wwwTexture = new WWW("file://" + filename);
        yield return wwwTexture;
        Texture tex = wwwTexture.texture;
        Debug.Log("储存好了头像" + tex.name);
        LuaManager.inst.CallFunction("xiangCeEditCallBack", tex);

    }
}
