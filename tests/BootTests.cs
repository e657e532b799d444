using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void TitleShowsAfterBoot()
	{
		Game.Start();
		Assert.Equal("init", Engine.ActiveSceneName);
		Assert.Contains("[Start]", Game.Screen());
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Archery_config.sqlite")));
		GameData data = GameData.GetInstance();
		Assert.Equal(7, data.SignData.Count);
		Assert.All(new ICollection[] { data.LuckyData, data.CoinData, data.miaozhunqiData, data.bowData, data.arrowData, data.HeroData, data.comData, data.quiverData }, t => Assert.NotEmpty(t));
		AudioSource music = SoundManager.GetInstance().GetComponent<AudioSource>();
		Assert.Equal("BGmenu", music.clip.name);
		Assert.True(music.isPlaying);
		Game.Do("back");
		Assert.Contains("Android: openQuitAlert()", Engine.Log);
		Game.NoErrors();
	}

	/// <summary>
	/// Start opens the guide until it is skipped (or finished); the save then sends Start to the start view.
	/// </summary>
	[Fact]
	public void StartGoesToTheGuideUntilItIsDone()
	{
		string save = Path.Combine(Path.GetTempPath(), "archery-test-" + Guid.NewGuid().ToString("N"));
		Game.Start(save);
		Game.Do("click Start");
		Game.WaitScene("guide");
		Game.Do("click Skip");
		Game.WaitScene("start");
		UserData.GetInstance().AddCoin(-100);
		Game.NoErrors();

		Game.Start(save);
		Assert.Equal(400, UserData.GetInstance().GetCoin());
		Game.Do("click Start");
		Game.WaitScene("start");
		Game.NoErrors();
	}

	/// <summary>
	/// The loading scene loads the next view's list, then its five extras, one a frame, and only then
	/// the view's scene.
	/// </summary>
	[Fact]
	public void LoadingSceneLoadsTheGuideOneResourceAFrame()
	{
		Game.Start();
		Game.Do("click Start");
		Assert.Equal("scene: loading", Game.Screen().Trim());
		List<string> order = new List<string>(LoadingManager.loadData["guide"]) { "prefab/cj/scene-1", "prefab/arrow/arrow_1", "prefab/bow/gong_1", "prefab/miaozhun/maozhun_1", "prefab/Target/Target_Basic" };
		LoadsInOrder(order, "guide");
		Game.NoErrors();
	}

	[Fact]
	public void EachViewLoadsItsListAndTheGameItsLevelsExtras()
	{
		Game.Start();
		// The tutorial done, so that its extras are not loaded before.
		PlayerPrefs.SetInt("PlayerGuide", 1);
		UserData.GetInstance().UnlockLevel(6);
		Game.ToMap(6);
		Game.Do("click Level6");
		List<string> order = new List<string>(LoadingManager.loadData["game"]) { "prefab/cj/scene-2", "prefab/arrow/arrow_1", "prefab/bow/gong_1", "prefab/miaozhun/maozhun_1", "prefab/Target/Target_Basic" };
		LoadsInOrder(order, "game");
		Game.NoErrors();
	}

	static void LoadsInOrder(List<string> order, string view)
	{
		int loaded = 0;
		for (int i = 0; i < 600 && Engine.ActiveSceneName != view; i++)
		{
			Engine.Frame();
			int now = order.Count(p => ResourcesManager.GetObject(p) != null);
			Assert.InRange(now, loaded, loaded + 1);
			Assert.All(order.Take(now), p => Assert.NotNull(ResourcesManager.GetObject(p)));
			Assert.True(now == order.Count || Engine.ActiveSceneName == "loading");
			loaded = now;
		}
		Assert.Equal(order.Count, loaded);
		Assert.Equal(view, Engine.ActiveSceneName);
	}

	/// <summary>
	/// Leaving a view releases one reference to each path of its list: a path the next view shares
	/// stays loaded, the others are dropped; the five extras are in no list and stay.
	/// </summary>
	[Fact]
	public void SharedResourcesOutliveTheViewTheyAreLeftBy()
	{
		Game.Start();
		Game.Do("click Start");
		Game.WaitScene("guide");
		Game.Do("click Skip");
		Game.WaitScene("start");
		Assert.Equal(1, ResourcesManager.GetObject("prefab/ui/shopPanel").reference);
		Assert.Null(ResourcesManager.GetObject("prefab/hero/bones"));
		Assert.Equal(1, ResourcesManager.GetObject("prefab/cj/scene-1").reference);
		Assert.Equal(1, ResourcesManager.GetObject("prefab/ui/settingPanel").reference);

		Game.Do("click Play");
		Game.WaitScene("map");
		Assert.Equal(1, ResourcesManager.GetObject("prefab/ui/settingPanel").reference);
		Assert.Null(ResourcesManager.GetObject("prefab/ui/shopPanel"));
		Assert.Equal(1, ResourcesManager.GetObject("prefab/cj/scene-1").reference);
		Game.NoErrors();
	}

	/// <summary>
	/// The tutorial as a new player takes it: the camera flies in, a tap enters, a press and a release
	/// shoot a scored arrow, the wind lesson, a second shot pushed off the centre by the wind, the end.
	/// </summary>
	[Fact]
	public void TutorialPlaysToItsEnd()
	{
		Game.Start();
		Game.Do("click Start");
		Game.WaitScene("guide");
		Game.Do("wait 2.5");
		Assert.Contains("step1:", Game.Screen());
		Game.Do("tap", "wait 0.5", "down 540 960", "wait 0.3");
		Assert.Contains("step2:", Game.Screen());
		Game.Do("up 540 960", "wait 6");
		Assert.Contains("step3:", Game.Screen());
		Assert.Equal(11, GameConfig.GetInstance().TotalBull);
		Game.Do("down 540 960", "wait 0.3");
		Assert.Contains("step4:", Game.Screen());
		Game.Do("up 540 960", "wait 6");
		Assert.Contains("end:", Game.Screen());
		Assert.InRange(GameConfig.GetInstance().CurBull, 1, 10);
		Assert.Equal(1, GameConfig.GetInstance().HitNum);
		Game.Do("click Ok");
		Game.WaitScene("start");
		Assert.Equal(1, PlayerPrefs.GetInt("PlayerGuide"));
		Game.NoErrors();
	}
}
