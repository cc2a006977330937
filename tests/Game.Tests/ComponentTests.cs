using UnityEngine;
using Xunit;

public class ComponentTests : GameTest
{
	[Fact]
	public void LightVariationSweepsBetweenItsLimits()
	{
		var go = new GameObject("Light");
		var light = go.AddComponent<Light>();
		go.AddComponent<Light_Variation>();
		float highest = 0, lowest = 10;
		for (int i = 0; i < 200; i++)
		{
			Engine.Frame();
			highest = System.Math.Max(highest, light.intensity);
			lowest = System.Math.Min(lowest, light.intensity);
		}
		Assert.InRange(highest, 2f, 2.03f);
		Assert.InRange(lowest, 0.97f, 1f);
	}
}
