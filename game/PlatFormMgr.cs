using UnityEngine;

/// <summary>
/// 与平台相关的函数调用，一定会在移动端通过C#写的Java代码实现
/// </summary>
public class PlatFormMgr  {
    private static PlatFormMgr _inst;
    public static PlatFormMgr Inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = new PlatFormMgr();
            }

            return _inst;
        }
    }

    public PlatFormMgr()
    {
    }
        
    //老的接口
    /// <summary>
    /// Starts the auto register.
    /// </summary>
    /// <returns><c>true</c>, if auto register was  started, <c>false</c> otherwise.</returns>
    public bool StartAutoRegister()
    {
        // Always reports that auto register was not started.
        return false;
    }
   

    /// <summary>
    /// Quits only when no reconnect is requested; otherwise it does nothing.
    /// </summary>
    public void QuitProgram(bool reconnect)
    {
        if (!reconnect)
        {
            Application.Quit();
        }
    }

    /// <summary>
    /// 析检手机类型   
    /// </summary>
    public bool CheckCellphoneType()
    {   
        // Always true.
        return true;
	}
}
