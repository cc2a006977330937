/*
 * Downloads the resource files of one game ID as a coroutine on the MonoBehaviour given to Init,
 * which must be called before DownLoadGame. The MD5 manifest is read from the writable path, or
 * from the package path if that yields nothing. DoUpdate keeps the entries whose list matches the
 * ID, then fetches, hash-checks and saves each one. Callers can poll the public counters and
 * updateInfo for progress. isUpdate blocks a second download while one runs, and isStop asks the
 * running one to end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DownLoadMgr {
	private static DownLoadMgr _inst;
	private MonoBehaviour ticker;
	private MD5Map md5Map;

	private string MD5File = "MD5File.csv";
	public string updateInfo;
	public string gameID = "0";
	public int needUpdateCount;
	public int updateCount;
	public long needSize;
	public long updateSize;
	public bool isUpdate = false;
	public bool isStop = false;

	/// <summary>
	/// This initializer reads PathMgr.Inst when Inst first creates the object, so the server
	/// address is fixed from then on.
	/// </summary>
	string url = "http://" + PathMgr.Inst.ResSeverAddress + "/resource/Resources/Android/";

    public static DownLoadMgr Inst {
		get {
			if (_inst == null) {
				_inst = new DownLoadMgr();
			}
			return _inst;
		}
	}


	public void Init (MonoBehaviour itick) {
		ticker = itick;
	}

    public void DownLoadGame(string ID,Action callback) {
        string md5Text = FileMgr.Inst.ReadFile(PathMgr.Inst.WriteableLoadPath + MD5File);
        if (string.IsNullOrEmpty(md5Text)) {
            md5Text = FileMgr.Inst.ReadFile(PathMgr.Inst.PkgPath + MD5File);
        }
        // The download starts only when a manifest was found and no download is running; otherwise
        // the request is logged and dropped, and callback never runs.
        if (!string.IsNullOrEmpty(md5Text)&&!isUpdate) {
            gameID = ID;
            md5Map = new MD5Map(md5Text);
            isUpdate = true;
            isStop=false;
            ticker.StartCoroutine(DoUpdate(callback));
        } else {
            Debug.Log("找不到" + MD5File +",或者正在下载其他游戏");
        }
    }

    private IEnumerator DoUpdate(Action callback) {
        Dictionary<string, MD5Object> needUpdateFile = new Dictionary<string, MD5Object>();
        // An entry with an empty list value counts as game "0"; each size is parsed as a long, so
        // a non-numeric size throws.
        foreach (KeyValuePair<string, MD5Object> item in md5Map) {
            MD5Object netMD5Obj = item.Value;
            string listID = netMD5Obj.list;
            if (string.IsNullOrEmpty(listID)) {
                listID = "0";
            }
            if (listID == gameID) {
                needUpdateFile.Add(netMD5Obj.key, netMD5Obj);
                needSize += long.Parse(netMD5Obj.size);
            }
        }
        needUpdateCount = needUpdateFile.Count;
        // With nothing to fetch, the ID is appended to the pipe-separated PlayerPrefs list and
        // callback fires at once; the loop below then has no entries.
        if(needUpdateCount == 0) {
            Debug.Log("游戏ID:" + gameID + "," + needUpdateCount + "个文件下载完毕 !");
            string gameListStringKey = "OpenGameList";
            string gameListString = PlayerPrefs.GetString(gameListStringKey) + gameID + "|";
            PlayerPrefs.SetString(gameListStringKey, gameListString);
            gameID = "0";
            isUpdate = false;
            callback();
        }
        foreach (KeyValuePair<string, MD5Object> item in needUpdateFile) {
            MD5Object netMD5Obj = item.Value;
            string updateUrl = url + netMD5Obj.key;
            // Files are fetched one at a time. An HTTP error, a stop request, or a hash or save
            // failure resets state and ends the coroutine without calling callback.
            using(WWW wwwData = new WWW(updateUrl)) {
                yield return wwwData;
                if (!string.IsNullOrEmpty(wwwData.error)) {
                    Debug.Log(wwwData.error + " Failed @ " + updateUrl);
                    ResetUpdate();
                    break;
                }
                // isStop is only seen after the current file has finished downloading, and that
                // file is not saved.
                if (isStop) {
                    Debug.Log("游戏ID:" + gameID + ",停止下载!");
                    ResetUpdate();
                    isStop = false;
                    break;
                }
                // GetHash yields lowercase hex, so the manifest md5 must be in the same form to
                // match; the hash is checked before anything is written.
                if (FileMgr.Inst.GetHash(wwwData.bytes) == netMD5Obj.md5 && FileMgr.Inst.SaveFile(PathMgr.Inst.WriteablePath + netMD5Obj.key, wwwData.bytes)) {
                    netMD5Obj.path = PathMgr.Inst.WriteablePath + netMD5Obj.key;
                    updateCount++;
                    updateSize += long.Parse(netMD5Obj.size);
                    // For example, finishing the second of five files, named a.png, gives "a.png
                    // 2/5".
                    updateInfo = netMD5Obj.key + " " + updateCount + "/" + needUpdateCount;
                    if (updateCount >= needUpdateCount) {
                        // The manifest is saved only once every file is in, by which point each
                        // fetched entry's path points at its writable copy.
                        md5Map.Save(PathMgr.Inst.WriteablePath);
                        Debug.Log("游戏ID:" + gameID + "," + needUpdateCount + "个文件下载完毕 !");
                        string gameListStringKey = "OpenGameList";
                        string gameListString = PlayerPrefs.GetString(gameListStringKey) + gameID + "|";
                        PlayerPrefs.SetString(gameListStringKey, gameListString);
                        ResetUpdate();
                        PathMgr.Inst.UpdateResMap();
                        callback();
                    }
                } else {
                    Debug.Log("MD5 mismatch or not saved @ " + updateUrl);
                    ResetUpdate();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Clears progress and unlocks DownLoadGame; isStop is left for the caller to clear.
    /// </summary>
    private void ResetUpdate() {
        gameID = "0";
        updateCount = 0;
        needUpdateCount = 0;
        updateSize = 0;
        needSize = 0;
        isUpdate = false;
    }

    public bool CanPlayGame(string ID) {
        string gameListKey = "OpenGameList";
        string gameListValue = PlayerPrefs.GetString(gameListKey);
        // The ID must be enclosed by pipes, so "1" does not match a stored "11".
        if (!gameListValue.Contains("|" + ID + "|")) {
            return false;
        }
        return true;
    }

    public bool CheckNetCondition() {
        // Only a local-area connection counts as suitable; mobile data and no connection both give
        // false.
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) {
            return true;
        }else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) {
            return false;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Sums one game's manifest sizes without downloading. For example, entries with list "", "3",
    /// "3" and sizes 10, 20, 30 give 50 for "3" and 10 for "0". Every size is parsed, so a bad size
    /// anywhere throws.
    /// </summary>
    public long GameSize(string ID) {
        string md5Text = FileMgr.Inst.ReadFile(PathMgr.Inst.WriteableLoadPath + MD5File);
        if (string.IsNullOrEmpty(md5Text)) {
            md5Text = FileMgr.Inst.ReadFile(PathMgr.Inst.PkgPath + MD5File);
        }
        MD5Map md5Map = new MD5Map(md5Text);
        long fileSize = 0;
        foreach (KeyValuePair<string, MD5Object> item in md5Map) {
            MD5Object netMD5Obj = item.Value;
            string listID = netMD5Obj.list;
            if (string.IsNullOrEmpty(listID)) {
                listID = "0";
            }
            long size = long.Parse(netMD5Obj.size);
            if (listID==ID) {
                fileSize += size;
            }
        }
        return fileSize;
    }
}
