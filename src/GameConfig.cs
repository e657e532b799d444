/*
 * Tracks one round of a level: InitCurData loads the level's limits and the next level's asset
 * into shared state. Each shot then spends an arrow and a hit through Shoot, and OneShootResult
 * (or its Sp and PvP variants) tallies the ring, refunds arrows and fires task-completion messages
 * as thresholds are met. CalResult (or CalResultSp) turns the tallies into score, stars and coins,
 * keeps the saved best and unlocks further levels. Everything reads the static config, and changes
 * are announced through MSGCenter message names.
 */
using UnityEngine;

/// <summary>
/// Per-round state for one level, held as a lazily created singleton. Counters are reset by
/// InitCurData, so that must run after config is set and before any shot; CalResult needs data.
/// </summary>
public class GameConfig {
	static GameConfig _instance;

	public bool BowRangeEnough = true;
	/// <summary>
	/// This initializer runs when the singleton is first built and indexes arrowData by key 1, so
	/// that key must already be loaded (DealArrowData fills it) or the Dictionary indexer throws;
	/// InitCurData later replaces it with the equipped arrow.
	/// </summary>
	public ArrowConfig DefWind = GameData.GetInstance().arrowData[1];

	public float handSpeed = 10f;
	public int ColorTime = 1;

	public GameConfig(){
	}

	public string SelectCJ{
		get{
			// Built from the static config, so it is only meaningful once config has been
			// assigned.
			return "prefab/cj/scene-" + config.sceneId;
		}
	}

	public float Wind{
		get; set;
	}

	public int WindDir{
		get; set;
	}

	public string JianBa{
		get{
			// Every fifth normal level (mode 1) uses a fixed prefab instead of the level's target
			// type; for example levelId 10 gives 10 % 5 == 0, while 12 falls through to Target_
			// plus TargetType. IsSpLevel and InitCurData use the same test.
			if(config.levelId % 5 == 0 && GameShare.CurMode == 1){
				return "prefab/jianba/jiazi";
			}
			return "prefab/Target/Target_" + config.TargetType;
		}
	}

	/// <summary>
	/// Created on first call and never replaced, so counters carry over between rounds until
	/// InitCurData resets them.
	/// </summary>
	public static GameConfig GetInstance(){
		if(_instance == null){
			_instance = new GameConfig();
		}
		return _instance;
	}

	public string GetShowArrow(){
		return "prefab/arrow/jian_" + GetInstance().DefWind.id;
	}

	public string GetBow(){
		return "prefab/bow/bow_" + UserData.GetInstance().GetEquipBow();
	}

	public static float ArrowStartLen = 2f;

	public static float PreLen;

	public int LevelId;

	public LevelData data;

	public LevelData CurData;

	/// <summary>
	/// Static, so every reader shares the one current level; nextConfig is set by InitCurData and
	/// stays null past the last level, which blocks unlocking in the result methods.
	/// </summary>
	public static LevelInfo config;
	public static LevelInfo nextConfig;

	/// <summary>
	/// ArrowNum and HitNum both drop by one per shot, and CanShoot needs both above zero; only
	/// arrows are refunded by good shots.
	/// </summary>
	public int ArrowNum;
	public int HitNum;
	public int CurBull;
	public int TotalBull;
	public int Coin;

	/// <summary>
	/// MoreThan9 counts rings of 9 and up, MoreThan10 of 10 and up, and BullEye of 11, so one
	/// bull's-eye raises all three.
	/// </summary>
	public int MissNum;
	public int MoreThan9;
	public int MoreThan10;
	public int BullEye;

	public float breathLimite;

	public int red;
	public int yellow;
	public int blue;

	/// <summary>The current target's centre, set by the target's Start.</summary>
	public Transform JianBaCenter;

	// A PvP match's state: GameMode 1 is the single game (nothing here sets 2, PvP); turn 1 is
	// the local player, 2 the rival, whose equipment, name, sex, shots left, score and
	// pre-rolled rings (one a shot) are kept here.
	public int GameMode = 1;
	public int turn = 1;
	public PvpLevelConfig pvpConfig;
	public DataDefine PlayerData;
	public string PlayerId;
	public int sex;
	public int HitNumPlayer1;
	public int TotalBullPlayer1;
	public int[] bulls = new int[5];


	//**************************************************************
	public void InitCurData(){
		// Normal levels are numbered from 1 and super levels from 1001. For example, super level
		// 1005 with SuperLevelMax 10 gives 1006 <= 1010, so superlevels/level_1006 is loaded; if
		// the asset is absent or of another type, Resources.Load with as yields null.
		if(GameShare.CurMode == 1){
			if(config.levelId + 1 <= GameShare.LevelMax){
				nextConfig = Resources.Load("levels/level_" + (config.levelId + 1)) as LevelInfo;
			}else{
				nextConfig = null;
			}
		}else{
			if(config.levelId + 1 <= 1000 + GameShare.SuperLevelMax){
				nextConfig = Resources.Load("superlevels/level_" + (config.levelId + 1)) as LevelInfo;
			}else{
				nextConfig = null;
			}
		}

		// CurData is this round's fresh record, so data, the saved best that CalResult compares
		// against, stays as it was.
		CurData = new LevelData();

		CurData.Metal = false;
		CurData.OneComplete = false;
		CurData.TwoComplete = false;
		CurData.ThreeComplete = false;

		CurData.Score = 0;
		CurData.Star = 0;

		ArrowNum = config.arrowNum;
		HitNum = config.hitChance;

		// Special levels override the asset's counts with three arrows and three hits.
		if(config.levelId % 5 == 0 && GameShare.CurMode == 1){
			ArrowNum = 3;
			HitNum = 3;
		}

		Coin = 0;
		CurBull = 0;
		TotalBull = 0;
		MissNum = 0;
		MoreThan9 = 0;
		MoreThan10 = 0;
		BullEye = 0;

		red = 0;
		yellow = 0;
		blue = 0;

		handSpeed = config.handSpeed;
		breathLimite = config.shakeSpeed;
		GameShare.moveSpeed = config.targetMoveSpeed;

		DefWind = GameData.GetInstance().arrowData[UserData.GetInstance().GetEquipArrow()];

		// The bow is short of range when the target is farther than its power, e.g. distance 30
		// against power 25 sets false; equal values count as enough.
		if(config.TargetDistance > GameData.GetInstance().bowData[UserData.GetInstance().GetEquipBow()].Power){
			GetInstance().BowRangeEnough = false;
		}else{
			GetInstance().BowRangeEnough = true;
		}
	}

	/// <summary>
	/// With quickUnlock on, the round is filled with the maximum result and false is returned so no
	/// shot is taken.
	/// </summary>
	public bool CanShoot(){
		if(GameData.quickUnlock){
			CurData.OneComplete = true;
			CurData.TwoComplete = true;
			CurData.ThreeComplete = true;
			CurData.Star = 3;
			CurData.Score = 300;
			return false;
		}
		if(ArrowNum > 0 && HitNum > 0){
			return true;
		}
		return false;
	}

	/// <summary>
	/// Each decrement sends its own count message, then Msg_DecreaseArrowNum is sent with 1.
	/// </summary>
	public void Shoot(){
		AddArrow(-1);
		AddHit(-1);

		MSGCenter.GetInstance().RunListener("Msg_DecreaseArrowNum", 1);
	}

	/// <summary>The local player's shot in a PvP match, spent as Shoot does.</summary>
	public void ShootPlayer0(){
		Shoot();
	}

	/// <summary>
	/// No clamping, so a negative num can take the count below zero.
	/// </summary>
	public void AddArrow(int num){
		ArrowNum += num;
		MSGCenter.GetInstance().RunListener("Msg_ArrowNum", null);
	}

	public void AddHit(int num){
		HitNum += num;
		MSGCenter.GetInstance().RunListener("Msg_HitNum", null);
	}

	/// <summary>
	/// Tasks two and three are only judged once task one is complete; on the shot that completes
	/// it, both are judged in the same call.
	/// </summary>
	public void TaskOneJudge(){
		if(!CurData.OneComplete){			
			if(TotalBull >= config.taskOneScore){
				CurData.OneComplete = true;
				MSGCenter.GetInstance().RunListener("Msg_TaskComplte", 1);

				TaskTwoJudge();
				TaskThreeJudge();
			}
		}else{
			TaskTwoJudge();
			TaskThreeJudge();
		}
	}

	/// <summary>
	/// Only the branch matching taskTwoType can fire, so at most one message is sent; type 4
	/// (misses) is left to CalResult because it can only be decided when the round ends.
	/// </summary>
	public void TaskTwoJudge(){
		if(!CurData.TwoComplete){
			if(config.taskTwoType == 1 && TotalBull >= config.taskTwoNum){
				CurData.TwoComplete = true;
				MSGCenter.GetInstance().RunListener("Msg_TaskComplte", 2);
			}

			if(config.taskTwoType == 2 && MoreThan9 >= config.taskTwoNum){
				CurData.TwoComplete = true;
				MSGCenter.GetInstance().RunListener("Msg_TaskComplte", 2);
			}

			if(config.taskTwoType == 3 && MoreThan10 >= config.taskTwoNum){
				CurData.TwoComplete = true;
				MSGCenter.GetInstance().RunListener("Msg_TaskComplte", 2);
			}

			if(config.taskTwoType == 5 && BullEye >= config.taskTwoNum){
				CurData.TwoComplete = true;
				MSGCenter.GetInstance().RunListener("Msg_TaskComplte", 2);
			}
		}
	}

	/// <summary>
	/// Same codes as task two, judged against the task-three type and number.
	/// </summary>
	public void TaskThreeJudge(){
		if(!CurData.ThreeComplete){
			if(config.taskThreeType == 1 && TotalBull >= config.taskThreeNum){
				CurData.ThreeComplete = true;
				MSGCenter.GetInstance().RunListener("Msg_TaskComplte", 3);
			}

			if(config.taskThreeType == 2 && MoreThan9 >= config.taskThreeNum){
				CurData.ThreeComplete = true;
				MSGCenter.GetInstance().RunListener("Msg_TaskComplte", 3);
			}

			if(config.taskThreeType == 3 && MoreThan10 >= config.taskThreeNum){
				CurData.ThreeComplete = true;
				MSGCenter.GetInstance().RunListener("Msg_TaskComplte", 3);
			}

			if(config.taskThreeType == 5 && BullEye >= config.taskThreeNum){
				CurData.ThreeComplete = true;
				MSGCenter.GetInstance().RunListener("Msg_TaskComplte", 3);
			}
		}
	}

	/// <summary>
	/// A ring of 0 or below counts as a miss, and only non-negative rings add to TotalBull. For
	/// example, 10 adds 10, raises MoreThan9 and MoreThan10, and refunds one arrow; 11 refunds two
	/// arrows only when HaveMiaozhun is false; 9 or 10 always refund one.
	/// </summary>
	public void OneShootResult(int bull){
		CurBull = bull;

		if(bull >= 0)
			TotalBull += bull;

		if(bull <= 0)
			MissNum ++;

		if(bull >= 9)
			MoreThan9 ++;

		if(bull >= 10)
			MoreThan10 ++;

		if(bull >= 11){
			BullEye ++;
			if(!UserData.GetInstance().HaveMiaozhun()){
				AddArrow(2);
				MSGCenter.GetInstance().RunListener("Msg_ArrowBack", 2);
				MSGCenter.GetInstance().RunListener("Msg_IncreaseArrowNum", 2);
			}
		}

		// Rings 9 and 10 take this branch, but 11 does not, so a bull's-eye never gets both
		// refunds.
		if(bull >= 9 && bull < 11){
			AddArrow(1);
			MSGCenter.GetInstance().RunListener("Msg_IncreaseArrowNum", 1);
			MSGCenter.GetInstance().RunListener("Msg_ArrowBack", 1);

			MSGCenter.GetInstance().RunListener("Msg_JianbaGreate", null);
		}

		MSGCenter.GetInstance().RunListener("Msg_BullNum", null);

		// Runs after the tallies so the task judges see this shot's counts.
		TaskOneJudge();
	}

	/// <summary>A PvP shot's ring for the local player (0) or the rival (1).</summary>
	public void OneShootResultPlayer0(int bull){
		// Unlike OneShootResult, no miss, ring-count or refund tracking happens, and no task is
		// judged.
		CurBull = bull;
		TotalBull += bull;
		MSGCenter.GetInstance().RunListener("Msg_BullNum", null);
	}

	/// <summary>
	/// The rival's total is kept apart, and CurBull is left as it was.
	/// </summary>
	public void OneShootResultPlayer1(int bull){
		TotalBullPlayer1 += bull;
		MSGCenter.GetInstance().RunListener("Msg_BullNum", null);
	}

	/// <summary>
	/// Only TotalBull moves here, so among the judged task types only type 1 progresses through
	/// these shots.
	/// </summary>
	public void OneShootResultSp(int bull){
		CurBull = bull;
		TotalBull += bull;

		MSGCenter.GetInstance().RunListener("Msg_BullNum", null);
		TaskOneJudge();
	}

	public void CalResult(){
		if(CurData.OneComplete){
			// Miss tasks count only if task one is done, and the misses must be strictly fewer
			// than the number, e.g. 2 misses pass a limit of 3 but 3 do not.
			if(config.taskTwoType == 4 && MissNum < config.taskTwoNum){
				CurData.TwoComplete = true;
			}

			if(config.taskThreeType == 4 && MissNum < config.taskThreeNum){
				CurData.ThreeComplete = true;
			}
		}

		// Unused arrows are worth 10 points each: a total of 45 with 2 arrows left scores 65.
		CurData.Score = TotalBull + ArrowNum * 10;
		// Star is counted from 0, also after CanShoot's quick unlock set it. Task one gives the
		// first star, tasks two and three one each, for at most 3.
		CurData.Star = 0;
		if(CurData.OneComplete){
			CurData.Star ++;
			if(CurData.TwoComplete){
				CurData.Star ++;
			}
			if(CurData.ThreeComplete){
				CurData.Star ++;
			}
		}else{
			CurData.Star = 0;
		}
	
		if(GameShare.CurMode == 1){

			if(CurData.Star == 1){
				// Coins grow with the level id and star count: normal level 7 with 2 stars gives
				// 200 + 84 = 284, and super level 1003 with 3 stars gives 500 + 3 * 30 = 590; no
				// stars give nothing.
				Coin = 200 + config.levelId * 5;
			}else if(CurData.Star == 2){
				Coin = 200 + config.levelId * 12;
			}else if(CurData.Star == 3){
				Coin = 200 + config.levelId * 20;
			}else{
				Coin = 0;
			}
		}else{
			if(CurData.Star == 1){
				Coin = 300 + (config.levelId - 1000) * 15;
			}else if(CurData.Star == 2){
				Coin = 400 + (config.levelId - 1000) * 20;
			}else if(CurData.Star == 3){
				Coin = 500 + (config.levelId - 1000) * 30;
			}else{
				Coin = 0;
			}
		}

		UserData.GetInstance().AddCoin(Coin);

		// The saved record keeps the higher score and the higher star count separately, so both
		// may come from different rounds.
		int score = data.Score;
		if(CurData.Score > score){
			score = CurData.Score;
		}

		int star = data.Star;
		if(CurData.Star > star){
			star = CurData.Star;
		}

		if(GameData.quickUnlock){
			UserData.GetInstance().ChangeLevelInfo(config.levelId, 300, 3);
		}else{
			UserData.GetInstance().ChangeLevelInfo(config.levelId, score, star);
		}

		if(GameShare.CurMode == 1){
			// The next level opens only if it is still locked, exists, and the total stars reach
			// its unlockStar; finishing a level at or past LevelMax also opens super level 1001.
			if(!UserData.GetInstance().IsLevelUnlock(config.levelId + 1) && nextConfig != null){
				if(UserData.GetInstance().GetAllStar() >= nextConfig.unlockStar){
					UserData.GetInstance().UnlockLevel(config.levelId + 1);
				}
			}
			
			if(config.levelId >= GameShare.LevelMax && !UserData.GetInstance().IsSuperLevelUnlock(1001)){
				UserData.GetInstance().UnlockSuperLevel(1001);
			}
		}else{
			if(!UserData.GetInstance().IsSuperLevelUnlock(config.levelId + 1) && nextConfig != null){
				if(UserData.GetInstance().GetAllSuperStar() >= nextConfig.unlockStar){
					UserData.GetInstance().UnlockSuperLevel(config.levelId + 1);
				}
			}
		}
	}

	public void CalResultSp(){
		if(CurData.OneComplete){
			if(config.taskTwoType == 4 && MissNum < config.taskTwoNum){
				CurData.TwoComplete = true;
			}
			
			if(config.taskThreeType == 4 && MissNum < config.taskThreeNum){
				CurData.ThreeComplete = true;
			}
		}
		
		CurData.Score = TotalBull + ArrowNum * 10;
		CurData.Star = 0;
		if(CurData.OneComplete){
			CurData.Star ++;
			if(CurData.TwoComplete){
				CurData.Star ++;
			}
			if(CurData.ThreeComplete){
				CurData.Star ++;
			}
		}else{
			CurData.Star = 0;
		}
		
		// One formula covers all star counts, so even 0 stars pays 200; for example, level 10 with
		// 2 stars gives 200 + 200 = 400.
		Coin = 200 + config.levelId * CurData.Star * 10;
		UserData.GetInstance().AddCoin(Coin);
		
		int score = data.Score;
		if(CurData.Score > score){
			score = CurData.Score;
		}
		
		int star = data.Star;
		if(CurData.Star > star){
			star = CurData.Star;
		}

		if(GameData.quickUnlock){
			UserData.GetInstance().ChangeLevelInfo(config.levelId, 300, 3);
		}else{
			UserData.GetInstance().ChangeLevelInfo(config.levelId, score, star);
		}
		
		// Always follows the normal-level path and, unlike CalResult, also announces
		// Msg_UnlockSuper.
		if(!UserData.GetInstance().IsLevelUnlock(config.levelId + 1) && nextConfig != null){
			if(UserData.GetInstance().GetAllStar() >= nextConfig.unlockStar){
				UserData.GetInstance().UnlockLevel(config.levelId + 1);
			}
		}
		
		if(config.levelId >= GameShare.LevelMax && !UserData.GetInstance().IsSuperLevelUnlock(1001)){
			UserData.GetInstance().UnlockSuperLevel(1001);
			MSGCenter.GetInstance().RunListener("Msg_UnlockSuper", null);
		}
	}

	public bool IsSpLevel(){
		return config.levelId % 5 == 0 && GameShare.CurMode == 1;
	}
}
