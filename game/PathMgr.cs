/*
 * Resolves file locations for an Android build and reads server addresses, as a lazily created
 * singleton. The constructor fixes a read-only package path under streaming assets and a writeable
 * path under persistent data, and parses the server config. UpdateResMap may then load an MD5 map
 * that GetResPath consults before falling back to the package path, while GetStreamingAsset and
 * GetLuaBundle prefer a file already present in the writeable path.
 */
using UnityEngine;

using LuaInterface;
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;

public class PathMgr
{
    public const string VersionFile = "Version.txt";
    public const string MD5File = "MD5File.csv";
    public const string GameResourcsFile = "GameResourcesList.csv";
    public const string UrlAddStr = "?random=";

    public string ResSeverAddress;

	//此地址用于判断网页是否在线的   原生api检查都行的 iis也能 这个登陆服务器都这个地址
	public string UseServerAddress;


    public string AppSeverAddress;
    public string AppSeverPort;
  
	private static PathMgr _inst;

    private string pkgPath;
    private string writeablePath;
    private string writeableLoadPath;

    private MD5Map resMap;

    public const string header = "file:///";

    public static PathMgr Inst
    {
        get
        {
            if(null == _inst)
            {
                _inst = new PathMgr();
            }

            return _inst;
        }
    }

    public PathMgr()
    {
		// Logs the stack of whatever first created the instance.
		string stackInfo = new System.Diagnostics.StackTrace().ToString();
		Debug.Log("Stack Info:"+stackInfo);
        //streaming路径
		string streamingPath = Application.streamingAssetsPath + "/Resources/"; 
		//sd卡路径
		writeablePath = Application.persistentDataPath + "/Resources/";
        string sys = "Android/";
		pkgPath =  streamingPath + sys;
        writeablePath += sys;
		writeableLoadPath = header + writeablePath;

		string cfgFile = FileMgr.Inst.ReadFile(Application.streamingAssetsPath+"/Config/ServerCfg.txt");
		// Values sit at odd indices of the '|'-split text: "a|X|b|Y|c|Z" gives resource server X,
		// app server Y and port Z; fewer than six parts throws on index 5.
		string[] cfgInfo = cfgFile.Split('|');
		ResSeverAddress = cfgInfo[1];//资源服务器地址
		AppSeverAddress = cfgInfo[3];//应用服务器地址
		AppSeverPort = cfgInfo[5];//端口
        // A fourth value at index 7 is optional; without it a built-in address is used.
        if(cfgInfo.Length >= 8)
        {
            UseServerAddress = cfgInfo[7];
        }
        else
        {
            UseServerAddress = "203.0.113.10:9040";
        }
        Debug.Log("资源服务器地址:" + ResSeverAddress + " 应用服务器地址:" + AppSeverAddress + ":" + AppSeverPort + "用户服务器地址:"+ UseServerAddress);
    }

    public string PkgPath
    {
        get{ return pkgPath; }
    }

    public string WriteablePath
    {
        get{ return writeablePath; }
    }

    public string WriteableLoadPath
    {
        get{ return writeableLoadPath; }
    }

    public void UpdateResMap()
    {
        if(UpdateController.enabled)
        {
            string content = FileMgr.Inst.ReadFile(Inst.WriteableLoadPath + MD5File);
            resMap = new MD5Map(content);
        }
    }

    public string GetResPath(string resKey)
    {

		string fileName = pkgPath + resKey;
        // Before UpdateResMap has loaded a map every key resolves to the package path, as does a
        // missing key or an entry with an empty path.
        if(null == resMap)
        {
            return fileName;
        }

        MD5Object resObj;
        if(resMap.TryGetValue(resKey, out resObj))
        {
            if(resObj.path != "")
            {
				//get local resource
                return "file://" + resObj.path;

            }
        }
        return fileName;
    }
    public string GetLuaBundle()
    {
		string scriptName  = "";
		// IntPtr.Size is 4 in a 32-bit process, selecting the scripts32 bundle, and scripts64
		// otherwise.
		if(System.IntPtr.Size == 4)
		{
			scriptName = "32";
		}
		else
		{
			scriptName = "64";
		}
		return GetStreamingAsset ("Scripts/scripts"+scriptName+".assetbundle");
    }

	public string GetStreamingAsset(string path)//读取可写路径的 assetbundle全路径
	{
        string fileName = writeablePath + path;
		Debug.Log (fileName);
        // A file already in the writeable path wins; otherwise the path points inside the packaged
        // application under Application.dataPath.
        if (File.Exists(fileName))
        {
            Debug.Log("use cached file: " + fileName);
            return fileName;
        }
        Debug.Log("android使用打包时候的文件" + Application.dataPath + "!assets/Resources/Android/" + path);
		return Application.dataPath + "!assets/Resources/Android/" + path;
	}
}
