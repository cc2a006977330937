using UnityEngine;

/// <summary>
/// The start, on the GameObject "MainObject": sets up the managers, Lua and the update, then runs
/// Lua's Main once the update is completed.
/// </summary>
public class Launcher : MonoBehaviour
{
    private UpdateController ctrl;

    void Awake()
    {
        gameObject.AddComponent<TickMgr>().Init();
        DownLoadMgr.Inst.Init(this);
        UploadMgr.Inst.Init(this);
        ImageMgr.Inst.Init(this);
        ScreenshotsMgr.Inst.Init(this);
        DisconnectMgr.Inst.Init();
        new LuaManager();
        ctrl = new UpdateController(this);
    }

    void WhenUpdateCompleted()
    {
        PathMgr.Inst.UpdateResMap();
        LuaManager.inst.DoFile("Main.lua");
        LuaManager.inst.CallFunction("Main", ctrl);
    }
}
