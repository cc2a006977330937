/*
 * Exposes YiSDKMgr to Lua through tolua. Register builds the class table, and each static binding
 * reads self and its arguments from the Lua stack by position, forwards them to the matching
 * YiSDKMgr method, and pushes a string or boolean where that method returns one. Callbacks in
 * these bindings are passed as strings, not Lua functions. Each binding catches exceptions and
 * raises them as Lua errors. Inst gives read-only access to the shared instance, and New builds a
 * separate one.
 */
using LuaInterface;
using System;
public class YiSDKMgrWrap
{
	public static void Register(LuaState L)
	{
		// Bindings must stay between BeginClass and EndClass; Inst is registered with a null
		// setter, so Lua cannot replace it.
		L.BeginClass(typeof(YiSDKMgr), typeof(object));
		L.RegFunction("GetChannelID", new LuaCSFunction(YiSDKMgrWrap.GetChannelID));
		L.RegFunction("exitGame2SDK", new LuaCSFunction(YiSDKMgrWrap.exitGame2SDK));
		L.RegFunction("listener2SDK", new LuaCSFunction(YiSDKMgrWrap.listener2SDK));
		L.RegFunction("login2SDK", new LuaCSFunction(YiSDKMgrWrap.login2SDK));
		L.RegFunction("logout2SDK", new LuaCSFunction(YiSDKMgrWrap.logout2SDK));
		L.RegFunction("charge2SDK", new LuaCSFunction(YiSDKMgrWrap.charge2SDK));
		L.RegFunction("pay2SDK", new LuaCSFunction(YiSDKMgrWrap.pay2SDK));
		L.RegFunction("setRoleData2SDK", new LuaCSFunction(YiSDKMgrWrap.setRoleData2SDK));
		L.RegFunction("setData2SDK", new LuaCSFunction(YiSDKMgrWrap.setData2SDK));
		L.RegFunction("setLoginListener2SDK", new LuaCSFunction(YiSDKMgrWrap.setLoginListener2SDK));
		L.RegFunction("extend2SDK", new LuaCSFunction(YiSDKMgrWrap.extend2SDK));
		L.RegFunction("isMusicEnalbed2SDK", new LuaCSFunction(YiSDKMgrWrap.isMusicEnalbed2SDK));
		L.RegFunction("New", new LuaCSFunction(YiSDKMgrWrap._CreateYiSDKMgr));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		L.RegVar("Inst", new LuaCSFunction(YiSDKMgrWrap.get_Inst), null);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateYiSDKMgr(IntPtr L)
	{
		int result;
		try
		{
			// Only an empty stack is accepted: YiSDKMgr.New() works, while YiSDKMgr:New() passes
			// the class as a first argument and reaches the throw branch.
			int num = LuaDLL.lua_gettop(L);
			if (num == 0)
			{
				YiSDKMgr o = new YiSDKMgr();
				ToLua.PushObject(L, o);
				result = 1;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to ctor method: YiSDKMgr.New");
			}
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetChannelID(IntPtr L)
	{
		int result;
		try
		{
			// Only self is expected; the channel id string is pushed and 1 tells Lua one value
			// came back.
			ToLua.CheckArgsCount(L, 1);
			YiSDKMgr yiSDKMgr = (YiSDKMgr)ToLua.CheckObject<YiSDKMgr>(L, 1);
			string channelID = yiSDKMgr.GetChannelID();
			LuaDLL.lua_pushstring(L, channelID);
			result = 1;
		}
		catch (Exception ex)
		{
			// Exceptions become Lua errors here instead of unwinding through native Lua frames.
			result = LuaDLL.toluaL_exception(L, ex);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int exitGame2SDK(IntPtr L)
	{
		int result;
		try
		{
			// Self-only bindings such as this one reject any extra argument through CheckArgsCount
			// and return no values.
			ToLua.CheckArgsCount(L, 1);
			YiSDKMgr yiSDKMgr = (YiSDKMgr)ToLua.CheckObject<YiSDKMgr>(L, 1);
			yiSDKMgr.exitGame2SDK();
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int listener2SDK(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			YiSDKMgr yiSDKMgr = (YiSDKMgr)ToLua.CheckObject<YiSDKMgr>(L, 1);
			yiSDKMgr.listener2SDK();
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int login2SDK(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			YiSDKMgr yiSDKMgr = (YiSDKMgr)ToLua.CheckObject<YiSDKMgr>(L, 1);
			// The callback is a string, not a Lua function, so it is passed to login2SDK
			// unchanged.
			string callback = ToLua.CheckString(L, 2);
			yiSDKMgr.login2SDK(callback);
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int logout2SDK(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			YiSDKMgr yiSDKMgr = (YiSDKMgr)ToLua.CheckObject<YiSDKMgr>(L, 1);
			string callback = ToLua.CheckString(L, 2);
			yiSDKMgr.logout2SDK(callback);
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int charge2SDK(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 6);
			YiSDKMgr yiSDKMgr = (YiSDKMgr)ToLua.CheckObject<YiSDKMgr>(L, 1);
			string productID = ToLua.CheckString(L, 2);
			// Price and count pass through an int cast that truncates toward zero, so a price of
			// 6.99 reaches charge2SDK as 6 and a count of 2.5 as 2.
			int price = (int)LuaDLL.luaL_checknumber(L, 3);
			int count = (int)LuaDLL.luaL_checknumber(L, 4);
			string extend = ToLua.CheckString(L, 5);
			string callback = ToLua.CheckString(L, 6);
			yiSDKMgr.charge2SDK(productID, price, count, extend, callback);
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int pay2SDK(IntPtr L)
	{
		int result;
		try
		{
			// Same six-slot layout and integer truncation as charge2SDK, forwarded to pay2SDK.
			ToLua.CheckArgsCount(L, 6);
			YiSDKMgr yiSDKMgr = (YiSDKMgr)ToLua.CheckObject<YiSDKMgr>(L, 1);
			string productID = ToLua.CheckString(L, 2);
			int price = (int)LuaDLL.luaL_checknumber(L, 3);
			int count = (int)LuaDLL.luaL_checknumber(L, 4);
			string extend = ToLua.CheckString(L, 5);
			string callback = ToLua.CheckString(L, 6);
			yiSDKMgr.pay2SDK(productID, price, count, extend, callback);
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int setRoleData2SDK(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 6);
			YiSDKMgr yiSDKMgr = (YiSDKMgr)ToLua.CheckObject<YiSDKMgr>(L, 1);
			// The argument order here is roleID, roleName, roleLevel, zoneName, zoneID: zone name
			// comes before zone id, the reverse of the 12-slot setData2SDK overload.
			string roleID = ToLua.CheckString(L, 2);
			string roleName = ToLua.CheckString(L, 3);
			string roleLevel = ToLua.CheckString(L, 4);
			string zoneName = ToLua.CheckString(L, 5);
			string zoneID = ToLua.CheckString(L, 6);
			yiSDKMgr.setRoleData2SDK(roleID, roleName, roleLevel, zoneName, zoneID);
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int setData2SDK(IntPtr L)
	{
		int result;
		try
		{
			// The overload is chosen by stack size: 3 slots (self, type, JSON text) or 12 slots
			// (self, type and ten role fields, all strings); any other count throws.
			int num = LuaDLL.lua_gettop(L);
			if (num == 3)
			{
				YiSDKMgr yiSDKMgr = (YiSDKMgr)ToLua.CheckObject<YiSDKMgr>(L, 1);
				string dataType = ToLua.CheckString(L, 2);
				string jsonStr = ToLua.CheckString(L, 3);
				yiSDKMgr.setData2SDK(dataType, jsonStr);
				result = 0;
			}
			else if (num == 12)
			{
				YiSDKMgr yiSDKMgr2 = (YiSDKMgr)ToLua.CheckObject<YiSDKMgr>(L, 1);
				string dataType2 = ToLua.CheckString(L, 2);
				string roleID = ToLua.CheckString(L, 3);
				string roleName = ToLua.CheckString(L, 4);
				string roleLevel = ToLua.CheckString(L, 5);
				// In this overload the zone id precedes the zone name.
				string zoneID = ToLua.CheckString(L, 6);
				string zoneName = ToLua.CheckString(L, 7);
				string balance = ToLua.CheckString(L, 8);
				string vip = ToLua.CheckString(L, 9);
				string partyName = ToLua.CheckString(L, 10);
				string roleCTime = ToLua.CheckString(L, 11);
				string levelMTime = ToLua.CheckString(L, 12);
				yiSDKMgr2.setData2SDK(dataType2, roleID, roleName, roleLevel, zoneID, zoneName, balance, vip, partyName, roleCTime, levelMTime);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: YiSDKMgr.setData2SDK");
			}
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int setLoginListener2SDK(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			YiSDKMgr yiSDKMgr = (YiSDKMgr)ToLua.CheckObject<YiSDKMgr>(L, 1);
			yiSDKMgr.setLoginListener2SDK();
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int extend2SDK(IntPtr L)
	{
		int result;
		try
		{
			// Two slots forward only the JSON string; three slots add a string callback; any other
			// count raises an error.
			int num = LuaDLL.lua_gettop(L);
			if (num == 2)
			{
				YiSDKMgr yiSDKMgr = (YiSDKMgr)ToLua.CheckObject<YiSDKMgr>(L, 1);
				string jsonStr = ToLua.CheckString(L, 2);
				yiSDKMgr.extend2SDK(jsonStr);
				result = 0;
			}
			else if (num == 3)
			{
				YiSDKMgr yiSDKMgr2 = (YiSDKMgr)ToLua.CheckObject<YiSDKMgr>(L, 1);
				string jsonStr2 = ToLua.CheckString(L, 2);
				string callback = ToLua.CheckString(L, 3);
				yiSDKMgr2.extend2SDK(jsonStr2, callback);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: YiSDKMgr.extend2SDK");
			}
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int isMusicEnalbed2SDK(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			YiSDKMgr yiSDKMgr = (YiSDKMgr)ToLua.CheckObject<YiSDKMgr>(L, 1);
			// The result is pushed as a Lua boolean, so Lua sees true or false rather than a
			// number.
			bool b = yiSDKMgr.isMusicEnalbed2SDK();
			LuaDLL.lua_pushboolean(L, b);
			result = 1;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Inst(IntPtr L)
	{
		int result;
		try
		{
			// Reads no stack arguments and pushes the static YiSDKMgr.Inst.
			YiSDKMgr instInstance = YiSDKMgr.Inst;
			ToLua.PushObject(L, instInstance);
			result = 1;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex);
		}
		return result;
	}
}
