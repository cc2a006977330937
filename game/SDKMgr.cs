/*
 * Bridges the game to native Android code. A lazily created singleton grabs the current Unity
 * activity once, and most methods forward to it by Java method name, some returning a value. Mix
 * SDK payment calls first pack their arguments into dictionaries that JsonFx serializes to JSON
 * text before the Java call. The class also holds a little state: the last order id, a flag set
 * when mix SDK initialization completes, and a gateway id that defaults to 12. It ends with
 * integer bit-rotation helpers built on a logical right shift.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using JsonFx.Json;

public class SDKMgr
{
    private static SDKMgr _inst;
    public string OrderID { get; set; }

    /// <summary>
    /// Writes the dictionary with JsonFx into a StringBuilder and returns the text. Values are
    /// written by their runtime type, so an int such as price becomes a JSON number and a string is
    /// quoted.
    /// </summary>
    private string Dictionary2Json(Dictionary<string, object> values)
    {
        StringBuilder returnValue = new StringBuilder();
        JsonWriter Json = new JsonWriter(returnValue);
        Json.Write(values);
        return returnValue.ToString();
    }
    /// <summary>
    /// The instance is created on first access, so the first touch of Inst is where the
    /// constructor's Java activity lookup and push setup run.
    /// </summary>
    public static SDKMgr Inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = new SDKMgr();
            }
            return _inst;
        }
    }
    /// <summary>
    /// jc is the UnityPlayer Java class and jo is its current activity, the receiver of every
    /// jo.Call below.
    /// </summary>
    AndroidJavaClass jc;
    AndroidJavaObject jo;
        /* 平台配置 */
    private int _platformData = 1;
    private int _gatewayArgs = 12;

    public SDKMgr()
    {
        // The activity is fetched once here and reused, so later calls go to the activity that was
        // current when the singleton was built.
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        
        // Push is enabled as part of construction, so it runs once per instance.
        UMPushAndroid.enable();
    }

    /// <summary>
    /// 检测是否安装平台客户端
    /// </summary>
    /// <param name="platform"></param>
    public bool IsInstantalled(int platform)
    {
        // The platform number is passed through unchanged; its meaning is decided on the Java
        // side.
        return jo.Call<bool>("Tencent_IsPlatform_Instantalled", platform);
    }

    public int GetPlatForm()
    {
        return jo.Call<int>("GetPlatForm");
    }

    public string GetPf()
    {
        return jo.Call<string>("GetPf");
    }

    public string GetPfKey()
    {
        return jo.Call<string>("GetPfKey");
    }

    /// <summary>
    /// 启动登录（快速登录使用account）
    /// </summary>
    /// <param name="account"></param>
    public void StartLogin(string account)
    {
        jo.Call("mi_login", account);
    }


    /// <summary>
    /// An int argument selects this overload instead of the string one, so StartLogin(2) and
    /// StartLogin("2") reach different Java methods.
    /// </summary>
    public void StartLogin(int Platform)
    {
        jo.Call("Login", Platform);
    }

    /// <summary>
    /// 退出账号
    /// </summary>
    public void LoginOut()
    {
        jo.Call("letUserLogout");
    }

    /// <summary>
    /// 退出账号
    /// </summary>
    public void logout()
    {
        // LoginOut and logout call two different Java methods; they are not aliases of each other.
        jo.Call("logout");
    }

    public void ExitGame()
    {
        jo.Call("interfaceYSMixSDKExitGame");
    }

    public string GetUserInfo()
    {
        return jo.Call<string>("GetUserInfo");
    }

    /// <summary>
    /// 总后台支付接口
    /// </summary>
    /// <param name="orderId"></param>
    /// <param name="productCode"></param>
    /// <param name="productCount"></param>
    /// <param name="playerName"></param>
    /// <param name="userId"></param>
    public void StartPay(string orderId, string productCode, int productCount, string playerName, string userId, int goldFish, int VIPLv, int playerLv)
    {
        // Arguments are matched positionally to the Java method: order id, product, count, name
        // and user id, then the three ints.
        jo.Call("mi_pay", orderId, productCode, productCount, playerName, userId, goldFish, VIPLv, playerLv);
    }

    /// <summary>
    /// 应用宝支付
    /// </summary>
    /// <param name="orderID"></param>
    /// <param name="zoneID"></param>
    /// <param name="userID"></param>
    /// <param name="saveValue"></param>
    public void StartPay(string orderID, string zoneID, string userID, string saveValue, bool isCanChange)
    {
        // C# picks this overload over the eight-argument one by parameter count and types;
        // isCanChange crosses to Java as a boolean.
        jo.Call("tencent_pay", orderID, zoneID, userID, saveValue, isCanChange);
    }

    /// <summary>
    /// 百度支付
    /// </summary>
    public void BD_Pay(string productCode, string price, string produceName, string transparent)
    {
    }

    public void Huawei_Pay(string orderID, string amount, string productName, string productDesc, string extReserved)
    {
    }

    public void Oppo_Pay(string requestId, int amount, string productName, string productDesc, string extReserved)
    {
    }

    public void Ys_Pay(string orderID, string productCode, int count, string extReserved, string userID, string userName, string userLevel, string serverID, string serverName)
    {
        // Stores the order id so other code can read it back through OrderID after the call.
        OrderID = orderID;

        Dictionary<string, object> payParamJson = new Dictionary<string, object>();
        Dictionary<string, object> roleInfoJson = new Dictionary<string, object>();
        roleInfoJson.Add("gameRoleId", userID);
        roleInfoJson.Add("gameRoleName", userName);
        roleInfoJson.Add("gameRoleLevel", userLevel);
        roleInfoJson.Add("gameServerId", serverID);
        roleInfoJson.Add("gameServerName", serverName);
        Dictionary2Json(roleInfoJson);

        payParamJson.Add("productId", productCode);
        payParamJson.Add("outOrderNo", orderID);
        payParamJson.Add("count", count);
        payParamJson.Add("ExtraString", extReserved);
        Dictionary2Json(payParamJson);
    }


    public void MixYs_Pay(string orderID, string productCode, string productName, string productDesc, int price, int count, string outOrderID, string extReserved, string userID, string userName, string userLevel, string serverID, string serverName)
    {
        // OrderID keeps orderID, while the outOrderNo field sent to Java comes from outOrderID, so
        // the two ids are separate inputs.
        OrderID = orderID;

        Dictionary<string, object> roleInfoJson = new Dictionary<string, object>();
        roleInfoJson.Add("gameRoleId", userID);
        roleInfoJson.Add("gameRoleName", userName);
        roleInfoJson.Add("gameRoleLevel", userLevel);
        roleInfoJson.Add("gameServerId", serverID);
        roleInfoJson.Add("gameServerName", serverName);
        // Role info becomes its own JSON string, for example {"gameRoleId":"1001",...}, and is
        // handed to Java as the second argument.
        string strRoleInfo = Dictionary2Json(roleInfoJson);

        Dictionary<string, object> interfaceYSMixSDKPayParam = new Dictionary<string, object>();
        interfaceYSMixSDKPayParam.Add("productId", productCode);
        interfaceYSMixSDKPayParam.Add("productName", productName);
        interfaceYSMixSDKPayParam.Add("productDesc", productDesc);
        interfaceYSMixSDKPayParam.Add("price", price);
        interfaceYSMixSDKPayParam.Add("count", count);
        interfaceYSMixSDKPayParam.Add("outOrderNo", outOrderID);
        interfaceYSMixSDKPayParam.Add("ExtraString", extReserved);
        string PayParam = Dictionary2Json(interfaceYSMixSDKPayParam);

        // Order matters: the pay parameters go first and the role info second.
        jo.Call("interfaceYSMixSDKPay", PayParam, strRoleInfo);
    }

    public void YsSDKLogin()
    {
    }

    public void MixYsSDKLogin()
    {
        jo.Call("interfaceYSMixSDKLogin");
    }

    public void YsSDKLogout()
    {
    }


    public void MixYsSDKLogout()
    {
        jo.Call("interfaceYSMixSDKLogout");
    }

    public void YsSDKValidToken()
    {
    }

    public void MixYsSDKTouristLogin(string account, string password, string challenge, string seccode, string validate)
    {

        Dictionary<string, object> jsonValue = new Dictionary<string, object>();

        jsonValue.Add("account", account);
        jsonValue.Add("password", password);
        jsonValue.Add("challenge", challenge);
        jsonValue.Add("seccode", seccode);
        jsonValue.Add("validate", validate);
        Dictionary2Json(jsonValue);

        Debug.Log("MixYsSDKTouristLogin");
    }

    public void MixYsSDKUpdateRoleData(string gameRoleID, string gameRoleName, int gameRoleLevel, int gameServerID, string gameServerName, int gameServerCode, int gameVipLevel)
    {
        Dictionary<string, object> jsonValue = new Dictionary<string, object>();

        jsonValue.Add("gameRoleID", gameRoleID);
        jsonValue.Add("gameRoleName", gameRoleName);
        jsonValue.Add("gameRoleLevel", gameRoleLevel);
        jsonValue.Add("gameServerID", gameServerID);
        jsonValue.Add("gameServerName", gameServerName);
        jsonValue.Add("gameServerCode", gameServerCode);
        jsonValue.Add("gameVipLevel", gameVipLevel);

        Dictionary2Json(jsonValue);

        Debug.Log("MixYsSDKUpdateRoleData");
    }

    public void MixYsSDKPersonalCenter()
    {
        jo.Call("interfaceYSMixSDKPersonalCenter");
    }

    /// <summary>
    /// Stays 0 until onMixYsSDKCompletedInitCallback sets it to 1. Nothing here resets it, and
    /// IsMixYsSDKInitSuccess exposes it as an int rather than a bool.
    /// </summary>
    int isMixYsInitSuccess = 0;


    public void onMixYsSDKCompletedInitCallback()
    {
        Debug.Log("onMixYsSDKCompletedInitCallback");
        Debug.Log("onMixYsSDKCompletedInitCallback Set1");
        isMixYsInitSuccess = 1;
    }

    public void copyTextToClipboard(string str)
    {
        jo.Call("copyTextToClipboard", str);
    }


    public void StartLocationServer()
    {
        jo.Call("StartLocationServer");
    }


    public void StopLocationServer()
    {
        jo.Call("StopLocationServer");
    }


    public void ShowSystemTip(string title, string content)
    {
        // The explicit object array fills Call's params array, so title and content arrive as two
        // separate Java arguments.
        jo.Call("ShowDialog", new object[] { title, content });
    }


    public void SendToken()
    {
        jo.Call("SendToken");
    }

    /// <summary>
    /// scene selects the method family (0 or 1) and type selects the content kind. Types 0 and 2 go
    /// to scene-specific methods, with type 2 also passing description. Type 1 shares
    /// SendReqFriendText, with a flag that is true for scene 0 and false for scene 1. Any other
    /// scene or type does nothing; for example Friendster(1, 2, link, desc) calls
    /// SendReqFriendUrl(link, desc).
    /// </summary>
    public void Friendster(int scene, int type, string content, string description)
    {
        if (scene == 0)
        {
            if (type == 0)
            {
                jo.Call("OnClickSendReqFriendster", content);
            }
            else if (type == 2)
            {
                jo.Call("SendReqFriendsterUrl", content, description);
            }
            else if (type == 1)
            {
                jo.Call("SendReqFriendText", content, true);
            }
        }
        else if (scene == 1)
        {
            if (type == 0)
            {
                jo.Call("OnClickSendReqFriend", content);
            }
            else if (type == 2)
            {
                jo.Call("SendReqFriendUrl", content, description);
            }
            else if (type == 1)
            {
                jo.Call("SendReqFriendText", content, false);
            }
        }

    }

    #region 照相机

    public void OpenPhoto()
    {
        jo.Call("TakePhoto", "takeSave");
    }

	#endregion

    public void PayforSomething(string ID, string ValName)
    {
        // Hands ValName to the Lua function OnBuyRet, so the purchase result is handled in Lua.
        LuaManager.inst.CallFunction("OnBuyRet", ValName);
      
    }

	#region 本地推送

	/// <summary>
	/// 本地推送
	/// </summary>
	/// <param name="str">yyyy-MM-dd HH:mm:ss | 测试标题 | 测试简短的本地消息推送</param>
	/// <param name="isrepeat">是否每天重复 true 每天  false 指定时间</param>
	public void LocalPush(string str, bool isrepeat)
	{
		// Splits on '|' without trimming, so spaces around the separators stay in the parts. A
		// string with fewer than two '|' makes sArray[2] throw IndexOutOfRangeException, and parts
		// after the third are ignored; "t|a|b" passes "t", "a", "b".
		string[] sArray = str.Split('|');
		UMPushAndroid.LocalPush(sArray[0], sArray[1], sArray[2], isrepeat);
	}

	public void ClearPush()
	{
		UMPushAndroid.ClearPush();
	}

	#endregion

	#region 通用接口

	/// <summary>
	/// 获取唯一标识
	/// </summary>
	public string GetUniqueIdentifier()
    {
        return jo.Call<string>("GetUniqueID");
    }

    /// <summary>
    /// 获取平台数据
    /// </summary>
    public int GetPlatformData()
    {
        return _platformData = 12;
    }
		
	/// <summary>
	/// 设置后台选路 ID
	/// </summary>
	public void MixYsSDKSetGatewayArgs(int gatewayArgs)
	{
		// Until this is called, GetGatewayArgs returns the field default of 12.
		this._gatewayArgs = gatewayArgs;
	}

	/// 获取后台选路 ID
	public int GetGatewayArgs()
	{
		return _gatewayArgs;
	}

    public int IsMixYsSDKInitSuccess()
    {
        return isMixYsInitSuccess;
    }

    public void UserApplyProtocol()
    {
        jo.Call("interfaceYSMixSDKUserApplyProtocol");
    }

    public void UserRejectProtocol()
    {
    }

    public void UserClickProtocolHyperLink()
    {
        string url = "https://privacy.example/privacy/policy.html";
        jo.Call("interfaceYSMixSDKUrl", url);
    }

    #endregion

    #region 密钥算法

    public static int a = 1;

	/// <summary>
	/// 左移
	/// </summary>
	public int rol(int num, int bits)
	{
		// Rotates left: bits pushed out of the top come back in at the bottom through the logical
		// shift. For rol(int.MinValue, 1), the left shift gives 0 and rShift(int.MinValue, 31)
		// gives 1, so the result is 1. With bits 0, rShift runs 32 steps and yields 0, leaving num
		// unchanged.
		return (int)((num << bits) | (rShift(num, 32 - bits)));
	}

	/// <summary>
	/// 右移
	/// </summary>
	public int ror(int num, int bits)
	{
		// Operator precedence makes this num << (32 - bits), which moves the low bits to the top.
		// For ror(1, 1), 1 << 31 is int.MinValue, OR rShift(1, 1) which is 0, giving int.MinValue.
		return (int)((num << 32 - bits) | (rShift(num, bits)));
	}

	/// <summary>
	/// bitwise异或
	/// </summary>
	public int bxor(int num, int bits)
	{
		// Plain XOR; applying it twice with the same second value restores num.
		return num ^ bits;
	}

	/// <summary>
	/// 右移
	/// </summary>
	public int rShift(int num, int bits)
	{
		// Masking with int.MaxValue after each one-bit arithmetic shift clears the sign bit, which
		// makes this a logical shift. For rShift(-8, 1), -8 >> 1 is -4 (0xFFFFFFFC), masked to
		// 0x7FFFFFFC = 2147483644, the same as (uint)-8 >> 1.
		int max32 = int.MaxValue;// 0x7fffffff;

		// Shifting one bit per step lets a count of 32 or more clear num to 0, whereas a single >>
		// would take the count modulo 32.
		for (int i = 0; i < bits; i++)
		{
			num >>= 1;
			num &= max32;
		}
		return num;
	}

	#endregion		
}
