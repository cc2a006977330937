/*
 * Exposes the iTween.NamedValueColor enum to Lua: Register adds its four members as read-only
 * values plus an IntToEnum function, and installs Push and CheckType as this enum's per-type
 * hooks.
 */
using System;
using LuaInterface;

public class iTween_NamedValueColorWrap
{
	public static void Register(LuaState L)
	{
		L.BeginEnum(typeof(iTween.NamedValueColor));
		L.RegVar("_Color", new LuaCSFunction(get__Color), null);
		L.RegVar("_SpecColor", new LuaCSFunction(get__SpecColor), null);
		L.RegVar("_Emission", new LuaCSFunction(get__Emission), null);
		L.RegVar("_ReflectColor", new LuaCSFunction(get__ReflectColor), null);
		L.RegFunction("IntToEnum", new LuaCSFunction(IntToEnum));
		L.EndEnum();
		// Assigns this class's CheckType and Push to the trait slots kept per enum type.
		TypeTraits<iTween.NamedValueColor>.Check = CheckType;
		StackTraits<iTween.NamedValueColor>.Push = Push;
	}

	static void Push(IntPtr L, iTween.NamedValueColor arg)
	{
		ToLua.Push(L, arg);
	}

	static bool CheckType(IntPtr L, int pos)
	{
		return TypeChecker.CheckEnumType(typeof(iTween.NamedValueColor), L, pos);
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get__Color(IntPtr L)
	{
		ToLua.Push(L, iTween.NamedValueColor._Color);
		// Returns the count of values pushed onto the Lua stack, here one.
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get__SpecColor(IntPtr L)
	{
		ToLua.Push(L, iTween.NamedValueColor._SpecColor);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get__Emission(IntPtr L)
	{
		ToLua.Push(L, iTween.NamedValueColor._Emission);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get__ReflectColor(IntPtr L)
	{
		ToLua.Push(L, iTween.NamedValueColor._ReflectColor);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IntToEnum(IntPtr L)
	{
		// Reads stack slot 1 as a number; the int cast truncates, so 2.7 becomes 2.
		int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
		// C# enum casts accept any int, so an out-of-range value yields an unnamed member.
		iTween.NamedValueColor o = (iTween.NamedValueColor)arg0;
		ToLua.Push(L, o);
		return 1;
	}
}
