/*
 * Wraps a Lua function in a new C# delegate. The delegate calls that function with the Toggle's
 * new value, or with the InputField's text when editing ends.
 */
using LuaInterface;
using UnityEngine.UI;

/// <summary>
/// Lets Lua listen to UI events.
/// </summary>
public class UIUtil
{
    public static void AddToggleListener(Toggle toggle, LuaFunction func)
    {
        toggle.onValueChanged.AddListener(delegate (bool value) { func.Call(value); });
    }

    public static void AddInputFieldListener(InputField input, LuaFunction func)
    {
        input.onEndEdit.AddListener(delegate (string text) { func.Call(text); });
    }
}
