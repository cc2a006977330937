using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each wrapped class driven from Lua chunks through the LuaManager the start makes.
/// </summary>
public class LuaWrapTests : GameTest
{
	/// <summary>Runs the chunk as a function of args (read with ...); v(x, y, z) makes a Vector3.</summary>
	static object[] Lua(string chunk, params object[] args)
	{
		// The newline before end keeps a chunk whose last line is a -- comment from commenting out
		// the end; v builds a plain table with z defaulting to 0, passed wherever the wraps take a
		// Vector3.
		LuaManager.inst.DoString("function run(...) local function v(x, y, z) return {x = x, y = y, z = z or 0} end " + chunk + "\nend");
		return LuaManager.inst.CallFunction("run", args);
	}

	/// <summary>The LuaManager and a MonoBehaviour on "MainObject" for the managers' coroutines.</summary>
	static MonoBehaviour Ticker()
	{
		// The object is dropped at once; every later call reaches the manager through
		// LuaManager.inst.
		new LuaManager();
		return MainObject();
	}

	/// <summary>The native SDK stand-in's last call.</summary>
	[DllImport("gangaOnlineUnityHelper")]
	static extern IntPtr lastCall();

	/// <summary>The server's MD5 list (with game 5) as the writable one, as a finished hot update leaves it.</summary>
	MonoBehaviour HotUpdated()
	{
		StartServers();
		// Saved("") is the Resources/Android folder itself, which has to exist before File.Copy
		// can write into it.
		Directory.CreateDirectory(Saved(""));
		File.Copy(Path.Combine(www, "resource", "Android", "MD5File.csv"), Saved("MD5File.csv"));
		return Ticker();
	}

	[Fact]
	public void CldBoxMeasuresMergesAndComparesFromLua()
	{
		new LuaManager();
		object[] r = null;
		// a starts as (0,0,0)-(2,2,2) and b as (1,2,3)-(3,4,5), giving centre y 3 and length z 2
		// in s; m is taken before a:Merge, which returns nil but stretches a itself to
		// (-1,0,0)-(2,3,2), equal to e.
		var drawn = Logged(() => r = Lua(@"
local a, b = CldBox.New(v(0,0,0), v(2,2,2)), CldBox.New(v(1,2,3), v(3,4,5))
local s = tostring(a:Mins().x) .. tostring(a:Maxs().y) .. b:Center().y .. b:Lengths().z
local m = CldBox.Merge(a, b)
local n = a:Merge(v(-1, 3, 0))
local e = CldBox.New()
e.min = v(-1, 0, 0); e.max = v(2, 3, 2)
CldBox.DrawLine(e, 0.5)
return s, m.max.z, a.min.x, a.max.y, n, CldBox.Equal(a, e), CldBox.Contain(m, b), CldBox.Contain(b, m),
	CldBox.Proximity(a, b), CldBox.Distance(CldBox.New(v(0,0,0), v(2,2,2)), CldBox.New(v(3,4,0), v(5,6,2))),
	CldBox.Select(a, b, m), CldBox.Select(b, m, a), CldBox.Intersect(a, CldBox.New(v(2,3,2), v(4,4,4))),
	CldBox.Intersect(a, CldBox.New(v(2.5,0,0), v(4,4,4))), pcall(CldBox.New, v(1,1,1))"));
		// Proximity 12 is |1-4| + |3-6| + |2-8|, comparing each box's min+max per axis; Distance 5
		// is between the centres (1,1,1) and (4,5,1). Select(a,b,m) gives 1 as m is nearer to a
		// (6) than b is (12), and Select(b,m,a) gives 0 as m, now second, is nearer to b. A box
		// only touching a at (2,3,2) intersects; one starting at x = 2.5 does not.
		Assert.Equal(new object[] { "0.02.03.02.0", 5.0, -1.0, 3.0, null, true, true, false, 12.0, 5.0, 1.0, 0.0, true, false, false, "invalid arguments to ctor method: CldBox.New" }, r);
		// e has 12 edges, and DrawLine is expected once per edge, with repeats ignored.
		Assert.Equal(12, drawn.Split('\n').Where(l => l.StartsWith("DrawLine")).Distinct().Count());
	}

	[Fact]
	public void ColliderCheckInsertsQueriesMovesAndRemovesFromLua()
	{
		new LuaManager();
		var list = new List<CldCheckNode>();
		// Boxes are unit squares along x; at(x, o) queries the box at x shifted by o along x and
		// gives the one hit, or false. The first query reaches to x = 3, so touching b counts;
		// Update(a) picks up the bounds changed on ba in place, and ... passes list for CollectCld
		// to fill.
		var r = Lua(@"
local function box(x) return CldBox.New(v(x, 0), v(x + 1, 1)) end
local function at(x, o) local l = cc:GetCldList(box(x), v(o or 0, 0)) return l.Length == 1 and l[0] end
cc = ColliderCheck.New('tree')
local ba = box(0)
local a, b, s, c, d = cc:Insert('a', ba), cc:Insert('b', box(3)), cc:InsertStatic('s', box(6)), cc:Insert('c', box(9)), cc:Insert('d', box(12))
local l = cc:GetCldList(CldBox.New(v(0, 0), v(3, 0.5)), v(0, 0))
local r1 = l.Length == 2 and l[0] == a and l[1] == b
ba.min = v(20, 0); ba.max = v(21, 1)
cc:Update(a)
local r2 = not at(0) and at(0, 20) == a
cc:UpdateLeaf(b, box(30))
cc:Remove(c)
cc:CollectCld(cc:RemoveLeaf(d), CldBox.New(v(-99, 0), v(99, 0)), v(0, 0), ...)
cc:UpdateAll()
local r3 = at(30) == b and at(6) == s and at(20) == a and not at(9) and not at(12)
cc.name = 'renamed'
return r1, r2, r3, cc.name", list);
		Assert.Equal(new object[] { true, true, true, "renamed" }, r);
		// list was filled from the node RemoveLeaf gave back, before UpdateAll, and must hold the
		// same leaves, in the same order, as a full query now.
		Assert.Equal(Lua("return cc:GetCldList(CldBox.New(v(-99, 0), v(99, 0)), v(0, 0))")[0], list.ToArray());
		// With c and d gone, the tree is a root over s and a node holding a and b; each line shows
		// the bounds as min then max.
		Assert.Equal(@"renamed
  node (6.00, 0.00, 0.00) (31.00, 1.00, 0.00)
    leaf s (6.00, 0.00, 0.00) (7.00, 1.00, 0.00)
    node (20.00, 0.00, 0.00) (31.00, 1.00, 0.00)
      leaf a (20.00, 0.00, 0.00) (21.00, 1.00, 0.00)
      leaf b (30.00, 0.00, 0.00) (31.00, 1.00, 0.00)
", Lua("return cc:debugCldTree()")[0]);
	}

	[Fact]
	public void DownLoadGameSavesTheGameAndOpensIt()
	{
		var mono = HotUpdated();
		PlayerPrefs.SetString("OpenGameList", "|1|"); // as UpdateController leaves it
		Lua(@"
local mono = ...
DownLoadMgr.Inst:Init(mono)
before = DownLoadMgr.Inst:CanPlayGame('5')
size = DownLoadMgr.Inst:GameSize('5')
net = DownLoadMgr.Inst:CheckNetCondition()
DownLoadMgr.Inst:DownLoadGame('5', function() done = DownLoadMgr.Inst:CanPlayGame('5') end)
need = DownLoadMgr.Inst.needUpdateCount", mono);
		Assert.True(Run(() => Lua("return done")[0] != null));
		// 17 is the byte length of "puzzle game data\n", and need counts the one file of game 5.
		Assert.Equal(new object[] { false, 17.0, true, 1.0, true }, Lua("return before, size, net, need, done"));
		Assert.Equal("puzzle game data\n", File.ReadAllText(Saved("Game/puzzle.txt")));
		// The MD5 list row is expected to hold the key, the hash, the saved path, the game id and
		// the size.
		Assert.Contains("Game/puzzle.txt,7d2c967ea33a0344c3e5e24a0e97f1bc," + Saved("Game/puzzle.txt") + ",5,17", File.ReadAllText(Saved("MD5File.csv")));
		Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
		// On a carrier data network the check is expected to say no.
		Assert.Equal(false, Lua("return DownLoadMgr.Inst:CheckNetCondition()")[0]);
		Restart();
		// Restart keeps files and PlayerPrefs, so the saved game is still found; with the paths
		// moved to an empty folder it is not, which shows the answer comes from the files.
		Assert.True(DownLoadMgr.Inst.CanPlayGame("5"));
		Host.SetPaths(persistent + "-new");
		Assert.False(DownLoadMgr.Inst.CanPlayGame("5"));
	}

	[Fact]
	public void DownLoadStopOrAFailedFileResetsTheCounters()
	{
		var mono = HotUpdated();
		// isStop is set in the same chunk that starts the download, before any frame runs.
		Lua("local d = DownLoadMgr.Inst d:Init(...) d:DownLoadGame('5', function() called = true end) d.isStop = true", mono);
		Assert.True(Run(() => !DownLoadMgr.Inst.isUpdate));
		var r1 = Lua("local d = DownLoadMgr.Inst return d.gameID, d.needUpdateCount, d.needSize, d.isStop, called");
		string puzzle = Path.Combine(www, "resource", "Resources", "Android", "Game", "puzzle.txt");
		File.Delete(puzzle);
		Lua("DownLoadMgr.Inst:DownLoadGame('5', function() called = true end)");
		var r2 = Lua("local d = DownLoadMgr.Inst return d.isUpdate, d.gameID, d.needUpdateCount, d.needSize");
		Assert.True(Run(() => !DownLoadMgr.Inst.isUpdate));
		var r3 = Lua("local d = DownLoadMgr.Inst return d.gameID, d.needUpdateCount, d.needSize, d.isStop, called");
		// r1 is the idle state: gameID back to "0", counters and isStop cleared and the callback
		// not called; r3, after the server file went missing, must match it, while r2 shows the
		// state during that download.
		Assert.Equal(new object[] { "0", 0.0, 0.0, false, null }, r1);
		Assert.Equal(new object[] { true, "5", 1.0, 17.0 }, r2);
		Assert.Equal(r1, r3);
		Assert.False(File.Exists(Saved("Game/puzzle.txt")));
		// Bytes that differ from the MD5 list, then bytes that can't be saved, fail the same way.
		File.WriteAllText(puzzle, "puzzle game data, changed in transit\n");
		Lua("DownLoadMgr.Inst:DownLoadGame('5', function() called = true end)");
		Assert.True(Run(() => !DownLoadMgr.Inst.isUpdate));
		Assert.False(File.Exists(Saved("Game/puzzle.txt")));
		File.WriteAllText(puzzle, "puzzle game data\n");
		// A folder at the file's own path makes saving fail even though the bytes now match.
		Directory.CreateDirectory(Saved("Game/puzzle.txt"));
		Lua("DownLoadMgr.Inst:DownLoadGame('5', function() called = true end)");
		Assert.True(Run(() => !DownLoadMgr.Inst.isUpdate));
		Assert.Equal(r1, Lua("local d = DownLoadMgr.Inst return d.gameID, d.needUpdateCount, d.needSize, d.isStop, called"));
	}

	[Fact]
	public void UploadMgrUploadsAndDownloadsFromLua()
	{
		StartServers();
		var mono = Ticker();
		var sprite = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 30, 20), new Vector2(0, 0));
		var rect = (RectTransform)new GameObject("Head").transform;
		Lua(@"
local mono, tex, sprite, rect = ...
local up = UploadMgr.Inst
up:Init(mono)
up:UploadPNG(tex, 'acc.png', function()
	up:DownLoadPNG('acc', sprite, function(s) got1 = s end)
	up:DownLoadPNG('/acc.png', 1, 1, function(s) got2 = s end)
	up:DownLoadPNG2(up.imgFolderURL .. 'acc.png', sprite, function(s) got3 = s end)
end)
for i = 1, 4 do up:UploadLog('line ' .. i, 'log' .. i .. '.txt') end
up:DownLoadNoticeConf(function(ok) notice = ok end)
up:GetSpriteVector2(rect, sprite)", mono, new Texture2D(8, 6), sprite, rect);
		// Four logs are uploaded, yet the wait is for exactly three files in the log folder; the
		// and-chain stays nil while any callback has not run, and a false notice still ends the
		// wait.
		Assert.True(Run(() => LuaManager.inst.DoString("return got1 and got2 and got3 and notice")[0] != null && Directory.GetFiles(Path.Combine(www, "file_server", "log")).Length == 3));
		// got4 is returned by the chunk that asks for it, so a repeat download of /acc.png must
		// call back before that chunk ends.
		var r = Lua("UploadMgr.Inst:DownLoadPNG('/acc.png', 1, 1, function(s) got4 = s end) return got1, got2, got3, got4, Notice.title, UploadMgr.Inst.tryUploadLog");
		// Every sprite takes the 8×6 size of the uploaded texture, not the 30×20 rect of the
		// sprite passed in.
		foreach (Sprite s in r.Take(4)) Assert.Equal(new[] { 8f, 6f }, new[] { s.rect.width, s.rect.height });
		Assert.Equal(new object[] { "Notice", 0.0 }, r.Skip(4));
		Assert.Equal(0xFF, File.ReadAllBytes(Path.Combine(www, "file_server", "upload", "acc.png"))[0]);
		Assert.Equal("line 3", File.ReadAllText(Path.Combine(www, "file_server", "log", "log3.txt")));
		// GetSpriteVector2 is expected to size rect to the 30×20 sprite rect plus 5 on each axis.
		Assert.Equal(new[] { 35f, 25f }, new[] { rect.sizeDelta.x, rect.sizeDelta.y });
	}

	[Fact]
	public void UploadMgrMissingFilesGiveTheFallbacks()
	{
		StartServers();
		var mono = Ticker();
		var sprite = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 30, 20), new Vector2(0, 0));
		File.Delete(Path.Combine(www, "file_server", "NoticeConf.txt"));
		Lua(@"
local mono, sprite = ...
local up = UploadMgr.Inst
up:Init(mono)
up:DownLoadPNG('none', sprite, function(s) got1 = s end)
up:DownLoadPNG('/none.png', 1, 1, function(s) got2 = s or false end)
up:DownLoadPNG2(up.imgFolderURL .. 'none.png', sprite, function(s) got3 = s end)
up:DownLoadNoticeConf(function(ok) notice = ok end)", mono, sprite);
		// got2 ~= nil and notice ~= nil accept false, which the missing files give for those two;
		// got1 and got3 fall back to the sprite passed in.
		Assert.True(Run(() => Lua("return got1 and got2 ~= nil and got3 and notice ~= nil")[0] is true));
		Assert.Equal(new object[] { sprite, false, sprite, false }, Lua("return got1, got2, got3, notice"));
	}

	[Fact]
	public void UpdateControllerFromLuaStartsTheGame()
	{
		Host.BuildLevel1();
		// Only the view of the controller made in Lua runs; isStarted keeps its update off the net.
		GameObject.Find("StartDlg").GetComponent<UpdateView>().enabled = false;
		var r = Lua(@"
local c = UpdateController.New(...)
local s = c.pkgVer .. c.defaultList .. c.updateStep .. tostring(c.isStarted)
c.needUpdateCount = 4; c.updateCount = 1
local p = c.Progress
c:StartUpdate()
local step = c.updateStep
c.isStarted = true
c:SetProgressBarRate(1)
return s, p, step, started", GameObject.Find("MainObject").GetComponent<Launcher>());
		// Progress is updateCount over needUpdateCount, 1/4 = 0.25; StartUpdate moves updateStep
		// to 1, and started is still nil when the chunk returns.
		Assert.Equal(new object[] { "-1|1|3|4|7|8|9|10|0|0false", 0.25, 1.0, null }, r);
		// started is expected true once Host.Started holds within 100 frames.
		Assert.True(Run(Host.Started, 100));
		Assert.Equal(true, Lua("return started")[0]);
	}

	/// <summary>A native call with its JSON object, and any object in a string of it, as sorted fields.</summary>
	static string Fields(string text)
	{
		// Takes the text from the first { to the last } as one JSON object; text without { is
		// returned as it is.
		int start = text.IndexOf('{'), end = text.LastIndexOf('}') + 1;
		if (start < 0) return text;
		var fields = JsonDocument.Parse(text[start..end]).RootElement.EnumerateObject()
			.Select(f => f.Name + "=" + (f.Value.ValueKind == JsonValueKind.String ? Fields(f.Value.GetString()) : f.Value.GetRawText()));
		return text[..start] + "(" + string.Join(",", fields.OrderBy(f => f, StringComparer.Ordinal)) + ")" + text[end..];
	}

	[Fact]
	public void YiSDKMgrReachesTheNativeSdkWithItsArguments()
	{
		new LuaManager();
		foreach (var (call, native) in new[] {
			("exitGame2SDK()", "exit MainObject ExitGameFromSDK"),
			("listener2SDK()", "onCreate_listener MainObject ListenerFunFromSDK"),
			("login2SDK('in')", "login in"),
			("logout2SDK('out')", "logout out"),
			("charge2SDK('gem', 600, 2, 'info', 'url')", "charge MainObject gem 600 2 info url ChargeResultFromSDK"),
			("pay2SDK('gem', 600, 2, 'info', 'url')", "pay MainObject 600 gem 2 info url PayResultFromSDK"),
			("setRoleData2SDK('1', 'n', '3', 'z', 'zn')", "setRoleData 1 n 3 z zn"),
			("setData2SDK('k', 'v')", "setData k v"),
			("setData2SDK('ys', '1', 'n', '3', 'z', 'zn', 'b', 'v', 'p', 'c', 'm')", "setData ys {\"roleId\":\"1\",\"roleName\":\"n\",\"roleLevel\":\"3\",\"zoneId\":\"z\",\"zoneName\":\"zn\",\"balance\":\"b\",\"vip\":\"v\",\"partyName\":\"p\",\"roleCTime\":\"c\",\"roleLevelMTime\":\"m\"}"),
			("setLoginListener2SDK()", "setLoginListener MainObject ListenerFunFromSDK"),
			("extend2SDK('share')", "extend {\"type\":\"share\"} MainObject ExtendListenerFromSDK"),
			("extend2SDK('share', 'back')", "extend {\"type\":\"share\",\"param\":\"{\\u0022platform\\u0022:\\u00221\\u0022}\"} MainObject back"),
			("isMusicEnalbed2SDK()", "isMusicEnabled") })
		{
			Lua("return YiSDKMgr.Inst:" + call);
			Assert.Equal(Fields(native), Fields(Marshal.PtrToStringAnsi(lastCall())));
		}
		Lua("return YiSDKMgr.Inst:GetChannelID()");
		// GetChannelID is expected through AndroidJavaObject rather than the native library.
		Assert.Equal("GetChannelID", AndroidJavaObject.calls.Last().Key);
	}

	[Fact]
	public void ShakeShakesThenPutsBack()
	{
		new LuaManager();
		var t = new GameObject("Shaken").transform;
		t.localPosition = new Vector3(5, 5, 0);
		// Shakes by up to 1 along x and 10 around z for 0.1 s, which is 5 frames.
		Lua("local sh = ... sh.move = v(1, 0) sh.rotate = v(0, 0, 10) sh.time = 0.1 sh.isOn = true", t.gameObject.AddComponent<Shake>());
		Frames(3);
		// Read after 3 frames, mid-shake; 5 more pass the 0.1 s, after which position and rotation
		// must be back and isOn false.
		var (moved, turned) = (t.localPosition, t.localEulerAngles);
		Frames(5);
		Assert.NotEqual(new Vector3(5, 5, 0), moved);
		// Only x may have moved: y and z must still be 5 and 0.
		Assert.Equal(new Vector3(5, 5, 0), new Vector3(5, moved.y, moved.z));
		Assert.InRange(moved.x, 4, 6);
		Assert.NotEqual(Vector3.zero, turned);
		Assert.InRange(turned.z, -10, 10);
		Assert.Equal(new Vector3(5, 5, 0), t.localPosition);
		Assert.Equal(Vector3.zero, t.localEulerAngles);
		Assert.Equal(false, Lua("return (...).isOn", t.GetComponent<Shake>())[0]);
		// With 10 s to run, the shake is stopped by turning isOn off, and one frame later the
		// transform is put back.
		Lua("local sh = ... sh.time = 10 sh.isOn = true", t.GetComponent<Shake>());
		Frames(1);
		Assert.NotEqual(new Vector3(5, 5, 0), t.localPosition);
		Lua("(...).isOn = false", t.GetComponent<Shake>());
		Frames(1);
		Assert.Equal(new Vector3(5, 5, 0), t.localPosition);
		Assert.Equal(Vector3.zero, t.localEulerAngles);
	}

	[Fact]
	public void UIUtilListenersCallLuaWithTheValue()
	{
		new LuaManager();
		var toggle = new GameObject("T").AddComponent<Toggle>();
		var input = new GameObject("I").AddComponent<InputField>();
		// onEndEdit is replaced with an event made in Lua before the listener is added, so the
		// listener goes on that event.
		input.onEndEdit = (InputField.SubmitEvent)Lua("return UnityEngine.UI.InputField.SubmitEvent.New()")[0];
		Lua("local t, i = ... UIUtil.AddToggleListener(t, function(v) on = v end) UIUtil.AddInputFieldListener(i, function(s) text = s end)", toggle, input);
		// Setting isOn and invoking onEndEdit are expected to reach the Lua functions with true
		// and the typed text.
		toggle.isOn = true;
		input.onEndEdit.Invoke("typed");
		Assert.Equal(new object[] { true, "typed" }, Lua("return on, text"));
	}

	[Fact]
	public void SubmitEventMadeInLuaAddsInvokesAndRemovesListeners()
	{
		new LuaManager();
		// Only "a" must arrive: after RemoveListener the second Invoke reaches no one.
		Assert.Equal("a", Lua(@"
local ev, got = UnityEngine.UI.InputField.SubmitEvent.New(), ''
local function f(s) got = got .. s end
ev:AddListener(f) ev:Invoke('a') ev:RemoveListener(f) ev:Invoke('b')
return got")[0]);
	}

	[Fact]
	public void RequireFindsModulesBesideMain()
	{
		string luaDir = LuaConst.luaDir;
		// luaDir is static, so it is put back in finally for the tests that follow.
		LuaConst.luaDir = Directory.CreateDirectory(Path.Combine(persistent, "Lua")).FullName;
		try
		{
			File.WriteAllText(Path.Combine(LuaConst.luaDir, "helper.lua"), "return { name = 'helper' }");
			File.WriteAllText(Path.Combine(LuaConst.luaDir, "Main.lua"), "helper = require 'helper'");
			new LuaManager();
			LuaManager.inst.DoFile("Main.lua");
			Assert.Equal("helper", Lua("return helper.name")[0]);
		}
		finally
		{
			LuaConst.luaDir = luaDir;
		}
	}

	[Fact]
	public void NamedValueColorValuesCompareAndPrint()
	{
		new LuaManager();
		Assert.Equal(new object[] { true, "_Color", "_ReflectColor", true, false }, Lua(@"
local C = iTween.NamedValueColor
return C._Color == C._Color, tostring(C._Color), tostring(C.IntToEnum(3)), C.IntToEnum(1) == C._SpecColor, C._Emission == C._Color"));
	}

	[Fact]
	public void CutPictureCapturesAndCallsBack()
	{
		new LuaManager();
		new GameObject("UICamera").AddComponent<Camera>();
		var go = new GameObject("Cut");
		go.transform.position = new Vector3(360, 640, 0);
		((RectTransform)go.transform).sizeDelta = new Vector2(100, 50);
		var img = go.AddComponent<Image>();
		var cut = go.AddComponent<CutPicture>();
		Lua("cut = ... cut:AddCallback(function(s) sprite = s end)", cut);
		// The image is expected hidden until the capture one frame later fills and shows it; the
		// captured texture is 256×256 and sizeDelta keeps its width of 100.
		Assert.False(img.enabled);
		Frames(1);
		var r = Lua("return sprite, cut.tex, cut.img, cut == cut.img");
		var sprite = (Sprite)r[0];
		Assert.Equal(new object[] { sprite, sprite.texture, img, false }, r);
		Assert.Equal(new[] { 256, 256 }, new[] { sprite.texture.width, sprite.texture.height });
		Assert.True(img.enabled);
		Assert.Same(sprite, img.sprite);
		Assert.Equal(100f, ((RectTransform)go.transform).sizeDelta.x);
		// DestroySome must clear tex but leave the image, which still differs from cut.
		Lua("image = cut.img cut:DestroySome()");
		Frames(1);
		Assert.Equal(new object[] { null, false }, Lua("return cut.tex, cut == image"));
		UnityEngine.Object.Destroy(go);
		Frames(1);
		// Once the game object is destroyed, the component and the image both belong to a
		// destroyed object, and Lua's == is expected to call them equal.
		Assert.Equal(true, Lua("return cut == image")[0]);
	}

	[Fact]
	public void WrapsRaiseLuaErrorsForWrongArguments()
	{
		new LuaManager();
		// Each function runs under pcall and the gsub pattern cuts the chunk:line: prefix from its
		// message, so only the wrapper's own text is compared.
		var r = Lua(@"
local b, d, y = CldBox.New(), DownLoadMgr.Inst, YiSDKMgr.Inst
local out = {}
for _, f in ipairs {
	function() b:Center(1) end,
	function() CldBox.Proximity(b, 1) end,
	function() b:Merge(1) end,
	function() ColliderCheck.New(5) end,
	function() d.isStop = 1 end,
	function() UploadMgr.Inst:DownLoadPNG('a') end,
	function() y:setData2SDK('a', 'b', 'c') end,
	function() y:extend2SDK() end,
	function() y:charge2SDK('gem', 'x', 2, 'info', 'url') end,
	function() UpdateController.New() end,
	function() UIUtil.AddToggleListener(b, print) end,
	function() UnityEngine.UI.InputField.SubmitEvent.New(1) end,
	function() b.min = 1 end,
	function() return getmetatable(d)['.get'].gameID(nil) end,
} do out[#out + 1] = select(2, pcall(f)):gsub('^.-:%d+: ', '') end
return table.concat(out, '\n')");
		// The last case calls the gameID getter with nil as the object, which fails as indexing a
		// nil value.
		Assert.Equal(@"no overload for method takes '2' arguments
bad argument #2 (CldBox expected, got number)
invalid arguments to method: CldBox.Merge
bad argument #1 (string expected, got number)
bad argument #2 (boolean expected, got number)
invalid arguments to method: UploadMgr.DownLoadPNG
invalid arguments to method: YiSDKMgr.setData2SDK
invalid arguments to method: YiSDKMgr.extend2SDK
bad argument #3 (number expected, got string)
invalid arguments to ctor method: UpdateController.New
bad argument #1 (Toggle expected, got CldBox)
invalid arguments to ctor method: UnityEngine.UI.InputField.SubmitEvent.New
bad argument #2 (Vector3 expected, got number)
attempt to index gameID on a nil value", r[0]);
	}
}
