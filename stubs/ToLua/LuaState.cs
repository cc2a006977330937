// Stand-in for tolua's C# side (namespace LuaInterface): a small replacement written from the calls
// of the game's *Wrap.cs files, over KeraLua's real Lua 5.4. It is not tolua.
// CoreCLR cannot survive a longjmp over managed frames, so no C# code here raises a Lua error:
// a failing C# function returns an error marker and its message, and the Lua-side wrapper that
// every registered function gets raises it. Every call from C# into Lua is protected.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using KeraLua;
using NativeFunction = KeraLua.LuaFunction;

namespace LuaInterface
{
	public delegate int LuaCSFunction(IntPtr L);

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class MonoPInvokeCallbackAttribute : Attribute
	{
		public MonoPInvokeCallbackAttribute(Type type)
		{
		}
	}

	public class LuaException : Exception
	{
		public LuaException(string message) : base(message)
		{
		}
	}

	public class LuaState
	{
		const string Boot = @"
local ERR = ...
local rawget, rawequal, error, setmetatable, tostring = rawget, rawequal, error, setmetatable, tostring
local function check(first, ...)
	if rawequal(first, ERR) then error((...), 2) end
	return first, ...
end
local function bind(f)
	return function(...) return check(f(...)) end
end
local function lookup(cls, o, k)
	repeat
		local v = rawget(cls, k)
		if v ~= nil then return v end
		local get = rawget(cls, '.get')[k]
		if get then return get(o) end
		cls = rawget(cls, '.base')
	until cls == nil
end
local function class(cls, base, gc)
	cls['.get'], cls['.set'], cls['.base'] = {}, {}, base
	local function index(o, k) return lookup(cls, o, k) end
	local function newindex(o, k, v)
		local c = cls
		repeat
			local set = rawget(c, '.set')[k]
			if set then return set(o, v) end
			c = rawget(c, '.base')
		until c == nil
		error('field or property ' .. tostring(k) .. ' does not exist', 2)
	end
	cls.__index, cls.__newindex, cls.__gc = index, newindex, gc
	return setmetatable(cls, { __index = index, __newindex = newindex })
end
return bind, class";

		static readonly Dictionary<IntPtr, LuaState> states = new Dictionary<IntPtr, LuaState>();
		static readonly Dictionary<LuaCSFunction, NativeFunction> natives = new Dictionary<LuaCSFunction, NativeFunction>();

		internal readonly Lua lua;
		readonly List<string> searchPaths = new List<string>();
		readonly Dictionary<int, object> objects = new Dictionary<int, object>();
		readonly Dictionary<object, int> ids = new Dictionary<object, int>(new SameObject());
		readonly Dictionary<Type, int> classes = new Dictionary<Type, int>();
		internal readonly Dictionary<(Type, IntPtr), Delegate> delegates = new Dictionary<(Type, IntPtr), Delegate>();
		internal int errorRef;
		int objectsRef, bindRef, classRef, tracebackRef, otherRef, arrayRef, current, nextId;

		public LuaState()
		{
			lua = new Lua();
			lua.Encoding = Encoding.UTF8;
			states[lua.Handle] = this;
			lua.NewTable();
			errorRef = lua.Ref(LuaRegistry.Index);
			lua.NewTable();
			lua.NewTable();
			lua.PushString("v");
			lua.SetField(-2, "__mode");
			lua.SetMetaTable(-2);
			objectsRef = lua.Ref(LuaRegistry.Index);
			lua.GetGlobal("debug");
			lua.GetField(-1, "traceback");
			tracebackRef = lua.Ref(LuaRegistry.Index);
			lua.Pop(1);
			lua.LoadString(Boot, "tolua");
			lua.RawGetInteger(LuaRegistry.Index, errorRef);
			lua.PCall(1, 2, 0);
			classRef = lua.Ref(LuaRegistry.Index);
			bindRef = lua.Ref(LuaRegistry.Index);
			lua.NewTable();
			otherRef = NewClass(0);
			Set(otherRef, "__tostring", ToLua.op_ToString);
			lua.NewTable();
			arrayRef = NewClass(0);
			Set(arrayRef, "__tostring", ToLua.op_ToString);
			Set(arrayRef, "__index", ToLua.ArrayIndex);
			Set(arrayRef, "__len", ToLua.ArrayLength);
		}

		internal static LuaState Of(IntPtr L)
		{
			return states[Lua.FromIntPtr(L).MainThread.Handle];
		}

		/// <summary>The folder is searched by DoFile and, first, by require.</summary>
		public void AddSearchPath(string path)
		{
			string dir = Path.GetFullPath(path);
			searchPaths.Add(dir);
			lua.GetGlobal("package");
			lua.GetField(-1, "path");
			lua.PushString(Path.Combine(dir, "?.lua") + ";" + lua.ToString(-1, false));
			lua.SetField(-3, "path");
			lua.Pop(2);
		}

		/// <summary>Runs the first file of that name (".lua" added when it has no extension) in the search paths.</summary>
		public object[] DoFile(string fileName)
		{
			if (Path.GetExtension(fileName) == "") fileName += ".lua";
			foreach (var dir in searchPaths)
			{
				var path = Path.Combine(dir, fileName);
				if (File.Exists(path)) return DoString(File.ReadAllText(path), "@" + path);
			}
			throw new LuaException("cannot open " + fileName);
		}

		public object[] DoString(string chunk, string chunkName = "chunk")
		{
			int top = lua.GetTop();
			lua.RawGetInteger(LuaRegistry.Index, tracebackRef);
			if (lua.LoadString(chunk, chunkName) != LuaStatus.OK) return Fail(top);
			return Run(top, 0);
		}

		/// <summary>The global function of that name, or null.</summary>
		public LuaFunction GetFunction(string name)
		{
			// Unlike tolua, whose GetFunction logs a missing function by default and keeps one
			// LuaFunction per name, this stub logs nothing and takes a new registry reference on
			// each call, so two lookups of one name give two LuaFunction objects.
			lua.GetGlobal(name);
			if (lua.Type(-1) != LuaType.Function)
			{
				lua.Pop(1);
				return null;
			}
			return new LuaFunction(this, lua.Ref(LuaRegistry.Index));
		}

		internal object[] Call(int reference, object[] args)
		{
			args = args ?? new object[0];
			int top = lua.GetTop();
			lua.RawGetInteger(LuaRegistry.Index, tracebackRef);
			lua.RawGetInteger(LuaRegistry.Index, reference);
			foreach (var a in args) ToLua.Push(lua.Handle, a);
			return Run(top, args.Length);
		}

		object[] Run(int top, int argCount)
		{
			if (lua.PCall(argCount, -1, top + 1) != LuaStatus.OK) return Fail(top);
			var results = new object[lua.GetTop() - top - 1];
			for (int i = 0; i < results.Length; i++) results[i] = ToLua.ToVarObject(lua.Handle, top + 2 + i);
			lua.SetTop(top);
			return results;
		}

		object[] Fail(int top)
		{
			string message = lua.ToString(-1, false);
			lua.SetTop(top);
			throw new LuaException(message);
		}

		/// <summary>The class table nests by the type's full name (UnityEngine.UI.InputField.SubmitEvent).</summary>
		public void BeginClass(Type t, Type baseType, string name = null)
		{
			lua.PushGlobalTable();
			foreach (var part in (name ?? t.FullName).Replace('+', '.').Split('.'))
			{
				lua.PushString(part);
				if (lua.RawGet(-2) != LuaType.Table)
				{
					lua.Pop(1);
					lua.NewTable();
					lua.PushString(part);
					lua.PushCopy(-2);
					lua.RawSet(-4);
				}
				lua.Remove(-2);
			}
			int baseRef;
			current = NewClass(baseType != null && classes.TryGetValue(baseType, out baseRef) ? baseRef : 0);
			classes[t] = current;
		}

		public void EndClass()
		{
			current = 0;
		}

		public void BeginEnum(Type t)
		{
			BeginClass(t, null);
			Set(current, "__tostring", ToLua.op_ToString);
		}

		public void EndEnum()
		{
			EndClass();
		}

		public void RegFunction(string name, LuaCSFunction func)
		{
			Set(current, name, func);
		}

		public void RegVar(string name, LuaCSFunction get, LuaCSFunction set)
		{
			Accessor(".get", name, get);
			if (set != null) Accessor(".set", name, set);
		}

		void Accessor(string kind, string name, LuaCSFunction func)
		{
			lua.RawGetInteger(LuaRegistry.Index, current);
			lua.PushString(kind);
			lua.RawGet(-2);
			lua.Remove(-2);
			lua.PushString(name);
			PushBound(func);
			lua.RawSet(-3);
			lua.Pop(1);
		}

		/// <summary>Makes the table on top of the stack a class (base 0: none); returns its registry reference.</summary>
		int NewClass(int baseRef)
		{
			lua.RawGetInteger(LuaRegistry.Index, classRef);
			lua.Insert(-2);
			if (baseRef > 0) lua.RawGetInteger(LuaRegistry.Index, baseRef);
			else lua.PushNil();
			PushBound(ToLua.Collect);
			lua.PCall(3, 1, 0);
			return lua.Ref(LuaRegistry.Index);
		}

		void Set(int table, string name, LuaCSFunction func)
		{
			lua.RawGetInteger(LuaRegistry.Index, table);
			lua.PushString(name);
			PushBound(func);
			lua.RawSet(-3);
			lua.Pop(1);
		}

		/// <summary>Pushes the C# function behind the Lua wrapper that raises what it hands back.</summary>
		void PushBound(LuaCSFunction func)
		{
			NativeFunction native;
			lock (natives)
			{
				if (!natives.TryGetValue(func, out native)) natives[func] = native = new NativeFunction(func.Invoke);
			}
			lua.RawGetInteger(LuaRegistry.Index, bindRef);
			lua.PushCFunction(native);
			lua.PCall(1, 1, 0);
		}

		/// <summary>The same C# object pushed twice is the same Lua value.</summary>
		internal void PushObject(Lua l, object o)
		{
			int id;
			if (ids.TryGetValue(o, out id))
			{
				l.RawGetInteger(LuaRegistry.Index, objectsRef);
				l.RawGetInteger(-1, id);
				l.Remove(-2);
				if (!l.IsNil(-1)) return;
				l.Pop(1);
			}
			id = ++nextId;
			ids[o] = id;
			objects[id] = o;
			Marshal.WriteInt32(l.NewUserData(4), id);
			l.RawGetInteger(LuaRegistry.Index, MetaTable(o.GetType()));
			l.SetMetaTable(-2);
			l.RawGetInteger(LuaRegistry.Index, objectsRef);
			l.PushCopy(-2);
			l.RawSetInteger(-2, id);
			l.Pop(1);
		}

		int MetaTable(Type t)
		{
			if (t.IsArray) return arrayRef;
			for (; t != null; t = t.BaseType)
			{
				int r;
				if (classes.TryGetValue(t, out r)) return r;
			}
			return otherRef;
		}

		/// <summary>The object behind a userdata this state made, else null.</summary>
		internal object ToObject(Lua l, int pos)
		{
			if (l.Type(pos) != LuaType.UserData || !l.GetMetaTable(pos)) return null;
			l.PushString(".get");
			bool ours = l.RawGet(-2) == LuaType.Table;
			l.Pop(2);
			object o;
			return ours && objects.TryGetValue(Marshal.ReadInt32(l.ToUserData(pos)), out o) ? o : null;
		}

		internal void Forget(int id)
		{
			object o;
			if (!objects.TryGetValue(id, out o)) return;
			objects.Remove(id);
			int known;
			if (ids.TryGetValue(o, out known) && known == id) ids.Remove(o);
		}

		/// <summary>Objects are the same by reference; boxed enums and other values by value.</summary>
		sealed class SameObject : IEqualityComparer<object>
		{
			public new bool Equals(object x, object y)
			{
				return x is ValueType ? x.Equals(y) : ReferenceEquals(x, y);
			}

			public int GetHashCode(object o)
			{
				return o is ValueType ? o.GetHashCode() : RuntimeHelpers.GetHashCode(o);
			}
		}
	}

	public class LuaBaseRef
	{
		internal readonly LuaState state;
		internal readonly int reference;

		internal LuaBaseRef(LuaState state, int reference)
		{
			this.state = state;
			this.reference = reference;
		}
	}

	public class LuaTable : LuaBaseRef
	{
		internal LuaTable(LuaState state, int reference) : base(state, reference)
		{
		}
	}

	public class LuaFunction : LuaBaseRef
	{
		internal LuaFunction(LuaState state, int reference) : base(state, reference)
		{
		}

		/// <summary>Calls the function (protected); a Lua error becomes a LuaException.</summary>
		public object[] Call(params object[] args)
		{
			return state.Call(reference, args);
		}
	}

	/// <summary>Bytes that reach Lua as a string.</summary>
	public struct LuaByteBuffer
	{
		public byte[] buffer;

		public LuaByteBuffer(byte[] buffer)
		{
			this.buffer = buffer;
		}
	}
}
