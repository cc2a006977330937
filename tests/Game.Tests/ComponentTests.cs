/*
 * Drives single game components frame by frame through Engine.Frame, where each frame moves Time
 * on by a fixed 0.02 s, and checks what they leave on lights, transforms, renderers, audio, UI and
 * PlayerPrefs. Each test builds its own objects on the reset engine that GameTest gives it and
 * adds the component under test. It then runs a counted number of frames or fires a UI event
 * before asserting, so frame counts stand for seconds: 50 frames are one second.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ComponentTests : GameTest
{
	/// <summary>The highest and lowest intensity over that many frames.</summary>
	static (float, float) Sweep(Light light, int frames)
	{
		// 0 and 10 are starting bounds that the first reading replaces, as long as intensities
		// stay between them.
		float highest = 0, lowest = 10;
		for (int i = 0; i < frames; i++)
		{
			// Each sample is taken after its frame, so the light's value before the first frame is
			// never counted.
			Engine.Frame();
			highest = System.Math.Max(highest, light.intensity);
			lowest = System.Math.Min(lowest, light.intensity);
		}
		return (highest, lowest);
	}

	[Fact]
	public void LightVariationSweepsBetweenItsLimits()
	{
		var go = new GameObject("Light");
		var light = go.AddComponent<Light>();
		go.AddComponent<Light_Variation>();
		// 200 frames are 4 s; the ranges expect the swing to reach 2 at the top and 1 at the
		// bottom, with a small overshoot allowed.
		var (highest, lowest) = Sweep(light, 200);
		Assert.InRange(highest, 2f, 2.03f);
		Assert.InRange(lowest, 0.97f, 1f);
	}

	[Fact]
	public void LightVariation2SweepsAtItsSpeedAndBothStayWhenOff()
	{
		var light = new GameObject("Light").AddComponent<Light>();
		light.gameObject.AddComponent<Light_Variation2>().variationSpeed = 2;
		var off = new GameObject("Off").AddComponent<Light>();
		off.gameObject.AddComponent<Light_Variation>().enableVariation = false;
		var off2 = new GameObject("Off2").AddComponent<Light>();
		off2.gameObject.AddComponent<Light_Variation2>().enableVariation = false;
		// Set after the components are added; the last two asserts expect switched-off variations
		// to leave 1.5 as it is.
		off.intensity = off2.intensity = 1.5f;
		Frames(10);
		// 10 frames are 0.2 s; 1 + 2 × 0.2 gives the 1.4 this range centres on, a climb from 1 at
		// speed 2 per second.
		Assert.InRange(light.intensity, 1.39f, 1.41f);
		var (highest, lowest) = Sweep(light, 100);
		Assert.InRange(highest, 2f, 2.05f);
		Assert.InRange(lowest, 0.95f, 1f);
		Assert.Equal(1.5f, off.intensity);
		Assert.Equal(1.5f, off2.intensity);
	}

	[Fact]
	public void FloatRisesAndLandsOnItsStart()
	{
		var go = new GameObject("Float");
		go.transform.localPosition = new Vector3(0, 10, 0);
		go.AddComponent<Float>();
		float highest = 0, lowest = 100;
		for (int i = 0; i < 100; i++)
		{
			Engine.Frame();
			highest = System.Math.Max(highest, go.transform.localPosition.y);
			lowest = System.Math.Min(lowest, go.transform.localPosition.y);
		}
		// 100 frames are 2 s; the object is expected to peak about 14.5 above its start of 10 and
		// to come back to exactly 10, never below.
		Assert.InRange(highest, 24.4f, 24.6f);
		Assert.Equal(10f, lowest);
	}

	[Fact]
	public void CloudsFlowWithTimeAndSwitchBgShowsOneBackground()
	{
		var clouds = new GameObject("Clouds");
		var renderer = clouds.AddComponent<Renderer>();
		clouds.AddComponent<CloudFlow>();
		var bg = new GameObject("Bg");
		var csg = Host.Child(bg.transform, "csg");
		var mmgj = Host.Child(bg.transform, "mmgj");
		Host.Child(bg.transform, "other");
		var sw = bg.AddComponent<SwitchBg>();
		sw.csgGo = csg;
		sw.mmgjGo = mmgj;
		sw.csgActive = true;
		Frames(50);
		// 50 frames are 1 s, so the texture offset is expected to have moved 0.1 along x.
		Assert.InRange(renderer.material.mainTextureOffset.x, 0.099f, 0.101f);
		Assert.True(csg.activeSelf);
		Assert.False(mmgj.activeSelf);
		// csg was added first, at index 0; after SwitchBg runs it is expected last of the three
		// children.
		Assert.Same(csg.transform, bg.transform.GetChild(2));
	}

	[Fact]
	public void BezierMoveSendsACopyAlongTheCurveOnClick()
	{
		var canvas = new GameObject("Canvas").transform;
		GameObject Point(string name, float x, float y)
		{
			var go = Host.Child(canvas, name);
			go.transform.localPosition = new Vector3(x, y, 0);
			return go;
		}
		var button = new GameObject("Button").AddComponent<Button>();
		var move = new GameObject("Mover").AddComponent<BezierMove>();
		move.startGo = Point("start", 0, 0);
		move.fGO = Point("first", 0, 50);
		move.sGO = Point("second", 100, 50);
		move.endGo = Point("end", 100, 0);
		Engine.Frame();
		button.onClick.Invoke();
		var copy = canvas.Find("start(Clone)");
		Frames(25);
		// The cubic Bézier through (0,0), (0,50), (100,50), (100,0) at t = 0.25 weights the points
		// 0.421875, 0.421875, 0.140625 and 0.015625, giving x = 15.625 and y = 28.125.
		Assert.True(Vector3.Distance(new Vector3(15.625f, 28.125f, 0), copy.localPosition) < 0.01f);
		Frames(25);
		Assert.True(Vector3.Distance(new Vector3(100, 0, 0), copy.localPosition) < 0.01f);
		// A second click is expected to destroy the first copy, which then compares equal to null,
		// and to start a fresh copy back at the start point.
		button.onClick.Invoke();
		Engine.Frame();
		Assert.True(copy == null);
		Assert.True(canvas.Find("start(Clone)").localPosition.x < 0.01f);
	}

	[Fact]
	public void AudioSourceEventRaisesStartAndEndOncePerEnable()
	{
		var go = new GameObject("Sound");
		var audio = go.AddComponent<AudioSource>();
		var events = go.AddComponent<AudioSourceEvent>();
		string log = "";
		events.AddStartEvent(o => log += "start ");
		events.AddEndEvent(o => log += "end ");
		// Only rounds 0 and 2 should log: round 1 plays again without the object being turned off
		// and on, while round 2 is preceded by SetActive off and on.
		for (int round = 0; round < 3; round++)
		{
			if (round == 2)
			{
				go.SetActive(false);
				go.SetActive(true);
			}
			Frames(2);
			audio.Play();
			Frames(2);
			audio.Stop();
			Frames(2);
		}
		Assert.Equal("start end start end ", log);
	}

	[Fact]
	public void ScrollViewOptimKeepsOnlyTheChildrenNearTheViewActive()
	{
		var view = new GameObject("View");
		var scroll = view.AddComponent<ScrollRect>();
		view.AddComponent<ScrollViewOptim>();
		var grid = Host.Child(view.transform, "Grid").transform;
		for (int i = 0; i < 10; i++) Host.Child(Host.Child(grid, "Item").transform, "Content");
		Engine.Frame();
		// One digit per item, in child order: 1 when the item's first child, its Content, is
		// active.
		string Active() => string.Concat(grid.Cast<Transform>().Select(t => t.GetChild(0).gameObject.activeSelf ? 1 : 0));
		// y = 0 leaves the last four items active, 0.6 the five from the third on, and 1.2 the
		// first four.
		scroll.onValueChanged.Invoke(new Vector2(0, 0));
		Assert.Equal("0000001111", Active());
		scroll.onValueChanged.Invoke(new Vector2(0, 0.6f));
		Assert.Equal("0011111000", Active());
		scroll.onValueChanged.Invoke(new Vector2(0, 1.2f));
		Assert.Equal("1111000000", Active());
	}

	[Fact]
	public void SplashHidesThePanelThenAsksForLevelOne()
	{
		// Set first so the test can see the splash clear it on its way to level one.
		LuaHelper.Close = true;
		var scene = Host.BuildSplash();
		var panel = scene[0].transform.Find("Panel").gameObject;
		// 13 frames (0.26 s) still show the panel and 17 (0.34 s) no longer do; level 1 is not
		// asked for after 87 frames but is after 91.
		Frames(13);
		Assert.True(panel.activeSelf);
		Frames(4);
		Assert.False(panel.activeSelf);
		Frames(70);
		Assert.Equal(0, Application.loadedLevel);
		Frames(4);
		Assert.Equal(1, Application.loadedLevel);
		Assert.False(LuaHelper.Close);
	}

	[Fact]
	public void TipsTextShowsALineOfTheTipsFile()
	{
		var text = new GameObject("Tips").AddComponent<Text>();
		text.gameObject.AddComponent<TipsText>().Init();
		var lines = File.ReadAllLines(Path.Combine(Application.streamingAssetsPath, "Resources", "Android", "TipsText.txt"));
		Assert.Contains(text.text, lines);
	}

	[Fact]
	public void InputControllerKeepsTheTypedTextAndSavesItWhenDone()
	{
		var input = new GameObject("Chat").AddComponent<InputController>();
		// Opens the keyboard; text typed into it is copied into inputStr on the next frame.
		input.OnClickDuihua();
		var keyboard = TouchScreenKeyboard.opened;
		keyboard.text = "hel";
		Engine.Frame();
		Assert.Equal("hel", input.inputStr);
		// A second click while the keyboard is open must keep it; once it reports done the text is
		// saved under GameChatInfo and the next click opens a new one.
		input.OnClickDuihua();
		Assert.Same(keyboard, TouchScreenKeyboard.opened);
		keyboard.text = "hello";
		keyboard.done = true;
		Engine.Frame();
		Assert.Equal("hello", PlayerPrefs.GetString("GameChatInfo"));
		input.OnClickDuihua();
		Assert.NotSame(keyboard, TouchScreenKeyboard.opened);
	}
}
