/*
 * Exposes the DownLoadMgr class to Lua by registering a constructor, five instance methods, eight
 * read-write fields and a read-only Inst property on one class table. Register must run while the
 * LuaState is set up, before any script touches DownLoadMgr. Each callback reads its arguments
 * from the Lua stack, with slot 1 holding the DownLoadMgr instance for instance members. It then
 * calls into DownLoadMgr and returns the number of values it pushed back. Errors are caught in
 * each callback and turned into Lua errors instead of escaping across the native boundary.
 */
using System;
using LuaInterface;

public class DownLoadMgrWrap
{
	/// <summary>
	/// Everything registered between BeginClass and EndClass goes into the DownLoadMgr table, which
	/// is declared with System.Object as its base type.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(DownLoadMgr), typeof(System.Object));
		L.RegFunction("Init", Init);
		L.RegFunction("DownLoadGame", DownLoadGame);
		L.RegFunction("CanPlayGame", CanPlayGame);
		L.RegFunction("CheckNetCondition", CheckNetCondition);
		L.RegFunction("GameSize", GameSize);
		// Lua builds instances with DownLoadMgr.New(), which maps to _CreateDownLoadMgr below.
		L.RegFunction("New", _CreateDownLoadMgr);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.RegVar("gameID", get_gameID, set_gameID);
		L.RegVar("updateInfo", get_updateInfo, set_updateInfo);
		L.RegVar("needUpdateCount", get_needUpdateCount, set_needUpdateCount);
		L.RegVar("updateCount", get_updateCount, set_updateCount);
		L.RegVar("needSize", get_needSize, set_needSize);
		L.RegVar("updateSize", get_updateSize, set_updateSize);
		L.RegVar("isUpdate", get_isUpdate, set_isUpdate);
		L.RegVar("isStop", get_isStop, set_isStop);
		// The setter is null, so Inst is read-only from Lua.
		L.RegVar("Inst", get_Inst, null);
		L.EndClass();
	}
	
	/// <summary>
	/// The attribute lets ahead-of-time compiled builds hand this static method to native Lua as a
	/// callback; every callback below carries it for the same reason.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateDownLoadMgr(IntPtr L)
	{
		try
		{
			// Only the empty argument list is accepted, so New() succeeds and New(x) raises a Lua
			// error.
			int count = LuaDLL.lua_gettop(L);

			if (count == 0)
			{
				DownLoadMgr obj = new DownLoadMgr();
				ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: DownLoadMgr.New");
			}
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Init(IntPtr L)
	{
		try
		{
			// The count includes self: a call such as mgr:Init(behaviour) puts mgr in slot 1 and
			// the MonoBehaviour in slot 2.
			ToLua.CheckArgsCount(L, 2);
			DownLoadMgr obj = (DownLoadMgr)ToLua.CheckObject<DownLoadMgr>(L, 1);
			UnityEngine.MonoBehaviour arg0 = (UnityEngine.MonoBehaviour)ToLua.CheckObject<UnityEngine.MonoBehaviour>(L, 2);
			obj.Init(arg0);
			// Returning 0 tells Lua the call yields no values.
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int DownLoadGame(IntPtr L)
	{
		try
		{
			// Expects self, a string and a callback, so mgr:DownLoadGame(id, fn) passes three
			// stack slots.
			ToLua.CheckArgsCount(L, 3);
			DownLoadMgr obj = (DownLoadMgr)ToLua.CheckObject<DownLoadMgr>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			// The Lua value in slot 3 is converted to a System.Action delegate, which DownLoadMgr
			// can invoke later.
			System.Action arg1 = (System.Action)ToLua.CheckDelegate<System.Action>(L, 3);
			obj.DownLoadGame(arg0, arg1);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int CanPlayGame(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			DownLoadMgr obj = (DownLoadMgr)ToLua.CheckObject<DownLoadMgr>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			bool o = obj.CanPlayGame(arg0);
			// The bool result is pushed as a Lua boolean, and the 1 returned below says one value
			// is on the stack.
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int CheckNetCondition(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			DownLoadMgr obj = (DownLoadMgr)ToLua.CheckObject<DownLoadMgr>(L, 1);
			bool o = obj.CheckNetCondition();
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GameSize(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			DownLoadMgr obj = (DownLoadMgr)ToLua.CheckObject<DownLoadMgr>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			long o = obj.GameSize(arg0);
			// The size is pushed as a 64-bit integer rather than a Lua number, so sizes above 2^53
			// keep their exact value.
			LuaDLL.tolua_pushint64(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_gameID(IntPtr L)
	{
		// o is declared outside the try so the catch can pass the fetched object to
		// toluaL_exception. If self was nil, reading the field throws, and the error carries the
		// "attempt to index" message. The other field getters and setters follow the same pattern.
		object o = null;
		try
		{
			// ToObject is used here instead of CheckObject, so a missing or nil self is not
			// rejected up front and surfaces through the exception path.
			o = ToLua.ToObject(L, 1);
			DownLoadMgr obj = (DownLoadMgr)o;
			string ret = obj.gameID;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index gameID on a nil value");
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_updateInfo(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			DownLoadMgr obj = (DownLoadMgr)o;
			string ret = obj.updateInfo;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index updateInfo on a nil value");
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_needUpdateCount(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			DownLoadMgr obj = (DownLoadMgr)o;
			int ret = obj.needUpdateCount;
			// The int field is widened into a Lua integer; no precision is lost.
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index needUpdateCount on a nil value");
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_updateCount(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			DownLoadMgr obj = (DownLoadMgr)o;
			int ret = obj.updateCount;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index updateCount on a nil value");
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_needSize(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			DownLoadMgr obj = (DownLoadMgr)o;
			long ret = obj.needSize;
			// needSize is a long, so it goes through the int64 push for the same precision reason
			// as GameSize.
			LuaDLL.tolua_pushint64(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index needSize on a nil value");
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_updateSize(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			DownLoadMgr obj = (DownLoadMgr)o;
			long ret = obj.updateSize;
			LuaDLL.tolua_pushint64(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index updateSize on a nil value");
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_isUpdate(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			DownLoadMgr obj = (DownLoadMgr)o;
			bool ret = obj.isUpdate;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index isUpdate on a nil value");
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_isStop(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			DownLoadMgr obj = (DownLoadMgr)o;
			bool ret = obj.isStop;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index isStop on a nil value");
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Inst(IntPtr L)
	{
		try
		{
			// Pushes whatever DownLoadMgr.Inst currently returns; no self argument is read from
			// the stack.
			ToLua.PushObject(L, DownLoadMgr.Inst);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_gameID(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			DownLoadMgr obj = (DownLoadMgr)o;
			// CheckString raises a Lua error if slot 2 cannot be read as a string, so the field is
			// left unchanged.
			string arg0 = ToLua.CheckString(L, 2);
			obj.gameID = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index gameID on a nil value");
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_updateInfo(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			DownLoadMgr obj = (DownLoadMgr)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.updateInfo = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index updateInfo on a nil value");
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_needUpdateCount(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			DownLoadMgr obj = (DownLoadMgr)o;
			// luaL_checknumber returns a double and the cast truncates toward zero. Assigning 3.9
			// stores 3, and -2.7 stores -2.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.needUpdateCount = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index needUpdateCount on a nil value");
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_updateCount(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			DownLoadMgr obj = (DownLoadMgr)o;
			// Same truncating conversion as needUpdateCount: a fractional Lua number loses its
			// fraction before it is stored.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.updateCount = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index updateCount on a nil value");
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_needSize(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			DownLoadMgr obj = (DownLoadMgr)o;
			// tolua_checkint64 reads slot 2 as a 64-bit integer, so large sizes are not routed
			// through a double.
			long arg0 = LuaDLL.tolua_checkint64(L, 2);
			obj.needSize = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index needSize on a nil value");
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_updateSize(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			DownLoadMgr obj = (DownLoadMgr)o;
			// Same 64-bit read as needSize, keeping the stored byte count exact.
			long arg0 = LuaDLL.tolua_checkint64(L, 2);
			obj.updateSize = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index updateSize on a nil value");
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_isUpdate(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			DownLoadMgr obj = (DownLoadMgr)o;
			// luaL_checkboolean requires a boolean in slot 2, and the assignment runs only after
			// that check succeeds.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.isUpdate = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index isUpdate on a nil value");
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_isStop(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			DownLoadMgr obj = (DownLoadMgr)o;
			// isStop is set the same way as isUpdate. Assigning it only stores the value; any
			// effect depends on DownLoadMgr reading the field.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.isStop = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index isStop on a nil value");
		}
	}
}
