/*
 * Runs one shooting level. Start picks the background music by sceneId, fixes the camera waypoints
 * and builds the level through InitGame. The opening Sight camera move then enables a tap, and
 * that tap calls Ruchang, which swaps the hero model for the hand rig, rolls the wind and turns on
 * input. After that, MSGCenter messages registered in Awake drive each round: Msg_Ready after
 * every shot either continues or ends the level with a win, lose, rate, revive or unlock panel,
 * and Msg_Retry rebuilds the round. The ruchang and canRuchang flags and the arrows list are the
 * state these steps share.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System;
using System.Collections.Generic;

public class SceneGame : SceneBase
{
	/// <summary>
	/// Set once by RecordCameraPos. StartPos is applied as a world position, SightPos as a world
	/// tween target, and ReadyPos as a local position for both the camera and the hand rig.
	/// </summary>
	Vector3 StartPos, ShootPos, ReadyPos, SightPos;

	Animator HeroAnimator;
	// The rival's hand and the shot timer's end, for a PvP match.
	public CombineHero handPlayer1;
	public bool timeOut;

	/// <summary>
	/// Update calls Ruchang only while canRuchang is true and ruchang is false. Sight sets
	/// canRuchang, and Ruchang sets ruchang, so a tap takes effect once per round until ReTry
	/// clears both.
	/// </summary>
	bool ruchang = false;
	bool canRuchang = false;
	/// <summary>
	/// Spawned arrow instances in creation order. ChangeArrow and DestroyLastArrow treat the last
	/// entry as the current arrow.
	/// </summary>
	List<GameObject>
	 arrows = new List<GameObject>();

	GameObject cj, stageInfoPanel, gamePanel, winPanel, bonusWinPanel, losePanel, pausePanel;

	public void Awake()
	{
		if (Application.platform == RuntimePlatform.Android)
			Application.targetFrameRate = 50;
		else
			Application.targetFrameRate = 60;

		// Registers this scene's transform as the current scene before any other setup runs.
		ManagerScene.CurScene = this.transform;

		// Each Register here has a matching Remove with the same handler in OnDestroy, so this
		// scene's handlers are taken off when it is destroyed.
		MSGCenter.GetInstance ().Register ("Msg_Ready", OnReady);
		MSGCenter.GetInstance ().Register ("Msg_StartAnim", StartManAnimate);
		MSGCenter.GetInstance ().Register ("Msg_Retry", ReTry);
		MSGCenter.GetInstance ().Register ("Msg_ShowWin", ShowWinPanel);
		MSGCenter.GetInstance ().Register ("Msg_ShowLose", ShowLosePanel);
		MSGCenter.GetInstance ().Register ("Msg_ContinueGame", ContinueGame);
		MSGCenter.GetInstance ().Register ("Msg_ChangeArrow", ChangeArrow);
		MSGCenter.GetInstance ().Register ("Msg_DestroyLastArrow", DestroyLastArrow);
	}

	void OnDestroy()
	{
		MSGCenter.GetInstance ().Remove ("Msg_Ready", OnReady);
		MSGCenter.GetInstance ().Remove ("Msg_StartAnim", StartManAnimate);
		MSGCenter.GetInstance ().Remove ("Msg_Retry", ReTry);
		MSGCenter.GetInstance ().Remove ("Msg_ShowWin", ShowWinPanel);
		MSGCenter.GetInstance ().Remove ("Msg_ShowLose", ShowLosePanel);
		MSGCenter.GetInstance ().Remove ("Msg_ContinueGame", ContinueGame);
		MSGCenter.GetInstance ().Remove ("Msg_ChangeArrow", ChangeArrow);
		MSGCenter.GetInstance ().Remove ("Msg_DestroyLastArrow", DestroyLastArrow);
	}

	void Start()
	{
		// Scene ids without a case fall through to BG1. For example, sceneId 5 plays BG2, while
		// sceneId 4 plays BG1.
		string bgm = "BG1";
		if (GameConfig.config.sceneId == 2 || GameConfig.config.sceneId == 5)
			bgm = "BG2";
		else if (GameConfig.config.sceneId == 3)
			bgm = "BG3";
		else if (GameConfig.config.sceneId == 6)
			bgm = "BG6";
		else if (GameConfig.config.sceneId == 7)
			bgm = "BG7";
		
		MicData data = new MicData (bgm, true);
		MSGCenter.GetInstance ().RunListener ("PLAY_BGM", data);

		// RecordCameraPos must come first: InitGame places the hand at ReadyPos and the camera at
		// StartPos, and both vectors would still be zero otherwise.
		RecordCameraPos ();
		InitGame ();
	}

	public void StartGame()
	{
		StartCoroutine (Sight ());
	}

	void Update()
	{
		if (!ruchang && canRuchang) {
			if (IsTouchDown ()) {
				Ruchang ();
			}
		}
	}

	bool IsTouchDown()
	{
		// Counts only the frame on which a mouse press or the first touch begins, so a held press
		// does not fire again.
		if (Input.GetMouseButtonDown (0) || 
			( Input.touchCount > 0 && Input.GetTouch (0).phase == TouchPhase.Began))
			return true;
		return false;
	}

	void CalWind()
	{
		// The low bound is raised by 0.1, and both the bound and the result are capped at 5.
		// Example: WindMin 1 and WindMax 8 draw a value between 1.1 and 8, and any draw at or
		// above 5 becomes 5.
		float min = GameConfig.config.WindMin + 0.1f;
		float max = GameConfig.config.WindMax;
		if (min >= 5) {
			min = 5;
		}
		float rd = UnityEngine.Random.Range (min, max);
		if (rd >= 5) {
			rd = 5;
		}
		GameConfig.GetInstance().Wind = rd;
		// The integer Range excludes its upper bound, so WindDir is 0 or 1. The broadcast that
		// follows lets listeners read the new wind.
		GameConfig.GetInstance ().WindDir = UnityEngine.Random.Range (0, 2);
		MSGCenter.GetInstance ().RunListener ("Msg_ChangeWind", null);
	}

	void Ruchang()
	{
		// Moves the camera to the aiming spot, hides the intro hero model and shows and readies
		// the hand rig that SetHand created.
		ShootCamera.localPosition = ReadyPos;
		ShootCamera.localEulerAngles = Vector3.zero;
		Debug.Log ("RUCHANG!!!!!!!!!!!!!!");

		gamePanel.SetActive (true);

		Hero.SetActive (false);
		GameShare.Hand.gameObject.SetActive (true);
		GameShare.HandBreath.ShowHero ();
		GameShare.Hand.GetComponent<HeroContrl> ().Ready ();

		CalWind ();

		// Set before the panels below appear, so further taps during this round do nothing.
		ruchang = true;

		// A tip is queued only when the level config has a non-empty tip text.
		if (GameConfig.config.tip != string.Empty) {
			var tip = new TipInfo ();
			tip.txt = GameConfig.config.tip;
			tip.mode = 1;
			TipsManager.GetInstance().PushTip(tip);
		}
		MSGCenter.GetInstance ().RunListener ("Msg_DetecGuide", null);
		// When the bow range is not enough, the bowRangePanel is put on top and the blank and buff
		// controls stay off; otherwise both are enabled.
		if (!GameConfig.GetInstance ().BowRangeEnough) {
			var go = (GameObject)Instantiate (LoadingManager.GetInstance ().GetObject ("prefab/ui/bowRangePanel"));
			go.transform.SetParent(UIRoot, false);
			go.transform.SetAsLastSibling();
		}
		else
		{
			MSGCenter.GetInstance ().RunListener ("Msg_EnableBlank", true);
			MSGCenter.GetInstance ().RunListener ("Msg_EnableBuff", true);
		}
	}

	IEnumerator Sight()
	{
		// The rotation runs alongside the move. Only the move is awaited, and both last 1.5 s, so
		// they end together; taps are accepted 0.5 s later.
		ShootCamera.DORotate (Vector3.zero, 1.5f).SetEase (Ease.OutSine);
	
		yield return ShootCamera.DOMove (SightPos, 1.5f).SetEase (Ease.OutSine).WaitForCompletion ();
		yield return new WaitForSeconds (0.5f);
		canRuchang = true;
		gamePanel.GetComponent<ViewGame> ().ShowStartLabel ();
	}

	public void SetJianBa()
	{
		// Any existing target is destroyed first. The new one is shifted from its prefab position
		// by TargetOffset on x and TargetDistance on z; for example, a prefab at the origin with
		// offset 0.5 and distance 30 ends up at (0.5, 0, 30).
		if (JianBa != null) {
			UnloadJianBa ();
		}
		string jianba = GameConfig.GetInstance ().JianBa;
		JianBa = (GameObject)Instantiate (LoadingManager.GetInstance ().GetObject (jianba));
		JianBa.transform.SetParent (this.transform, true);
		JianBa.transform.position += new Vector3 (GameConfig.config.TargetOffset, 0, GameConfig.config.TargetDistance);
		GameShare.CurTarget = JianBa.GetComponent<Target> ();
	}

	public void UnloadJianBa()
	{
		Destroy (JianBa);
		JianBa = null;
	}

	public void SetHand()
	{
		// The hand rig is placed at ReadyPos and left inactive until Ruchang shows it. HandBreath
		// comes from its child named bones.
		GameObject hand = (GameObject)Instantiate (LoadingManager.GetInstance ().GetObject ("prefab/hero/bones"));
		GameShare.Hand = hand.transform;
		GameShare.Hand.SetParent (this.transform, true);
		GameShare.Hand.localEulerAngles = Vector3.zero;
		GameShare.Hand.localPosition = ReadyPos;
		GameShare.Hand.localScale = Vector3.one;
		GameShare.HandBreath = GameShare.Hand.Find ("bones").GetComponent<Breath> ();
		hand.SetActive (false);
	}

	public void SetMan()
	{
		if (Hero != null) {
			Destroy(Hero);
			Hero = null;
		}
		// The prefab path is built from the equipped hero id; for example, id 3 loads
		// prefab/hero/hero_3.
		string hero = "prefab/hero/hero_" + UserData.GetInstance ().GetEquipHero ().ToString ();
		Hero = (GameObject)Instantiate (LoadingManager.GetInstance ().GetObject (hero));
		Hero.SetActive (true);
		HeroAnimator = Hero.GetComponent<Animator> ();
		HeroAnimator.Play (0);
	}

	public void StartManAnimate(object data)
	{
		StartGame ();
	}

	public void UnloadMan()
	{
		if (Hero != null) {
			Destroy (Hero);
			Hero = null;
			HeroAnimator = null;
		}
	}

	public void SetArrow()
	{
		// The prefab path is built from DefWind.id; for example, id 2 loads arrow_2. The new arrow
		// is parked at y = -5, and nothing is added when the prefab does not load.
		string arrow = "prefab/arrow/arrow_" + GameConfig.GetInstance ().DefWind.id.ToString ();

		GameObject prefab = LoadingManager.GetInstance ().GetObject (arrow) as GameObject;
		if (prefab) {
			GameObject newOne = Instantiate<GameObject> (prefab);
			newOne.transform.SetParent (this.transform, true);
			arrows.Add (newOne);
			newOne.transform.position = new Vector3 (0, -5, 0);
		}
	}

	public void ChangeArrow(object data)
	{
		// The last arrow is removed only while it is still a child of the scene. An arrow moved
		// under another parent stays in place and in the list, and SetArrow then appends a fresh
		// one.
		int count = arrows.Count;
		if (arrows [count - 1] != null && arrows[count-1].transform.parent == this.transform) {
			Destroy(arrows[count-1]);
			arrows.RemoveAt (count - 1);
		}

		SetArrow ();
	}

	public void DestroyLastArrow(object data)
	{
		int count = arrows.Count;
		if (arrows [count - 1] != null && arrows[count-1].transform.parent == this.transform) {
			Destroy(arrows[count-1]);
			arrows.RemoveAt (count - 1);
		}
	}

	public void UnloadArrow()
	{
		// Destroys every arrow still alive, whatever its parent, and then empties the list.
		for (int i = 0, c = arrows.Count; i < c; i++) {
			if (arrows [i] != null) {
				Destroy (arrows [i]);
			}
		}
		arrows.Clear ();
	}

	public void SetCJ()
	{
		if (cj != null) {
			Destroy(cj);
			cj = null;
		}
		// The path comes from GameConfig.SelectCJ. If the resource fails to load, cj stays null.
		// The overload below does the same with a given path.
		GameObject res = LoadingManager.GetInstance ().GetObject (GameConfig.GetInstance ().SelectCJ) as GameObject;
		if (res) {
			cj = Instantiate<GameObject> (res);
			cj.transform.SetParent (this.transform, true);
		}
	}

	public void SetCJ(string s)
	{
		if (cj != null) {
			Destroy(cj);
			cj = null;
		}
		GameObject res = LoadingManager.GetInstance ().GetObject (s) as GameObject;
		if (res) {
			cj = Instantiate<GameObject> (res);
			cj.transform.SetParent (this.transform, true);
		}
	}

	public void SetUI()
	{
		string gamePath = "prefab/ui/gamePanel";
		gamePanel = (GameObject)Instantiate (LoadingManager.GetInstance ().GetObject (gamePath));
		gamePanel.transform.SetParent (UIRoot, false);
		// Placed first among the UI root's children so that panels added later draw above it.
		gamePanel.transform.SetAsFirstSibling ();

		// Both branches start the opening camera move.
		if (!GameConfig.GetInstance ().IsSpLevel ())
			StartGame ();
		else
			StartGame ();
	}

	public void RetryUI()
	{
		if (GameConfig.GetInstance ().IsSpLevel ()) {
			StartGame ();
		} else
			StartGame ();
	}

	public void InitGame()
	{
		// Resets the map popup counters on each entry to the level.
		ViewBigMap.popStageInfo = 0;
		ViewBigMap.popShopEquip = 0;
		ViewSuperMap.popStageInfo = 0;
		ViewSuperMap.popShopEquip = 0;

		// InitCurData runs first, because the setup that follows reads the current config. The
		// hand must exist before Ruchang, OnReady or ReTry use GameShare.Hand.
		GameConfig.GetInstance ().InitCurData ();
		SetCJ ();
		SetJianBa ();
		SetArrow ();
		SetHand ();
		SetMan ();
		SetUI ();
		ResetCameraPos ();
		MSGCenter.GetInstance ().RunListener ("Msg_HeroPos", null);
	}

	public void ReTry(object data)
	{
		// Reloads the saved level info, the best that CalResult compares this round against.
		GameConfig.GetInstance ().data = UserData.GetInstance ().GetLevelInfo (GameConfig.config.levelId);
		// reinit data!!!!
		GameConfig.GetInstance ().InitCurData ();
		// Input is disabled until the next Ruchang enables it again.
		MSGCenter.GetInstance ().RunListener ("Msg_EnableBlank", false);
		MSGCenter.GetInstance ().RunListener ("Msg_EnableBuff", false);
		// game ui refresh!!!!
		MSGCenter.GetInstance ().RunListener ("Msg_GameUIRefresh", null);
		MSGCenter.GetInstance ().RunListener ("Msg_GiftBoxRefresh", null);
		GameShare.Hand.GetComponent<HeroContrl> ().UnReady ();
		// The camera's return from the last shot stops, so it sends no Msg_Ready into this round.
		ShootCamera.DOKill ();
		// Also stops the FollowTarget coroutines before the camera is put back at StartPos.
		ShootCamera.GetComponent<FollowTarget> ().StopAllCoroutines ();
		ResetCameraPos ();
		// Both flags are cleared, so the tap-in must happen again after the new Sight move that
		// RetryUI starts.
		ruchang = false;
		canRuchang = false;

		RetryUI ();

		// Unlike DestroyLastArrow, this removes every arrow, including those no longer parented to
		// the scene.
		for (int i = 0, c = arrows.Count; i < c; i++) {
			Destroy (arrows [i]);
		}
		arrows.Clear ();
		SetMan ();
		SetArrow ();
		GameShare.HandBreath.HideHero ();
		// These broadcasts let the UI read the counters that InitCurData has just reset.
		MSGCenter.GetInstance ().RunListener ("Msg_ArrowNum", null);
		MSGCenter.GetInstance ().RunListener ("Msg_HitNum", null);
		MSGCenter.GetInstance ().RunListener ("Msg_BullNum", null);
		MSGCenter.GetInstance ().RunListener ("Msg_HeroPos", null);
	}

	public void InitPauseView()
	{
		string pausePath = "prefab/ui/pausePanel";
		// pauseNum counts every pause. The native variant of the panel is used when IsNativeAble
		// returns true, and the panel sits at sibling index 2.
		SDKManager.pauseNum++;
		if (SDKManager.IsNativeAble())
			pausePath = "prefab/ui/pausePanel1";
		pausePanel = (GameObject)Instantiate (LoadingManager.GetInstance ().GetObject (pausePath));
		pausePanel.transform.SetParent (UIRoot, false);
		pausePanel.transform.SetSiblingIndex (2);
	}

	/// <summary>
	/// Runs after each shot. It returns the camera and hand to aiming, replaces a missing target
	/// and adds the next arrow; when CanShoot is false, the level ends instead of continuing.
	/// </summary>
	public void OnReady(object data)
	{
		ShootCamera.GetComponent<FollowTarget> ().StopLook ();
		ShootCamera.GetComponent<FollowTarget> ().ResetPos ();
		GameShare.HandBreath.ResetAngle ();
		GameShare.Hand.GetComponent<HeroContrl> ().ResetPos ();
		// An animal target falls and is gone after a hit (Msg_JianbaDown); a new one takes its place.
		if (!JianBa)
			SetJianBa ();
		SetArrow ();
		if (!GameConfig.GetInstance ().CanShoot ()) {
			gamePanel.GetComponent<ViewGame> ().ShowFinishLabel ();

			if (!GameConfig.GetInstance ().IsSpLevel ()) {
				// On a normal level, OneComplete takes the win path. Otherwise a revive panel is
				// offered if there was at least one hit, no arrows are left and a video is
				// available, and the lose panel is shown in any other case.
				if (GameConfig.GetInstance ().CurData.OneComplete) {

					SDKManager.overNum++;
					SDKManager.winNUm++;
					// The rate prompt replaces the win panel. It shows the first time a level at
					// or above RateLevel is won while rate is unset (that first showing sets
					// winfive to 1), and after that on every fifth win: winNUm 10 shows it, 11
					// does not.
					if (PlayerPrefs.GetInt ("rate", 0) == 0
					    && PlayerPrefs.GetInt ("winfive", 0) == 0
					    && GameConfig.config.levelId >= GameShare.RateLevel) {
						PlayerPrefs.SetInt ("winfive", 1);
						ShowComment ();
					} else if (PlayerPrefs.GetInt ("rate", 0) == 0
					           && PlayerPrefs.GetInt ("winfive", 0) == 1
					           && SDKManager.winNUm % 5 == 0) {
						ShowComment ();
					} else {
						ShowWinPanel (null);
					}
				} else {
					if (GameConfig.GetInstance ().HitNum > 0
					         && GameConfig.GetInstance ().ArrowNum <= 0
					         && SDKManager.IsVedioAble ()) {
						ShowVideo ();
					} else {
						ShowLosePanel (null);
					}
				}
			} else {
					// A special level that runs out of shots always counts as a win. The fifth-win
					// prompt is skipped at LevelMax, and at or beyond LevelMax, while
					// IsSuperLevelUnlock(1001) returns false, the unlockSuperPanel is shown
					// instead of the win panel.
					SDKManager.overNum++;
					SDKManager.winNUm++;

					if (PlayerPrefs.GetInt ("rate", 0) == 0
					    && PlayerPrefs.GetInt ("winfive", 0) == 0
					    && GameConfig.config.levelId >= GameShare.RateLevel) {
						PlayerPrefs.SetInt ("winfive", 1);
						ShowComment ();
					} else if (PlayerPrefs.GetInt ("rate", 0) == 0
					           && PlayerPrefs.GetInt ("winfive", 0) == 1
					           && SDKManager.winNUm % 5 == 0
					           && GameConfig.config.levelId != GameShare.LevelMax) {
						ShowComment ();
					}
					else if (GameConfig.config.levelId >= GameShare.LevelMax 
						&& !UserData.GetInstance ().IsSuperLevelUnlock (1001)) {

						var go = (GameObject)Instantiate (LoadingManager.GetInstance ().GetObject ("prefab/ui/unlockSuperPanel"));
						go.transform.SetParent(UIRoot, false);
					}
					else
						ShowWinPanelSp (null);
			}
		} else {
			ContinueGame (null);
		}
	}

	public void ContinueGame(object data)
	{
		// The wind is rolled again before every shot, not only at the start of the round.
		GameShare.Hand.GetComponent<HeroContrl> ().Ready ();
		MSGCenter.GetInstance ().RunListener ("Msg_EnableBlank", true);
		CalWind ();
	}

	public void ShowComment()
	{
		var go = (GameObject)Instantiate (LoadingManager.GetInstance ().GetObject ("prefab/ui/ratePanel"));
		go.transform.SetParent (UIRoot, false);
		go.transform.SetAsLastSibling ();
	}

	public void ShowVideo()
	{
		var go = (GameObject)Instantiate (LoadingManager.GetInstance ().GetObject ("prefab/ui/revivePanel"));
		go.transform.SetParent (UIRoot, false);
		go.transform.SetAsLastSibling ();
	}

	public void ShowLosePanel(object data)
	{
		// Counts the end of the game, reports the failed level, plays the fail effect and lowers
		// the BGM to 0.3 before the panel opens.
		SDKManager.overNum++;
		SDKManager.FailLevel (GameConfig.config.levelId);
		MicData mdata = new MicData ("fail",false);
		MSGCenter.GetInstance ().RunListener ("PLAY_EFFECT", mdata);
		SoundManager.GetInstance ().SetBGMVolume (0.3f);

		MSGCenter.GetInstance ().RunListener ("Msg_GameUIRefresh", null);
		string lostPath = "prefab/ui/losePanel";
		if (SDKManager.IsNativeAble())
			lostPath = "prefab/ui/losePanel1";

		losePanel = (GameObject)Instantiate (LoadingManager.GetInstance ().GetObject (lostPath));
		losePanel.transform.SetParent (UIRoot, false);
		losePanel.transform.SetAsLastSibling ();
	}

	public void ShowWinPanel(object data)
	{
		// Special levels go to ShowWinPanelSp. RecordStar runs after CalResult, so the star value
		// recorded is the one present once this round's result is worked out.
		if (!GameConfig.GetInstance ().IsSpLevel ()) {
		SDKManager.FinishLevel (GameConfig.config.levelId);

		MicData mdata = new MicData ("success",false);
		MSGCenter.GetInstance ().RunListener ("PLAY_EFFECT", mdata);
		SoundManager.GetInstance ().SetBGMVolume (0.3f);
		GameConfig.GetInstance ().CalResult ();

		SDKManager.RecordStar (GameConfig.GetInstance ().CurData.Star);

		MSGCenter.GetInstance ().RunListener ("Msg_GameUIRefresh", null);
		
		if (SDKManager.IsNativeAble())
			winPanel = (GameObject)Instantiate (LoadingManager.GetInstance ().GetObject ("prefab/ui/winPanel1"));
		else
			winPanel = (GameObject)Instantiate (LoadingManager.GetInstance ().GetObject ("prefab/ui/winPanel"));
		winPanel.transform.SetParent (UIRoot, false);
		winPanel.transform.SetAsLastSibling ();
		} else {
			ShowWinPanelSp (null);
		}
	}

	public void ShowWinPanelSp(object data)
	{
		// Same as the normal win, but the result comes from CalResultSp.
		SDKManager.FinishLevel (GameConfig.config.levelId);

		MicData mdata = new MicData ("success",false);
		MSGCenter.GetInstance ().RunListener ("PLAY_EFFECT", mdata);
		SoundManager.GetInstance ().SetBGMVolume (0.3f);
		GameConfig.GetInstance ().CalResultSp ();

		SDKManager.RecordStar (GameConfig.GetInstance ().CurData.Star);

		MSGCenter.GetInstance ().RunListener ("Msg_GameUIRefresh", null);

		if (SDKManager.IsNativeAble())
			winPanel = (GameObject)Instantiate (LoadingManager.GetInstance ().GetObject ("prefab/ui/winPanel1"));
		else
			winPanel = (GameObject)Instantiate (LoadingManager.GetInstance ().GetObject ("prefab/ui/winPanel"));
		winPanel.transform.SetParent (UIRoot, false);
		winPanel.transform.SetAsLastSibling ();
	}

	public void RecordCameraPos()
	{
		// Fixed values; only ReadyPos is used as a local position.
		StartPos = new Vector3 (6.95f, 1.25f, -1.01f);
		SightPos = new Vector3 (-0.65f, 1.49f, -3.15f);
		ReadyPos = new Vector3 (0.04f, 1.6917f, -0.3627f);
		ShootPos = new Vector3 (0, 0, 0);
	}

	public void ResetCameraPos()
	{
		ShootCamera.position = StartPos;
		// Restores the fixed opening angle along with StartPos; RetryUI then plays the Sight move
		// from there again.
		ShootCamera.localEulerAngles = new Vector3 (9.88f, -15.7f, 0);
	}

	public void OnApplicationFocus(bool b)
	{
	}
}
