using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in and the game's singletons are global, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a new install: no objects, no singletons, empty PlayerPrefs, a new
/// persistent folder, and the servers' stand-in serving a fresh copy of its folder.
/// </summary>
public abstract class GameTest : IDisposable
{
	static GameServers servers;
	protected readonly string persistent = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
	protected string www;

	protected GameTest()
	{
		Restart();
		Host.SetPaths(persistent);
	}

	/// <summary>As a new start of the app: files and PlayerPrefs stay, everything else goes.</summary>
	protected static void Restart()
	{
		Engine.Reset();
		foreach (var field in typeof(PathMgr).Assembly.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			.Where(f => f.FieldType == f.DeclaringType && !f.IsInitOnly && !f.IsLiteral))
			field.SetValue(null, null);
		UpdateController.enabled = false;
		Application.loadedLevel = 0;
		Application.isQuitting = false;
		Application.openedURL = null;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		AndroidJavaObject.calls.Clear();
	}

	/// <summary>Starts the servers' stand-in (once) on a fresh copy of its www folder.</summary>
	protected void StartServers()
	{
		www = persistent + "-www";
		if (!Directory.Exists(www)) Copy(Path.Combine(AppContext.BaseDirectory, "www"), www);
		if (servers == null) servers = new GameServers(www, 18080, 18081);
		servers.Root = Path.GetFullPath(www);
	}

	/// <summary>Points the servers' stand-in at a folder that does not exist: every request fails.</summary>
	protected void StopServers()
	{
		if (servers != null) servers.Root = Path.Combine(persistent, "no-server");
	}

	static void Copy(string from, string to)
	{
		foreach (var file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
		{
			string target = Path.Combine(to, Path.GetRelativePath(from, file));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(file, target);
		}
	}

	/// <summary>Where the game saves a resource: the writable Resources/Android folder.</summary>
	protected string Saved(string key)
	{
		return Path.Combine(persistent, "Resources", "Android", key);
	}

	/// <summary>A MonoBehaviour on an active "MainObject", as the managers' ticker.</summary>
	protected static MonoBehaviour MainObject()
	{
		return new GameObject("MainObject").AddComponent<MonoBehaviour>();
	}

	protected static bool Run(Func<bool> done, int frames = 3000)
	{
		return Host.Run(done, frames);
	}

	/// <summary>What run writes to the console (the engine's Debug log).</summary>
	protected static string Logged(Action run)
	{
		var old = Console.Out;
		var log = new StringWriter();
		Console.SetOut(TextWriter.Synchronized(log));
		try { run(); } finally { Console.SetOut(old); }
		return log.ToString();
	}

	protected static void Frames(int count)
	{
		for (int i = 0; i < count; i++) Engine.Frame();
	}

	public void Dispose()
	{
		Engine.Reset();
	}
}
