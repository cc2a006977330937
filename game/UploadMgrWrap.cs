/*
 * Registers UploadMgr with a tolua LuaState so Lua scripts can create it, call its PNG and log
 * upload and download methods, and read or assign its URL and setting fields. Register opens a
 * class table, binds each static LuaCSFunction by name, then closes the table. Each binding reads
 * self and its arguments from the Lua stack by position, forwards them to UploadMgr, and returns
 * how many values it pushed back. Exceptions are caught in every binding and raised as Lua errors
 * through toluaL_exception. Inst exposes the shared static instance read-only.
 */
using LuaInterface;
using System;
using UnityEngine;
using UnityEngine.Events;
public class UploadMgrWrap
{
	/// <summary>
	/// Every RegFunction and RegVar call must stay between BeginClass and EndClass so it lands in
	/// the UploadMgr class table; moving one after EndClass would bind it outside that class.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UploadMgr), typeof(object));
		L.RegFunction("Init", new LuaCSFunction(UploadMgrWrap.Init));
		L.RegFunction("UploadPNG", new LuaCSFunction(UploadMgrWrap.UploadPNG));
		L.RegFunction("UploadLog", new LuaCSFunction(UploadMgrWrap.UploadLog));
		L.RegFunction("DownLoadPNG", new LuaCSFunction(UploadMgrWrap.DownLoadPNG));
		L.RegFunction("DownLoadPNG2", new LuaCSFunction(UploadMgrWrap.DownLoadPNG2));
		L.RegFunction("DownLoadNoticeConf", new LuaCSFunction(UploadMgrWrap.DownLoadNoticeConf));
		L.RegFunction("GetSpriteVector2", new LuaCSFunction(UploadMgrWrap.GetSpriteVector2));
		// New is the Lua-side constructor, and __tostring uses tolua's generic converter so
		// printing an UploadMgr gives a readable string.
		L.RegFunction("New", new LuaCSFunction(UploadMgrWrap._CreateUploadMgr));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		L.RegVar("tryUploadLog", new LuaCSFunction(UploadMgrWrap.get_tryUploadLog), new LuaCSFunction(UploadMgrWrap.set_tryUploadLog));
		L.RegVar("screenShotURL", new LuaCSFunction(UploadMgrWrap.get_screenShotURL), new LuaCSFunction(UploadMgrWrap.set_screenShotURL));
		L.RegVar("loadImgURL", new LuaCSFunction(UploadMgrWrap.get_loadImgURL), new LuaCSFunction(UploadMgrWrap.set_loadImgURL));
		L.RegVar("logUploadURL", new LuaCSFunction(UploadMgrWrap.get_logUploadURL), new LuaCSFunction(UploadMgrWrap.set_logUploadURL));
		L.RegVar("phpArgName", new LuaCSFunction(UploadMgrWrap.get_phpArgName), new LuaCSFunction(UploadMgrWrap.set_phpArgName));
		L.RegVar("imgFolderURL", new LuaCSFunction(UploadMgrWrap.get_imgFolderURL), new LuaCSFunction(UploadMgrWrap.set_imgFolderURL));
		L.RegVar("downLoadLinkUrl", new LuaCSFunction(UploadMgrWrap.get_downLoadLinkUrl), new LuaCSFunction(UploadMgrWrap.set_downLoadLinkUrl));
		// Passing null as the setter makes Inst readable from Lua but not assignable.
		L.RegVar("Inst", new LuaCSFunction(UploadMgrWrap.get_Inst), null);
		L.EndClass();
	}

	/// <summary>
	/// MonoPInvokeCallback lets the runtime call this method from native code under ahead-of-time
	/// compilation. Only an empty stack is accepted: UploadMgr.New() succeeds, while
	/// UploadMgr:New() passes the class table as one argument and reaches the throw branch.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateUploadMgr(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 0)
			{
				UploadMgr o = new UploadMgr();
				// PushObject hands the new instance to Lua as userdata; returning 1 tells Lua one
				// value was pushed.
				ToLua.PushObject(L, o);
				result = 1;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to ctor method: UploadMgr.New");
			}
		}
		catch (Exception ex)
		{
			// Catching here keeps managed exceptions from unwinding through native Lua frames;
			// toluaL_exception reports them as Lua errors instead.
			result = LuaDLL.toluaL_exception(L, ex);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Init(IntPtr L)
	{
		int result;
		try
		{
			// Expects exactly self and a MonoBehaviour; calling Init with only self gives a count
			// of 1 and an error before UploadMgr is touched.
			ToLua.CheckArgsCount(L, 2);
			UploadMgr uploadMgr = (UploadMgr)ToLua.CheckObject<UploadMgr>(L, 1);
			MonoBehaviour mono = (MonoBehaviour)ToLua.CheckObject<MonoBehaviour>(L, 2);
			uploadMgr.Init(mono);
			// Returning 0 means the Lua call yields no values.
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int UploadPNG(IntPtr L)
	{
		int result;
		try
		{
			// Four slots: self, the texture, the file name and a Lua function that tolua wraps as
			// a no-argument Action; any other count is rejected before the upload starts.
			ToLua.CheckArgsCount(L, 4);
			UploadMgr uploadMgr = (UploadMgr)ToLua.CheckObject<UploadMgr>(L, 1);
			Texture2D png = (Texture2D)ToLua.CheckObject(L, 2, typeof(Texture2D));
			string fileName = ToLua.CheckString(L, 3);
			Action opt = (Action)ToLua.CheckDelegate<Action>(L, 4);
			uploadMgr.UploadPNG(png, fileName, opt);
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int UploadLog(IntPtr L)
	{
		int result;
		try
		{
			// Three slots: self, the log file name and the device id, both read as strings;
			// nothing is pushed back.
			ToLua.CheckArgsCount(L, 3);
			UploadMgr uploadMgr = (UploadMgr)ToLua.CheckObject<UploadMgr>(L, 1);
			string logFileName = ToLua.CheckString(L, 2);
			string deviceID = ToLua.CheckString(L, 3);
			uploadMgr.UploadLog(logFileName, deviceID);
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DownLoadPNG(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			// The overload is picked only by stack size, not by argument types. Four slots (self,
			// url, sprite, callback) choose the Sprite version; five slots choose the version
			// taking two numbers. A four-slot call with a number where the sprite belongs still
			// takes this branch and fails in CheckObject.
			if (num == 4)
			{
				UploadMgr uploadMgr = (UploadMgr)ToLua.CheckObject<UploadMgr>(L, 1);
				string url = ToLua.CheckString(L, 2);
				Sprite prefab = (Sprite)ToLua.CheckObject(L, 3, typeof(Sprite));
				Action<UnityEngine.Object> opt = (Action<UnityEngine.Object>)ToLua.CheckDelegate<Action<UnityEngine.Object>>(L, 4);
				uploadMgr.DownLoadPNG(url, prefab, opt);
				result = 0;
			}
			else if (num == 5)
			{
				UploadMgr uploadMgr2 = (UploadMgr)ToLua.CheckObject<UploadMgr>(L, 1);
				string url2 = ToLua.CheckString(L, 2);
				// Lua numbers already arrive as doubles, so d and scale are forwarded without any
				// rounding.
				double d = (double)LuaDLL.luaL_checknumber(L, 3);
				double scale = (double)LuaDLL.luaL_checknumber(L, 4);
				Action<UnityEngine.Object> opt2 = (Action<UnityEngine.Object>)ToLua.CheckDelegate<Action<UnityEngine.Object>>(L, 5);
				uploadMgr2.DownLoadPNG(url2, d, scale, opt2);
				result = 0;
			}
			else
			{
				// Any other count, such as 3 or 6 slots, raises a Lua error naming the method.
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: UploadMgr.DownLoadPNG");
			}
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DownLoadPNG2(IntPtr L)
	{
		int result;
		try
		{
			// Same four-slot shape as the first DownLoadPNG overload, but with a fixed count check
			// instead of dispatch, and it forwards to DownLoadPNG2.
			ToLua.CheckArgsCount(L, 4);
			UploadMgr uploadMgr = (UploadMgr)ToLua.CheckObject<UploadMgr>(L, 1);
			string url = ToLua.CheckString(L, 2);
			Sprite prefab = (Sprite)ToLua.CheckObject(L, 3, typeof(Sprite));
			Action<UnityEngine.Object> opt = (Action<UnityEngine.Object>)ToLua.CheckDelegate<Action<UnityEngine.Object>>(L, 4);
			uploadMgr.DownLoadPNG2(url, prefab, opt);
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DownLoadNoticeConf(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UploadMgr uploadMgr = (UploadMgr)ToLua.CheckObject<UploadMgr>(L, 1);
			// The Lua function in slot 2 is wrapped as a UnityAction<bool>, so it will be called
			// with a single boolean.
			UnityAction<bool> call = (UnityAction<bool>)ToLua.CheckDelegate<UnityAction<bool>>(L, 2);
			uploadMgr.DownLoadNoticeConf(call);
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetSpriteVector2(IntPtr L)
	{
		int result;
		try
		{
			// Takes self, a RectTransform and a Sprite; nothing is pushed, so the Lua call returns
			// no values.
			ToLua.CheckArgsCount(L, 3);
			UploadMgr uploadMgr = (UploadMgr)ToLua.CheckObject<UploadMgr>(L, 1);
			RectTransform o = (RectTransform)ToLua.CheckObject(L, 2, typeof(RectTransform));
			Sprite s = (Sprite)ToLua.CheckObject(L, 3, typeof(Sprite));
			uploadMgr.GetSpriteVector2(o, s);
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_tryUploadLog(IntPtr L)
	{
		// o is declared before the try so the catch can pass it to toluaL_exception together with
		// a nil-index message. ToObject does no type check, so a nil self casts to null and the
		// field read throws into that catch.
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			UploadMgr uploadMgr = (UploadMgr)o;
			int tryUploadLog = uploadMgr.tryUploadLog;
			// The int field is pushed as a Lua integer; returning 1 reports one result.
			LuaDLL.lua_pushinteger(L, tryUploadLog);
			result = 1;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, o, "attempt to index tryUploadLog on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_screenShotURL(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			UploadMgr uploadMgr = (UploadMgr)o;
			string screenShotURL = uploadMgr.screenShotURL;
			// The string getters push their field with lua_pushstring and otherwise follow the
			// tryUploadLog pattern.
			LuaDLL.lua_pushstring(L, screenShotURL);
			result = 1;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, o, "attempt to index screenShotURL on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_loadImgURL(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			UploadMgr uploadMgr = (UploadMgr)o;
			string loadImgURL = uploadMgr.loadImgURL;
			LuaDLL.lua_pushstring(L, loadImgURL);
			result = 1;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, o, "attempt to index loadImgURL on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_logUploadURL(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			UploadMgr uploadMgr = (UploadMgr)o;
			string logUploadURL = uploadMgr.logUploadURL;
			LuaDLL.lua_pushstring(L, logUploadURL);
			result = 1;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, o, "attempt to index logUploadURL on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_phpArgName(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			UploadMgr uploadMgr = (UploadMgr)o;
			string phpArgName = uploadMgr.phpArgName;
			LuaDLL.lua_pushstring(L, phpArgName);
			result = 1;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, o, "attempt to index phpArgName on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_imgFolderURL(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			UploadMgr uploadMgr = (UploadMgr)o;
			string imgFolderURL = uploadMgr.imgFolderURL;
			LuaDLL.lua_pushstring(L, imgFolderURL);
			result = 1;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, o, "attempt to index imgFolderURL on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_downLoadLinkUrl(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			UploadMgr uploadMgr = (UploadMgr)o;
			string downLoadLinkUrl = uploadMgr.downLoadLinkUrl;
			LuaDLL.lua_pushstring(L, downLoadLinkUrl);
			result = 1;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, o, "attempt to index downLoadLinkUrl on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Inst(IntPtr L)
	{
		int result;
		try
		{
			// Reads no stack slots; it only pushes the static UploadMgr.Inst.
			UploadMgr instInstance = UploadMgr.Inst;
			ToLua.PushObject(L, instInstance);
			result = 1;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_tryUploadLog(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			UploadMgr uploadMgr = (UploadMgr)o;
			// Setters get self in slot 1 and the new value in slot 2. The int cast truncates
			// toward zero, so assigning 2.9 stores 2 and -1.5 stores -1.
			int tryUploadLog = (int)LuaDLL.luaL_checknumber(L, 2);
			uploadMgr.tryUploadLog = tryUploadLog;
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, o, "attempt to index tryUploadLog on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_screenShotURL(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			UploadMgr uploadMgr = (UploadMgr)o;
			// String setters check slot 2 with CheckString, so assigning something like a table
			// raises an error before the field changes.
			string screenShotURL = ToLua.CheckString(L, 2);
			uploadMgr.screenShotURL = screenShotURL;
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, o, "attempt to index screenShotURL on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_loadImgURL(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			UploadMgr uploadMgr = (UploadMgr)o;
			string loadImgURL = ToLua.CheckString(L, 2);
			uploadMgr.loadImgURL = loadImgURL;
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, o, "attempt to index loadImgURL on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_logUploadURL(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			UploadMgr uploadMgr = (UploadMgr)o;
			string logUploadURL = ToLua.CheckString(L, 2);
			uploadMgr.logUploadURL = logUploadURL;
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, o, "attempt to index logUploadURL on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_phpArgName(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			UploadMgr uploadMgr = (UploadMgr)o;
			string phpArgName = ToLua.CheckString(L, 2);
			uploadMgr.phpArgName = phpArgName;
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, o, "attempt to index phpArgName on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_imgFolderURL(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			UploadMgr uploadMgr = (UploadMgr)o;
			string imgFolderURL = ToLua.CheckString(L, 2);
			uploadMgr.imgFolderURL = imgFolderURL;
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, o, "attempt to index imgFolderURL on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_downLoadLinkUrl(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			UploadMgr uploadMgr = (UploadMgr)o;
			string downLoadLinkUrl = ToLua.CheckString(L, 2);
			// Assignments push nothing, so every setter returns 0.
			uploadMgr.downLoadLinkUrl = downLoadLinkUrl;
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, o, "attempt to index downLoadLinkUrl on a nil value");
		}
		return result;
	}
}
