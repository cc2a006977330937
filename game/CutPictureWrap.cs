/// <summary>
/// Exposes the CutPicture component to Lua, registered with MonoBehaviour as its base type. Lua can
/// add an Action&lt;UnityEngine.Object&gt; callback, call DestroySome, compare two instances with
/// ==, convert one to a string, and read or write the tex and img members. Equality uses
/// UnityEngine.Object's overloaded == operator, not a plain reference test. There is no New entry,
/// so Lua cannot construct a CutPicture through this class.
/// </summary>
public class CutPictureWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(CutPicture), typeof(UnityEngine.MonoBehaviour), null);
		L.RegFunction("AddCallback", new LuaInterface.LuaCSFunction(AddCallback));
		L.RegFunction("DestroySome", new LuaInterface.LuaCSFunction(DestroySome));
		// __eq makes Lua's == between two of these values call op_Equality.
		L.RegFunction("__eq", new LuaInterface.LuaCSFunction(op_Equality));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		L.RegVar("tex", new LuaInterface.LuaCSFunction(get_tex), new LuaInterface.LuaCSFunction(set_tex));
		L.RegVar("img", new LuaInterface.LuaCSFunction(get_img), new LuaInterface.LuaCSFunction(set_img));
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int AddCallback(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			CutPicture obj = (CutPicture)LuaInterface.ToLua.CheckObject<CutPicture>(L, 1);
			// CheckDelegate turns the Lua function in slot 2 into an Action<UnityEngine.Object>
			// that CutPicture can store and invoke later. It raises a Lua error if slot 2 cannot
			// be turned into that delegate.
			System.Action<UnityEngine.Object> arg0 = (System.Action<UnityEngine.Object>)LuaInterface.ToLua.CheckDelegate<System.Action<UnityEngine.Object>>(L, 2);
			obj.AddCallback(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int DestroySome(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			CutPicture obj = (CutPicture)LuaInterface.ToLua.CheckObject<CutPicture>(L, 1);
			obj.DestroySome();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int op_Equality(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// ToObject does no type check. If a slot holds something other than a
			// UnityEngine.Object, the cast throws and the catch raises a Lua error.
			UnityEngine.Object arg0 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			// Unity's == on Object counts a destroyed object as equal to null, so the result can
			// differ from a plain reference comparison.
			bool o = arg0 == arg1;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_tex(System.IntPtr L)
	{
		object o = null;

		try
		{
			// A nil receiver makes obj null, so reading tex throws and the catch reports it as
			// indexing tex on a nil value. get_img and both setters handle errors the same way.
			o = LuaInterface.ToLua.ToObject(L, 1);
			CutPicture obj = (CutPicture)o;
			UnityEngine.Texture2D ret = obj.tex;
			// Texture2D is a sealed Unity class, which is the case PushSealed handles. img below
			// goes through the general Push.
			LuaInterface.ToLua.PushSealed(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index tex on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_img(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			CutPicture obj = (CutPicture)o;
			UnityEngine.UI.Image ret = obj.img;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index img on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_tex(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			CutPicture obj = (CutPicture)o;
			// set_tex checks slot 2 with the non-generic CheckObject and an explicit Texture2D
			// type, while set_img uses the generic form for Image. Both raise a Lua error on a
			// value of the wrong type.
			UnityEngine.Texture2D arg0 = (UnityEngine.Texture2D)LuaInterface.ToLua.CheckObject(L, 2, typeof(UnityEngine.Texture2D));
			obj.tex = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index tex on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_img(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			CutPicture obj = (CutPicture)o;
			UnityEngine.UI.Image arg0 = (UnityEngine.UI.Image)LuaInterface.ToLua.CheckObject<UnityEngine.UI.Image>(L, 2);
			obj.img = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index img on a nil value");
		}
	}
}
