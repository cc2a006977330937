using LuaInterface;
using UnityEngine;

/// <summary>
/// Owns the Lua state: LuaConst.luaDir is on its search path and every wrapped class is bound.
/// </summary>
public class LuaManager
{
    public static LuaManager inst;

    private LuaState lua;

    public LuaManager()
    {
        inst = this;
        lua = new LuaState();
        lua.AddSearchPath(LuaConst.luaDir);
        CldBoxWrap.Register(lua);
        ColliderCheckWrap.Register(lua);
        CutPictureWrap.Register(lua);
        DownLoadMgrWrap.Register(lua);
        iTween_NamedValueColorWrap.Register(lua);
        ShakeWrap.Register(lua);
        UIUtilWrap.Register(lua);
        UnityEngine_Events_UnityEvent_stringWrap.Register(lua);
        UnityEngine_UI_InputField_SubmitEventWrap.Register(lua);
        UpdateControllerWrap.Register(lua);
        UploadMgrWrap.Register(lua);
        YiSDKMgrWrap.Register(lua);
    }

    public object[] DoFile(string fileName)
    {
        return lua.DoFile(fileName);
    }

    public object[] DoString(string chunk)
    {
        return lua.DoString(chunk);
    }

    /// <summary>
    /// Calls the global Lua function of that name; a missing one is logged.
    /// </summary>
    public object[] CallFunction(string funcName, params object[] args)
    {
        LuaFunction func = lua.GetFunction(funcName);
        if (func == null)
        {
            Debug.LogWarning("Lua function not found: " + funcName);
            return null;
        }
        return func.Call(args);
    }
}
