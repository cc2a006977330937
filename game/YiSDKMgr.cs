/*
 * Wraps a native helper library for a channel SDK. Each public method passes the current
 * activity's raw JNI handle as context, plus the caller's arguments, to a function imported with
 * DllImport. Where a reply is wanted, the target is the object name MainObject plus a method name,
 * passed as plain strings, so renaming those C# methods does not update them. A few wrappers build
 * JSON with SFJSONObject first. The singleton fetches the activity once, in its constructor.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public class YiSDKMgr
{
    private static YiSDKMgr _inst;
    public static YiSDKMgr Inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = new YiSDKMgr();
            }
            return _inst;
        }
    }
    AndroidJavaClass jc;
    AndroidJavaObject jo;
    public YiSDKMgr()
    {
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // The activity is captured once, and each wrapper passes its raw handle from
        // GetRawObject() as the native context argument.
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");      
    }

    public string GetChannelID()
    {
        // Unlike the other members, this goes through JNI by method name rather than through the
        // native library.
        return jo.Call<string>("GetChannelID");
    }


    /*
    context :上下文
    gameObject ：退出回调方法所在类名
    listener :退出接收的回调方法名
    return void
   */
    [DllImport("gangaOnlineUnityHelper", EntryPoint = "exit")]
    private static extern void exit(IntPtr context, string gameObject, string listener);
    public void exitGame2SDK()
    {
        // ExitGameFromSDK is the method name the native side is given for the exit reply.
        exit(jo.GetRawObject(), "MainObject", "ExitGameFromSDK");
    }


    /*
    context :上下文
    gameObject ：监听回调方法所在类名
    listener :监听接收的回调方法名
    return void
    */
    [DllImport("gangaOnlineUnityHelper", EntryPoint = "onCreate_listener")]
    private static extern void onCreate_listener(IntPtr context, string gameObject, string listener);
    public void listener2SDK()
    {
        // Registers the general listener; ListenerFunFromSDK is also the method that
        // setLoginListener2SDK names, so both kinds of event arrive there.
        onCreate_listener(jo.GetRawObject(), "MainObject", "ListenerFunFromSDK");
    }


    /*
     context :上下文
     customParams :自定义登陆参数
     return void
    */
    [DllImport("gangaOnlineUnityHelper", EntryPoint = "login")]
    private static extern void login(IntPtr context, string customParams);
    public void login2SDK(string extendStr)
    {
        // extendStr is forwarded unchanged as the custom login parameters.
        login(jo.GetRawObject(), extendStr);
    }

    [DllImport("gangaOnlineUnityHelper", EntryPoint = "logout")]
    private static extern void logout(IntPtr context, string customParams);
    public void logout2SDK(string extendStr)
    {
        // Pairs with login2SDK: same context, with extendStr forwarded unchanged.
        logout(jo.GetRawObject(), extendStr);
    }

    /*
    context :上下文
    gameObject ：回调方法所在类名
    unitName :具体货物名
    unitPrice :货物的单价，单位为分
    count :0：渠道未知货物数量，等待渠道通知具体数量。
    callBackInfo :支付成功后，原样返回
    callBackUrl :支付成功后，服务器回调URL，开发者根据贵方规定携带指定参数
    payResultListener :支付结果回调方法名
    return void
    */
    [DllImport("gangaOnlineUnityHelper", EntryPoint = "charge")]
    private static extern void charge(IntPtr context, string gameObject, string itemName, int unitPrice, int count,
                     string callBackInfo, string callBackUrl, string payResultListener);
    public void charge2SDK(string goodName, int price, int count, string callBackInfo, string callBackUrl)
    {
        // charge takes the item name before the price, while pay takes the price first. Both
        // wrappers accept (goodName, price) and reorder the arguments for their import.
        charge(jo.GetRawObject(), "MainObject", goodName, price, count, callBackInfo, callBackUrl, "ChargeResultFromSDK");
    }

    /*
    context :上下文
    gameObject ：回调方法所在类名
    unitName :具体货物名
    unitPrice :货物的单价，单位为分
    count :0：渠道未知货物数量，等待渠道通知具体数量。
    callBackInfo :支付成功后，原样返回
    callBackUrl :支付成功后，服务器回调URL，开发者根据贵方规定携带指定参数
    payResultListener :支付结果回调方法名
    return void
    */
    [DllImport("gangaOnlineUnityHelper", EntryPoint = "pay")]
    private static extern void pay(IntPtr context, string gameObject, int unitPrice, string unitName, int count,
                     string callBackInfo, string callBackUrl, string payResultListener);

    public void pay2SDK(string goodName, int price, int count, string callBackInfo, string callBackUrl)
    {
        // Results go to PayResultFromSDK, whereas charge2SDK uses ChargeResultFromSDK.
        pay(jo.GetRawObject(), "MainObject", price, goodName, count, callBackInfo, callBackUrl, "PayResultFromSDK");
    }


    /*
    context :上下文
    gameObject ：回调方法所在类名
    unitName :具体货物名
    unitPrice :货物的单价，单位为分
    itemCode :物品编号
    remain :支持commander jJ字符等任意个数或顺序的自定字符
    count :0：渠道未知货物数量，等待渠道通知具体数量
    callBackInfo :支付成功后，原样返回
    callBackUrl :支付成功后，服务器回调URL，开发者根据贵方规定携带指定参数
    payResultListener :支付结果回调方法名
    return void
    */

    [DllImport("gangaOnlineUnityHelper", EntryPoint = "payExtend")]
    private static extern void payExtend(IntPtr context, string gameObject, int unitPrice, string unitName,
                 string itemCode, string remain, int count, string callBackInfo, string callBackUrl, string payResultListener);

    [DllImport("gangaOnlineUnityHelper", EntryPoint = "setRoleData")]
    private static extern void setRoleData(IntPtr context, string roleId, string roleName, string roleLevel, string zoneId, string zoneName);
    public void setRoleData2SDK(string roleId, string roleName, string roleLevel, string zoneId, string zoneName)
    {
        // Role level and zone id are strings here, not ints.
        setRoleData(jo.GetRawObject(), roleId, roleName, roleLevel, zoneId, zoneName);
    }

    /*
    context :上下文
    key :监听传递key
    value :完整的数据
    return void
    */

    [DllImport("gangaOnlineUnityHelper", EntryPoint = "setData")]
    private static extern void setData(IntPtr context, string key, string value);
    public void setData2SDK(string key, string value)
    {
        // Sends value exactly as given; the overload below builds it as JSON.
        setData(jo.GetRawObject(), key, value);
    }

    /// <summary>
    /// 发送数据,统计接口
    /// key ：数据统计类型，目前可设置为自定义值（key值为：ysdata）  
    /// 
    /// value：rankId（角色等级），
    /// at（角色创建时间时间戳Int,毫秒级）
    /// roleName（角色名字）
    /// roleId（角色ID）
    /// roleLevel（角色等级）
    /// zoneId（游戏区服ID）
    /// zoneName（游戏区服名字）
    /// balance（充值总金额）
    /// vip（VIP等级）
    /// partyName（帮会名）
    /// roleCTime（角色创建时间，精确到秒，Date类型）
    /// roleLevelMTime（角色等级升级时间，精确到秒，Date类型）
    /// </summary>
    public void setData2SDK(string key,
                            string roleID,
                            string roleName,
                            string roleLevel,
                            string zoneID,
                            string zoneName,
                            string balance,
                            string vip,
                            string partyName,
                            string roleCTime,
                            string levelMTime)
    {
        // Builds one JSON object from the ten string fields and sends its text as value under key.
        // The levelMTime parameter is stored under the name roleLevelMTime.
        SFJSONObject jsonObject = new SFJSONObject();
        jsonObject.put("roleId", roleID);
        jsonObject.put("roleName", roleName);
        jsonObject.put("roleLevel", roleLevel);
        jsonObject.put("zoneId", zoneID);
        jsonObject.put("zoneName", zoneName);
        jsonObject.put("balance", balance);
        jsonObject.put("vip", vip);
        jsonObject.put("partyName", partyName);
        jsonObject.put("roleCTime", roleCTime);
        jsonObject.put("roleLevelMTime", levelMTime);
        setData(jo.GetRawObject(), key, jsonObject.toString());
    }


    /*
    context :上下文
    gameObject ：切换账号回调方法所在类名
    listener :切换账号接收的回调方法名
    return void
    */

    [DllImport("gangaOnlineUnityHelper", EntryPoint = "setLoginListener")]
    private static extern void setLoginListener(IntPtr context, string gameObject, string listener);
    public void setLoginListener2SDK()
    {
        setLoginListener(jo.GetRawObject(), "MainObject", "ListenerFunFromSDK");
    }


    /*
    context :上下文
    data :json对象格式
    gameObject ：回调方法所在类名
    listener :回调方法名
    return void
    */

    [DllImport("gangaOnlineUnityHelper", EntryPoint = "extend")]
    private static extern void extend(IntPtr context, string data, string gameObject, string listener);
    public void extend2SDK(string data)
    {
        // Sends an object whose type is data and routes the reply to ExtendListenerFromSDK.
        SFJSONObject jsonObject = new SFJSONObject();
        jsonObject.put("type", data);
        extend(jo.GetRawObject(), jsonObject.toString(), "MainObject", "ExtendListenerFromSDK");
    }
    public void extend2SDK(string data, string callBack)
    {
        // The inner object is turned into text first, and that text goes under param beside type;
        // callBack names the reply method on MainObject.
        SFJSONObject jsonObject = new SFJSONObject();
        jsonObject.put("platform", "1");
        SFJSONObject jsonRoot = new SFJSONObject();
        jsonRoot.put("type", data);
        jsonRoot.put("param", jsonObject.toString());
        extend(jo.GetRawObject(), jsonRoot.toString(), "MainObject", callBack);
    }


    /*
     context :上下文
     return bool 返回游戏音效是否打开 true 打开 false 关闭
    */
    [DllImport("gangaOnlineUnityHelper", EntryPoint = "isMusicEnabled")]
    private static extern bool isMusicEnabled(IntPtr context);
    public bool isMusicEnalbed2SDK()
    {
        return isMusicEnabled(jo.GetRawObject());
    }
}
