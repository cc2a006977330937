/*
 * Checks the platform managers. SDKMgr's Java calls are read back from the static
 * AndroidJavaObject.calls log, and local pushes from UMPushAndroid.scheduled. The image,
 * screenshot and file managers work on real files under the persistent folder. For Lua callbacks,
 * a test first defines the Lua function and then reads back the global it sets. Managers tied to a
 * MainObject are set up through Init first, and their results arrive only as frames pass, so the
 * tests wait with Run or Frames.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlatformTests : GameTest
{
	/// <summary>
	/// Formats each recorded call as name(args), joins them with semicolons, and clears the log so
	/// the next check sees only later calls.
	/// </summary>
	static string Calls()
	{
		string s = string.Join(";", AndroidJavaObject.calls.Select(c => c.Key + "(" + string.Join(",", c.Value) + ")"));
		AndroidJavaObject.calls.Clear();
		return s;
	}

	[Fact]
	public void SdkCallsReachJavaWithTheirArguments()
	{
		var sdk = SDKMgr.Inst;
		// StartLogin picks a different Java method for a string argument than for an int.
		sdk.StartLogin("acc"); sdk.StartLogin(2); sdk.LoginOut(); sdk.logout(); sdk.ExitGame();
		sdk.MixYsSDKLogin(); sdk.MixYsSDKLogout(); sdk.MixYsSDKPersonalCenter(); sdk.SendToken();
		sdk.StartPay("o1", "p1", 2, "Ann", "u1", 5, 3, 9);
		sdk.StartPay("o2", "z1", "u2", "60", true);
		sdk.GetPlatForm(); sdk.GetPf(); sdk.GetPfKey(); sdk.GetUserInfo(); sdk.GetUniqueIdentifier(); sdk.IsInstantalled(1);
		sdk.ShowSystemTip("T", "C"); sdk.OpenPhoto(); sdk.copyTextToClipboard("code");
		sdk.StartLocationServer(); sdk.StopLocationServer();
		sdk.UserApplyProtocol(); sdk.UserRejectProtocol(); sdk.UserClickProtocolHyperLink();
		// Some Java names differ from the C# ones: GetUniqueIdentifier becomes GetUniqueID, and
		// OpenPhoto becomes TakePhoto(takeSave). UserRejectProtocol adds no entry, and the
		// hyperlink click sends one link argument.
		Assert.Equal("mi_login(acc);Login(2);letUserLogout();logout();interfaceYSMixSDKExitGame();interfaceYSMixSDKLogin();"
			+ "interfaceYSMixSDKLogout();interfaceYSMixSDKPersonalCenter();SendToken();mi_pay(o1,p1,2,Ann,u1,5,3,9);tencent_pay(o2,z1,u2,60,True);"
			+ "GetPlatForm();GetPf();GetPfKey();GetUserInfo();GetUniqueID();Tencent_IsPlatform_Instantalled(1);ShowDialog(T,C);"
			+ "TakePhoto(takeSave);copyTextToClipboard(code);StartLocationServer();StopLocationServer();interfaceYSMixSDKUserApplyProtocol();"
			+ "interfaceYSMixSDKUrl(https://privacy.example/privacy/policy.html)", Calls());
	}

	[Fact]
	public void MixYsPayHandsBothJsonTextsToJava()
	{
		SDKMgr.Inst.Ys_Pay("o3", "p3", 1, "ext", "u3", "Ann", "7", "s1", "One");
		// Ys_Pay records no Java call at all.
		Assert.Equal("", Calls());
		SDKMgr.Inst.MixYs_Pay("o4", "p4", "Gems", "60 gems", 600, 2, "out4", "ext", "u4", "Bo", "8", "s2", "Two");
		// MixYs_Pay sends two JSON objects, the order and then the role; price and count are
		// written as numbers, and every other value as a string.
		Assert.Equal("interfaceYSMixSDKPay({\"productId\":\"p4\",\"productName\":\"Gems\",\"productDesc\":\"60 gems\",\"price\":600,\"count\":2,"
			+ "\"outOrderNo\":\"out4\",\"ExtraString\":\"ext\"},{\"gameRoleId\":\"u4\",\"gameRoleName\":\"Bo\",\"gameRoleLevel\":\"8\","
			+ "\"gameServerId\":\"s2\",\"gameServerName\":\"Two\"})", Calls());
	}

	[Fact]
	public void FriendsterPicksTheCallBySceneAndType()
	{
		for (int scene = 0; scene < 3; scene++)
			for (int type = 0; type < 4; type++)
				SDKMgr.Inst.Friendster(scene, type, "c" + scene + type, "d");
		// Of the twelve calls, only scenes 0 and 1 with types 0 to 2 reach Java; scene 2 and type
		// 3 record nothing. Type 1 passes True for scene 0 and False for scene 1, and type 2 adds
		// the description.
		Assert.Equal("OnClickSendReqFriendster(c00);SendReqFriendText(c01,True);SendReqFriendsterUrl(c02,d);"
			+ "OnClickSendReqFriend(c10);SendReqFriendText(c11,False);SendReqFriendUrl(c12,d)", Calls());
	}

	[Fact]
	public void LocalPushSchedulesItsFieldsAndClearPushClearsThem()
	{
		UMPushAndroid.scheduled.Clear();
		// The text is split on '|' into time, title and body, and the flag is appended as a
		// string; the time field is kept exactly as given, whatever its form.
		SDKMgr.Inst.LocalPush("2024-01-02 08:00:00|Title|Come back", true);
		SDKMgr.Inst.LocalPush("09:30|Hi|Text", false);
		Assert.Equal(new[] { "2024-01-02 08:00:00", "Title", "Come back", "True" }, UMPushAndroid.scheduled[0]);
		Assert.Equal(new[] { "09:30", "Hi", "Text", "False" }, UMPushAndroid.scheduled[1]);
		SDKMgr.Inst.ClearPush();
		Assert.Empty(UMPushAndroid.scheduled);
	}

	[Fact]
	public void PayforSomethingTellsLuaTheValue()
	{
		new LuaManager().DoString("function OnBuyRet(v) bought = v end");
		SDKMgr.Inst.PayforSomething("1", "gems");
		// PayforSomething hands its second argument to the Lua function OnBuyRet.
		Assert.Equal("gems", LuaManager.inst.DoString("return bought")[0]);
	}

	[Fact]
	public void KeyBitsRotateXorAndShiftLogically()
	{
		var sdk = SDKMgr.Inst;
		// Rotation works on 32 bits: 0x12345678 rotated left by 8 is 0x34567812.
		Assert.Equal(0x34567812, sdk.rol(0x12345678, 8));
		// 0x80000001 rotated left by 1 wraps its top bit around to the bottom, giving 3.
		Assert.Equal(3, sdk.rol(int.MinValue + 1, 1));
		Assert.Equal(0x78123456, sdk.ror(0x12345678, 8));
		// 1 rotated right by 1 lands in the sign bit, giving int.MinValue.
		Assert.Equal(int.MinValue, sdk.ror(1, 1));
		// 12 is 1100 and 10 is 1010, so xor gives 0110, which is 6.
		Assert.Equal(6, sdk.bxor(12, 10));
		// rShift fills with zeros: -1 is 32 set bits, and shifting right by 28 leaves four of
		// them, which is 15. An arithmetic shift would give -1.
		Assert.Equal(15, sdk.rShift(-1, 28));
	}

	[Fact]
	public void QuitProgramQuitsOnlyWithoutReconnect()
	{
		PlatFormMgr.Inst.QuitProgram(true);
		Assert.False(Application.isQuitting);
		PlatFormMgr.Inst.QuitProgram(false);
		Assert.True(Application.isQuitting);
	}

	[Fact]
	public void SavedImageLoadsBackAsASpriteOfItsSize()
	{
		ImageMgr.Inst.Init(MainObject());
		var tex = new Texture2D(4, 3);
		tex.SetPixels(Enumerable.Repeat(Color.red, 12).ToArray());
		UnityEngine.Object saved = null, loaded = null;
		ImageMgr.Inst.SaveImage(Sprite.Create(tex, new Rect(0, 0, 4, 3), new Vector2(0, 0)), "/head.jpg", o => saved = o);
		Assert.True(Run(() => saved != null));
		// The bytes FF D8 open every JPEG file, so the image was saved JPEG-encoded.
		Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(persistent + "/head.jpg").Take(2));
		ImageMgr.Inst.LoadImage("/head.jpg", 4, 3, o => loaded = o);
		Assert.True(Run(() => loaded != null));
		var sprite = (Sprite)loaded;
		Assert.Equal(new Rect(0, 0, 4, 3), sprite.rect);
		// The red check is loose because JPEG encoding shifts pixel values slightly.
		Assert.True(sprite.texture.GetPixel(1, 1).r > 0.9f);
	}

	[Fact]
	public void MissingImageCallsBackNull()
	{
		ImageMgr.Inst.Init(MainObject());
		bool called = false;
		// A missing file still calls back, passing null, so callers are not left waiting.
		ImageMgr.Inst.LoadImage("/none.jpg", 4, 3, o => called = o == null);
		Assert.True(Run(() => called));
	}

	[Fact]
	public void ScreenshotIsWrittenAtTheEndOfTheFrame()
	{
		ScreenshotsMgr.Inst.Init(MainObject());
		ScreenshotsMgr.Inst.StartCapScreenshot();
		string shot = persistent + "/jietu.png";
		// Nothing is written when the capture starts; the file appears only after a frame has run.
		Assert.False(File.Exists(shot));
		Engine.Frame();
		var tex = new WWW(shot).texture;
		// The shot matches the screen size, and its bytes begin with the JPEG marker.
		Assert.Equal(new[] { Screen.width, Screen.height }, new[] { tex.width, tex.height });
		Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(shot).Take(2));
	}

	[Fact]
	public void ShareWaitsForTheFileAndDesShotDeletesIt()
	{
		ScreenshotsMgr.Inst.Init(MainObject());
		string file = persistent + "/share.png";
		int shared = 0;
		// The share callback waits until the file exists and then runs once.
		ScreenshotsMgr.Inst.StartShare(file, () => shared++);
		Frames(3);
		Assert.Equal(0, shared);
		File.WriteAllText(file, "x");
		Frames(3);
		Assert.Equal(1, shared);
		ScreenshotsMgr.Inst.DesShot(file);
		Assert.False(File.Exists(file));
		// Calling DesShot again on the deleted path only logs a message.
		Assert.Contains("删除路径不存在", Logged(() => ScreenshotsMgr.Inst.DesShot(file)));
	}

	[Fact]
	public void TouxiangReachesLuaOnceTheImageAppears()
	{
		new LuaManager().DoString("function xiangCeEditCallBack(t) head = t end");
		ScreenshotsMgr.Inst.Init(MainObject());
		// xiangCeEditCallBack gets nothing until the named file exists under the persistent
		// folder, and then it receives the loaded texture.
		ScreenshotsMgr.Inst.SetTouxiang("head.jpg");
		Frames(3);
		Assert.Null(LuaManager.inst.DoString("return head")[0]);
		File.WriteAllBytes(persistent + "/head.jpg", new Texture2D(5, 6).EncodeToJPG());
		Assert.True(Run(() => LuaManager.inst.DoString("return head")[0] != null));
		// A height of 6 from the 5 by 6 image shows the texture was loaded from that file.
		Assert.Equal(6, ((Texture2D)LuaManager.inst.DoString("return head")[0]).height);
	}

	[Fact]
	public void SavedFilesReadBackInEveryForm()
	{
		string text = persistent + "/a/b/note.txt", bin = persistent + "/c/d/data.bin";
		// SaveFile creates the missing a/b and c/d folders.
		Assert.True(FileMgr.Inst.SaveFile(text, "hello world"));
		// The shorter second text replaces the whole file, leaving nothing of the first text
		// behind.
		Assert.True(FileMgr.Inst.SaveFile(text, "hi"));
		Assert.True(FileMgr.Inst.SaveFile(bin, new byte[] { 1, 2, 3 }));
		Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(bin));
		Assert.Equal("hi", FileMgr.Inst.ReadFile(text));
		Assert.Equal("hi", FileMgr.Inst.ReadFile("file://" + text));
		Assert.Null(FileMgr.Inst.ReadFile(persistent + "/none.txt"));
	}

	[Fact]
	public void CreateFileMakesTheFolderUnderTheWriteablePath()
	{
		string path = FileMgr.Inst.CreateFile("Photos");
		// WriteablePath is joined with no separator added, so it must already end with one.
		Assert.Equal(PathMgr.Inst.WriteablePath + "Photos", path);
		Assert.True(Directory.Exists(path));
	}

	[Fact]
	public void FileHashMatchesTheMD5List()
	{
		string res = Path.Combine(AppContext.BaseDirectory, "www", "resource", "Android");
		string line = File.ReadAllLines(res + "/MD5File.csv").First(l => l.StartsWith("Scripts/main.txt,"));
		// The hash must equal the second column of the matching MD5File.csv line; a missing file
		// hashes to null.
		Assert.Equal(line.Split(',')[1], FileMgr.Inst.GetFileHash(res + "/Scripts/main.txt"));
		Assert.Null(FileMgr.Inst.GetFileHash(res + "/none.txt"));
	}

	[Fact]
	public void DisconnectFlagKeepsWhatIsSetUntilInit()
	{
		DisconnectMgr.Inst.DisconnectFlag = true;
		Assert.True(DisconnectMgr.Inst.DisconnectFlag);
		DisconnectMgr.Inst.Init();
		// Init puts the flag back to false.
		Assert.False(DisconnectMgr.Inst.DisconnectFlag);
	}
}
