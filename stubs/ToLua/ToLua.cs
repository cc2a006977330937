// Stand-in for tolua's C# side: the stack helpers the *Wrap.cs files call (see LuaState.cs).
// Argument checks throw LuaException; the wraps catch it and hand it back through toluaL_exception.
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using KeraLua;
using UnityEngine;

namespace LuaInterface
{
	public static class ToLua
	{
		internal static Lua Of(IntPtr L)
		{
			var l = Lua.FromIntPtr(L);
			l.Encoding = Encoding.UTF8;
			return l;
		}

		/// <summary>Vector3 as a table {x, y, z}; a destroyed Unity object as nil; other objects as userdata.</summary>
		public static void Push(IntPtr L, object o)
		{
			var l = Of(L);
			switch (o)
			{
				case null:
				case UnityEngine.Object u when !u:
					l.PushNil();
					break;
				case string s:
					l.PushString(s);
					break;
				case bool b:
					l.PushBoolean(b);
					break;
				case int _:
				case long _:
				case short _:
				case ushort _:
				case byte _:
					l.PushInteger(Convert.ToInt64(o));
					break;
				case float _:
				case double _:
					l.PushNumber(Convert.ToDouble(o));
					break;
				// Unlike tolua, which pushes a Vector3 as a table carrying Lua's Vector3 metatable
				// and its methods, this stub pushes a bare table with only x, y and z.
				case Vector3 v:
					l.CreateTable(0, 3);
					l.PushNumber(v.x);
					l.SetField(-2, "x");
					l.PushNumber(v.y);
					l.SetField(-2, "y");
					l.PushNumber(v.z);
					l.SetField(-2, "z");
					break;
				case LuaByteBuffer bytes:
					l.PushBuffer(bytes.buffer);
					break;
				case LuaBaseRef r:
					l.RawGetInteger(LuaRegistry.Index, r.reference);
					break;
				default:
					PushObject(L, o);
					break;
			}
		}

		public static void PushSealed<T>(IntPtr L, T o)
		{
			Push(L, o);
		}

		public static void PushObject(IntPtr L, object o)
		{
			if (o == null) Of(L).PushNil();
			else LuaState.Of(L).PushObject(Of(L), o);
		}

		public static object ToObject(IntPtr L, int pos)
		{
			return LuaState.Of(L).ToObject(Of(L), pos);
		}

		/// <summary>Any Lua value: nil, bool, number (double), string, object, LuaFunction or LuaTable.</summary>
		public static object ToVarObject(IntPtr L, int pos)
		{
			var l = Of(L);
			switch (l.Type(pos))
			{
				case LuaType.Boolean:
					return l.ToBoolean(pos);
				case LuaType.Number:
					return l.ToNumber(pos);
				case LuaType.String:
					return l.ToString(pos, false);
				case LuaType.UserData:
					return ToObject(L, pos);
				case LuaType.Function:
					l.PushCopy(pos);
					return new LuaFunction(LuaState.Of(L), l.Ref(LuaRegistry.Index));
				case LuaType.Table:
					l.PushCopy(pos);
					return new LuaTable(LuaState.Of(L), l.Ref(LuaRegistry.Index));
				default:
					return null;
			}
		}

		internal static LuaException ArgError(IntPtr L, int pos, string expected)
		{
			var l = Of(L);
			var o = ToObject(L, pos);
			string got = o != null ? o.GetType().Name : l.TypeName(l.Type(pos));
			return new LuaException(string.Format("bad argument #{0} ({1} expected, got {2})", pos, expected, got));
		}

		public static void CheckArgsCount(IntPtr L, int count)
		{
			int n = Of(L).GetTop();
			if (n != count) throw new LuaException(string.Format("no overload for method takes '{0}' arguments", n));
		}

		public static object CheckObject<T>(IntPtr L, int pos)
		{
			return CheckObject(L, pos, typeof(T));
		}

		/// <summary>An object of that type, or null for nil.</summary>
		public static object CheckObject(IntPtr L, int pos, Type type)
		{
			var o = ToObject(L, pos);
			if (type.IsInstanceOfType(o) || (o == null && Of(L).IsNil(pos))) return o;
			throw ArgError(L, pos, type.Name);
		}

		public static string CheckString(IntPtr L, int pos)
		{
			var l = Of(L);
			if (l.Type(pos) != LuaType.String) throw ArgError(L, pos, "string");
			return l.ToString(pos, false);
		}

		public static LuaFunction CheckLuaFunction(IntPtr L, int pos)
		{
			var l = Of(L);
			if (l.IsNil(pos)) return null;
			if (l.Type(pos) != LuaType.Function) throw ArgError(L, pos, "function");
			return (LuaFunction)ToVarObject(L, pos);
		}

		/// <summary>
		/// A Lua function as a delegate of type T that calls it with the delegate's arguments; the same
		/// function gives the same delegate, so that a listener added from Lua can be removed.
		/// </summary>
		public static Delegate CheckDelegate<T>(IntPtr L, int pos)
		{
			if (ToObject(L, pos) is T d) return (Delegate)(object)d;
			var made = LuaState.Of(L).delegates;
			var key = (typeof(T), Of(L).ToPointer(pos));
			if (made.TryGetValue(key, out var known)) return known;
			var func = CheckLuaFunction(L, pos);
			if (func == null) return null;
			var invoke = typeof(T).GetMethod("Invoke");
			var parameters = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
			var args = Expression.NewArrayInit(typeof(object), parameters.Select(p => Expression.Convert(p, typeof(object))));
			var call = Expression.Call(Expression.Constant(func), typeof(LuaFunction).GetMethod("Call"), args);
			return made[key] = Expression.Lambda(typeof(T), Expression.Block(typeof(void), call), parameters).Compile();
		}

		public static Vector3 ToVector3(IntPtr L, int pos)
		{
			var l = Of(L);
			if (l.Type(pos) != LuaType.Table)
			{
				if (ToObject(L, pos) is Vector3 v) return v;
				throw ArgError(L, pos, "Vector3");
			}
			pos = l.AbsIndex(pos);
			return new Vector3(Field(l, pos, "x"), Field(l, pos, "y"), Field(l, pos, "z"));
		}

		static float Field(Lua l, int table, string key)
		{
			l.PushString(key);
			l.RawGet(table);
			float f = (float)l.ToNumber(-1);
			l.Pop(1);
			return f;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int op_ToString(IntPtr L)
		{
			try
			{
				var o = ToObject(L, 1);
				Of(L).PushString(o == null ? "null" : o.ToString());
				return 1;
			}
			catch (Exception e)
			{
				return LuaDLL.toluaL_exception(L, e);
			}
		}

		/// <summary>An array's Length and its items from 0.</summary>
		internal static int ArrayIndex(IntPtr L)
		{
			try
			{
				var array = (Array)ToObject(L, 1);
				var l = Of(L);
				if (l.Type(2) == LuaType.Number) Push(L, array.GetValue((int)l.ToInteger(2)));
				else if (l.Type(2) == LuaType.String && l.ToString(2, false) == "Length") l.PushInteger(array.Length);
				else l.PushNil();
				return 1;
			}
			catch (Exception e)
			{
				return LuaDLL.toluaL_exception(L, e);
			}
		}

		internal static int ArrayLength(IntPtr L)
		{
			try
			{
				Of(L).PushInteger(((Array)ToObject(L, 1)).Length);
				return 1;
			}
			catch (Exception e)
			{
				return LuaDLL.toluaL_exception(L, e);
			}
		}

		/// <summary>__gc: the userdata is gone, so is its entry.</summary>
		internal static int Collect(IntPtr L)
		{
			try
			{
				var l = Of(L);
				if (l.Type(1) == LuaType.UserData) LuaState.Of(L).Forget(System.Runtime.InteropServices.Marshal.ReadInt32(l.ToUserData(1)));
			}
			catch (Exception)
			{
			}
			return 0;
		}
	}

	public static class LuaDLL
	{
		public static int lua_gettop(IntPtr L)
		{
			return ToLua.Of(L).GetTop();
		}

		public static double luaL_checknumber(IntPtr L, int pos)
		{
			var l = ToLua.Of(L);
			if (!l.IsNumber(pos)) throw ToLua.ArgError(L, pos, "number");
			return l.ToNumber(pos);
		}

		public static double lua_tonumber(IntPtr L, int pos)
		{
			return ToLua.Of(L).ToNumber(pos);
		}

		public static bool luaL_checkboolean(IntPtr L, int pos)
		{
			var l = ToLua.Of(L);
			if (l.Type(pos) != LuaType.Boolean) throw ToLua.ArgError(L, pos, "boolean");
			return l.ToBoolean(pos);
		}

		public static long tolua_checkint64(IntPtr L, int pos)
		{
			var l = ToLua.Of(L);
			if (l.IsInteger(pos)) return l.ToInteger(pos);
			return (long)luaL_checknumber(L, pos);
		}

		public static void lua_pushnumber(IntPtr L, double n)
		{
			ToLua.Of(L).PushNumber(n);
		}

		public static void lua_pushinteger(IntPtr L, long n)
		{
			ToLua.Of(L).PushInteger(n);
		}

		public static void tolua_pushint64(IntPtr L, long n)
		{
			ToLua.Of(L).PushInteger(n);
		}

		public static void lua_pushboolean(IntPtr L, bool b)
		{
			ToLua.Of(L).PushBoolean(b);
		}

		public static void lua_pushstring(IntPtr L, string s)
		{
			ToLua.Push(L, s);
		}

		/// <summary>Hands the message back: the function's Lua wrapper raises it.</summary>
		public static int luaL_throw(IntPtr L, string message)
		{
			var l = ToLua.Of(L);
			l.RawGetInteger(LuaRegistry.Index, LuaState.Of(L).errorRef);
			l.PushString(message);
			return 2;
		}

		/// <summary>With no object to index (o null), the given message; else the exception's.</summary>
		public static int toluaL_exception(IntPtr L, Exception e, object o = null, string message = null)
		{
			return luaL_throw(L, o == null && message != null ? message : e.Message);
		}
	}

	public static class TypeChecker
	{
		public static bool CheckTypes<T>(IntPtr L, int pos)
		{
			if (typeof(T) == typeof(Vector3)) return ToLua.Of(L).Type(pos) == LuaType.Table;
			return ToLua.ToObject(L, pos) is T;
		}

		public static bool CheckEnumType(Type type, IntPtr L, int pos)
		{
			var o = ToLua.ToObject(L, pos);
			return o != null && o.GetType() == type;
		}
	}

	public static class TypeTraits<T>
	{
		public static Func<IntPtr, int, bool> Check;
	}

	public static class StackTraits<T>
	{
		public static Action<IntPtr, T> Push;
	}
}
