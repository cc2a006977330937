using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	string Saved(string key)
	{
		return Path.Combine(persistent, "Resources", "Android", key);
	}

	[Fact]
	public void FirstStartDownloadsTheChangedFilesAndReachesOnProgress()
	{
		StartServers();
		Host.BuildLevel1();
		Assert.True(Run(Host.Started));
		Assert.Equal("login panel v2\n", File.ReadAllText(Saved("UI/login.txt")));
		Assert.True(File.Exists(Saved("Atlas/common.txt")));
		Assert.False(File.Exists(Saved("Scripts/main.txt")));
		Assert.Equal("2,1", File.ReadAllText(Saved("Version.txt")));
		Assert.Equal(true, LuaManager.inst.DoString("return started")[0]);
	}
}
