/// <summary>
/// Registers InputField.SubmitEvent with Lua as a subclass of UnityEvent&lt;string&gt;, binding a
/// New constructor and __tostring. New builds and pushes an instance only when called with no
/// arguments, raising a Lua error otherwise; managed exceptions are converted into Lua errors.
/// </summary>
public class UnityEngine_UI_InputField_SubmitEventWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.UI.InputField.SubmitEvent), typeof(UnityEngine.Events.UnityEvent<string>), null);
		L.RegFunction("New", new LuaInterface.LuaCSFunction(_CreateUnityEngine_UI_InputField_SubmitEvent));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreateUnityEngine_UI_InputField_SubmitEvent(System.IntPtr L)
	{
		try
		{
			// The stack top equals the number of arguments Lua passed.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			if (count == 0)
			{
				UnityEngine.UI.InputField.SubmitEvent obj = new UnityEngine.UI.InputField.SubmitEvent();
				LuaInterface.ToLua.PushObject(L, obj);
				// One result, the new object, is left on the Lua stack.
				return 1;
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: UnityEngine.UI.InputField.SubmitEvent.New");
			}
		}
		catch (System.Exception e)
		{
			// Reports the managed exception to Lua as an error.
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
