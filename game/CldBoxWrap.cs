/// <summary>
/// Exposes CldBox to Lua scripts. Register builds the class table with a New constructor, instance
/// and static methods, string conversion, and read-write min and max properties. Each static
/// callback below reads its arguments from the Lua stack, calls the matching CldBox member, pushes
/// any result, and returns how many values it pushed. Every callback catches C# exceptions and
/// turns them into Lua errors instead of letting them reach native code. Lua code cannot use CldBox
/// until Register has run on that state.
/// </summary>
public class CldBoxWrap
{
	/// <summary>
	/// BeginClass and EndClass enclose the registrations, so every RegFunction and RegVar between
	/// them lands on the CldBox table. A new member needs both a line here and a callback below.
	/// </summary>
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(CldBox), typeof(System.Object), null);
		L.RegFunction("Center", new LuaInterface.LuaCSFunction(Center));
		L.RegFunction("Lengths", new LuaInterface.LuaCSFunction(Lengths));
		L.RegFunction("Mins", new LuaInterface.LuaCSFunction(Mins));
		L.RegFunction("Maxs", new LuaInterface.LuaCSFunction(Maxs));
		L.RegFunction("Merge", new LuaInterface.LuaCSFunction(Merge));
		L.RegFunction("Proximity", new LuaInterface.LuaCSFunction(Proximity));
		L.RegFunction("Distance", new LuaInterface.LuaCSFunction(Distance));
		L.RegFunction("Select", new LuaInterface.LuaCSFunction(Select));
		L.RegFunction("Contain", new LuaInterface.LuaCSFunction(Contain));
		L.RegFunction("Equal", new LuaInterface.LuaCSFunction(Equal));
		L.RegFunction("Intersect", new LuaInterface.LuaCSFunction(Intersect));
		L.RegFunction("DrawLine", new LuaInterface.LuaCSFunction(DrawLine));
		// A call to CldBox.New(...) in Lua is routed to _CreateCldBox, which picks a constructor
		// by argument count.
		L.RegFunction("New", new LuaInterface.LuaCSFunction(_CreateCldBox));
		// __tostring lets Lua's tostring() print a CldBox through the shared ToLua helper.
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		// min and max are registered as getter and setter pairs, so Lua reads and assigns box.min
		// and box.max like fields.
		L.RegVar("min", new LuaInterface.LuaCSFunction(get_min), new LuaInterface.LuaCSFunction(set_min));
		L.RegVar("max", new LuaInterface.LuaCSFunction(get_max), new LuaInterface.LuaCSFunction(set_max));
		L.EndClass();
	}

	/// <summary>
	/// The attribute lets this static method be handed to native Lua as a callback under
	/// ahead-of-time compilation, and every callback below carries it for the same reason.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int _CreateCldBox(System.IntPtr L)
	{
		try
		{
			// lua_gettop gives the number of arguments passed, and the constructor is chosen from
			// that count alone. New() builds a box with the parameterless constructor, New(a, b)
			// passes two Vector3 values, and any other count, such as 1 or 3, reaches the error
			// below.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			if (count == 0)
			{
				CldBox obj = new CldBox();
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
			else if (count == 2)
			{
				// No type test comes before these two reads, unlike the overload tests in Merge.
				UnityEngine.Vector3 arg0 = LuaInterface.ToLua.ToVector3(L, 1);
				UnityEngine.Vector3 arg1 = LuaInterface.ToLua.ToVector3(L, 2);
				CldBox obj = new CldBox(arg0, arg1);
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
			return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: CldBox.New");
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Center(System.IntPtr L)
	{
		try
		{
			// Called as box:Center(), so the box is slot 1 and exactly one argument is allowed.
			// CheckObject raises a Lua error if slot 1 is not a CldBox. Lengths, Mins and Maxs
			// below follow the same one-argument shape, each pushing one Vector3.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			CldBox obj = (CldBox)LuaInterface.ToLua.CheckObject<CldBox>(L, 1);
			UnityEngine.Vector3 o = obj.Center();
			LuaInterface.ToLua.Push(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Lengths(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			CldBox obj = (CldBox)LuaInterface.ToLua.CheckObject<CldBox>(L, 1);
			UnityEngine.Vector3 o = obj.Lengths();
			LuaInterface.ToLua.Push(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Mins(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			CldBox obj = (CldBox)LuaInterface.ToLua.CheckObject<CldBox>(L, 1);
			UnityEngine.Vector3 o = obj.Mins();
			LuaInterface.ToLua.Push(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Maxs(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			CldBox obj = (CldBox)LuaInterface.ToLua.CheckObject<CldBox>(L, 1);
			UnityEngine.Vector3 o = obj.Maxs();
			LuaInterface.ToLua.Push(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Merge(System.IntPtr L)
	{
		try
		{
			// Merge has two forms, told apart by the type in slot 2. A Vector3 goes to the
			// instance Merge, which returns nothing to Lua. A CldBox goes to the static Merge(a1,
			// a2), whose returned box is pushed as the single result. The Vector3 test runs first.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			if (count == 2 && LuaInterface.TypeChecker.CheckTypes<UnityEngine.Vector3>(L, 2))
			{
				CldBox obj = (CldBox)LuaInterface.ToLua.CheckObject<CldBox>(L, 1);
				UnityEngine.Vector3 arg0 = LuaInterface.ToLua.ToVector3(L, 2);
				obj.Merge(arg0);
				return 0;
			}
			else if (count == 2 && LuaInterface.TypeChecker.CheckTypes<CldBox>(L, 2))
			{
				CldBox a1 = (CldBox)LuaInterface.ToLua.CheckObject<CldBox>(L, 1);
				// A plain ToObject is enough here because CheckTypes has already confirmed that
				// slot 2 holds a CldBox.
				CldBox a2 = (CldBox)LuaInterface.ToLua.ToObject(L, 2);
				CldBox o = CldBox.Merge(a1, a2);
				LuaInterface.ToLua.PushObject(L, o);
				return 1;
			}
			// Any other count or slot-2 type, for example box:Merge(5), ends here with a Lua
			// error.
			return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: CldBox.Merge");
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Proximity(System.IntPtr L)
	{
		try
		{
			// Two boxes go in and one float comes out as a Lua number. Distance below has the same
			// shape.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			CldBox a1 = (CldBox)LuaInterface.ToLua.CheckObject<CldBox>(L, 1);
			CldBox a2 = (CldBox)LuaInterface.ToLua.CheckObject<CldBox>(L, 2);
			float o = CldBox.Proximity(a1, a2);
			LuaInterface.LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Distance(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			CldBox a1 = (CldBox)LuaInterface.ToLua.CheckObject<CldBox>(L, 1);
			CldBox a2 = (CldBox)LuaInterface.ToLua.CheckObject<CldBox>(L, 2);
			float o = CldBox.Distance(a1, a2);
			LuaInterface.LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Select(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			CldBox ori = (CldBox)LuaInterface.ToLua.CheckObject<CldBox>(L, 1);
			CldBox leftBox = (CldBox)LuaInterface.ToLua.CheckObject<CldBox>(L, 2);
			CldBox rightBox = (CldBox)LuaInterface.ToLua.CheckObject<CldBox>(L, 3);
			// The int from CldBox.Select is passed to Lua unchanged as an integer.
			int o = CldBox.Select(ori, leftBox, rightBox);
			LuaInterface.LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Contain(System.IntPtr L)
	{
		try
		{
			// Contain, Equal and Intersect share one shape: exactly two CldBox arguments, a in
			// slot 1 and b in slot 2, passed to the static method in that order, with a boolean
			// pushed back.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			CldBox a = (CldBox)LuaInterface.ToLua.CheckObject<CldBox>(L, 1);
			CldBox b = (CldBox)LuaInterface.ToLua.CheckObject<CldBox>(L, 2);
			bool o = CldBox.Contain(a, b);
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Equal(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			CldBox a = (CldBox)LuaInterface.ToLua.CheckObject<CldBox>(L, 1);
			CldBox b = (CldBox)LuaInterface.ToLua.CheckObject<CldBox>(L, 2);
			bool o = CldBox.Equal(a, b);
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Intersect(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			CldBox a = (CldBox)LuaInterface.ToLua.CheckObject<CldBox>(L, 1);
			CldBox b = (CldBox)LuaInterface.ToLua.CheckObject<CldBox>(L, 2);
			bool o = CldBox.Intersect(a, b);
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int DrawLine(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			CldBox a = (CldBox)LuaInterface.ToLua.CheckObject<CldBox>(L, 1);
			// luaL_checknumber raises a Lua error if slot 2 is not a number. The double it returns
			// is narrowed to float for CldBox.DrawLine.
			float b = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			CldBox.DrawLine(a, b);
			// Nothing is pushed, so the Lua call returns no values.
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_min(System.IntPtr L)
	{
		// o is declared outside the try so the catch can pass it to toluaL_exception together with
		// the nil-index message.
		object o = null;

		try
		{
			// ToObject does no type check. If slot 1 is nil, obj is null and reading min throws,
			// which the catch reports as indexing min on a nil value.
			o = LuaInterface.ToLua.ToObject(L, 1);
			CldBox obj = (CldBox)o;
			// Vector3 is a value type, so Lua receives a copy. Changing that copy in Lua leaves
			// the box unchanged until it is assigned back through set_min.
			UnityEngine.Vector3 ret = obj.min;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index min on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_max(System.IntPtr L)
	{
		object o = null;

		try
		{
			// Mirrors get_min for max, including the nil-index error path.
			o = LuaInterface.ToLua.ToObject(L, 1);
			CldBox obj = (CldBox)o;
			UnityEngine.Vector3 ret = obj.max;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index max on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_min(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			CldBox obj = (CldBox)o;
			// Slot 2 holds the value from an assignment such as box.min = v. It is converted to a
			// Vector3 and stored, and nothing is pushed.
			UnityEngine.Vector3 arg0 = LuaInterface.ToLua.ToVector3(L, 2);
			obj.min = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index min on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_max(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			CldBox obj = (CldBox)o;
			// Same as set_min, but writes max.
			UnityEngine.Vector3 arg0 = LuaInterface.ToLua.ToVector3(L, 2);
			obj.max = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index max on a nil value");
		}
	}
}
