/*
 * Runs the launcher's start-up flow end to end against the servers on 127.0.0.1. Each test builds
 * level 1 and then waits with Run for Host.Started, for popups under PopCanvas/NotificationDlg, or
 * for files saved in the writeable folder. Between steps, server files under www are changed,
 * moved or restored to force update failures, retries and version checks. Popup buttons are
 * clicked by invoking their onClick events. The last two tests read MD5Map and PathMgr directly.
 */
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
	/// <summary>
	/// Returns the default of T while the popup child is absent, so a check can poll before the
	/// popup exists.
	/// </summary>
	static T Popup<T>(string child)
	{
		var go = GameObject.Find("PopCanvas/NotificationDlg/" + child);
		return go == null ? default(T) : go.GetComponent<T>();
	}

	static bool PopupSays(string text)
	{
		var note = Popup<Text>("Notification");
		return note != null && note.text.Contains(text);
	}

	[Fact]
	public void FirstStartDownloadsTheChangedFilesAndReachesOnProgress()
	{
		StartServers();
		Host.BuildLevel1();
		Assert.True(Run(Host.Started));
		// Only some files are downloaded: the login panel and the common atlas are saved, while
		// main.txt and puzzle.txt stay in the package.
		Assert.Equal("login panel v2\n", File.ReadAllText(Saved("UI/login.txt")));
		Assert.True(File.Exists(Saved("Atlas/common.txt")));
		Assert.False(File.Exists(Saved("Scripts/main.txt")));
		Assert.False(File.Exists(Saved("Game/puzzle.txt")));
		// The server's version and its full MD5 list are saved, including entries for files that
		// were not downloaded.
		Assert.Equal("2,1", File.ReadAllText(Saved("Version.txt")));
		Assert.Contains("Game/puzzle.txt", File.ReadAllText(Saved("MD5File.csv")));
		Assert.Equal(true, LuaManager.inst.DoString("return started")[0]);
		Assert.Equal("file://" + Saved("UI/login.txt"), PathMgr.Inst.GetResPath("UI/login.txt"));
		Assert.Equal(PathMgr.Inst.PkgPath + "Scripts/main.txt", PathMgr.Inst.GetResPath("Scripts/main.txt"));
	}

	[Fact]
	public void SecondStartDownloadsNothing()
	{
		StartServers();
		Host.BuildLevel1();
		Assert.True(Run(Host.Started));
		// Only the file's content changes, not the MD5 list, so the restart finds nothing to fetch
		// and the saved copy keeps its first content.
		File.WriteAllText(Path.Combine(www, "resource/Android/UI/login.txt"), "changed on the server only");
		Restart();
		Host.BuildLevel1();
		Assert.True(Run(Host.Started));
		Assert.Equal("login panel v2\n", File.ReadAllText(Saved("UI/login.txt")));
	}

	[Fact]
	public void SkipGoesStraightOnWithoutDownloading()
	{
		StartServers();
		Host.BuildLevel1();
		Frames(1);
		GameObject.Find("StartDlg/SkipBtn").GetComponent<Button>().onClick.Invoke();
		Assert.True(Run(Host.Started));
		// The extra frames give any download time to start, and none does.
		Frames(20);
		Assert.False(File.Exists(Saved("UI/login.txt")));
	}

	[Fact]
	public void ConnectionFailuresAreRetriedThenTheGameQuits()
	{
		StartServers();
		StopServers();
		Host.BuildLevel1();
		for (int failure = 1; failure <= 2; failure++)
		{
			// Each failed connection shows a popup with the running failure count, and confirming
			// it retries without quitting.
			Assert.True(Run(() => PopupSays("失败" + failure + "次")));
			Popup<Button>("Confirm").onClick.Invoke();
			Assert.False(Application.isQuitting);
		}
		// After the second retry fails, the popup shows a final message with no count, and
		// confirming that one quits.
		Assert.True(Run(() => PopupSays("做不到啊") && !PopupSays("失败")));
		Popup<Button>("Confirm").onClick.Invoke();
		Assert.True(Application.isQuitting);
		Assert.False(Host.Started());
	}

	[Fact]
	public void AServerRetryAfterAFailureGoesOn()
	{
		StartServers();
		StopServers();
		Host.BuildLevel1();
		Assert.True(Run(() => PopupSays("失败1次")));
		// The servers come back before the confirm click, so the retry gets through and the game
		// starts.
		StartServers();
		Popup<Button>("Confirm").onClick.Invoke();
		Assert.True(Run(Host.Started));
	}

	[Fact]
	public void TooOldOpensTheDownloadLinkAndQuits()
	{
		StartServers();
		// The first attempt fails while the servers are stopped. The retry after they restart sees
		// version 2,2, and the client is treated as too old.
		File.WriteAllText(Path.Combine(www, "resource/Android/Version.txt"), "2,2");
		StopServers();
		Host.BuildLevel1();
		Assert.True(Run(() => PopupSays("失败1次")));
		StartServers();
		Popup<Button>("Confirm").onClick.Invoke();
		// The popup button is relabelled for downloading, and the game neither starts nor saves
		// any file.
		Assert.True(Run(() => Popup<Text>("Confirm/ConfirmText") != null && Popup<Text>("Confirm/ConfirmText").text == "去下载"));
		Assert.False(Run(Host.Started, 300));
		Assert.False(File.Exists(Saved("UI/login.txt")));
		// The download list comes in the background while the popup shows; the click waits for it, as a user would.
		var ctrl = typeof(Launcher).GetField("ctrl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameObject.Find("MainObject").GetComponent<Launcher>());
		var links = typeof(UpdateController).GetField("_downloadLink", BindingFlags.NonPublic | BindingFlags.Instance);
		Assert.True(Run(() => ((string[])links.GetValue(ctrl))[0] != null));
		Popup<Button>("Confirm").onClick.Invoke();
		// The click opens the download link and quits, and the popup does not show again.
		Assert.Equal("http://127.0.0.1:18080/download/channel12.apk", Application.openedURL);
		Assert.True(Application.isQuitting);
		Assert.False(Run(() => Popup<Text>("Notification") != null, 300));
	}

	[Fact]
	public void UpdateFailuresAskToRetryAndTheRetryFinishes()
	{
		StartServers();
		string md5 = Path.Combine(www, "resource/Android/MD5File.csv"), common = Path.Combine(www, "resource/Android/Atlas/common.txt");
		// With the MD5 list gone, the first update attempt fails.
		File.Move(md5, md5 + ".away");
		File.WriteAllText(common, "common atlas, changed in transit\n");
		Host.BuildLevel1();
		Assert.True(Run(() => PopupSays("失败1次")));
		File.Move(md5 + ".away", md5);
		Popup<Button>("Confirm").onClick.Invoke();
		// With the list back, common.txt no longer matches its listed hash, so the second attempt
		// fails and the file is not saved.
		Assert.True(Run(() => PopupSays("失败2次")));
		Assert.False(File.Exists(Saved("Atlas/common.txt")));
		File.WriteAllText(common, "common atlas v2\n");
		Popup<Button>("Confirm").onClick.Invoke();
		string log = Logged(() => { Assert.True(Run(Host.Started)); Frames(20); });
		Assert.Equal("common atlas v2\n", File.ReadAllText(Saved("Atlas/common.txt")));
		// The finished update logs its completion message exactly once, not once per attempt.
		Assert.Single(Regex.Matches(log, "更新完毕"));
	}

	[Fact]
	public void OnACarrierNetworkAFailedDownloadIsRetriedAndTheTwoButtonPopupComesBack()
	{
		StartServers();
		string common = Path.Combine(www, "resource/Android/Atlas/common.txt");
		File.Move(common, common + ".away");
		Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
		Host.BuildLevel1();
		var popup = GameObject.Find("StartDlg").transform.Find("NotificationDlg").gameObject;
		var confirm = popup.transform.Find("Confirm");
		// The button is moved and relabelled so the checks below can show this layout is restored
		// after the failure popup.
		confirm.localPosition = new Vector3(-100, 0, 0);
		confirm.Find("ConfirmText").GetComponent<Text>().text = "确定";
		Assert.True(Run(() => PopupSays("wifi")));
		Popup<Button>("Confirm").onClick.Invoke();
		Assert.True(Run(() => PopupSays("失败1次")));
		File.Move(common + ".away", common);
		Popup<Button>("Confirm").onClick.Invoke();
		Assert.True(Run(() => PopupSays("wifi")));
		// The carrier-network question comes back with Refuse shown and Confirm at the position
		// and label set above.
		Assert.True(Popup<Button>("Refuse").gameObject.activeSelf);
		Assert.Equal(-100, confirm.localPosition.x);
		Assert.Equal("确定", Popup<Text>("Confirm/ConfirmText").text);
		Popup<Button>("Confirm").onClick.Invoke();
		Assert.True(Run(Host.Started));
		Frames(20);
		// The popup is hidden once the game has started.
		Assert.False(popup.activeSelf);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void OnACarrierNetworkThePlayerIsAskedFirst(bool confirm)
	{
		StartServers();
		Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
		Host.BuildLevel1();
		Assert.True(Run(() => PopupSays("wifi")));
		// On a carrier data network, nothing is downloaded until the player answers.
		Assert.False(File.Exists(Saved("UI/login.txt")));
		Popup<Button>(confirm ? "Confirm" : "Refuse").onClick.Invoke();
		// Refusing quits without starting or downloading; confirming downloads the files and
		// starts.
		Assert.Equal(!confirm, Application.isQuitting);
		Assert.Equal(confirm, Run(Host.Started, 300));
		Assert.Equal(confirm, File.Exists(Saved("UI/login.txt")));
	}

	[Fact]
	public void Md5MapReadsLinesAndSavesThemBack()
	{
		// Each line holds a name, hash, path, a further field and a size. "short,line" has too few
		// fields and is skipped, and the second a.txt line is ignored, so the first line's m1 is
		// kept.
		var map = new MD5Map("a.txt,m1,,3,10\r\nshort,line\r\nb.txt,m2,/p/b.txt,4,20\r\na.txt,m3,,3,30\r\n");
		Assert.Equal(2, map.Count);
		Assert.Equal("m1", map["a.txt"].md5);
		Assert.Equal("20", map["b.txt"].size);
		// Save writes MD5File.csv into the given folder, and reading it back keeps the paths and
		// each entry's text form.
		map.Save(persistent + "/");
		var back = new MD5Map(File.ReadAllText(Path.Combine(persistent, "MD5File.csv")));
		Assert.Equal("/p/b.txt", back["b.txt"].path);
		Assert.Equal(map["a.txt"].ToString(), back["a.txt"].ToString());
	}

	[Fact]
	public void PathMgrReadsTheServerSettingsAndPrefersWritableCopies()
	{
		var paths = new PathMgr();
		Assert.Equal("127.0.0.1:18080", paths.ResSeverAddress);
		Assert.Equal("127.0.0.1", paths.AppSeverAddress);
		Assert.Equal("18081", paths.AppSeverPort);
		Assert.Equal("127.0.0.1:18080", paths.UseServerAddress);
		// With no writeable copy present, the Lua bundle path points inside the package assets.
		Assert.Equal(Application.dataPath + "!assets/Resources/Android/Scripts/scripts64.assetbundle", paths.GetLuaBundle());
		Directory.CreateDirectory(Saved("Scripts"));
		File.WriteAllText(Saved("Scripts/scripts64.assetbundle"), "");
		// A file at the writeable location wins, even an empty one.
		Assert.Equal(paths.WriteablePath + "Scripts/scripts64.assetbundle", paths.GetLuaBundle());

		Application.streamingAssetsPath = persistent;
		Directory.CreateDirectory(Path.Combine(persistent, "Config"));
		// The settings file separates keys and values with '|'. The value after r becomes the
		// resource address, and the use address then ends in :9040.
		File.WriteAllText(Path.Combine(persistent, "Config", "ServerCfg.txt"), "r|res:1|a|app|p|2");
		paths = new PathMgr();
		Assert.Equal("res:1", paths.ResSeverAddress);
		Assert.EndsWith(":9040", paths.UseServerAddress);
	}
}
