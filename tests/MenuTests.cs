using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu screens as the player uses them (shop, daily sign-in, settings, popups and the back key), then the
/// rules they rest on: buying and equipping, timed ownership, sign-in days, the back-key stack.
/// </summary>
public class MenuTests
{
	static string folder;

	/// <summary>From the title to the start view, skipping the tutorial the first time; a new save unless one is named.</summary>
	static void StartView(string save = null)
	{
		folder = save ?? Path.Combine(Path.GetTempPath(), "archery-test-" + Guid.NewGuid().ToString("N"));
		Game.Start(folder);
		Game.Do("click Start", "wait 3", "click Skip");
		Game.WaitScene("start");
	}

	static T Find<T>() where T : Component
	{
		foreach (GameObject root in Engine.Roots())
		{
			T[] found = root.GetComponentsInChildren<T>();
			if (found.Length > 0)
				return found[0];
		}
		return null;
	}

	/// <summary>Rewrites the save as a test may (the game reads it again), as if made that way.</summary>
	static void Rewrite(Func<string, string> change)
	{
		PlayerPrefs.SetString("userdata", change(PlayerPrefs.GetString("userdata")));
		PlayerPrefs.Save();
		typeof(UserData).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
	}

	/// <summary>The last claim was made yesterday.</summary>
	static void DayPasses()
	{
		string yesterday = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
		Rewrite(json => Regex.Replace(json, "\"signDate\":\"[^\"]*\"", "\"signDate\":\"" + yesterday + "\""));
	}

	static void Video(string pos)
	{
		SDKManager.videoPos = pos;
		SDKManager.GetInstance().PlayVedioCallBack("");
		Engine.Frame();
	}

	[Fact]
	public void ShopBuysAndEquipsWithCoins()
	{
		StartView();
		Game.Do("click Shop", "wait 1");
		string screen = Game.Screen();
		Assert.Contains("[CoinTab on]", screen);
		Assert.Contains("RealNum: 13,000", screen);
		Game.Do("click EquipTab", "wait 1", "click Right");
		screen = Game.Screen();
		Assert.Contains("Name: Recurve Bow", screen);
		Assert.Contains("Price: 1500", screen);
		Assert.Contains("Desc: Range:  50 m", screen);
		// 500 coins are too few: the shop turns to the coin layer, whose packs the store answers unpaid.
		Game.Do("click Buy");
		Assert.Contains("[CoinTab on]", Game.Screen());
		Game.Do("click Pack1", "wait 1");
		Assert.Contains("text: Sorry,Purchase failed!", Game.Screen());
		Game.Do("click Ok", "wait 1", "click Video", "wait 1");
		Assert.Contains("text: Video is not ready yet!", Game.Screen());
		Game.Do("click Ok", "wait 1");
		SDKManager.GetInstance().OnPaySuccess("coin_pack_1");
		Game.Do("wait 1");
		Assert.Contains("text: You got 1,000 coins!", Game.Screen());
		Game.Do("click Ok", "wait 1", "click EquipTab", "wait 1", "click Buy");
		screen = Game.Screen();
		Assert.Contains("Name: Recurve Bow", screen);
		Assert.Contains("RemainTime: Forever", screen);
		Assert.Contains("Using: Equipped", screen);
		Assert.Equal(0, UserData.GetInstance().GetCoin());
		Game.Do("click Left", "click Equip");
		Assert.Contains("Name: Wooden Bow", Game.Screen());
		Assert.Equal(1, UserData.GetInstance().GetEquipBow());
		Game.Do("click ArrowTab", "wait 1", "click Right");
		screen = Game.Screen();
		Assert.Contains("Name: Aluminium Arrow", screen);
		Assert.Contains("[Video]", screen);
		Game.Do("click Back", "wait 1");
		Assert.Null(Find<shopPanel>());
		Game.NoErrors();
	}

	[Fact]
	public void DailySignInClaimsEachDayOnce()
	{
		StartView();
		Game.Do("click Daily", "wait 1");
		string screen = Game.Screen();
		Assert.Contains("EquipName: Longbow", screen);
		Assert.Contains("TimeText: 48H", screen);
		Assert.DoesNotContain("Signed", screen);
		Game.Do("click Obtain", "wait 1");
		screen = Game.Screen();
		Assert.Contains("Mark: Signed", screen);
		Assert.Contains("text: You got 100 coins!", screen);
		Assert.DoesNotContain("[Obtain]", screen);
		Assert.DoesNotContain("[Double]", screen);
		Assert.Equal(600, UserData.GetInstance().GetCoin());
		Game.Do("click Ok", "wait 1", "click Close", "wait 1");

		DayPasses();
		StartView(folder);
		Game.Do("click Daily", "wait 1", "click Double", "wait 1");
		Assert.Contains("text: Video is not ready yet!", Game.Screen());
		Game.Do("click Ok", "wait 1");
		// A watched video claims day 2 doubled: the arrow for 48 hours instead of 24.
		Video("daily");
		Game.Do("wait 1");
		Assert.Contains("text: You got Aluminium Arrow!", Game.Screen());
		Assert.InRange(UserData.GetInstance().GetArrowData(2).lastTime, 172790, 172800);
		Assert.Equal(2, Regex.Matches(Game.Screen(), "Mark: Signed").Count);
		Game.Do("click Ok", "wait 1", "click Shop", "wait 1");
		Assert.Null(Find<DailyPanel>());
		Assert.Contains("[Pack1]", Game.Screen());
		Game.NoErrors();
	}

	[Fact]
	public void SettingsSwitchSoundAndKeepIt()
	{
		StartView();
		AudioSource[] sources = SoundManager.GetInstance().GetComponentsInChildren<AudioSource>();
		Assert.True(sources[0].isPlaying);
		Game.Do("click Settings", "wait 1", "click Music", "click Sound");
		string screen = Game.Screen();
		Assert.Contains("off: Music off", screen);
		Assert.Contains("off: Sound off", screen);
		Assert.False(sources[0].isPlaying);
		MSGCenter.GetInstance().RunListener("PLAY_EFFECT", new MicData("equip"));
		Assert.Null(sources[1].lastPlayed);
		Game.Do("click Restore", "click Close", "wait 1");

		StartView(folder);
		sources = SoundManager.GetInstance().GetComponentsInChildren<AudioSource>();
		Assert.False(sources[0].isPlaying);
		Game.Do("click Settings", "wait 1");
		Assert.Contains("off: Music off", Game.Screen());
		Game.Do("click Music", "click Sound");
		Assert.True(sources[0].isPlaying);
		MSGCenter.GetInstance().RunListener("PLAY_EFFECT", new MicData("equip"));
		Assert.NotNull(sources[1].lastPlayed);
		Game.NoErrors();
	}

	/// <summary>
	/// The menu panels slide in and out, the popups grow and shrink; the back key closes the topmost one only, and
	/// a back repeated while a panel slides away is ignored.
	/// </summary>
	[Fact]
	public void PopupsOpenWithTheirAnimationAndBackClosesTheTopmost()
	{
		StartView();
		Game.Do("click Settings");
		RectTransform slide = (RectTransform)Find<SettingPanel>().transform.Find("bg");
		Assert.Equal(1700, slide.anchoredPosition.y);
		Game.Do("wait 0.7");
		Assert.Equal(100, slide.anchoredPosition.y);
		Game.Do("back", "back", "wait 0.2");
		Assert.True(slide.anchoredPosition.y > 100);
		Game.Do("wait 0.5");
		Assert.True(slide == null);
		Game.Do("click Play");
		Game.WaitScene("map");
		Game.Do("click Level2");
		Transform grow = Find<VideoPanel>().transform.Find("bg");
		Assert.Equal(Vector3.zero, grow.localScale);
		Game.Do("wait 0.7", "click Video", "wait 1");
		Assert.Equal(Vector3.one, grow.localScale);
		Assert.NotNull(Find<TipsPanel>());
		Game.Do("back", "wait 0.1");
		Assert.True(Find<TipsPanel>().transform.Find("bg").localScale.x < 1);
		Game.Do("wait 0.4");
		Assert.Null(Find<TipsPanel>());
		Assert.Equal(Vector3.one, grow.localScale);
		Game.Do("back", "wait 0.5");
		Assert.True(grow == null);
		Game.NoErrors();
	}

	[Fact]
	public void BuyingNeedsTheFullPriceAndEquipsWhatIsBought()
	{
		StartView();
		UserData user = UserData.GetInstance();
		user.AddCoin(2899 - 500);
		Game.Do("click Shop", "wait 1");
		// The coin layer's video pays the coin row 0's 100 coins.
		Video("coin");
		Assert.Contains("text: You got 100 coins!", Game.Screen());
		// A tab left while its models load goes on loading when it is shown again.
		Game.Do("click Ok", "click EquipTab", "click HeroTab", "click SightTab", "click HeroTab", "wait 1", "click Right", "click Buy");
		Assert.Contains("[CoinTab on]", Game.Screen());
		Assert.False(user.HavaOwnHero(2));
		Assert.Equal(2999, user.GetCoin());
		user.AddCoin(1);
		Game.Do("click EquipTab", "wait 1", "click Buy");
		Assert.Equal(2, user.GetEquipHero());
		Assert.Equal(0, user.GetCoin());
		Assert.Contains("Using: Equipped", Game.Screen());
		// A video unlocks the item shown by the panel it was started from, for an hour, and equips it.
		Game.Do("click SightTab", "wait 1", "click Left");
		Video("unlocksight");
		Assert.Contains("Name: Telescopic Sight", Game.Screen());
		Assert.InRange(user.GetSightData(3).lastTime, 3590, 3600);
		Assert.True(user.HaveEquipSight(3));
		Assert.False(user.HaveOwnBow(2));
		Game.NoErrors();
	}

	[Fact]
	public void TimedItemsCountDownAndExpireToItemOne()
	{
		StartView();
		UserData user = UserData.GetInstance();
		user.UnlockBow(2, 3600);
		user.UnlockBow(2, 3600);
		Assert.InRange(user.GetBowData(2).lastTime, 7190, 7200);
		user.EquipBow(2);
		Game.Do("click Shop", "wait 1", "click EquipTab", "wait 1", "click Right");
		Assert.Matches("RemainTime: (01:59:5|02:00:00)", Game.Screen());
		Assert.Contains("Using: Equipped", Game.Screen());
		// The end time just past.
		long end = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 1;
		Rewrite(json => Regex.Replace(json, "(\"bows\":\\{[^}]*\"2\":)\\d+", "${1}" + end));
		user = UserData.GetInstance();
		Game.Do("wait 0.1");
		Assert.DoesNotContain("RemainTime", Game.Screen());
		Assert.False(user.HaveOwnBow(2));
		Assert.Equal(1, user.GetEquipBow());
		Game.Do("click Right", "click Left");
		Assert.Contains("[Buy]", Game.Screen());
		// Owned for ever stays so whatever time is added.
		user.UnlockArrow(3);
		user.UnlockArrow(3, 3600);
		Assert.Equal(-1, user.GetArrowData(3).lastTime);
		Game.NoErrors();
	}

	[Fact]
	public void SignInRunsSevenDaysThenStartsAgain()
	{
		// Days 1 and 2 claimed, the last yesterday, as DailySignInClaimsEachDayOnce claims them.
		Game.Start();
		UserData.GetInstance().Sign(1);
		DayPasses();
		UserData.GetInstance().Sign(1);
		DayPasses();
		UserData user = UserData.GetInstance();
		int coins = user.GetCoin();
		for (int day = 3; day <= 7; day++)
		{
			Assert.Equal(day, user.GetSignDayIndex());
			Assert.False(user.IsSignToday());
			user.Sign(day == 3 ? 2 : 1);
			Assert.True(user.IsSignToday());
			Assert.True(user.IsSign(day));
			Assert.False(user.IsSign(day + 1));
			DayPasses();
			user = UserData.GetInstance();
		}
		// Days 3 (doubled) and 5 pay 400 + 300; days 4, 6 and 7 give items for a time.
		Assert.Equal(coins + 700, user.GetCoin());
		Assert.InRange(user.GetBowData(2).lastTime, 86390, 86400);
		Assert.InRange(user.GetSightData(2).lastTime, 86390, 86400);
		Assert.InRange(user.GetBowData(3).lastTime, 172790, 172800);
		Assert.Equal(1, user.GetSignDayIndex());
		Assert.False(user.IsSign(1));
		Game.NoErrors();
	}
}
