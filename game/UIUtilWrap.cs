/*
 * Exposes UIUtil to Lua through ToLua. Register maps Lua names to static callbacks that read
 * arguments from the Lua stack, forward them to UIUtil and turn any exception into a Lua error.
 */
using System;
using LuaInterface;

public class UIUtilWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UIUtil), typeof(System.Object));
		L.RegFunction("AddToggleListener", new LuaCSFunction(AddToggleListener));
		L.RegFunction("AddInputFieldListener", new LuaCSFunction(AddInputFieldListener));
		L.RegFunction("New", new LuaCSFunction(_CreateUIUtil));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUIUtil(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			// New accepts only zero arguments, so a call such as UIUtil.New(1) raises a Lua error
			// instead of ignoring the extra value.
			if (count == 0)
			{
				UIUtil obj = new UIUtil();
				ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: UIUtil.New");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddToggleListener(IntPtr L)
	{
		try
		{
			// Exactly two arguments are required, a Toggle at stack index 1 and a Lua function at
			// index 2; a mismatch throws and reaches the catch.
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.UI.Toggle arg0 = (UnityEngine.UI.Toggle)ToLua.CheckObject<UnityEngine.UI.Toggle>(L, 1);
			LuaFunction arg1 = ToLua.CheckLuaFunction(L, 2);
			UIUtil.AddToggleListener(arg0, arg1);
			// Returns 0 because nothing is pushed back to Lua.
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddInputFieldListener(IntPtr L)
	{
		try
		{
			// Same argument rules as AddToggleListener, with an InputField at index 1.
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.UI.InputField arg0 = (UnityEngine.UI.InputField)ToLua.CheckObject<UnityEngine.UI.InputField>(L, 1);
			LuaFunction arg1 = ToLua.CheckLuaFunction(L, 2);
			UIUtil.AddInputFieldListener(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
