// Stand-in for the push service's UMPushAndroid: keeps what is scheduled instead of posting it.
using System.Collections.Generic;

public static class UMPushAndroid
{
	public static bool enabled;

	/// <summary>Each scheduled push: time, title, text and whether it repeats daily.</summary>
	public static readonly List<string[]> scheduled = new List<string[]>();

	public static void enable()
	{
		enabled = true;
	}

	public static void LocalPush(string time, string title, string text, bool isRepeat)
	{
		scheduled.Add(new[] { time, title, text, isRepeat.ToString() });
	}

	public static void ClearPush()
	{
		scheduled.Clear();
	}
}
