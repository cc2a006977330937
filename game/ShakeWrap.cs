/// <summary>
/// Exposes the `Shake` component's `isOn`, `move`, `rotate` and `time` fields to Lua through ToLua.
/// `Register` builds the class table once, mapping `__eq` and `__tostring` and pairing each field
/// with a getter and a setter. Every getter takes the receiver from stack slot 1 and pushes exactly
/// one value. Every setter reads the new value from slot 2 and pushes nothing. Any exception is
/// passed to `toluaL_exception` instead of escaping into native Lua code.
/// </summary>
public class ShakeWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// Opens the class table with `MonoBehaviour` as base; every registration up to `EndClass`
		// attaches to it, so that bracketing order must hold.
		L.BeginClass(typeof(Shake), typeof(UnityEngine.MonoBehaviour), null);
		// Equality goes through `UnityEngine.Object`'s `==` operator, not through a comparison of
		// the Lua userdata.
		L.RegFunction("__eq", new LuaInterface.LuaCSFunction(op_Equality));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		L.RegVar("isOn", new LuaInterface.LuaCSFunction(get_isOn), new LuaInterface.LuaCSFunction(set_isOn));
		L.RegVar("move", new LuaInterface.LuaCSFunction(get_move), new LuaInterface.LuaCSFunction(set_move));
		L.RegVar("rotate", new LuaInterface.LuaCSFunction(get_rotate), new LuaInterface.LuaCSFunction(set_rotate));
		L.RegVar("time", new LuaInterface.LuaCSFunction(get_time), new LuaInterface.LuaCSFunction(set_time));
		L.EndClass();
	}
	
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int op_Equality(System.IntPtr L)
	{
		try
		{
			// Equality is binary, so exactly two operands are required.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// An operand that is not a `UnityEngine.Object` fails this cast and is reported
			// through the catch.
			UnityEngine.Object arg0 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			bool o = arg0 == arg1;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			// The return value is the count of results pushed: here the one boolean.
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_isOn(System.IntPtr L)
	{
		// Declared outside the `try` so the handler gets whatever was read from slot 1, together
		// with the nil-index message.
		object o = null;
		
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			// A receiver that is not a `Shake` throws here and ends in the catch.
			Shake obj = (Shake)o;
			bool ret = obj.isOn;
			LuaInterface.LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index isOn on a nil value");
		}
	}
	
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_move(System.IntPtr L)
	{
		object o = null;
		
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			Shake obj = (Shake)o;
			UnityEngine.Vector3 ret = obj.move;
			// The `Vector3` is converted by ToLua's push helper into its Lua-side form.
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index move on a nil value");
		}
	}
	
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_rotate(System.IntPtr L)
	{
		object o = null;
		
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			Shake obj = (Shake)o;
			UnityEngine.Vector3 ret = obj.rotate;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index rotate on a nil value");
		}
	}
	
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_time(System.IntPtr L)
	{
		object o = null;
		
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			Shake obj = (Shake)o;
			float ret = obj.time;
			// The `float` is widened to a Lua number, so reading it back loses nothing.
			LuaInterface.LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index time on a nil value");
		}
	}
	
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_isOn(System.IntPtr L)
	{
		object o = null;
		
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			Shake obj = (Shake)o;
			// The new value must be a Lua boolean; `luaL_checkboolean` checks slot 2.
			bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			obj.isOn = arg0;
			// Setters return 0 because they leave no results on the stack.
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index isOn on a nil value");
		}
	}
	
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_move(System.IntPtr L)
	{
		object o = null;
		
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			Shake obj = (Shake)o;
			// Slot 2 is converted to a `Vector3` by ToLua; a value it cannot convert ends in the
			// catch.
			UnityEngine.Vector3 arg0 = LuaInterface.ToLua.ToVector3(L, 2);
			obj.move = arg0;
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index move on a nil value");
		}
	}
	
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_rotate(System.IntPtr L)
	{
		object o = null;
		
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			Shake obj = (Shake)o;
			UnityEngine.Vector3 arg0 = LuaInterface.ToLua.ToVector3(L, 2);
			obj.rotate = arg0;
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index rotate on a nil value");
		}
	}
	
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_time(System.IntPtr L)
	{
		object o = null;
		
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			Shake obj = (Shake)o;
			// `luaL_checknumber` yields a `double` that is narrowed to `float`, so 0.1 is stored
			// as the nearest `float`, not exactly.
			float arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.time = arg0;
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index time on a nil value");
		}
	}
}
