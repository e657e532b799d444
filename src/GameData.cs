/*
 * Holds the game's static tables as a lazily created singleton. On first access it copies the
 * bundled SQLite file into persistent storage when the stored version differs from the client
 * version, then opens a SqliteDatabase. GetData must then run to fill the keyed dictionaries from
 * their tables. The Deal methods each read one table row by row, and GetTaskDesc turns the task
 * codes used by GameConfig into display text.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Data;
using LitJson;
using System.IO;

public class GameData {
	/// <summary>
	/// Compared with the version stored in PlayerPrefs; any mismatch, including the 0 default on a
	/// fresh install, makes overrideDBFile copy the database again.
	/// </summary>
	private static int version = 6;
	/// <summary>
	/// When set, the first GetInstance wipes all PlayerPrefs, which also resets the stored version
	/// and forces the copy.
	/// </summary>
	public static bool test = false;
	public static bool quickUnlock = false;

	///////////////////////////////////////////////////////////////
	static GameData _instance;

	public SqliteDatabase Sql;

	public Dictionary<int, BowConfig> bowData = new Dictionary<int, BowConfig>();

	public Dictionary<int, ArrowConfig> arrowData = new Dictionary<int, ArrowConfig>();

	public Dictionary<int, MiaozhunConfig> miaozhunqiData = new Dictionary<int, MiaozhunConfig>();

	public Dictionary<int, SignConfig> SignData = new Dictionary<int, SignConfig>();
	public Dictionary<int, LuckyConfig> LuckyData = new Dictionary<int, LuckyConfig>();
	public Dictionary<int, HeroConfig> HeroData = new Dictionary<int, HeroConfig>();
	
	public Dictionary<int, CoinConfig> CoinData = new Dictionary<int, CoinConfig>();

	public Dictionary<int, ComConfig> comData = new Dictionary<int, ComConfig>();
	public Dictionary<int, QuiverConfig> quiverData = new Dictionary<int, QuiverConfig>();

	public GameData(){
	}
	
	/// <summary>
	/// The file copy runs before Sql is created, so the database object is only made once the copy
	/// step has finished; no table is read until GetData.
	/// </summary>
	public static GameData GetInstance(){
		if(_instance == null){
			_instance = new GameData();
			_instance.overrideDBFile("Archery_config.sqlite"); ///只会执行一次，用于拷贝数据库文件到地盘
			_instance.Sql = new SqliteDatabase();
		}
		
		return _instance;
	}

	public static int GetLocalVersion(){
		return PlayerPrefs.GetInt("version", 0);
	}

	public static void SetLocalVersion(int v){
		PlayerPrefs.SetInt("version", v);
	}

	public static int GetClientVersion(){
		return version;
	}

	/// <summary>
	/// Each value is unboxed with a direct cast, so the column must hold exactly that type or an
	/// InvalidCastException is thrown; rows are keyed by day, a later row with the same day
	/// replaces the earlier one, and sign always starts false.
	/// </summary>
	public void DealSignData(){
		string sqlSting = "select * from signconfig";
		DataTable resultDataTable = Sql.ExecuteQuery(sqlSting);
		int count = resultDataTable.Rows.Count;
		for (int i = 0; i < count; i++){
			DataRow theDataRow = resultDataTable.Rows[i];
			SignConfig temp = new SignConfig();
			temp.day = (int)theDataRow["day"];
			temp.sign = false;
			temp.rewardId = (int)theDataRow["reward_id"];
			temp.rewardType = (int)theDataRow["reward_type"];
			temp.rewardNum = (int)theDataRow["reward_num"];
			temp.rewardTime = (int)theDataRow["reward_time"];

			SignData[temp.day] = temp;
		}
	}

	public void DealLuckyData(){
		string sqlSting = "select * from luckyconfig";
		DataTable resultDataTable = Sql.ExecuteQuery(sqlSting);
		int count = resultDataTable.Rows.Count;
		for (int i = 0; i < count; i++){
			DataRow theDataRow = resultDataTable.Rows[i];
			LuckyConfig temp = new LuckyConfig();
			temp.id = (int)theDataRow["id"];
			temp.rewardId = (int)theDataRow["reward_id"];
			temp.rewardType = (int)theDataRow["reward_type"];
			temp.rewardNum = (int)theDataRow["reward_num"];
			temp.rewardTime = (int)theDataRow["reward_time"];
			temp.rewardWeight = (int)theDataRow["reward_weight"];
			
			LuckyData[temp.id] = temp;
		}
	}



	public void DealCoinData(){
		string sqlSting = "select * from coinconfig";
		DataTable resultDataTable = Sql.ExecuteQuery(sqlSting);
		int count = resultDataTable.Rows.Count;
		for (int i = 0; i < count; i++){
			DataRow theDataRow = resultDataTable.Rows[i];
			CoinConfig temp = new CoinConfig();
			temp.id = (int)theDataRow["id"];
			// Price is read as a double, unlike the integer prices of the other tables.
			temp.price = (double)theDataRow["price"];
			temp.originNum = (int)theDataRow["origin_num"];
			temp.realNum = (int)theDataRow["real_num"];
			temp.androidId = (string)theDataRow["android_id"];
			temp.iosId = (string)theDataRow["ios_id"];
			CoinData[temp.id] = temp;
		}
	}

	public void DealHeroData(){
		string sqlSting = "select * from heroconfig";
		DataTable resultDataTable = Sql.ExecuteQuery(sqlSting);
		int count = resultDataTable.Rows.Count;
		for (int i = 0; i < count; i++){
			DataRow theDataRow = resultDataTable.Rows[i];
			HeroConfig temp = new HeroConfig();
			temp.id = (int)theDataRow["id"];
			temp.name = (string)theDataRow["name"];
			temp.price = (int)theDataRow["price"];
			
			HeroData[temp.id] = temp;
		}
	}

	public void DealBowData(){
		string sqlSting = "select * from bowconfig";
		DataTable resultDataTable = Sql.ExecuteQuery(sqlSting);
		int count = resultDataTable.Rows.Count;
		for (int i = 0; i < count; i++){
			DataRow theDataRow = resultDataTable.Rows[i];
			BowConfig temp = new BowConfig();
			temp.id = (int)theDataRow["id"];
			temp.Name = (string)theDataRow["name"];
			temp.Power = (int)theDataRow["power"];
			temp.Price = (int)theDataRow["price"];
			// Every bow starts with lastTime -1f; sights and arrows get the same start value.
			temp.lastTime = -1f;
			
			bowData[temp.id] = temp;
		}
	}

	public void DealSightData(){
		string sqlSting = "select * from sightconfig";
		DataTable resultDataTable = Sql.ExecuteQuery(sqlSting);
		int count = resultDataTable.Rows.Count;
		for (int i = 0; i < count; i++){
			DataRow theDataRow = resultDataTable.Rows[i];
			MiaozhunConfig temp = new MiaozhunConfig();
			temp.id = (int)theDataRow["id"];
			temp.Name = (string)theDataRow["name"];
			temp.zoom = (int)theDataRow["zoom"];
			temp.Price = (int)theDataRow["price"];
			temp.lastTime = -1f;
			
			miaozhunqiData[temp.id] = temp;
		}
	}

	public void DealArrowData(){
		string sqlSting = "select * from arrowconfig";
		DataTable resultDataTable = Sql.ExecuteQuery(sqlSting);
		int count = resultDataTable.Rows.Count;
		for (int i = 0; i < count; i++){
			DataRow theDataRow = resultDataTable.Rows[i];
			ArrowConfig temp = new ArrowConfig();
			temp.id = (int)theDataRow["id"];
			temp.Name = (string)theDataRow["name"];
			temp.Defend = (double)theDataRow["defend"];
			temp.Price = (int)theDataRow["price"];
			temp.lastTime = -1f;
			
			arrowData[temp.id] = temp;
		}
	}

	public void DealComData(){
		DataTable resultDataTable = Sql.ExecuteQuery("select * from comconfig");
		for (int i = 0; i < resultDataTable.Rows.Count; i++){
			DataRow theDataRow = resultDataTable.Rows[i];
			ComConfig temp = new ComConfig();
			temp.id = (int)theDataRow["id"];
			temp.Name = (string)theDataRow["name"];
			temp.Price = (int)theDataRow["price"];
			comData[temp.id] = temp;
		}
	}

	public void DealQuiverData(){
		DataTable resultDataTable = Sql.ExecuteQuery("select * from quiverconfig");
		for (int i = 0; i < resultDataTable.Rows.Count; i++){
			DataRow theDataRow = resultDataTable.Rows[i];
			QuiverConfig temp = new QuiverConfig();
			// Keyed by level rather than id, so one entry is kept per quiver level.
			temp.level = (int)theDataRow["level"];
			temp.Price = (int)theDataRow["price"];
			quiverData[temp.level] = temp;
		}
	}

	/// <summary>
	/// Fills all nine dictionaries; each Deal is independent, so their order does not matter. A
	/// second call overwrites entries by key but never removes old ones.
	/// </summary>
	public void GetData(){
		DealLuckyData();

		DealCoinData();

		DealSightData();
		DealSignData();
		DealBowData();
		DealArrowData();
		DealHeroData();
		DealComData();
		DealQuiverData();
	}
	
	private void overrideDBFile(string fileName){
		if(test){
			PlayerPrefs.DeleteAll();
		}

		// Matching versions mean the persistent copy is current, so nothing is copied and first is
		// left alone.
		if(GameData.GetClientVersion() == GameData.GetLocalVersion()){
			return;
		}

		PlayerPrefs.SetInt("first", 0);

		string dataPath = Path.Combine(Application.streamingAssetsPath, fileName);
		string startPath = Path.Combine(Application.persistentDataPath, fileName);

		// A path containing :// is a URL (as on platforms where StreamingAssets sits inside the
		// package), so it must be fetched with WWW; the loop spins until isDone, so this call
		// blocks until the bytes arrive, and nothing is written if WWW reports an error.
		if(dataPath.Contains("://")){
			WWW www = new WWW(dataPath);
			while(true){
				if(www.isDone){
					break;
				}
			}
			
			if(string.IsNullOrEmpty(www.error)){
				File.WriteAllBytes(startPath, www.bytes);
			}
		}else if(File.Exists(dataPath)){
			// Overwrite is true, so an older copy in persistent storage is replaced.
			File.Copy(dataPath, startPath, true);

		}else{
			Debug.Log("ERROR: the file DB named " + fileName + " doesn't exist in the StreamingAssets Folder, please copy it there.");
		}

	}

	/// <summary>
	/// The codes match GameConfig's task types 1 to 5. A num of 1 or less uses the singular
	/// wording, the text carries rich-text color tags around the number, and any other code returns
	/// an empty string.
	/// </summary>
	public string GetTaskDesc(int t, int num){
		if(t == 1){
			return "Get <color=red>" + num + "</color> Points";
		}else if(t == 2){
			if(num > 1){
				return "Hit <color=red>" + num + "</color> times \nmore than 9 rings";
			}
			return "Hit <color=red>" + num + "</color> time \nmore than 9 rings";
		}else if(t == 3){
			if(num > 1){
				return "Hit <color=red>" + num + "</color> times \nmore than 10 rings";
			}
			return "Hit <color=red>" + num + "</color> time \nmore than 10 rings";
		}else if(t == 4){
			if(num > 1){
				return "Miss less than <color=red>" + num + "</color> times";
			}
			return "Miss less than <color=red>" + num + "</color> time";
		}else if(t == 5){
			if(num > 1){
				return "Hit <color=red>" + num + "</color> times bull's eye";
			}
			return "Hit <color=red>" + num + "</color> time bull's eye";
		}
		return string.Empty;
	}




}
