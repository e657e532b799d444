using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the player does, on a clean engine and a fresh save folder, and drives it.
/// </summary>
public static class Game
{
	/// <summary>
	/// A clean engine, the game's statics back to a first start, then the title scene.
	/// </summary>
	public static void Start(string save = null)
	{
		foreach (Type t in typeof(GameConfig).Assembly.GetTypes())
		{
			FieldInfo f = t.IsGenericTypeDefinition ? null : t.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic);
			if (f != null)
				f.SetValue(null, null);
		}
		typeof(ResourcesManager).GetField("loadedRes", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new Dictionary<string, ResourcesManager.ResReference>());
		GameConfig.config = null;
		GameConfig.nextConfig = null;
		GameShare.CurMode = 1;
		SDKManager.videoPos = "coin";
		DG.Tweening.DOTween.KillAll();
		Engine.EchoLog = false;
		Engine.Reset(save ?? Path.Combine(Path.GetTempPath(), "archery-test-" + Guid.NewGuid().ToString("N")));
		Engine.SceneBuilder = Scenes.Build;
		Engine.LoadFirstScene("init");
		Engine.RunSeconds(0.5f);
	}

	/// <summary>
	/// Typed actions as the player reads them; returns what they printed.
	/// </summary>
	public static string Do(params string[] lines)
	{
		StringWriter output = new StringWriter();
		foreach (string line in lines)
			Program.Run(line, output);
		return output.ToString();
	}

	public static string Screen()
	{
		StringWriter output = new StringWriter();
		Program.Show(output);
		return output.ToString();
	}

	/// <summary>
	/// Waits until the named scene is running (the loading scene in between), at most 20 s.
	/// </summary>
	public static void WaitScene(string name)
	{
		for (int i = 0; i < 1200 && Engine.ActiveSceneName != name; i++)
			Engine.Frame();
		Assert.Equal(name, Engine.ActiveSceneName);
		Engine.RunSeconds(0.2f);
	}

	/// <summary>
	/// To a level as a user goes: from the title (skipping the tutorial the first time) to the start view, Play, the
	/// map (from a level: its result's Map), Super for a super level, then the level's button.
	/// </summary>
	public static void ToLevel(int level)
	{
		ToMap(level);
		Do("click Level" + level);
		WaitScene("game");
	}

	/// <summary>To the map that holds the level, as ToLevel goes.</summary>
	public static void ToMap(int level)
	{
		if (Engine.ActiveSceneName == "init")
		{
			Do("click Start", "wait 3", "click Skip");
			WaitScene("start");
		}
		bool fromStart = Engine.ActiveSceneName == "start";
		Do(fromStart ? "click Play" : "click Map");
		WaitScene(fromStart || GameShare.CurMode == 1 ? "map" : "supermap");
		if (level > 1000 && Engine.ActiveSceneName == "map")
		{
			Do("click Super");
			WaitScene("supermap");
		}
	}

	public static void NoErrors()
	{
		Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
	}
}
