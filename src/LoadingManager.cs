/*
 * Loads the resources listed for the next view one asset at a time while the loading scene is
 * shown, then announces that loading is done. A Msg_GoTo message or ToStartLoad switches to the
 * loading scene and sets nextView. StartLoad arms the loader, and each Update starts one
 * LoadSingle coroutine, but only once the previous one has set CurResLoaded back to true. The game
 * and guide views load five more assets after their list. AllLoaded moves nextView into curView
 * and curView into lastView, then sends Msg_LoadDone; UnLoadLastViewRes later releases the old
 * view's listed assets through ResourcesManager's reference counts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingManager: MonoBehaviour{
    /// <summary>
    /// View names are loadData keys: lastView is the view shown before, curView the one shown now,
    /// and nextView the one being loaded, empty when none is.
    /// </summary>
    public static string lastView{get;set;}
    public static string curView{get;set;}
    public static string nextView{get;set;}

    /// <summary>
    /// Maps each view key to the resource paths loaded for it, in order; it is static, so the lists
    /// are shared by any instance.
    /// </summary>
    public static Dictionary<string, List<string>> loadData = new Dictionary<string, List<string>>();

    static LoadingManager _instance = null;



    /// <summary>
    /// Total number of load steps for nextView: the list length, plus five for game and guide; set
    /// in StartLoad.
    /// </summary>
    int resNum;
    public bool CurResLoaded{get;private set;}
    bool startLoad = false;
    /// <summary>
    /// Index of the last step started, or -1 before the first, so loadIndex + 1 is always the next
    /// step.
    /// </summary>
    int loadIndex = -1;
    string loadName = string.Empty;
    /// <summary>
    /// Creates the persistent manager on first call; AddComponent runs Awake at once, so the
    /// Msg_GoTo listener is registered before Init fills loadData.
    /// </summary>
    public static LoadingManager GetInstance(){
        if (_instance == null) {
            var go = new GameObject ();
            _instance = go.AddComponent<LoadingManager> ();
            _instance.name = "loadingManager";
            DontDestroyOnLoad (go);
            _instance.Init ();
        }
        return _instance;
    }

    public void Awake(){
        MSGCenter.GetInstance().Register("Msg_GoTo", OnGotoMsg);
    }

    /// <summary>
    /// Assigning lists by key replaces earlier entries, so calling Init again rebuilds loadData
    /// without duplicating it.
    /// </summary>
    public void Init(){
        lastView = string.Empty;
        curView = string.Empty;
        nextView = string.Empty;
		InitGameView();
        InitGuideView();
        InitStartView();
        InitMapView();
        InitInitView();
        InitSuperMapView();
    }

	void InitGameView(){
		var save = new List<string>();
		save.Add("prefab/hero/bones");
		save.Add ("prefab/hero/Hand");
		save.Add ("prefab/hero/hero_1");
		save.Add ("prefab/hero/hero_2");
		save.Add ("prefab/ui/shopPanel");
		save.Add ("prefab/ui/buySurePanel");
        save.Add ("prefab/ui/winPanel");
        save.Add("prefab/ui/losePanel");
		save.Add ("prefab/ui/winPanel1");
        save.Add("prefab/ui/losePanel1");
		save.Add ("prefab/ui/gamePanel");
        save.Add("prefab/ui/pausePanel");
		save.Add ("prefab/ui/pausePanel1");
		save.Add ("prefab/ui/revivePanel");
		save.Add ("prefab/ui/earnPanel");
		save.Add ("prefab/ui/bowRangePanel");
		save.Add ("prefab/ui/ratePanel");
		save.Add ("prefab/ui/guide");

        loadData["game"] = save;
	}

    void InitGuideView()
    {
        var save = new List<string>();
        save.Add("prefab/hero/bones");
        save.Add("prefab/hero/Hand");
        save.Add("prefab/hero/hero_1");

        save.Add("prefab/ui/shopPanel");
        save.Add("prefab/ui/buySurePanel");
        save.Add("prefab/ui/winPanel");
        save.Add("prefab/ui/losePanel");
        save.Add("prefab/ui/winPanel1");
        save.Add("prefab/ui/losePanel1");
        save.Add("prefab/ui/gamePanel");
        save.Add("prefab/ui/pausePanel");
        save.Add("prefab/ui/pausePanel1");
        save.Add("prefab/ui/revivePanel");
        save.Add("prefab/ui/earnPanel");
        save.Add("prefab/ui/bowRangePanel");

        save.Add("prefab/ui/ratePanel");
        save.Add("prefab/ui/guide");
        loadData["guide"] = save;
    }
        void InitInitView()
    {
        var save = new List<string>();
        // An empty list gives resNum 0, so the first Update step calls AllLoaded at once.
        loadData["init"] = save;
    }
	void InitStartView(){
		var save = new List<string>();
		save.Add("prefab/ui/equipPanel");
		save.Add("prefab/ui/settingPanel");
		save.Add("prefab/ui/shopPanel");
		save.Add("prefab/ui/dailyPanel");
		save.Add("prefab/ui/buySurePanel");
		save.Add("prefab/ui/luckyPanel");
        loadData["start"] = save;
	}

	void InitMapView(){
		var save = new List<string>();
		save.Add ("prefab/ui/stageinfoPanel");
		save.Add ("prefab/ui/settingPanel");
		save.Add ("prefab/ui/giftPanel");
        loadData["map"] = save;
	}

    void InitSuperMapView()
    {
        var save = new List<string>();
        save.Add("prefab/ui/stageinfoPanel");
        save.Add("prefab/ui/settingPanel");
        save.Add("prefab/ui/giftPanel");
        loadData["supermap"] = save;
    }

	/// <summary>
	/// A view key not set up in Init makes the dictionary indexer throw KeyNotFoundException.
	/// Example: game has 18 listed paths, so it returns 23; guide has 17 and returns 22.
	/// </summary>
	public int GetLoadresNum(string view){
		int count = loadData[view].Count;
		if (view == "game" || view == "guide") {
			count += 5;
		}
		return count;
	}

	/// <summary>
	/// Prefers the asset cached by ResourcesManager; otherwise it loads synchronously with
	/// Resources.Load, which adds no cache entry and no reference.
	/// </summary>
	public UnityEngine.Object GetObject(string s){
		ResourcesManager.ResReference res = ResourcesManager.GetObject (s);
		if (res != null)
			return res.res;
		return Resources.Load (s);
	}

    //加载进场景
    public static void ToStartLoad(string nextViewName){
        // LoadScene completes on a later frame, so nextView is already set when the objects of the
        // loading scene wake.
        SceneManager.LoadScene("loading");
        nextView = nextViewName;
    }
	/// <summary>
	/// nextView must be set before this call, since resNum is computed from it. CurResLoaded starts
	/// true so the next Update passes its gate, and loadIndex -1 makes the first step index 0.
	/// </summary>
	public void StartLoad(){
		startLoad = true;
		CurResLoaded = true;
		loadIndex = -1;
        resNum = GetLoadresNum(nextView);
	}
    public void OnGotoMsg(object data)
    {
        var nextSceneString = (string)data;
        ToStartLoad(nextSceneString);
    }

	/// <summary>
	/// Clearing startLoad and nextView stops Update from starting more steps until the next
	/// StartLoad.
	/// </summary>
	public void AllLoaded(){
		startLoad = false;
		lastView = curView;
		curView = nextView;
		nextView = string.Empty;
		CurResLoaded = true;
		loadIndex = -1;
        StartCoroutine(LoadComplete());
	}
    public IEnumerator LoadComplete()
    {
        // Waiting for end of frame delays Msg_LoadDone until this frame has been rendered.
        yield return new WaitForEndOfFrame();
        MSGCenter.GetInstance().RunListener("Msg_LoadDone", null);
    }

	/// <summary>
	/// Releases one reference for each listed path of lastView, but not for the five extra game or
	/// guide assets, then has Unity unload assets that nothing references. An empty or unknown
	/// lastView does nothing.
	/// </summary>
	public void UnLoadLastViewRes(){

		if (loadData.ContainsKey (lastView)) {
			var data = loadData [lastView];
			for (int i=0; i<data.Count; i++) {
				ResourcesManager.GetObject (data [i]).Release ();
			}
			Resources.UnloadUnusedAssets();
		}
	}

	/// <summary>
	/// Clearing CurResLoaded keeps Update's gate closed until the load ends; an empty path counts
	/// as loaded at once, with no load.
	/// </summary>
	IEnumerator LoadSingle(string res){
		CurResLoaded = false;
		if (res == string.Empty) {
			CurResLoaded = true;
			yield break;
		}
        yield return StartCoroutine(ResourcesManager.LoadAsync(res));
		CurResLoaded = true;
	}
	//加载游戏场景
	void LoadGameSceneRes(){
		// With 18 listed paths resNum is 23: steps 0 to 17 load the list, 18 the scene named by
		// GameConfig, 19 the equipped arrow, 20 the bow, 21 the sight, 22 the target, and the next
		// call sees 23 and finishes.
		if (loadIndex + 1 == resNum) {
			AllLoaded ();
		} else if (loadIndex + 1 == resNum - 5) {
			//加载场景
			loadIndex ++;
			loadName = GameConfig.GetInstance().SelectCJ;
			StartCoroutine (LoadSingle (loadName));
		} else if (loadIndex + 1 == resNum - 4) {
			//加载箭
			loadIndex ++;
			// The path ends in the number UserData returns, so arrow 3 gives prefab/arrow/arrow_3.
			loadName = "prefab/arrow/arrow_" + UserData.GetInstance ().GetEquipArrow ().ToString();
			StartCoroutine (LoadSingle (loadName));
		} else if (loadIndex + 1 == resNum - 3) {
			loadIndex ++;
			loadName = "prefab/bow/gong_" + UserData.GetInstance().GetEquipBow().ToString();
			//加载弓
			StartCoroutine (LoadSingle (loadName));
		}  else if (loadIndex + 1 == resNum - 2) {
			//加载瞄准器
			loadIndex ++;
			loadName = "prefab/miaozhun/maozhun_" + UserData.GetInstance().GetEquipSight().ToString();
			StartCoroutine (LoadSingle (loadName));
		} else if (loadIndex + 1 == resNum - 1) {
			loadIndex ++;
			loadName = GameConfig.GetInstance().JianBa;
			//加载箭靶
			StartCoroutine (LoadSingle (loadName));
		} else {
			loadIndex ++;
			loadName = loadData[nextView][loadIndex];
			StartCoroutine (LoadSingle (loadName));
		}
	}
    //加载Guide场景刚开始的时候
    void LoadGuideRes()
    {
        // Follows the same step order as the game view but with fixed paths; 17 listed paths give
        // resNum 22.
        if (loadIndex + 1 == resNum)
        {
            AllLoaded();
        }
        else if (loadIndex + 1 == resNum - 5)
        {
            //加载场景
            loadIndex++;
            loadName = "prefab/cj/scene-1";
            StartCoroutine(LoadSingle(loadName));
        }
        else if (loadIndex + 1 == resNum - 4)
        {
            //加载箭
            loadIndex++;
            loadName = "prefab/arrow/arrow_1";
            StartCoroutine(LoadSingle(loadName));
        }
        else if (loadIndex + 1 == resNum - 3)
        {
            loadIndex++;
            loadName = "prefab/bow/gong_1";
            //加载弓
            StartCoroutine(LoadSingle(loadName));
        }
        else if (loadIndex + 1 == resNum - 2)
        {
            //加载瞄准器
            loadIndex++;
            loadName = "prefab/miaozhun/maozhun_1";
            StartCoroutine(LoadSingle(loadName));
        }
        else if (loadIndex + 1 == resNum - 1)
        {
            //加载箭靶
            loadIndex++;
            loadName  = "prefab/Target/Target_Basic";
            StartCoroutine(LoadSingle(loadName));
        }
        else
        {
            loadIndex++;
            loadName = loadData[nextView][loadIndex];
            StartCoroutine(LoadSingle(loadName));
        }
    }

	/// <summary>
	/// Other views load only their list: map, with 3 paths, loads indices 0, 1 and 2, and the
	/// fourth step finishes.
	/// </summary>
	void LoadNormalSceneRes(){
		if (loadIndex + 1 == resNum) {
			AllLoaded ();
		} else {
			loadIndex ++;
			loadName = loadData [nextView][loadIndex];
			StartCoroutine (LoadSingle(loadName));
		}
	}

	public void Update(){
		// Starts at most one step per frame, and only once the previous asset has finished.
		if (startLoad && nextView != string.Empty && CurResLoaded) {
			if (nextView == "game") {
				LoadGameSceneRes ();
            }
			else if(nextView == "guide"){
				LoadGuideRes();
			}
			else {
				LoadNormalSceneRes ();
			}
		}
	}
}
