using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using LitJson;

/// <summary>
/// The player's save: one JSON object in PlayerPrefs "userdata", written on every change.
/// Bows, arrows and sights are owned until an expiry time (Unix seconds, -1 for ever); item 1 of
/// each kind is owned for ever from the start, and an equipped item that has expired gives way to it.
/// </summary>
public class UserData {
	const string Key = "userdata";
	const string TimeFormat = "yyyy-MM-dd HH:mm:ss";

	/// <summary>The saved fields; dictionary keys are ids as strings.</summary>
	class Save {
		public int coin = 500;
		public int equipBow = 1;
		public int equipArrow = 1;
		public int equipSight = 1;
		public int equipHero = 1;
		public int equipEffect = 0;
		public Dictionary<string, long> bows = new Dictionary<string, long> { { "1", -1 } };
		public Dictionary<string, long> arrows = new Dictionary<string, long> { { "1", -1 } };
		public Dictionary<string, long> sights = new Dictionary<string, long> { { "1", -1 } };
		public List<int> heroes = new List<int> { 1 };
		public List<int> effects = new List<int>();
		public int miaozhun = 0;
		public int jiandai = 1;
		public Dictionary<string, LevelData> levels = new Dictionary<string, LevelData>();
		/// <summary>Unlocked levels and super levels (super levels are numbered from 1001).</summary>
		public List<int> unlocked = new List<int> { 1 };
		/// <summary>The last sign-in day claimed (0 none, 1..7) and the date it was claimed.</summary>
		public int signDay = 0;
		public string signDate = "";
	}

	static UserData _instance;

	Save save;

	public static UserData GetInstance(){
		if(_instance == null){
			_instance = new UserData();
			string json = PlayerPrefs.GetString(Key, "");
			_instance.save = string.IsNullOrEmpty(json) ? new Save() : JsonMapper.ToObject<Save>(json);
		}
		return _instance;
	}

	void Write(){
		PlayerPrefs.SetString(Key, JsonMapper.ToJson(save));
		PlayerPrefs.Save();
	}

	static long Now(){
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	static string Today(){
		return DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
	}

	/// <summary>Parses a LevelData.lastTime.</summary>
	public static DateTime GetTime(string time){
		return DateTime.ParseExact(time, TimeFormat, CultureInfo.InvariantCulture);
	}

	//coins
	public int GetCoin(){
		return save.coin;
	}

	/// <summary>A negative amount spends.</summary>
	public void AddCoin(int num){
		save.coin += num;
		Write();
	}

	//timed items
	static bool Owned(Dictionary<string, long> items, int id){
		long end;
		return items.TryGetValue(id.ToString(), out end) && (end < 0 || end > Now());
	}

	/// <summary>secs below 0 owns for ever; otherwise the time adds to what is left.</summary>
	void Unlock(Dictionary<string, long> items, int id, int secs){
		long end;
		items.TryGetValue(id.ToString(), out end);
		if(secs < 0 || end < 0){
			end = -1;
		}else{
			end = Math.Max(end, Now()) + secs;
		}
		items[id.ToString()] = end;
		Write();
	}

	static int SecondsLeft(Dictionary<string, long> items, int id){
		long end;
		if(!items.TryGetValue(id.ToString(), out end)){
			return 0;
		}
		if(end < 0){
			return -1;
		}
		return (int)Math.Max(0, end - Now());
	}

	public bool HaveOwnBow(int id){
		return Owned(save.bows, id);
	}

	public void UnlockBow(int id){
		Unlock(save.bows, id, -1);
	}

	public void UnlockBow(int id, int secs){
		Unlock(save.bows, id, secs);
	}

	public BowData GetBowData(int id){
		BowData data = new BowData();
		data.lastTime = SecondsLeft(save.bows, id);
		return data;
	}

	public int GetEquipBow(){
		if(!HaveOwnBow(save.equipBow)){
			EquipBow(1);
		}
		return save.equipBow;
	}

	public bool HaveEquipBow(int id){
		return GetEquipBow() == id;
	}

	public void EquipBow(int id){
		save.equipBow = id;
		Write();
	}

	public bool HaveOwnArrow(int id){
		return Owned(save.arrows, id);
	}

	public void UnlockArrow(int id){
		Unlock(save.arrows, id, -1);
	}

	public void UnlockArrow(int id, int secs){
		Unlock(save.arrows, id, secs);
	}

	public ArrowData GetArrowData(int id){
		ArrowData data = new ArrowData();
		data.lastTime = SecondsLeft(save.arrows, id);
		return data;
	}

	public int GetEquipArrow(){
		if(!HaveOwnArrow(save.equipArrow)){
			EquipArrow(1);
		}
		return save.equipArrow;
	}

	public bool HaveEquipArrow(int id){
		return GetEquipArrow() == id;
	}

	public void EquipArrow(int id){
		save.equipArrow = id;
		Write();
	}

	public bool HaveOwnSight(int id){
		return Owned(save.sights, id);
	}

	public void UnlockSight(int id, int secs){
		Unlock(save.sights, id, secs);
	}

	public SightData GetSightData(int id){
		SightData data = new SightData();
		data.lastTime = SecondsLeft(save.sights, id);
		return data;
	}

	public int GetEquipSight(){
		if(!HaveOwnSight(save.equipSight)){
			EquipSight(1);
		}
		return save.equipSight;
	}

	public bool HaveEquipSight(int id){
		return GetEquipSight() == id;
	}

	public void EquipSight(int id){
		save.equipSight = id;
		Write();
	}

	//heroes and trails, owned for ever
	public bool HavaOwnHero(int id){
		return save.heroes.Contains(id);
	}

	public void UnlockHero(int id){
		if(!save.heroes.Contains(id)){
			save.heroes.Add(id);
			Write();
		}
	}

	/// <summary>1 = the male hero.</summary>
	public int GetEquipHero(){
		return save.equipHero;
	}

	public bool HaveEquipHero(int id){
		return save.equipHero == id;
	}

	public void EquipHero(int id){
		save.equipHero = id;
		Write();
	}

	public bool HaveOwnEffect(int id){
		return save.effects.Contains(id);
	}

	public void UnlockEffect(int id){
		if(!save.effects.Contains(id)){
			save.effects.Add(id);
			Write();
		}
	}

	/// <summary>0 = no trail; trails are 3 to 5.</summary>
	public int GetEquipEffect(){
		return save.equipEffect;
	}

	public bool HaveEquipEffect(int id){
		return save.equipEffect == id;
	}

	public void EquipEffect(int id){
		save.equipEffect = id;
		Write();
	}

	//aim aids: each one makes one shot score the centre
	public bool HaveMiaozhun(){
		return save.miaozhun > 0;
	}

	public void AddMiaozhun(){
		save.miaozhun++;
		Write();
	}

	public void UseMiaozhun(){
		if(save.miaozhun > 0){
			save.miaozhun--;
			Write();
		}
	}

	//quiver, levels 1 to 5
	public int GetJiandaiLevel(){
		return save.jiandai;
	}

	public void UpgradeJiandai(){
		if(save.jiandai < 5){
			save.jiandai++;
			Write();
		}
	}

	//levels
	/// <summary>A fresh copy of the record, with id -1 when the level was never finished.</summary>
	public LevelData GetLevelInfo(int id){
		LevelData data = new LevelData();
		LevelData saved;
		if(save.levels.TryGetValue(id.ToString(), out saved)){
			data.id = saved.id;
			data.Score = saved.Score;
			data.Star = saved.Star;
			data.lastTime = saved.lastTime;
		}
		return data;
	}

	/// <summary>Saves the level's score and star and stamps the time of this round.</summary>
	public void ChangeLevelInfo(int id, int score, int star){
		LevelData data = GetLevelInfo(id);
		data.id = id;
		data.Score = score;
		data.Star = star;
		data.lastTime = DateTime.Now.ToString(TimeFormat, CultureInfo.InvariantCulture);
		save.levels[id.ToString()] = data;
		Write();
	}

	public bool IsLevelUnlock(int id){
		return save.unlocked.Contains(id);
	}

	public void UnlockLevel(int id){
		if(!save.unlocked.Contains(id)){
			save.unlocked.Add(id);
			Write();
		}
	}

	public bool IsSuperLevelUnlock(int id){
		return IsLevelUnlock(id);
	}

	public void UnlockSuperLevel(int id){
		UnlockLevel(id);
	}

	public int GetAllStar(){
		int sum = 0;
		foreach(LevelData data in save.levels.Values){
			if(data.id < 1001){
				sum += data.Star;
			}
		}
		return sum;
	}

	public int GetAllSuperStar(){
		int sum = 0;
		foreach(LevelData data in save.levels.Values){
			if(data.id >= 1001){
				sum += data.Star;
			}
		}
		return sum;
	}

	//seven-day sign-in
	public bool IsSignToday(){
		return save.signDate == Today();
	}

	/// <summary>The day to claim next, 1 to 7, or today's day once claimed; after day 7 a new round starts.</summary>
	public int GetSignDayIndex(){
		if(save.signDay == 0){
			return 1;
		}
		if(IsSignToday()){
			return save.signDay;
		}
		return save.signDay % 7 + 1;
	}

	/// <summary>Whether the day is claimed in the current round.</summary>
	public bool IsSign(int day){
		if(save.signDay == 7 && !IsSignToday()){
			return false;
		}
		return day <= save.signDay;
	}

	/// <summary>Claims today's reward times over (2 after a video) and sends Msg_ShowEquip with it.</summary>
	public void Sign(int times){
		int day = GetSignDayIndex();
		SignConfig config = GameData.GetInstance().SignData[day];
		save.signDay = day;
		save.signDate = Today();
		int secs = config.rewardTime < 0 ? -1 : config.rewardTime * times;
		if(config.rewardType == 1){
			save.coin += config.rewardNum * times;
		}else if(config.rewardType == 2){
			Unlock(save.bows, config.rewardId, secs);
		}else if(config.rewardType == 3){
			Unlock(save.arrows, config.rewardId, secs);
		}else if(config.rewardType == 4){
			Unlock(save.sights, config.rewardId, secs);
		}
		Write();
		MSGCenter.GetInstance().RunListener("Msg_ShowEquip", config);
	}
}
