/*
 * Exposes UpdateController to Lua scripts through the ToLua binding layer. Register declares the
 * Lua class and maps each Lua-visible name to one of the static callbacks below. Every callback
 * reads its arguments from the Lua stack, forwards them to an UpdateController instance or static
 * member, and returns how many values it pushed back. Any exception is caught inside the callback
 * and turned into a Lua error, so no managed exception crosses into native Lua code.
 */
using System;
using UnityEngine;
using LuaInterface;
public class UpdateControllerWrap
{
	/// <summary>
	/// Must run against the LuaState before any script uses UpdateController. The BeginClass and
	/// EndClass calls bracket every RegFunction and RegVar call, and registrations outside that
	/// pair would not belong to this class.
	/// </summary>
	public static void Register(LuaState L)
	{
		// The Lua class is given object as its base type. The final null means no extra metatable
		// is supplied.
		L.BeginClass(typeof(UpdateController), typeof(object), null);
		L.RegFunction("StartUpdate", new LuaCSFunction(StartUpdate));
		L.RegFunction("SetProgressBarRate", new LuaCSFunction(SetProgressBarRate));
		L.RegFunction("TmpPreloadFinish", new LuaCSFunction(TmpPreloadFinish));
		L.RegFunction("GameStart", new LuaCSFunction(GameStart));
		L.RegFunction("SetTransform", new LuaCSFunction(SetTransform));
		// Lua scripts construct instances with UpdateController.New(behaviour), which goes to
		// _CreateUpdateController rather than to a method named New.
		L.RegFunction("New", new LuaCSFunction(_CreateUpdateController));
		// Uses ToLua's shared string conversion, so tostring on an instance needs no wrapper of
		// its own here.
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		// Unlike the other variables, enabled is static on UpdateController. Its getter and setter
		// never read the instance from stack slot 1, so every instance sees the same value.
		L.RegVar("enabled", new LuaCSFunction(get_enabled), new LuaCSFunction(set_enabled));
		L.RegVar("needUpdateCount", new LuaCSFunction(get_needUpdateCount), new LuaCSFunction(set_needUpdateCount));
		L.RegVar("updateCount", new LuaCSFunction(get_updateCount), new LuaCSFunction(set_updateCount));
		L.RegVar("pkgVer", new LuaCSFunction(get_pkgVer), new LuaCSFunction(set_pkgVer));
		L.RegVar("wriVer", new LuaCSFunction(get_wriVer), new LuaCSFunction(set_wriVer));
		L.RegVar("netVer", new LuaCSFunction(get_netVer), new LuaCSFunction(set_netVer));
		L.RegVar("updateInfo", new LuaCSFunction(get_updateInfo), new LuaCSFunction(set_updateInfo));
		L.RegVar("isStarted", new LuaCSFunction(get_isStarted), new LuaCSFunction(set_isStarted));
		L.RegVar("updateStep", new LuaCSFunction(get_updateStep), new LuaCSFunction(set_updateStep));
		L.RegVar("defaultList", new LuaCSFunction(get_defaultList), new LuaCSFunction(set_defaultList));
		// The setter is null, so Progress is read-only from Lua. No set_Progress callback exists
		// for it.
		L.RegVar("Progress", new LuaCSFunction(get_Progress), null);
		L.EndClass();
	}

	/// <summary>
	/// The attribute marks the method as a native-callable LuaCSFunction. The return value is the
	/// number of results left on the Lua stack.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateUpdateController(IntPtr L)
	{
		try
		{
			// lua_gettop gives the number of arguments passed to New. Only a count of exactly 1 is
			// accepted.
			int count = LuaDLL.lua_gettop(L);

			if (count == 1)
			{
				// CheckObject raises an error when slot 1 is not a MonoBehaviour. A Lua table or
				// number passed here fails before the constructor runs.
				MonoBehaviour arg0 = (MonoBehaviour)ToLua.CheckObject<MonoBehaviour>(L, 1);
				UpdateController obj = new UpdateController(arg0);
				ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				// Calls with zero or two or more arguments, for example New() or New(a, b), end
				// here with a Lua error instead of a partly built object.
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: UpdateController.New");
			}
		}
		catch (Exception e)
		{
			// Turns a managed exception, including one thrown by the UpdateController constructor,
			// into a Lua error at the call site.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int StartUpdate(IntPtr L)
	{
		try
		{
			// The count includes the receiver, so obj:StartUpdate() has one argument. Calling it
			// with any extra argument is rejected.
			ToLua.CheckArgsCount(L, 1);
			UpdateController obj = (UpdateController)ToLua.CheckObject<UpdateController>(L, 1);
			obj.StartUpdate();
			// Returning 0 tells Lua the call produced no results.
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetProgressBarRate(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UpdateController obj = (UpdateController)ToLua.CheckObject<UpdateController>(L, 1);
			// luaL_checknumber returns a double and the cast narrows it to float. For example, 0.1
			// becomes the nearest float, about 0.100000001.
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.SetProgressBarRate(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int TmpPreloadFinish(IntPtr L)
	{
		try
		{
			// Two arguments means the receiver plus the number, as in obj:TmpPreloadFinish(1).
			ToLua.CheckArgsCount(L, 2);
			UpdateController obj = (UpdateController)ToLua.CheckObject<UpdateController>(L, 1);
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.TmpPreloadFinish(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GameStart(IntPtr L)
	{
		try
		{
			// GameStart takes no arguments besides the receiver, so the expected count is 1.
			ToLua.CheckArgsCount(L, 1);
			UpdateController obj = (UpdateController)ToLua.CheckObject<UpdateController>(L, 1);
			obj.GameStart();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetTransform(IntPtr L)
	{
		try
		{
			// Like GameStart, SetTransform accepts only the receiver. obj:SetTransform(x) fails
			// the count check.
			ToLua.CheckArgsCount(L, 1);
			UpdateController obj = (UpdateController)ToLua.CheckObject<UpdateController>(L, 1);
			obj.SetTransform();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_enabled(IntPtr L)
	{
		try
		{
			// Stack slot 1 is not read here because enabled is static.
			LuaDLL.lua_pushboolean(L, UpdateController.enabled);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_needUpdateCount(IntPtr L)
	{
		// o is declared outside the try block so that the catch block can still see whatever was
		// read from slot 1.
		object o = null;

		try
		{
			// ToObject does not check the type. A wrong type only fails at the cast on the next
			// line, and that failure is caught below.
			o = ToLua.ToObject(L, 1);
			int ret = ((UpdateController)o).needUpdateCount;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			// Both o and the message are handed to toluaL_exception, so the error can describe an
			// index on a nil value when slot 1 held no object.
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
			int ret = ((UpdateController)o).updateCount;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index updateCount on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_pkgVer(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			int ret = ((UpdateController)o).pkgVer;
			// The field is pushed as a Lua integer, so scripts read it back without any fractional
			// part.
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index pkgVer on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_wriVer(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			int ret = ((UpdateController)o).wriVer;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index wriVer on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_netVer(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			int ret = ((UpdateController)o).netVer;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index netVer on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_updateInfo(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			// The string getters push with lua_pushstring, and the setters for these fields read
			// back with ToLua.CheckString.
			string ret = ((UpdateController)o).updateInfo;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index updateInfo on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_isStarted(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			// The bool is pushed as a Lua boolean, not as the number 0 or 1.
			bool ret = ((UpdateController)o).isStarted;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index isStarted on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_updateStep(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			int ret = ((UpdateController)o).updateStep;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index updateStep on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_defaultList(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			string ret = ((UpdateController)o).defaultList;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index defaultList on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Progress(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			// The float widens to double for lua_pushnumber, so any rounding already in Progress
			// is what scripts see.
			float ret = ((UpdateController)o).Progress;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index Progress on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_enabled(IntPtr L)
	{
		try
		{
			// The value comes from slot 2 because a field assignment passes the receiver in slot 1
			// and the new value in slot 2. A non-boolean value such as 1 is rejected instead of
			// converted.
			UpdateController.enabled = LuaDLL.luaL_checkboolean(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_needUpdateCount(IntPtr L)
	{
		object o = null;

		try
		{
			// The setters follow the getter pattern. Slot 1 holds the target object and is read
			// without a type check, and a null or mismatched object fails on use and is reported
			// through the catch block.
			o = ToLua.ToObject(L, 1);
			UpdateController obj = (UpdateController)o;
			// The cast from double truncates toward zero. For example, 3.9 is stored as 3 and -2.5
			// as -2.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.needUpdateCount = arg0;
			return 0;
		}
		catch (Exception e)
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
			UpdateController obj = (UpdateController)o;
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.updateCount = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index updateCount on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_pkgVer(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UpdateController obj = (UpdateController)o;
			// pkgVer uses the same numeric check and truncation as needUpdateCount.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.pkgVer = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index pkgVer on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_wriVer(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UpdateController obj = (UpdateController)o;
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.wriVer = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index wriVer on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_netVer(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UpdateController obj = (UpdateController)o;
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.netVer = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index netVer on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_updateInfo(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UpdateController obj = (UpdateController)o;
			// CheckString raises a Lua error when slot 2 is not a string.
			string arg0 = ToLua.CheckString(L, 2);
			obj.updateInfo = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index updateInfo on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_isStarted(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UpdateController obj = (UpdateController)o;
			// luaL_checkboolean requires a real boolean, so obj.isStarted = 1 raises an error.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.isStarted = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index isStarted on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_updateStep(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UpdateController obj = (UpdateController)o;
			// updateStep is stored as an int, so a value such as 2.7 becomes 2.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.updateStep = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index updateStep on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_defaultList(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UpdateController obj = (UpdateController)o;
			// defaultList is set by the same CheckString path as updateInfo. A non-string value
			// raises an error before the field changes.
			string arg0 = ToLua.CheckString(L, 2);
			obj.defaultList = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index defaultList on a nil value");
		}
	}
}
