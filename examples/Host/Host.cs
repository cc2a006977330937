// The host of the example: it plays the engine's part and no more. It sets Application's paths,
// builds scene 0 (the splash) and level 1 (the start) as the game's scenes hold them, and runs
// frames until the game starts or quits. Start the servers' stand-in first (see README.md).
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	/// <summary>dataPath such that LuaConst.luaDir is the LuaScripts folder beside the program.</summary>
	public static void SetPaths(string persistentDataPath)
	{
		string dir = AppContext.BaseDirectory;
		Application.dataPath = Path.Combine(dir, "Game", "Assets");
		Application.streamingAssetsPath = Path.Combine(dir, "StreamingAssets");
		Application.persistentDataPath = Directory.CreateDirectory(persistentDataPath).FullName;
	}

	public static GameObject Child(Transform parent, string name)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		return go;
	}

	static T Add<T>(Transform parent, string name) where T : Component
	{
		return Child(parent, name).AddComponent<T>();
	}

	/// <summary>Scene 0: Canvas/Panel and the splash.</summary>
	public static GameObject[] BuildSplash()
	{
		var canvas = new GameObject("Canvas");
		Child(canvas.transform, "Panel");
		var splash = new GameObject("Splash");
		splash.AddComponent<Splash>();
		return new[] { canvas, splash };
	}

	/// <summary>Level 1: the update dialog, the popup canvas, the camera, and MainObject with the start.</summary>
	public static void BuildLevel1()
	{
		var dlg = new GameObject("StartDlg").transform;
		Add<Button>(dlg, "SkipBtn");
		Add<Button>(dlg, "UpdateBtn");
		Add<Image>(Child(dlg, "Progress").transform, "Fill").fillAmount = 0;
		Add<Text>(dlg, "Text");
		Add<Text>(dlg, "ProgressText");
		var popup = Child(dlg, "NotificationDlg").transform;
		Add<Button>(popup, "Close");
		Add<Text>(Add<Button>(popup, "Confirm").transform, "ConfirmText");
		Add<Button>(popup, "Refuse");
		Add<Text>(popup, "Title");
		Add<Text>(popup, "Notification");
		new GameObject("PopCanvas");
		new GameObject("BgCamera").AddComponent<Camera>();
		new GameObject("MainObject").AddComponent<Launcher>();
	}

	/// <summary>Runs frames until done() holds; false when it never did.</summary>
	public static bool Run(Func<bool> done, int frames = 3000)
	{
		for (int i = 0; i < frames; i++)
		{
			Engine.Frame();
			if (done()) return true;
			Thread.Sleep(1);
		}
		return false;
	}

	/// <summary>True once GameStart has destroyed the update dialog.</summary>
	public static bool Started()
	{
		return GameObject.Find("StartDlg") == null;
	}

	static int Main(string[] args)
	{
		SetPaths(Path.Combine(AppContext.BaseDirectory, "Persistent"));
		var scene0 = BuildSplash();
		Run(() => Application.loadedLevel == 1);
		foreach (var go in scene0) UnityEngine.Object.Destroy(go);
		Engine.Frame();
		BuildLevel1();
		Run(() => Started() || Application.isQuitting);
		Console.WriteLine(Started() ? "Host: the game started" : Application.isQuitting ? "Host: the game quit" : "Host: the game did not start");
		return Started() ? 0 : 1;
	}
}
