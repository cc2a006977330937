/*
 * Holds static Lua settings: source script folders relative to the data path, an OS-named folder
 * under persistent storage, and socket and debugger switches.
 */
using UnityEngine;

public static class LuaConst
{
	public static string luaDir = Application.dataPath + "/../../LuaScripts/";
	public static string toluaDir = LuaConst.luaDir + "Framework/ToLua/Lua/";
	public static string osDir = "Android";
	public static string luaResDir = string.Format("{0}/{1}/Lua", Application.persistentDataPath, LuaConst.osDir);
	public static string zbsDir = LuaConst.luaResDir + "/mobdebug/";
	public static bool openLuaSocket = true;
	public static bool openLuaDebugger = false;
}
