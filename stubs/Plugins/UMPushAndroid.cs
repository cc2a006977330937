// Stand-in for the push service's UMPushAndroid: keeps what is scheduled instead of posting it.
using System.Collections.Generic;

public static class UMPushAndroid
{
	/// <summary>Each scheduled push: time, title, text and whether it repeats daily.</summary>
	public static readonly List<string[]> scheduled = new List<string[]>();

	/// <summary>Nothing to switch on: pushes are only kept in scheduled.</summary>
	public static void enable()
	{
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
