/*
 * These tests build PvP match, game and result panels and an item shop by hand under the scene's
 * UI root, filling each field the component reads. They drive the panels with engine frames,
 * message-center listeners and scripted clicks. They then check the rendered screen text, which
 * objects are active, and the coin and item state in the GameConfig and UserData singletons.
 * Because those singletons are shared, each test calls Game.Start, directly or through PlayLevel1,
 * before setting them. Each test ends with Game.NoErrors.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The PvP screens and the item shop come from a later version: nothing in this one opens them. Each test
/// builds one with the fields its prefab would bind, under the scene's UIRoot, with the state its opener
/// would set, then runs frames and the player's actions on it.
/// </summary>
public class PvpTests
{
	/// <summary>
	/// Creates a UI object with a RectTransform. A null parent hangs it on the UIRoot of the
	/// SceneBase at the scene root, so every panel a Build method makes lands in the current
	/// scene's UI.
	/// </summary>
	static GameObject Obj(GameObject parent, string name, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<RectTransform>();
		go.SetActive(active);
		// Passing false keeps the new object's local position and scale instead of recomputing
		// them from world space under the new parent.
		go.transform.SetParent(parent == null ? Engine.SceneRoot.GetComponent<SceneBase>().UIRoot : parent.transform, false);
		return go;
	}

	/// <summary>
	/// Labels show on Game.Screen as "name: text" lines, which is what the Contains asserts match
	/// against.
	/// </summary>
	static Text Txt(GameObject parent, string name, string text = "")
	{
		Text t = Obj(parent, name).AddComponent<Text>();
		t.text = text;
		return t;
	}

	/// <summary>
	/// The Image is added before the Button so it has a graphic. The click calls the panel method
	/// directly. The object name is what a "click Name" step targets and what shows as "[Name]" on
	/// screen.
	/// </summary>
	static Button Btn(GameObject parent, string name, UnityAction click)
	{
		GameObject go = Obj(parent, name);
		go.AddComponent<Image>();
		Button b = go.AddComponent<Button>();
		b.onClick.AddListener(click);
		return b;
	}

	/// <summary>
	/// Leaves a game scene at the scene root, which the timed-out shot test reads as a SceneGame.
	/// </summary>
	static void PlayLevel1()
	{
		Game.Start();
		Game.ToLevel(1);
	}

	[Fact]
	public void MatchWaitsForARivalThenGoesToTheGame()
	{
		Game.Start();
		// Fee 50 is the stake both coin labels must show once a rival is found.
		GameConfig.GetInstance().pvpConfig = new PvpLevelConfig { id = 2, Fee = 50 };
		GameConfig.config = Resources.Load("levels/level_1") as LevelInfo;
		GameConfig.GetInstance().data = UserData.GetInstance().GetLevelInfo(1);
		GameObject lobby = Obj(null, "pvpLobby");
		// Nested under lobby/page so that moving to the game scene can be checked by the whole
		// lobby object being destroyed.
		PvpMatchPanel m = Obj(Obj(lobby, "page"), "matchPanel").AddComponent<PvpMatchPanel>();
		GameObject root = m.gameObject;
		m.PlayerName = Txt(root, "PlayerName");
		m.time = Txt(root, "time");
		m.SelfCoin = Obj(root, "SelfCoin");
		m.SelfNum = Txt(m.SelfCoin, "SelfNum");
		m.PlayerCoin = Obj(root, "PlayerCoin");
		m.PlayerNum = Txt(m.PlayerCoin, "PlayerNum");
		m.SelfNan = Obj(root, "SelfNan");
		m.SelfNv = Obj(root, "SelfNv");
		m.PlayerNan = Obj(root, "PlayerNan");
		m.PlayerNv = Obj(root, "PlayerNv");
		m.SexShadow = Obj(root, "SexShadow");
		m.Search = Txt(root, "Search", "Searching").gameObject;
		m.Vs = Txt(root, "Vs", "VS").gameObject;

		// After 4.9 s no rival has appeared yet: the name still says Waiting, only the player's
		// own avatar is on, and the timer reads 4.
		Engine.RunSeconds(4.9f);
		string waiting = Game.Screen();
		Assert.Contains("PlayerName: Waiting", waiting);
		Assert.Contains("time: 4", waiting);
		Assert.DoesNotContain("VS", waiting);
		Assert.True(m.SelfNan.activeSelf && !m.PlayerNan.activeSelf && !m.PlayerNv.activeSelf);

		int frames = 0;
		// Steps at most 1200 frames, 20 s at 60 per second, stopping as soon as VS is shown.
		for (; frames < 1200 && !m.Vs.activeSelf; frames++)
			Engine.Frame();
		// Converts the frames stepped to elapsed time. For example, 10 frames give 4.9 + 10/60 ≈
		// 5.07 s, which must fall between 5 and 20.1.
		Assert.InRange(4.9f + frames / 60f, 5f, 20.1f);
		string matched = Game.Screen();
		Assert.Matches("PlayerName: Player\\d+", matched);
		Assert.Contains("Vs: VS", matched);
		Assert.Contains("SelfNum: 50", matched);
		Assert.Contains("PlayerNum: 50", matched);
		GameConfig gc = GameConfig.GetInstance();
		// The rival's avatar follows gc.sex. The random rival loadout must equip that hero, a bow
		// from 2 to 4 and an arrow from 1 to 6.
		Assert.Equal(gc.sex == 1, m.PlayerNan.activeSelf);
		Assert.Equal(gc.sex == 2, m.PlayerNv.activeSelf);
		Assert.Equal(gc.sex, gc.PlayerData.EquipHero);
		Assert.InRange(gc.PlayerData.EquipBow, 2, 4);
		Assert.InRange(gc.PlayerData.EquipArrow, 1, 6);

		Game.WaitScene("game");
		// Unity's bool conversion of a destroyed object is false, so this checks the lobby was
		// torn down.
		Assert.False(lobby);
		Game.NoErrors();
	}

	/// <summary>
	/// Wires every GamePanelPvp field. The guard buttons start hidden in WindBtnPanel until the
	/// Wind button opens it. The shot timer circle is the RectTransform of timeobj.
	/// </summary>
	static GamePanelPvp BuildGamePanel()
	{
		GameObject root = Obj(null, "gamePanelPvp");
		GamePanelPvp p = root.AddComponent<GamePanelPvp>();
		p.Item1 = Obj(root, "Item1");
		p.Item1.AddComponent<Image>();
		p.Item1Sprite = new Sprite();
		p.wind = Btn(p.Item1, "Wind", p.OnOutWindClick);
		p.WindBtnPanel = Obj(root, "WindBtnPanel", false);
		// Handler i is bound to button Wind(i+1), so winds[3] is "Wind4".
		UnityAction[] buys = { p.OnWind1BtnClick, p.OnWind2BtnClick, p.OnWind3BtnClick, p.OnWind4BtnClick, p.OnWind5BtnClick };
		for (int i = 0; i < 5; i++)
			p.winds[i] = Btn(p.WindBtnPanel, "Wind" + (i + 1), buys[i]);
		p.Item2 = Obj(root, "Item2");
		p.miaozhun = Btn(p.Item2, "Aim", p.OnClickMiaozhun);
		p.ScoreBuff = Obj(root, "ScoreBuff");
		p.warn = Obj(root, "warn", false);
		p.timeobj = Obj(root, "timeCircle", false);
		p.timeobj.AddComponent<Image>();
		p.timeCircle = (RectTransform)p.timeobj.transform;
		p.perfect = Obj(root, "perfect", false).AddComponent<Image>();
		p.resultTxt = Txt(root, "result");
		for (int i = 0; i < 5; i++)
		{
			p.YouScoreTxt[i] = Txt(root, "You" + i);
			p.PlayerScoreTxt[i] = Txt(root, "Rival" + i);
		}
		p.YouBullTxt = Txt(root, "YouBull");
		p.PlayerBullTxt = Txt(root, "RivalBull");
		p.PlayerName = Txt(root, "PlayerName");
		p.TurnTxt = Obj(root, "TurnTxt");
		p.WindBg = Obj(root, "WindBg");
		Wind w = p.WindBg.AddComponent<Wind>();
		w.windTxt = Txt(p.WindBg, "wind");
		w.arrow = Obj(p.WindBg, "arrow").transform;
		p.BuffPanel = Obj(root, "BuffPanel");
		p.Windbuff = Obj(root, "Windbuff", false);
		p.windTxt = Txt(p.Windbuff, "guard");
		p.TimeObj = Obj(root, "TimeObj", false);
		p.timeTxt = Txt(p.TimeObj, "shotTime");
		return p;
	}

	[Fact]
	public void GamePanelScoresBuysAndForcesATimedOutShot()
	{
		PlayLevel1();
		GameConfig gc = GameConfig.GetInstance();
		// The rival's name and bull count are read on the first frame.
		gc.PlayerId = "Player42";
		gc.TotalBullPlayer1 = 17;
		UserData.GetInstance().AddCoin(12000);
		GamePanelPvp p = BuildGamePanel();
		Engine.Frame();
		string s = Game.Screen();
		Assert.Contains("PlayerName: Player42", s);
		Assert.Contains("YouBull: 0", s);
		Assert.Contains("RivalBull: 17", s);
		Assert.Contains("You4: ---", s);
		Assert.Contains("Rival4: ---", s);

		// A result of 9 on the player's shot goes to slot 0 of the player's scores.
		gc.ShootPlayer0();
		MSGCenter.GetInstance().RunListener("Msg_HitResult", 9);
		Assert.Equal("9", p.YouScoreTxt[0].text);
		// Setting turn 2 with HitNumPlayer1 at 4 routes a 0 into rival slot 0, shown as Miss. The
		// turn is restored to 1 afterwards.
		gc.turn = 2;
		gc.HitNumPlayer1 = 4;
		MSGCenter.GetInstance().RunListener("Msg_HitResult", 0);
		gc.turn = 1;
		Assert.Equal("0", p.PlayerScoreTxt[0].text);
		Assert.Equal("Miss", p.resultTxt.text);
		// The perfect image appears, then fades to alpha 0 within one second.
		MSGCenter.GetInstance().RunListener("Msg_JianbaPerfect", null);
		Assert.True(p.perfect.gameObject.activeSelf);
		Game.Do("wait 1");
		Assert.Equal(0f, p.perfect.color.a);

		// 12500 coins: guards 2 to 5 can be bought, 6 (15000) cannot; the timed-out shot below then uses guard 5's arrow.
		s = Game.Do("click Wind", "show");
		Assert.Contains("[Wind4]", s);
		Assert.DoesNotContain("[Wind5]", s);
		// Wind4 opens a confirmation that shows the 10000 price. After Ok, 12500 − 10000 leaves
		// 2500, DefWind becomes guard 5, and that button is disabled.
		s = Game.Do("click Wind4", "wait 0.7", "show");
		Assert.Contains("text: 10000", s);
		Game.Do("click Ok", "wait 0.5");
		Assert.Equal(2500, UserData.GetInstance().GetCoin());
		Assert.Equal(5, gc.DefWind.id);
		Assert.Contains("guard: -80%", Game.Screen());
		Assert.False(p.winds[3].interactable);

		// The aim aid costs 2000, so 2500 − 2000 leaves 500. Its button then disappears and the
		// score buff shows.
		Game.Do("click Aim", "wait 0.7", "click Ok", "wait 0.5");
		Assert.Equal(500, UserData.GetInstance().GetCoin());
		Assert.True(UserData.GetInstance().HaveMiaozhun());
		Assert.True(p.ScoreBuff.activeSelf);
		Assert.DoesNotContain("[Aim]", Game.Screen());

		// Turns on the shot circle and the PvP shot timer, which reads 14 after 5.5 s.
		MSGCenter.GetInstance().RunListener("Msg_EnableCircle", true);
		MSGCenter.GetInstance().RunListener("Msg_EnableTimePvp", true);
		Assert.Contains("shotTime: 14", Game.Do("wait 5.5", "show"));
		int hits = gc.HitNum;
		// Letting the timer run out zeroes it, hides the circle, sets timeOut and uses up one hit.
		// The hand reappears two seconds later.
		Game.Do("wait 15");
		Assert.Equal("0", p.timeTxt.text);
		Assert.False(p.timeCircle.gameObject.activeSelf);
		Assert.True(Engine.SceneRoot.GetComponent<SceneGame>().timeOut);
		Assert.Equal(hits - 1, gc.HitNum);
		Assert.False(GameShare.Hand.gameObject.activeSelf);
		Game.Do("wait 2");
		Assert.True(GameShare.Hand.gameObject.activeSelf);
		Game.NoErrors();
	}

	/// <summary>
	/// Builds the result panel with both talk bubbles and the phrase panel hidden. There are five
	/// phrase buttons, and Talk opens their panel.
	/// </summary>
	static PvpOverPanel BuildOverPanel()
	{
		GameObject root = Obj(null, "pvpOverPanel");
		PvpOverPanel o = root.AddComponent<PvpOverPanel>();
		o.PlayerName = Txt(root, "PlayerName");
		o.YouWin = Txt(root, "YouWin", "Win").gameObject;
		o.YouLose = Txt(root, "YouLose", "Lose").gameObject;
		o.YouCoin = Txt(root, "YouCoin");
		o.PlayerWin = Txt(root, "PlayerWin", "Win").gameObject;
		o.PlayerLose = Txt(root, "PlayerLose", "Lose").gameObject;
		o.PlayerCoin = Txt(root, "PlayerCoin");
		o.YouNan = Obj(root, "YouNan");
		o.YouNv = Obj(root, "YouNv");
		o.PlayerNan = Obj(root, "PlayerNan");
		o.PlayerNv = Obj(root, "PlayerNv");
		o.YouTalk = Obj(root, "YouTalk", false);
		o.YouTxt = Txt(o.YouTalk, "YouTxt");
		o.PlayerTalk = Obj(root, "PlayerTalk", false);
		o.PlayerTxt = Txt(o.PlayerTalk, "PlayerTxt");
		Btn(root, "Talk", o.OnClickTalk);
		Btn(root, "Rematch", o.OnClickRematch);
		o.TalkPanel = Obj(root, "TalkPanel", false);
		Btn(o.TalkPanel, "Nice", o.OnClickNice);
		Btn(o.TalkPanel, "Oops", o.OnClickOops);
		Btn(o.TalkPanel, "Thanks", o.OnClickThanks);
		Btn(o.TalkPanel, "Well", o.OnClickWell);
		Btn(o.TalkPanel, "SoClose", o.OnClickClose);
		return o;
	}

	[Fact]
	public void OverPanelShowsTheResultTalksAndRematches()
	{
		PlayLevel1();
		GameConfig gc = GameConfig.GetInstance();
		gc.pvpConfig = new PvpLevelConfig { id = 1, Fee = 50 };
		gc.PlayerId = "Player7";
		// sex 2 shows the rival's female avatar and the player's male one.
		gc.sex = 2;
		// 30 bulls against 25 is a win for the player, who shows twice the fee, 100, while the
		// rival shows 0.
		gc.TotalBull = 30;
		gc.TotalBullPlayer1 = 25;
		PvpOverPanel o = BuildOverPanel();
		string s = Game.Do("wait 0.1", "show");
		Assert.Contains("PlayerName: Player7", s);
		Assert.Contains("YouWin: Win", s);
		Assert.Contains("YouCoin: 100", s);
		Assert.Contains("PlayerLose: Lose", s);
		Assert.Contains("PlayerCoin: 0", s);
		Assert.True(o.YouNan.activeSelf && o.PlayerNv.activeSelf && !o.PlayerNan.activeSelf);

		// Picking a phrase closes the talk panel and shows its line in the player's bubble.
		Assert.Contains("[Oops]", Game.Do("click Talk", "show"));
		Game.Do("click Oops");
		Assert.False(o.TalkPanel.activeSelf);
		Assert.Contains("YouTxt: Oopsie!!", Game.Screen());

		// Rematch destroys the panel and sets TotalBull back to 0.
		Game.Do("click Rematch", "wait 0.5");
		Assert.False(o);
		Assert.Equal(0, gc.TotalBull);
		Game.NoErrors();
	}

	/// <summary>A tie goes to the local player; the winner shows twice the fee; a rival who speaks says a line fitting the result.</summary>
	[Fact]
	public void WinnerTakesTwiceTheFeeAndTheRivalSaysAFittingLine()
	{
		Game.Start();
		GameConfig gc = GameConfig.GetInstance();
		gc.pvpConfig = new PvpLevelConfig { id = 3, Fee = 80 };
		gc.TotalBull = 25;
		gc.TotalBullPlayer1 = 25;
		PvpOverPanel o = BuildOverPanel();
		// Whether the rival speaks varies between calls, so InitUI is called up to 60 times until
		// the rival bubble shows.
		for (int i = 0; i < 60 && !o.PlayerTalk.activeSelf; i++)
			o.InitUI();
		Assert.True(o.YouWin.activeSelf && o.PlayerLose.activeSelf && !o.PlayerWin.activeSelf);
		// A 25–25 tie counts as the player's win: 2 × 80 = 160.
		Assert.Equal("160", o.YouCoin.text);
		Assert.Equal("0", o.PlayerCoin.text);
		Assert.Equal("Well done!", o.PlayerTxt.text);

		// One bull fewer turns it into a loss. The bubble is hidden again so the retry loop waits
		// for a new line.
		gc.TotalBull = 24;
		o.PlayerTalk.SetActive(false);
		for (int i = 0; i < 60 && !o.PlayerTalk.activeSelf; i++)
			o.InitUI();
		Assert.True(o.YouLose.activeSelf && o.PlayerWin.activeSelf && !o.YouWin.activeSelf);
		Assert.Equal("0", o.YouCoin.text);
		Assert.Equal("160", o.PlayerCoin.text);
		Assert.Equal("Thanks!", o.PlayerTxt.text);
		Game.NoErrors();
	}

	/// <summary>
	/// Builds the shop with five items: quiver, aim aid and three trails. Each has its own preview
	/// object, five quiver level images and a toggle mark per item.
	/// </summary>
	static ComPanel BuildShop()
	{
		GameObject root = Obj(null, "comPanel");
		ComPanel c = root.AddComponent<ComPanel>();
		c.comName = Txt(root, "comName");
		c.desc = Txt(root, "desc");
		c.desc1 = Obj(root, "desc1");
		c.PriceRoot = Obj(root, "PriceRoot");
		c.Price = Txt(c.PriceRoot, "Price");
		c.Equip = Txt(root, "Equip");
		c.coin = Btn(root, "Coin", c.OnEquipClick);
		Btn(root, "Left", c.OnClickLeft);
		Btn(root, "Right", c.OnClickRight);
		c.quiver = Obj(root, "quiver");
		c.quiverpanel = c.quiver.AddComponent<QuiverPanel>();
		for (int i = 0; i < 5; i++)
			c.quiverpanel.imgs[i] = Obj(c.quiver, "quiver" + i);
		c.miaozhun = Obj(root, "aim");
		c.eff1 = Obj(root, "trail3");
		c.eff2 = Obj(root, "trail4");
		c.eff3 = Obj(root, "trail5");
		c.tgroup = Obj(root, "marks").AddComponent<ShopToggleGroup>();
		c.tgroup.toggles = new Toggle[5];
		for (int i = 0; i < 5; i++)
			c.tgroup.toggles[i] = Obj(c.tgroup.gameObject, "mark" + (i + 1)).AddComponent<Toggle>();
		return c;
	}

	[Fact]
	public void ItemShopWalksTheFiveItemsAndBuysTheAimAid()
	{
		Game.Start();
		// After buying the 2000 Scope the balance is 1000, which the later assert checks.
		UserData.GetInstance().AddCoin(2500);
		ComPanel c = BuildShop();
		string s = Game.Do("wait 0.1", "show");
		Assert.Contains("comName: Quiver", s);
		Assert.Contains("desc: The Initial arrow +2", s);
		Assert.Contains("Price: 1000", s);
		Assert.Contains("[mark1 on]", s);

		s = Game.Do("click Right", "show");
		Assert.Contains("comName: Scope", s);
		Assert.Contains("Price: 2000", s);
		Assert.Contains("[mark2 on]", s);
		Assert.True(c.miaozhun.activeSelf && !c.quiver.activeSelf);
		s = Game.Do("click Coin", "show");
		Assert.Equal(1000, UserData.GetInstance().GetCoin());
		Assert.True(UserData.GetInstance().HaveMiaozhun());
		Assert.Contains("Equip: Equiped", s);
		Assert.DoesNotContain("[Coin]", s);

		string[] trails = { "Fire Trail: 1000", "Ice Trail: 2000", "Rainbow Trail: 3000" };
		// With 1000 coins left, only Fire Trail at 1000 shows the buy button. Splitting on ':'
		// keeps the leading space, so "Price:" plus " 1000" matches the label.
		for (int i = 0; i < 3; i++)
		{
			s = Game.Do("click Right", "show");
			Assert.Contains("comName: " + trails[i].Split(':')[0], s);
			Assert.Contains("Price:" + trails[i].Split(':')[1], s);
			Assert.Equal(i == 0, s.Contains("[Coin]"));
		}
		// Paging wraps around: right from the last item returns to Quiver, and left from Quiver
		// goes to Rainbow Trail.
		Assert.Contains("comName: Quiver", Game.Do("click Right", "show"));
		Assert.Contains("comName: Rainbow Trail", Game.Do("click Left", "show"));
		Game.NoErrors();
	}

	/// <summary>Each upgrade costs the next level's quiverconfig price; level 5 is the cap; levels 4 and 5 share image 4.</summary>
	[Fact]
	public void QuiverUpgradeCostsTheNextLevelsPriceUpToFive()
	{
		Game.Start();
		UserData.GetInstance().AddCoin(20000);
		ComPanel c = BuildShop();
		Engine.Frame();
		for (int level = 1; level < 5; level++)
		{
			// Each upgrade is priced from quiverData at the next level, read before the click so
			// the coin drop can be checked.
			int price = GameData.GetInstance().quiverData[level + 1].Price, coins = UserData.GetInstance().GetCoin();
			Assert.Equal(price.ToString(), c.Price.text);
			Assert.True(c.quiverpanel.imgs[level].activeSelf);
			Game.Do("click Coin");
			Assert.Equal(coins - price, UserData.GetInstance().GetCoin());
			Assert.Equal(level + 1, UserData.GetInstance().GetJiandaiLevel());
		}
		string s = Game.Screen();
		Assert.Contains("Equip: Max", s);
		Assert.DoesNotContain("[Coin]", s);
		Assert.True(c.quiverpanel.imgs[4].activeSelf && !c.quiverpanel.imgs[3].activeSelf);
		Game.NoErrors();
	}

	[Fact]
	public void AnOwnedTrailEquipsForFreeAndAnUnownedOneIsBought()
	{
		Game.Start();
		// Effect 4, Ice Trail, is owned beforehand. Buying Fire Trail, effect 3, costs 1000 and
		// leaves 500.
		UserData.GetInstance().AddCoin(1000);
		UserData.GetInstance().UnlockEffect(4);
		ComPanel c = BuildShop();
		Game.Do("click Right", "click Right", "click Coin");
		Assert.Equal(500, UserData.GetInstance().GetCoin());
		Assert.True(UserData.GetInstance().HaveEquipEffect(3));
		// An owned trail shows Equip with no price, and equipping it leaves the coins unchanged.
		string s = Game.Do("click Right", "show");
		Assert.Equal("Equip", c.Equip.text);
		Assert.Contains("[Coin]", s);
		Assert.DoesNotContain("Price:", s);
		Assert.Contains("Equip: Equiped", Game.Do("click Coin", "show"));
		Assert.Equal(500, UserData.GetInstance().GetCoin());
		Assert.True(UserData.GetInstance().HaveEquipEffect(4));
		// Fire Trail is owned but no longer equipped, so it shows Equip again.
		Game.Do("click Left");
		Assert.Equal("Equip", c.Equip.text);
		Game.NoErrors();
	}
}
