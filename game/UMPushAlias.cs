/*
 * Groups eleven string constants, ten platform names plus a "NONE" value, so callers can use names
 * instead of literal strings.
 */
using UnityEngine;

/// <summary>
/// Sns平台列表
/// </summary>
public class UMPushAlias {
    public const string Sina = "SINA_WEIBO";
	public const string Tencent = "TENCENT_WEIBO";
	public const string QQ = "QQ";
	public const string WeiXin = "WEIXIN";
	public const string Baidu = "BAIDU";
	public const string RenRen = "RENREN";
	public const string Kaixin = "KAIXIN";
	public const string Douban = "DOUBAN";
	public const string Facebook = "FACEBOOK";
	public const string Twitter = "TWITTER";
    public const string None = "NONE";
}
