using System;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// A level as the player plays it (play, tap, aim, shoot), then the rules GameConfig and Arrow score it by.
/// </summary>
public class LevelTests
{
	// A press and release at the screen's centre shoots the target's centre; a drag moves the aim 0.002 a pixel.
	static void Shoot(int dx = 0, int dy = 0, int wait = 7)
	{
		Game.Do("down 540 960", "up " + (540 + dx) + " " + (960 + dy), "wait " + wait);
	}

	static void Play(int level)
	{
		Game.ToLevel(level);
		Game.Do("wait 4", "tap", "wait 1");
	}

	static bool Opened(string panel)
	{
		Transform ui = Engine.SceneRoot.GetComponent<SceneBase>().UIRoot;
		for (int i = 0; i < ui.childCount; i++)
			if (ui.GetChild(i).name == panel + "(Clone)")
				return true;
		return false;
	}

	[Fact]
	public void LevelOneIsWonByShootingTheCentreAndRetryPlaysItAgain()
	{
		Game.Start();
		Game.ToLevel(1);
		// A tap during the intro does nothing; the first after it takes the archer's place.
		Game.Do("tap", "wait 4");
		Assert.Contains("startLabel: Tap to start", Game.Screen());
		Assert.False(GameShare.Hand.gameObject.activeSelf);
		Game.Do("tap", "wait 1");
		Assert.True(GameShare.Hand.gameObject.activeSelf);
		string screen = Game.Screen();
		Assert.Contains("tipTxt: Drag to aim", screen);
		Assert.Contains("task3: Hit <color=red>1</color> time \nmore than 9 rings", screen);
		Shoot();
		// A bull's eye (11) gives two arrows back: 5 - 1 + 2.
		Assert.Contains("arrowNum: 6", Game.Screen());
		Assert.Contains("score: 11", Game.Screen());
		for (int i = 0; i < 4; i++)
			Shoot();
		Assert.Contains("finishLabel: Finished", Game.Screen());
		Assert.True(Opened("winPanel"));
		AudioSource[] sound = SoundManager.GetInstance().GetComponentsInChildren<AudioSource>();
		Assert.Equal("BG1", sound[0].clip.name);
		Assert.Equal("success", sound[1].lastPlayed.name);
		LevelData record = UserData.GetInstance().GetLevelInfo(1);
		// 55 points and 10 arrows left at 10 each; three stars pay 200 + 1 * 20 coins.
		Assert.Equal(155, record.Score);
		Assert.Equal(3, record.Star);
		Assert.Equal(500 + 220, UserData.GetInstance().GetCoin());
		Assert.True(UserData.GetInstance().IsLevelUnlock(2));
		Game.Do("wait 1");
		Assert.Contains("star: 3", Game.Screen());
		Assert.Contains("coin: 220", Game.Screen());
		// Retry replays the round: the intro, the tap, fresh arrows and tasks.
		Game.Do("click Retry", "wait 1");
		Assert.False(Opened("winPanel"));
		Assert.Contains("arrowNum: 5", Game.Screen());
		Assert.DoesNotContain("done: Done", Game.Screen());
		Game.Do("wait 4", "tap", "wait 1");
		Shoot();
		Assert.Contains("score: 11", Game.Screen());
		Game.NoErrors();
	}

	[Fact]
	public void ThePauseStopsTheRoundUntilResume()
	{
		Game.Start();
		Play(1);
		// Paused, a tap neither draws nor shoots.
		Game.Do("click Pause", "wait 1", "down 540 960", "wait 1", "up 540 960", "wait 7");
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("arrowNum: 5", Game.Screen());
		Assert.Contains("score: 0", Game.Screen());
		// After Resume a shot leaves; paused with that arrow in the air, it stays there.
		Game.Do("click Resume", "wait 1", "down 540 960", "up 540 960", "wait 0.2", "click Pause", "wait 7");
		Assert.Contains("arrowNum: 4", Game.Screen());
		Assert.Contains("score: 0", Game.Screen());
		Game.Do("click Resume", "wait 7");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Opened("pausePanel"));
		Assert.Contains("score: 11", Game.Screen());
		// Retry while the camera comes back after a hit, then after a miss: the new round's shot is one arrow.
		foreach (int dy in new[] { 0, 400 })
		{
			Game.Do("down 540 960", "up 540 " + (960 + dy), "wait 1.2", "click Pause", "click Retry", "wait 5", "tap", "wait 1");
			Shoot();
			Assert.Contains("arrowNum: 6", Game.Screen());
			Assert.Contains("score: 11", Game.Screen());
		}
		Game.NoErrors();
	}

	/// <summary>
	/// Arrows spent with hit chances left offer a video that gives three more of each; refused, the round is lost.
	/// </summary>
	[Fact]
	public void MissesEndInTheLosePanelAndAVideoRevives()
	{
		Game.Start();
		Engine.VideoReady = true;
		UserData.GetInstance().UnlockLevel(3);
		Play(3);
		// 400 pixels off is 0.8 from the centre: the wall scores it 0.
		for (int i = 0; i < 5; i++)
			Shoot(400);
		Assert.Equal(5, GameConfig.GetInstance().MissNum);
		Assert.Contains("score: 0", Game.Screen());
		Assert.True(Opened("revivePanel"));
		Game.Do("click Video", "wait 1");
		// As the Android side calls back when the video was watched.
		SDKManager.GetInstance().PlayVedioCallBack("");
		Game.Do("wait 1");
		Assert.Contains("You got 3 more arrows!", Game.Screen());
		Game.Do("click Ok", "wait 1");
		Assert.Contains("arrowNum: 3", Game.Screen());
		// Three more arrows and three more chances: spent, the offer comes again; No loses the round.
		for (int i = 0; i < 3; i++)
			Shoot(0, 400);
		Assert.False(Opened("losePanel"));
		// No and the back key at once: one lose panel.
		Engine.Back();
		Game.Do("click No", "wait 1");
		Assert.Single(Engine.SceneRoot.GetComponentsInChildren<LosePanel>());
		Assert.False(Opened("winPanel"));
		Assert.Equal(-1, UserData.GetInstance().GetLevelInfo(3).id);
		Game.Do("wait 1");
		Assert.Contains("bg: Level failed", Game.Screen());
		Game.Do("click Map");
		Game.WaitScene("map");
		Game.NoErrors();
	}

	[Fact]
	public void GiftsOfTheSpecialLevelScoreByColour()
	{
		Game.Start();
		UserData.GetInstance().UnlockLevel(5);
		PlayerPrefs.SetInt("rate", 1);
		int hit = 0, colour = 0;
		MSGCenter.GetInstance().Register("Msg_HitResult", d => { hit = -(int)d; colour = ColorSwitch.curColor; });
		Play(5);
		Assert.NotNull(Engine.SceneRoot.GetComponent<SceneBase>().JianBa.GetComponent<ColorSwitch>());
		// The wind of 0.1 to 1 pushes the aim sideways, 0.05 a unit with the wooden arrow.
		GameConfig game = GameConfig.GetInstance();
		Assert.InRange(game.Wind, 0.1f, 1f);
		Assert.Contains("windTxt: " + game.Wind.ToString("F1"), Game.Screen());
		float drift = GameShare.Hand.GetComponent<HeroContrl>().GetZhunxingPos().x - game.JianBaCenter.position.x;
		Assert.Equal(game.Wind * 0.05f * (game.WindDir == 1 ? 1 : -1), drift, 4);
		Shoot();
		// The yellow gift (2) in the middle: 5 on its colour, else 2; ten times on the day's first play.
		Assert.Equal(colour == 2 ? 50 : 20, hit);
		Shoot(-250);
		Shoot(250);
		Assert.Equal(new[] { 1, 1, 1 }, new[] { game.red, game.yellow, game.blue });
		Assert.True(Opened("winPanel"));
		LevelData record = UserData.GetInstance().GetLevelInfo(5);
		Assert.Equal(game.TotalBull, record.Score);
		Assert.Equal(3, record.Star);
		Assert.Equal(500 + 200 + 5 * 3 * 10, UserData.GetInstance().GetCoin());
		// Played again the same day: no tenfold.
		Play(5);
		Shoot();
		Assert.Equal(colour == 2 ? 5 : 2, hit);
		Game.NoErrors();
	}

	[Fact]
	public void ALevelsEndAsksForARatingOrOpensTheSuperLevelsBeforeTheWin()
	{
		Game.Start();
		UserData.GetInstance().UnlockLevel(6);
		UserData.GetInstance().UnlockLevel(30);
		Play(6);
		GameConfig.GetInstance().ArrowNum = 0;
		GameConfig.GetInstance().CurData.OneComplete = true;
		MSGCenter.GetInstance().RunListener("Msg_Ready", null);
		// The first win from level 5 on asks for a rating first; Later then shows and counts the win.
		Assert.True(Opened("ratePanel"));
		Assert.False(Opened("winPanel"));
		Game.Do("wait 1", "click Later", "wait 1");
		Assert.True(Opened("winPanel"));
		// Task one alone: one star, 200 + 6 * 5 coins.
		Assert.Equal(1, UserData.GetInstance().GetLevelInfo(6).Star);
		Assert.Equal(500 + 230, UserData.GetInstance().GetCoin());
		Assert.Equal(0, PlayerPrefs.GetInt("rate", 0));
		PlayerPrefs.SetInt("rate", 1);
		Play(30);
		GameConfig.GetInstance().ArrowNum = 0;
		MSGCenter.GetInstance().RunListener("Msg_Ready", null);
		Game.Do("wait 1");
		Assert.Contains("Super levels unlocked!", Game.Screen());
		Assert.False(Opened("winPanel"));
		Game.Do("click Ok", "wait 1");
		Assert.True(Opened("winPanel"));
		Assert.True(UserData.GetInstance().IsSuperLevelUnlock(1001));
		Game.NoErrors();
	}

	[Fact]
	public void AnAnimalTargetFallsAndAnotherTakesItsPlace()
	{
		Game.Start();
		UserData.GetInstance().UnlockSuperLevel(1001);
		UserData.GetInstance().UnlockSuperLevel(1004);
		UserData.GetInstance().UnlockBow(4);
		UserData.GetInstance().EquipBow(4);
		Play(1004);
		GameObject target = Engine.SceneRoot.GetComponent<SceneBase>().JianBa;
		// 80 m: six seconds of flight.
		Shoot(0, 0, 11);
		Assert.False(target);
		Assert.True(Engine.SceneRoot.GetComponent<SceneBase>().JianBa);
		int first = GameConfig.GetInstance().TotalBull;
		Shoot(0, 0, 11);
		Assert.True(GameConfig.GetInstance().TotalBull > first && first > 0);
		Game.NoErrors();
	}

	/// <summary>
	/// A locked level offers the video that unlocks it; a target past the bow's range sends the player through the
	/// bow-range panel's Shop to the map, which opens the shop on its equipment layer.
	/// </summary>
	[Fact]
	public void TheMapUnlocksALevelByVideoAndOpensTheShopForABow()
	{
		Game.Start();
		Game.ToMap(11);
		Game.Do("click Level11", "wait 1");
		Assert.Contains("text: Watch a video to unlock level 11?", Game.Screen());
		// As VideoPanel's Video does when one is ready; no video is ready on this host.
		SDKManager.videoPos = "unlocklevel";
		SDKManager.GetInstance().PlayVedioCallBack("");
		Game.Do("click Close", "wait 1");
		Assert.Contains("Level11: 11: 0 stars", Game.Screen());
		Game.Do("click Level11");
		Game.WaitScene("game");
		Game.Do("wait 4", "tap", "wait 1", "click Shop", "wait 1");
		Game.WaitScene("map");
		Game.Do("wait 1");
		Assert.Contains("[EquipTab on]", Game.Screen());
		Assert.Contains("Name: Wooden Bow", Game.Screen());
		Assert.Equal(0, ViewBigMap.popShopEquip);
		Game.NoErrors();
	}

	// ---- rules, through GameConfig's own methods ----

	static GameConfig Level(int id)
	{
		GameShare.CurMode = id > 1000 ? 2 : 1;
		GameConfig.config = Resources.Load((id > 1000 ? "superlevels/level_" : "levels/level_") + id) as LevelInfo;
		GameConfig game = GameConfig.GetInstance();
		game.data = UserData.GetInstance().GetLevelInfo(id);
		game.InitCurData();
		return game;
	}

	[Fact]
	public void RingsAreScoredByDistanceFromTheCentre()
	{
		Game.Start();
		GameObject centre = new GameObject("centre");
		centre.transform.position = new Vector3(1, 2, 30);
		GameConfig.GetInstance().JianBaCenter = centre.transform;
		Arrow arrow = new GameObject("arrow").AddComponent<Arrow>();
		FieldInfo hitPos = typeof(Arrow).GetField("hitPos", BindingFlags.Instance | BindingFlags.NonPublic);
		MethodInfo score = typeof(Arrow).GetMethod("CalResult", BindingFlags.Instance | BindingFlags.NonPublic);
		float[] edges = { 0.043f, 0.07f, 0.1176f, 0.1715f, 0.2350f, 0.2951f, 0.3614f, 0.4171f, 0.4797f, 0.5403f, 0.6005f };
		for (int ring = 11; ring >= 1; ring--)
		{
			hitPos.SetValue(arrow, new Vector3(1, 2 + edges[11 - ring] - 0.0005f, 29));
			Assert.Equal(ring, (int)score.Invoke(arrow, null));
			hitPos.SetValue(arrow, new Vector3(1 + edges[11 - ring] + 0.0005f, 2, 29));
			Assert.Equal(ring - 1, (int)score.Invoke(arrow, null));
		}
		// An aim aid scores the centre, but not on a special level.
		UserData.GetInstance().AddMiaozhun();
		Level(1);
		Assert.Equal(11, (int)score.Invoke(arrow, null));
		Level(5);
		Assert.Equal(0, (int)score.Invoke(arrow, null));
		Game.NoErrors();
	}

	[Fact]
	public void NineAndTenGiveOneArrowBackABullsEyeNoneWithAnAimAid()
	{
		Game.Start();
		GameConfig game = Level(1);
		game.OneShootResult(8);
		Assert.Equal(5, game.ArrowNum);
		game.OneShootResult(9);
		game.OneShootResult(10);
		Assert.Equal(7, game.ArrowNum);
		game.OneShootResult(0);
		Assert.Equal(1, game.MissNum);
		UserData.GetInstance().AddMiaozhun();
		game.OneShootResult(11);
		Assert.Equal(7, game.ArrowNum);
		Assert.Equal(38, game.TotalBull);
		Game.NoErrors();
	}

	[Fact]
	public void EachTaskTypeCompletesAsItsLevelSetsIt()
	{
		Game.Start();
		// Level 7: score 25, two hits of 9 or more (type 2), one bull's eye (type 5).
		GameConfig game = Level(7);
		game.OneShootResult(9);
		Assert.False(game.CurData.TwoComplete);
		game.OneShootResult(9);
		Assert.False(game.CurData.OneComplete);
		Assert.False(game.CurData.TwoComplete);
		game.OneShootResult(11);
		Assert.True(game.CurData.OneComplete && game.CurData.TwoComplete && game.CurData.ThreeComplete);
		// Level 8: points (type 1) and a hit of 10 or more (type 3).
		game = Level(8);
		game.OneShootResult(10);
		game.OneShootResult(10);
		game.OneShootResult(10);
		Assert.True(game.CurData.OneComplete && game.CurData.ThreeComplete);
		Assert.False(game.CurData.TwoComplete);
		game.OneShootResult(10);
		Assert.True(game.CurData.TwoComplete);
		// Level 4: fewer than 2 misses (type 4) is settled only at the end.
		game = Level(4);
		game.OneShootResult(0);
		game.OneShootResult(8);
		game.OneShootResult(8);
		game.OneShootResult(8);
		Assert.False(game.CurData.TwoComplete);
		game.CalResult();
		Assert.True(game.CurData.TwoComplete);
		Assert.Equal(2, game.CurData.Star);
		game = Level(4);
		game.OneShootResult(0);
		game.OneShootResult(0);
		game.OneShootResult(8);
		game.OneShootResult(8);
		game.OneShootResult(8);
		game.CalResult();
		Assert.Equal(1, game.CurData.Star);
		Game.NoErrors();
	}

	[Fact]
	public void StarsCoinsBestRecordAndUnlocks()
	{
		Game.Start();
		// A lower replay keeps the best record, and the round's reset leaves the saved record alone.
		UserData.GetInstance().ChangeLevelInfo(1, 120, 3);
		GameConfig game = Level(1);
		Assert.Equal(120, game.data.Score);
		game.OneShootResult(8);
		game.OneShootResult(8);
		game.CalResult();
		Assert.Equal(1, game.CurData.Star);
		Assert.Equal(205, game.Coin);
		Assert.Equal(120, UserData.GetInstance().GetLevelInfo(1).Score);
		Assert.Equal(3, UserData.GetInstance().GetLevelInfo(1).Star);
		// Level 2 needs 1 star in all, level 3 two: two stars on level 2 open 3.
		game = Level(2);
		game.OneShootResult(10);
		game.OneShootResult(10);
		game.CalResult();
		Assert.True(UserData.GetInstance().IsLevelUnlock(3));
		// Level 11 needs 15 stars: not reached from level 10.
		game = Level(10);
		game.OneShootResultSp(20);
		game.CalResultSp();
		Assert.Equal(200 + 10 * game.CurData.Star * 10, game.Coin);
		Assert.False(UserData.GetInstance().IsLevelUnlock(11));
		// A round without task one pays nothing.
		game = Level(2);
		game.CalResult();
		Assert.Equal(0, game.Coin);
		Game.NoErrors();
	}

	[Fact]
	public void SuperLevelsPayMoreAndUnlockBySuperStars()
	{
		Game.Start();
		// Super level 1001, two stars: 400 + 1 * 20 coins; 1002 needs two super stars.
		GameConfig game = Level(1001);
		for (int i = 0; i < 4; i++)
			game.OneShootResult(10);
		game.CalResult();
		Assert.Equal(2, game.CurData.Star);
		Assert.Equal(420, game.Coin);
		Assert.True(UserData.GetInstance().IsSuperLevelUnlock(1002));
		Game.NoErrors();
	}

	[Fact]
	public void ABowReachesOnlyTargetsWithinItsPower()
	{
		Game.Start();
		Assert.True(Level(10).BowRangeEnough);
		Assert.False(Level(11).BowRangeEnough);
		UserData.GetInstance().UnlockBow(2);
		UserData.GetInstance().EquipBow(2);
		Assert.True(Level(11).BowRangeEnough);
		Assert.False(Level(1001).BowRangeEnough);
		Game.NoErrors();
	}
}
