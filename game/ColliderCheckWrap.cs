/// <summary>
/// Exposes ColliderCheck to Lua. Register builds the class table with a one-string New constructor,
/// the insert, update, removal and query methods, string conversion, and a read-write name
/// property. Insert and InsertStatic give back CldCheckNode objects, which Lua keeps and later
/// passes to UpdateLeaf, RemoveLeaf, CollectCld, Remove and Update, so the same node objects cross
/// between Lua and C#. Boxes passed in are the CldBox objects that CldBoxWrap exposes. Each
/// callback returns the count of values it pushed and turns C# exceptions into Lua errors.
/// </summary>
public class ColliderCheckWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(ColliderCheck), typeof(System.Object), null);
		L.RegFunction("Insert", new LuaInterface.LuaCSFunction(Insert));
		L.RegFunction("InsertStatic", new LuaInterface.LuaCSFunction(InsertStatic));
		L.RegFunction("UpdateLeaf", new LuaInterface.LuaCSFunction(UpdateLeaf));
		L.RegFunction("GetCldList", new LuaInterface.LuaCSFunction(GetCldList));
		L.RegFunction("RemoveLeaf", new LuaInterface.LuaCSFunction(RemoveLeaf));
		L.RegFunction("CollectCld", new LuaInterface.LuaCSFunction(CollectCld));
		L.RegFunction("Remove", new LuaInterface.LuaCSFunction(Remove));
		L.RegFunction("Update", new LuaInterface.LuaCSFunction(Update));
		L.RegFunction("UpdateAll", new LuaInterface.LuaCSFunction(UpdateAll));
		L.RegFunction("debugCldTree", new LuaInterface.LuaCSFunction(debugCldTree));
		// ColliderCheck.New in Lua is routed to _CreateColliderCheck, which accepts only a single
		// string.
		L.RegFunction("New", new LuaInterface.LuaCSFunction(_CreateColliderCheck));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		L.RegVar("name", new LuaInterface.LuaCSFunction(get_name), new LuaInterface.LuaCSFunction(set_name));
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int _CreateColliderCheck(System.IntPtr L)
	{
		try
		{
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			// Only a count of exactly one is handled. Any other count, including zero, falls
			// through to the error below.
			if (count == 1)
			{
				string arg0 = LuaInterface.ToLua.CheckString(L, 1);
				ColliderCheck obj = new ColliderCheck(arg0);
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
			return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: ColliderCheck.New");
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Insert(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			ColliderCheck obj = (ColliderCheck)LuaInterface.ToLua.CheckObject<ColliderCheck>(L, 1);
			// ToVarObject reads slot 2 as any Lua value without a type check, so the first
			// argument to Insert may be a table, number, string or userdata. The returned
			// CldCheckNode is pushed so Lua can later pass it to UpdateLeaf, RemoveLeaf, Remove or
			// Update.
			object arg0 = LuaInterface.ToLua.ToVarObject(L, 2);
			CldBox arg1 = (CldBox)LuaInterface.ToLua.CheckObject<CldBox>(L, 3);
			CldCheckNode o = obj.Insert(arg0, arg1);
			LuaInterface.ToLua.PushObject(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int InsertStatic(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			ColliderCheck obj = (ColliderCheck)LuaInterface.ToLua.CheckObject<ColliderCheck>(L, 1);
			// Same argument layout and return as Insert; only the ColliderCheck method called
			// differs.
			object arg0 = LuaInterface.ToLua.ToVarObject(L, 2);
			CldBox arg1 = (CldBox)LuaInterface.ToLua.CheckObject<CldBox>(L, 3);
			CldCheckNode o = obj.InsertStatic(arg0, arg1);
			LuaInterface.ToLua.PushObject(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int UpdateLeaf(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			ColliderCheck obj = (ColliderCheck)LuaInterface.ToLua.CheckObject<ColliderCheck>(L, 1);
			// The node in slot 2 must be a CldCheckNode, such as one that Insert returned to Lua
			// earlier. CheckObject raises a Lua error for any other type. Nothing is pushed back.
			CldCheckNode arg0 = (CldCheckNode)LuaInterface.ToLua.CheckObject<CldCheckNode>(L, 2);
			CldBox arg1 = (CldBox)LuaInterface.ToLua.CheckObject<CldBox>(L, 3);
			obj.UpdateLeaf(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetCldList(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			ColliderCheck obj = (ColliderCheck)LuaInterface.ToLua.CheckObject<ColliderCheck>(L, 1);
			CldBox arg0 = (CldBox)LuaInterface.ToLua.CheckObject<CldBox>(L, 2);
			// The Vector3 in slot 3 is the second argument to GetCldList. The resulting
			// CldCheckNode array is pushed as one value, so Lua gets a single result.
			UnityEngine.Vector3 arg1 = LuaInterface.ToLua.ToVector3(L, 3);
			CldCheckNode[] o = obj.GetCldList(arg0, arg1);
			LuaInterface.ToLua.Push(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int RemoveLeaf(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			ColliderCheck obj = (ColliderCheck)LuaInterface.ToLua.CheckObject<ColliderCheck>(L, 1);
			CldCheckNode arg0 = (CldCheckNode)LuaInterface.ToLua.CheckObject<CldCheckNode>(L, 2);
			// Unlike Remove below, RemoveLeaf gives back a CldCheckNode, which is pushed as the
			// single result.
			CldCheckNode o = obj.RemoveLeaf(arg0);
			LuaInterface.ToLua.PushObject(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int CollectCld(System.IntPtr L)
	{
		try
		{
			// Five slots are required: the ColliderCheck, a node, a CldBox, a Vector3 and a
			// List<CldCheckNode>. The list must be a C# List object already held by Lua, not a Lua
			// table, because CheckObject demands that exact type. Nothing is pushed, and the
			// caller keeps its own reference to the list it passed.
			LuaInterface.ToLua.CheckArgsCount(L, 5);
			ColliderCheck obj = (ColliderCheck)LuaInterface.ToLua.CheckObject<ColliderCheck>(L, 1);
			CldCheckNode arg0 = (CldCheckNode)LuaInterface.ToLua.CheckObject<CldCheckNode>(L, 2);
			CldBox arg1 = (CldBox)LuaInterface.ToLua.CheckObject<CldBox>(L, 3);
			UnityEngine.Vector3 arg2 = LuaInterface.ToLua.ToVector3(L, 4);
			System.Collections.Generic.List<CldCheckNode> arg3 = (System.Collections.Generic.List<CldCheckNode>)LuaInterface.ToLua.CheckObject(L, 5, typeof(System.Collections.Generic.List<CldCheckNode>));
			obj.CollectCld(arg0, arg1, arg2, arg3);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Remove(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			ColliderCheck obj = (ColliderCheck)LuaInterface.ToLua.CheckObject<ColliderCheck>(L, 1);
			CldCheckNode arg0 = (CldCheckNode)LuaInterface.ToLua.CheckObject<CldCheckNode>(L, 2);
			obj.Remove(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Update(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			ColliderCheck obj = (ColliderCheck)LuaInterface.ToLua.CheckObject<ColliderCheck>(L, 1);
			// Remove and Update both take one node after the ColliderCheck and return nothing to
			// Lua.
			CldCheckNode arg0 = (CldCheckNode)LuaInterface.ToLua.CheckObject<CldCheckNode>(L, 2);
			obj.Update(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int UpdateAll(System.IntPtr L)
	{
		try
		{
			// Called as checker:UpdateAll(), with no arguments beyond the ColliderCheck itself.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			ColliderCheck obj = (ColliderCheck)LuaInterface.ToLua.CheckObject<ColliderCheck>(L, 1);
			obj.UpdateAll();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int debugCldTree(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			ColliderCheck obj = (ColliderCheck)LuaInterface.ToLua.CheckObject<ColliderCheck>(L, 1);
			// The string from debugCldTree reaches Lua as a plain Lua string.
			string o = obj.debugCldTree();
			LuaInterface.LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_name(System.IntPtr L)
	{
		object o = null;

		try
		{
			// ToObject is unchecked. A nil receiver leaves obj null, so reading name throws and
			// the catch reports it with the nil-index message.
			o = LuaInterface.ToLua.ToObject(L, 1);
			ColliderCheck obj = (ColliderCheck)o;
			string ret = obj.name;
			LuaInterface.LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index name on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_name(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			ColliderCheck obj = (ColliderCheck)o;
			// The value from an assignment such as checker.name = s arrives in slot 2.
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			obj.name = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index name on a nil value");
		}
	}
}
