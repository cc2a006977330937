/*
 * Drives the resource update behind UpdateView. It compares version files from the package, the
 * writable folder and the resource server, then downloads the files whose server MD5 entries
 * differ from the local MD5 file. The constructor opens the view. StartUpdate, reached from the
 * view, refreshes the writable config from the package when needed and starts CheckVersion on the
 * ticker. CheckVersion then finishes, asks before using mobile data, sends the player to a new
 * install, or starts DoUpdate. Success goes through UpdateOK; network, hash or save errors go
 * through UpdateFailed.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class UpdateController
{
    /// <summary>
    /// Set by UpdateView: true for the update button, false for skip. DoUpdate checks it before
    /// each download.
    /// </summary>
    public static bool enabled;

    /// <summary>
    /// The value -1 means the version file has not been read yet. A version file holds "version" or
    /// "version,upperVersion".
    /// </summary>
    public int pkgVer = -1;
    public int wriVer = -1;
    public int netVer = -1;
    public int needUpdateCount = 0;
    public int updateCount = 0;
    public string updateInfo;
    public bool isStarted;
    /// <summary>
    /// Stays 0 while updating and becomes 1 in UpdateOK. UpdateView stops deriving the bar from
    /// Progress once it reaches 1.
    /// </summary>
    public int updateStep = 0;

    MonoBehaviour ticker;
    int localVersion;//当前正在运行的版本
    string netVersionStr;
    string localMD5Str;
    string MD5File = "MD5File.csv";
    string VersionFile = "Version.txt";
    UpdateView view;
    /// <summary>
    /// Appended as "?random=" plus this value to every server request. It is fixed for the lifetime
    /// of this instance, so it differs between runs but not between requests.
    /// </summary>
    long UrlAddNum = System.DateTime.Now.Ticks;
    string UrlAddStr = "?random=";
    string DownloadLinkFile = "DownloadLinkText.txt";
    /// <summary>
    /// Filled by DoDownLoadLink with one line per platform; OpenURL uses line i-1 for platform i.
    /// </summary>
    string[] _downloadLink = new string[50];
    int localUpperVersion;
    int netUpperVersion;

    string YijieFile = "YijieFile.txt";
    /// <summary>
    /// Filled from YijieFile split on ';'. An entry's index selects the _downloadLink line at the
    /// same index.
    /// </summary>
    string[] _yijieLink = new string[20];

    string localGameResourcesStr;

    string url = "http://" + PathMgr.Inst.ResSeverAddress + "/resource/Android/";

    int needtry=0;

    /// <summary>
    /// List IDs are wrapped in '|' so that Contains("|" + id + "|") matches whole IDs only; "|1|"
    /// does not match inside "|10|".
    /// </summary>
    public string defaultList = "|1|3|4|7|8|9|10|";  //1：图集 3：UI 4：Scripts 7：Effect 8：Char(16角色) 9：map  10:mp3
    public UpdateController(MonoBehaviour tick)
    {
        Debug.Log(url);
        ticker = tick;
        OpenViewResult();
    }
    private void OpenViewResult()
    {
        //弹出界面，并自动连接更新,不点击跳過
        string openGameList = PlayerPrefs.GetString("OpenGameList");
        // A saved OpenGameList replaces the default, and the first run stores the default.
        if (openGameList.Length > 0)
        {
            defaultList = openGameList;
        }
        else
        {
            PlayerPrefs.SetString("OpenGameList", defaultList);

        }
        // "0|" is added after saving, so the stored list never contains 0, but files with no list
        // ID, which DoUpdate treats as "0", are always selected. The list ends in '|', so this
        // yields for example "...|10|0|".
        defaultList += "0|";
        GameObject gui = GameObject.Find("StartDlg");
        view = gui.AddComponent<UpdateView>();
        view.SetData(this);
        view.Show();
    }
    public void StartUpdate()
    {
        updateStep = 0;
        // A second call after starting, or a call after skip has set enabled to false, goes
        // straight to UpdateOK.
        if (enabled && !isStarted)
        {
            CopyPkgCfgToWriteablePath();
            ticker.StartCoroutine(CheckVersion());
            isStarted = true;
        }
        else
        {
            UpdateOK();
        }
    }

    public float Progress
    {
        get
        {
            // Before DoUpdate has counted the files, needUpdateCount is 0 and progress reads 0
            // instead of dividing by zero.
            if (needUpdateCount > 0)
            {
                return (float)updateCount / needUpdateCount;
            }
            return 0;
        }
    }

    public void SetProgressBarRate(float value)
    {
        view.SetProgressRate(value);
    }

    public void TmpPreloadFinish(float value)
    {
        view.SetProgressRate(value);
    }

    public void GameStart()
    {
        view.Destroy();
        // Each channel is written as n/255, giving the RGB colour (255, 235, 178) in 0 to 1 units.
        GameObject.Find("BgCamera").GetComponent<Camera>().backgroundColor = new Color(1f / 255f * 255f, 1f / 255f * 235, 1f / 255f * 178f);
        LuaManager.inst.CallFunction("OnProgress");
    }
    public void SetTransform()
    {
        view.transform.SetAsLastSibling();
    }
    /// <summary>
    /// Decides which local version the server will be compared with. A version file "12,3" gives
    /// version 12 and upper version 3, and a missing second field leaves the upper version at 0.
    /// int.Parse throws on a non-numeric field.
    /// </summary>
    private void CopyPkgCfgToWriteablePath()
    {
        string localVerStr = FileMgr.Inst.ReadFile(PathMgr.Inst.PkgPath + VersionFile);
        string localWriteVerStr = FileMgr.Inst.ReadFile(PathMgr.Inst.WriteableLoadPath + VersionFile);
        string[] localVerStrSp;
        string[] localWriteVerStrSp;

        int pkgUpperVer=0;
        int wriUpperVer=0;
        if (!string.IsNullOrEmpty(localVerStr))
        {
            localVerStrSp = localVerStr.Split(',');
            
			pkgVer = int.Parse(localVerStrSp[0]);
            if (localVerStrSp.Length > 1)
            {
                pkgUpperVer = int.Parse(localVerStrSp[1]);
            }
        }
        if (!string.IsNullOrEmpty(localWriteVerStr))
        {
            localWriteVerStrSp = localWriteVerStr.Split(',');
			wriVer = int.Parse(localWriteVerStrSp[0]);
            if (localWriteVerStrSp.Length > 1)
            {
                wriUpperVer = int.Parse(localWriteVerStrSp[1]);
            }
        }
        // Without a package version file, localVersion is 0 and the writable values are ignored,
        // so any positive server version leads to an update.
        if (string.IsNullOrEmpty(localVerStr))
        {
            Debug.LogWarning("Pkg Version is missing!");
            localVersion = 0;
            return;
        }
        // If the writable copy is missing or older than the package, it is rebuilt from the
        // package. For example, package "12,3" against writable "11,3" clears the writable Atlas,
        // UI, Scripts, Effect and Char folders and copies the package MD5 and version files. The
        // package values then become the local versions.
        if (string.IsNullOrEmpty(localWriteVerStr) || pkgVer > wriVer || pkgUpperVer > wriUpperVer) //局部包有可能手动升级的情况，先判断局部Version跟包里版本Version
        {
            DeleteFile(PathMgr.Inst.WriteablePath + "Atlas");
            DeleteFile(PathMgr.Inst.WriteablePath + "UI");
            DeleteFile(PathMgr.Inst.WriteablePath + "Scripts");
            DeleteFile(PathMgr.Inst.WriteablePath + "Effect");
            DeleteFile(PathMgr.Inst.WriteablePath + "Char");
            Debug.Log("Copy PkgCfg to WriteablePath!");
            localMD5Str = FileMgr.Inst.ReadFile(PathMgr.Inst.PkgPath + MD5File);
            if (!FileMgr.Inst.SaveFile(PathMgr.Inst.WriteablePath + MD5File, localMD5Str))
            {
                throw new Exception("Copy MD5 File failure!");
            }
            if (!FileMgr.Inst.SaveFile(PathMgr.Inst.WriteablePath + VersionFile, localVerStr))
            {
                throw new Exception("Copy Version File failure!");
            }
            localVersion = pkgVer;
            localUpperVersion = pkgUpperVer;//以資源包裡面的Version為准
        }
        else
        {
            localVersion = wriVer;
            localUpperVersion = wriUpperVer;
        }
    }

    /// <summary>
    /// Resolves both paths to full paths and checks that the target starts with the root plus a
    /// separator. With root /w, key "UI/a" passes and "../x" fails. The added separator stops /w2
    /// from matching /w. An empty key is rejected.
    /// </summary>
    private static bool IsInsideFolder(string baseDir, string relativePath)
    {
        if (string.IsNullOrEmpty(relativePath)) return false;
        string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
        string target = Path.GetFullPath(Path.Combine(root, relativePath));
        if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            root += Path.DirectorySeparatorChar;
        return target.StartsWith(root, StringComparison.Ordinal);
    }

    private void DeleteFile(string filePath)
    {
        Debug.Log(filePath + Directory.Exists(filePath));
        if (Directory.Exists(filePath))
        {
            // The recursive delete removes the folder together with everything below it.
            Directory.Delete(filePath, true);
        }
    }
    private IEnumerator CheckVersion()
    {
        using (WWW www = new WWW(url + VersionFile+UrlAddStr+UrlAddNum))
        {
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogWarning("Try "+(needtry + 1)+" Time ! Get Server Version :" + www.error);
                UpdateFailed();
                yield break;
            }
            string[] netVerStrSp = www.text.Split(',');
            netVersionStr = www.text;
            // The server file uses the same "version,upperVersion" format, and a missing upper
            // version counts as 0.
            netVer = int.Parse(netVerStrSp[0]);
            if (netVerStrSp.Length > 1)
            {
                netUpperVersion = int.Parse(netVerStrSp[1]);
            }
            else {
                netUpperVersion = 0;
            }
        }

        // A higher upper version on the server means a hot update is not enough. The player is
        // shown the too-old popup and UpdateOK is never reached.
        if (netUpperVersion > localUpperVersion)
        {
            VersionTooOldPopup(view.notificationGO);
            yield break;
        }

        // A newer server version leads to a download. An equal or older one completes without
        // downloading.
        if (netVer > localVersion)
        {
            CheckNetCondition();
        }
        else if (netVer == localVersion)
        {
            UpdateOK();
        }
        else if (netVer < localVersion)
        {
            Debug.LogWarning("Pkg Version Over ServerVersion!");
            UpdateOK();
        }
    }

    /// <summary>
    /// Receives the answer from the mobile-data popup: true starts the download and false quits the
    /// application.
    /// </summary>
    private void StartHotFix(bool option)
    {
        if (option)
        {
            ticker.StartCoroutine(DoUpdate());
        }
        else
        {
            Application.Quit();
        }
    }
    private IEnumerator DoUpdate()
    {
        Dictionary<string, MD5Object> needUpdate = new Dictionary<string, MD5Object>();
        // localMD5Str may already hold the package MD5 copied in CopyPkgCfgToWriteablePath;
        // otherwise it is read from the writable load path.
        if (string.IsNullOrEmpty(localMD5Str))
            localMD5Str = FileMgr.Inst.ReadFile(PathMgr.Inst.WriteableLoadPath + MD5File);
        MD5Map netMD5Map;
        using (WWW www = new WWW(url + MD5File + UrlAddStr + UrlAddNum))
        {
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogWarning("Get Server MD5File: " + www.error);
                UpdateFailed();
                yield break;
            }

            string netMD5Str = www.text;
            netMD5Map = new MD5Map(netMD5Str);
        }
        // With a local MD5 file, only server files whose list ID is in defaultList are considered.
        // New files and files whose MD5 differs are queued. An unchanged file copies its local
        // path onto the server entry, so the server map saved at the end records where the file
        // lives.
        if (!string.IsNullOrEmpty(localMD5Str))
        {
            MD5Map localMD5Map = new MD5Map(localMD5Str);
            foreach (KeyValuePair<string, MD5Object> kvp in netMD5Map)
            {
                MD5Object netMD5Obj = kvp.Value;
                string listID = netMD5Obj.list;

                if (string.IsNullOrEmpty(listID)) listID = "0";

                if (defaultList.Contains("|" + listID + "|"))
                {
                    MD5Object localMD5Obj;
                    if (localMD5Map.TryGetValue(kvp.Key, out localMD5Obj))
                    {
                        netMD5Obj.path = localMD5Obj.path;
                        if (localMD5Obj.md5 != netMD5Obj.md5)
                        {
                            needUpdate.Add(netMD5Obj.key, netMD5Obj);
                        }
                    }
                    else
                    {
                        needUpdate.Add(netMD5Obj.key, netMD5Obj);
                    }
                }
            }
        }
        else
        {
            // Without any local MD5 data, every server entry is queued regardless of its list ID.
            foreach (KeyValuePair<string, MD5Object> kvp in netMD5Map)
            {
                MD5Object netMD5Obj = kvp.Value;
                needUpdate.Add(netMD5Obj.key, netMD5Obj);
            }
        }
        needUpdateCount = needUpdate.Count;
        updateCount = 0;
        Debug.Log("需要更新的文件总数:" + needUpdateCount);
        if (needUpdateCount == 0)
        {
            FileMgr.Inst.SaveFile(PathMgr.Inst.WriteablePath + VersionFile, netVersionStr);
            UpdateOK();
        }

        float totalSize = 0;
        foreach (KeyValuePair<string, MD5Object> kvp in needUpdate)
        {
            float itemSize = float.Parse(kvp.Value.size);
            totalSize += itemSize;
        }
        // Each queued file goes through a path check, a download, a hash check and a save. The
        // local MD5 file is updated after each file, so an interrupted run resumes with the
        // finished files already matching.
        foreach (KeyValuePair<string, MD5Object> kvp in needUpdate)
        {
            if (enabled)
            {
                MD5Object netMD5Obj = kvp.Value;
                string updateUrl = url + netMD5Obj.key;
                // A key that resolves outside the writable folder stops the loop before anything
                // is downloaded for it.
                if (!IsInsideFolder(PathMgr.Inst.WriteablePath, netMD5Obj.key))
                {
                    Debug.LogError("Invalid resource path: " + netMD5Obj.key);
                    break;
                }
                using (WWW downloader = new WWW(updateUrl +UrlAddStr+UrlAddNum))
                {
                    yield return downloader;
                    if (!string.IsNullOrEmpty(downloader.error))
                    {
                        Debug.LogError(downloader.error + " Failed @ " + updateUrl);
                        UpdateFailed();
                        break;
                    }

                    // The hash is checked first, and the && skips the save on a mismatch, so only
                    // verified bytes are written and counted.
                    if (FileMgr.Inst.GetHash(downloader.bytes) == netMD5Obj.md5 && FileMgr.Inst.SaveFile(PathMgr.Inst.WriteablePath + netMD5Obj.key, downloader.bytes))
                    {
                        netMD5Obj.path = PathMgr.Inst.WriteablePath + netMD5Obj.key;
                        updateCount++;

                        updateInfo = netMD5Obj.key + " " + updateCount + "/" + needUpdateCount;

                        //重新保存更新完成的Save文件（断点续传）
                        
                        SaveMD5Local(netMD5Obj);

                        // The server version file is written only after the last file. A partial
                        // run therefore keeps the old version, and the next CheckVersion starts
                        // the update again.
                        if (updateCount >= needUpdateCount)
                        {
                            netMD5Map.Save(PathMgr.Inst.WriteablePath);
                            FileMgr.Inst.SaveFile(PathMgr.Inst.WriteablePath + VersionFile, netVersionStr);
                            Debug.Log("\n更新完毕 !");
                            UpdateOK();
                        }
                    }
                    else
                    {
                        Debug.LogError("MD5 mismatch or not saved @ " + updateUrl);
                        UpdateFailed();
                        break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// A local area network connection starts downloading at once. Carrier data asks first through
    /// a popup whose answer goes to StartHotFix. With no connection, neither branch runs.
    /// </summary>
    private void CheckNetCondition()
    {
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            StartHotFix(true);
        }
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            NetConditionPopup(view.notificationGO);
        }
    }

    private void NetConditionPopup(UnityEngine.Object obj = null)
    {
        GameObject gui = obj as GameObject;
        GameObject popCanvas = GameObject.Find("PopCanvas");
        // Passing false keeps the local position, so the z push below is measured in PopCanvas
        // space. Each call adds another 1200 to the current z.
        gui.transform.SetParent(popCanvas.transform, false);
        Vector3 newPos = gui.transform.localPosition;
        gui.transform.localPosition = new Vector3(newPos.x, newPos.y, newPos.z+1200);
        InfomationPopupView popupCtrl = PopupView(gui);
        popupCtrl.SetCallback(StartHotFix);
        popupCtrl.Show();
        popupCtrl.SetContent("然而你使用的并不是wifi，流量很要命哦");
    }
    private void VersionTooOldPopup(UnityEngine.Object obj = null)
    {
        // Starts the download-link fetch. OpenURL reads _downloadLink, which this fetch fills only
        // when it completes.
        LoadText();
        GameObject gui = obj as GameObject;
        GameObject popCanvas = GameObject.Find("PopCanvas");
        gui.transform.SetParent(popCanvas.transform, false);
        Vector3 newPos = gui.transform.localPosition;
        gui.transform.localPosition = new Vector3(newPos.x, newPos.y, newPos.z + 1200);
        InfomationPopupView popupCtrl = PopupView(gui);
        popupCtrl.SetCallback(OpenURL);
        popupCtrl.Show();

        popupCtrl.SentContent2Download("\u4eb2\uff0c\u7248\u672c\u592a\u8001\u4e86\uff0c\u5feb\u53bb\u66f4\u65b0\u54df!\r\n\u66f4\u591a\u8d44\u8baf\u5173\u6ce8https://www.gamesite.example/product/cat");

    }

    private void TryToConnectNetPopup(UnityEngine.Object obj = null)
    {
        GameObject gui = obj as GameObject;
        GameObject popCanvas = GameObject.Find("PopCanvas");
        gui.transform.SetParent(popCanvas.transform, false);
        Vector3 newPos = gui.transform.localPosition;
        gui.transform.localPosition = new Vector3(newPos.x, newPos.y, newPos.z + 1200);
        InfomationPopupView popupCtrl = PopupView(gui);
        popupCtrl.SetCallback(RetryCheckVersion);
        popupCtrl.Show();
        popupCtrl.SentContentExit("陛下，连接网络失败" + needtry + "次了，奴婢做不到啊");
    }
    private void LeaveGamePopup(UnityEngine.Object obj = null)
    {
        GameObject gui = obj as GameObject;
        GameObject popCanvas = GameObject.Find("PopCanvas");
        gui.transform.SetParent(popCanvas.transform, false);
        Vector3 newPos = gui.transform.localPosition;
        gui.transform.localPosition = new Vector3(newPos.x, newPos.y, newPos.z + 1200);
        // No component is added here: the two earlier failures have already run
        // TryToConnectNetPopup on the same object, which added the popup view.
        InfomationPopupView popupCtrl = gui.GetComponent<InfomationPopupView>();
        popupCtrl.SetCallback(QuitGame);
        popupCtrl.Show();
        popupCtrl.SentContentExit("陛下，奴婢实在是做不到啊");
    }

    /// <summary>
    /// The popup's view, added on the first popup and kept for the later ones.
    /// </summary>
    private InfomationPopupView PopupView(GameObject gui)
    {
        // The popup view is added on the first popup and reused for the later ones.
        InfomationPopupView popupCtrl = gui.GetComponent<InfomationPopupView>();
        if (popupCtrl == null) popupCtrl = gui.AddComponent<InfomationPopupView>();
        return popupCtrl;
    }

    /// <summary>
    /// A failed version check or update step asks to retry the version check; the third failure
    /// leaves the game.
    /// </summary>
    private void UpdateFailed()
    {
        // needtry is never reset. Failures 1 and 2 offer a retry, and failure 3 shows the leave
        // popup, whose button quits.
        needtry++;
        if (needtry < 3)
        {
            TryToConnectNetPopup(view.notificationGO);
        }
        else
        {
            LeaveGamePopup(view.notificationGO);
        }
    }

    private void UpdateOK()
    {
        // Setting updateStep to 1 stops UpdateView from driving the bar from the counts.
        // SendMessage calls WhenUpdateCompleted on the ticker's components.
        updateStep = 1;
        ticker.SendMessage("WhenUpdateCompleted");
    }
    private void QuitGame(bool option)
    {
        Application.Quit();
    }

    private void RetryCheckVersion(bool option)
    {
        // A retry reruns only the server version check; the local versions read earlier are kept.
        ticker.StartCoroutine(CheckVersion());
    }
    private void OpenURL(bool option)
    {
        // For platform 999, the SDK channel ID is looked up among the ';'-separated entries of
        // YijieFile. Every matching index opens the _downloadLink line at that same index.
        if (SDKMgr.Inst.GetPlatformData() == 999)    //如果易接返回羈，需要判断易接ID
        {
            //返回易接渠道ID
            string YJID = YiSDKMgr.Inst.GetChannelID();

            string YJText = FileMgr.Inst.ReadFile(PathMgr.Inst.PkgPath + YijieFile);
            if (!string.IsNullOrEmpty(YJText))
            {
                _yijieLink = YJText.Split(';');
            }


            for (int i = 0; i < _yijieLink.Length; i++)
            {

                if (_yijieLink[i] == YJID)
                    Application.OpenURL(_downloadLink[i]);
            }
        }
        else {
            // Other platforms use line platform-1 of the link file and open its first
            // ';'-separated field, so platform 2 opens the first field of the second line.
            string nLink = _downloadLink[SDKMgr.Inst.GetPlatformData() - 1];
            string[] link = nLink.Split(';');

            Debug.Log("downLink[0]" + link[0]);
            Application.OpenURL(link[0]);
        }

        // The application quits after opening the link, so a new install is required.
        Application.Quit();
    }

    private IEnumerator DoDownLoadLink()
    {
        Debug.Log(UploadMgr.Inst.downLoadLinkUrl);
        using (WWW www = new WWW(UploadMgr.Inst.downLoadLinkUrl))
        {
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogWarning("Get Notice Conf File: " + www.error);
                yield break;
            }
            string locDLText = www.text;
            // The file is split on '\n' only, giving one entry per line in file order.
            _downloadLink = locDLText.Split('\n');
        }

    }

    private void LoadText() 
    {
        ticker.StartCoroutine(DoDownLoadLink());
    }
    private void SaveMD5Local(MD5Object netMD5Obj)
    {

        // The local MD5 file is reread before each save, so the file on disk, not a cached copy,
        // accumulates the finished files. When it is empty, nothing is written here.
        localMD5Str = FileMgr.Inst.ReadFile(PathMgr.Inst.WriteableLoadPath + MD5File);
        if (!string.IsNullOrEmpty(localMD5Str))
        {
            MD5Map localMD5Map = new MD5Map(localMD5Str);
            MD5Object localMD5Obj;
            if (localMD5Map.TryGetValue(netMD5Obj.key, out localMD5Obj))
            {
                localMD5Obj.path = netMD5Obj.path;
                localMD5Obj.md5 = netMD5Obj.md5;
                localMD5Obj.list = netMD5Obj.list;
                localMD5Obj.size = netMD5Obj.size;
            }
            else
            {
                localMD5Map.Add(netMD5Obj.key, netMD5Obj);
            }
            // The whole map is rewritten with the new or updated entry.
            localMD5Map.Save(PathMgr.Inst.WriteablePath);
        }
    }

}
