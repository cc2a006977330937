/// <summary>
/// Holds one public static flag, Close, which is false until something sets it.
/// </summary>
public class LuaHelper
{
    public static bool Close;
}
