// Stand-in for the Unity engine: application, device, log and the plain components the game uses.
// The device's Java side is a stand-in too: AndroidJavaObject records each call, returns the type's
// default and pays nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	/// <summary>The host sets the paths; Quit, OpenURL and LoadLevel are recorded for it to read.</summary>
	public static class Application
	{
		public static string dataPath = "";
		public static string streamingAssetsPath = "";
		public static string persistentDataPath = "";
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int loadedLevel;
		public static bool isQuitting;
		public static string openedURL;

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			isQuitting = true;
		}

		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL " + url);
			openedURL = url;
		}

		public static void LoadLevel(int index)
		{
			loadedLevel = index;
		}
	}

	/// <summary>Kept in one file under persistentDataPath, as a device keeps them across starts.</summary>
	public static class PlayerPrefs
	{
		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		static Dictionary<string, string> Load()
		{
			return File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
		}

		public static string GetString(string key)
		{
			string v;
			return Load().TryGetValue(key, out v) ? v : "";
		}

		public static void SetString(string key, string value)
		{
			var values = Load();
			values[key] = value;
			File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}

		public static void LogException(Exception e)
		{
			Console.WriteLine("Exception: " + e);
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
		{
			Console.WriteLine("DrawLine " + start + " " + end);
		}
	}

	public static class Screen
	{
		public static int width = 720;
		public static int height = 1280;
	}

	/// <summary>The host types into the last opened keyboard (opened) and sets done.</summary>
	public class TouchScreenKeyboard
	{
		public static TouchScreenKeyboard opened;
		public string text;
		public bool done;

		public static TouchScreenKeyboard Open(string text)
		{
			return opened = new TouchScreenKeyboard { text = text };
		}
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor;

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return position;
		}
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class Material : Object
	{
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class AndroidJavaObject
	{
		/// <summary>Every Call made on the activity stand-in: the method and its arguments.</summary>
		public static readonly List<KeyValuePair<string, object[]>> calls = new List<KeyValuePair<string, object[]>>();

		public void Call(string methodName, params object[] args)
		{
			calls.Add(new KeyValuePair<string, object[]>(methodName, args));
		}

		public T Call<T>(string methodName, params object[] args)
		{
			Call(methodName, args);
			return default(T);
		}

		public IntPtr GetRawObject()
		{
			return IntPtr.Zero;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		static readonly AndroidJavaObject activity = new AndroidJavaObject();

		public AndroidJavaClass(string className)
		{
		}

		public T GetStatic<T>(string fieldName)
		{
			return fieldName == "currentActivity" ? (T)(object)activity : default(T);
		}
	}
}
