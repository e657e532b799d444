/*
 * Runs the guided first level of the archery game. Awake loads level 1 into GameConfig, sets the
 * frame rate and subscribes handlers to MSGCenter messages, and OnDestroy unsubscribes them. Start
 * plays background music and calls InitGame, which builds the scenery, target, arrow, hand rig,
 * hero and guide UI, then puts the camera at its start pose. SetUI starts a camera sweep that ends
 * by telling GuideWindow to begin step 1. That window's "Msg_GuideStartGame" arms Update, so the
 * next touch calls Ruchang, which swaps the idle hero for the readied hand rig. Later messages
 * restock arrows, re-ready the hand and set the wind for each guide step.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class GuideGame :SceneBase
{
    private Vector3 StartPos;
    private Vector3 ShootPos;
    private Vector3 ReadyPos;
    private Vector3 SightPos;

    private Animator HeroAnimator;


    public void Awake()
    {
    	// Runs before any handler is registered and before Start builds the scene, so GameConfig
    	// already holds level 1 when InitGame reads it.
    	InitGuideData();
        if (Application.platform == RuntimePlatform.Android)
        {
            // Android is capped at 50 frames per second and every other platform at 60.
            Application.targetFrameRate = 50;
        }
        else
        {
            Application.targetFrameRate = 60;
        }

        ManagerScene.CurScene = transform;

        // Each registration here has a matching Remove in OnDestroy with the same message name and
        // method, so the two lists must be changed together.
        MSGCenter.GetInstance().Register("Msg_Ready", OnReady);
        MSGCenter.GetInstance().Register("Msg_StartAnim", StartManAnimate);

        MSGCenter.GetInstance().Register("Msg_ContinueGame", ContinueGame);
        MSGCenter.GetInstance().Register("Msg_ChangeArrow", ChangeArrow);
        MSGCenter.GetInstance().Register("Msg_DestroyLastArrow", DestroyLastArrow);

        MSGCenter.GetInstance().Register("Msg_GuideStartGame", CanRang);
        MSGCenter.GetInstance().Register("Msg_GuideSetWind", CalWind);
    }

    private void InitGuideData()
    {
        GameConfig.config = Resources.Load("levels/level_1") as LevelInfo;
        // The level-1 round state, as a game level gets it before SceneGame's InitGame.
        GameConfig.GetInstance().InitCurData();
    	// These are set after InitCurData, so the fixed guide counts of three are the values left
    	// in GameConfig.
    	GameConfig.GetInstance().ArrowNum = 3;
		GameConfig.GetInstance().HitNum = 3;
    }

    void OnDestroy()
    {
        MSGCenter.GetInstance().Remove("Msg_Ready", OnReady);
        MSGCenter.GetInstance().Remove("Msg_StartAnim",StartManAnimate);

        MSGCenter.GetInstance().Remove("Msg_ContinueGame", ContinueGame);
        MSGCenter.GetInstance().Remove("Msg_ChangeArrow", ChangeArrow);
        MSGCenter.GetInstance().Remove("Msg_DestroyLastArrow", DestroyLastArrow);

        MSGCenter.GetInstance().Remove("Msg_GuideStartGame", CanRang);
        MSGCenter.GetInstance().Remove("Msg_GuideSetWind", CalWind);
    }

    void Start()
    {
        string r = "BG1";
        MicData data = new MicData(r, true);
        MSGCenter.GetInstance().RunListener("PLAY_BGM", data);

        // Poses must be recorded before InitGame, because SetHand reads ReadyPos and
        // ResetCameraPos reads StartPos.
        RecordCameraPos();
        InitGame();
    }

    public void StartGame()
    {
        StartCoroutine(Sight());
    }

    void Update()
    {
        // Touch only matters after the guide has sent Msg_GuideStartGame (canRuchang) and before
        // the first touch after it (ruchang). Outside that window Update does nothing.
        if (!ruchang && canRuchang)
        {
            if (IsTouchDown())
            {
                Ruchang();
            }
            return;
        }
    }

    bool IsTouchDown()
    {
        if (Input.GetMouseButtonDown(0)
            || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
        {
            return true;
        }
        return false;
    }

    private void CalWind(object ob)
    {
    	Debug.Log("ob --- " + ob);
    	// The payload is unboxed directly, so senders must pass a float. GuideWindow sends 0f at
    	// step 2 and 1f at step 3. An int or double payload would throw InvalidCastException.
    	// WindDir is always set to 1.
    	GameConfig.GetInstance().Wind = (float)ob;
    	GameConfig.GetInstance().WindDir =1;
    }

    private void Ruchang()
    {
        // The camera takes the same ReadyPos local position that SetHand gave the hand rig.
        ShootCamera.localPosition = ReadyPos;
        ShootCamera.localEulerAngles = Vector3.zero;

        Debug.Log("RUCHANG!!!!!!!!!!!!!!");
        gamePanel.SetActive(true);
        // The idle hero is hidden, and the hand rig that SetHand created inactive is shown and
        // readied in its place.
        Hero.SetActive(false);
        GameShare.Hand.gameObject.SetActive(true);
        GameShare.HandBreath.ShowHero();
        GameShare.Hand.GetComponent<HeroContrl>().Ready();

        // This flag stops Update from reacting to further touches until ReTry clears it.
        ruchang = true;
    }

    IEnumerator Sight()
    {
        // The rotation and the move both run over 1.5 seconds, and only the move is awaited. A
        // further 0.5 seconds passes before step 1, so the guide appears about 2 seconds after
        // StartGame. gamePanel must carry a GuideWindow.
        ShootCamera.DORotate(Vector3.zero, 1.5f).SetEase(Ease.OutSine);
        yield return ShootCamera.DOMove(SightPos, 1.5f).SetEase(Ease.OutSine).WaitForCompletion();

        yield return new WaitForSeconds(0.5f);
        gamePanel.GetComponent<GuideWindow>().OnDidEnter();
    }

    /// <summary>
    /// Both flags are cleared by ReTry.
    /// </summary>
    bool ruchang = false;
    bool canRuchang = false;

    private void CanRang(object ob)
    {
    	canRuchang = true;
    }

    public void SetJianBa()
    {
        if (JianBa != null)
        {
            UnloadJianBa();
        }

        string s = "prefab/Target/Target_Basic";
        // Any earlier target is replaced first. SetParent keeps the world position, and the target
        // is then pushed 12 units along world z. GameShare.CurTarget points at this new Target.
        JianBa = Instantiate(LoadingManager.GetInstance().GetObject(s)) as GameObject;
        JianBa.transform.SetParent(transform,true);
        JianBa.transform.position += new Vector3(0,0,12);
        GameShare.CurTarget = JianBa.GetComponent<Target>();
    }

    public void UnloadJianBa()
    {
        Destroy(JianBa);
        JianBa = null;
    }

    #region 弓箭手

    public void SetHand()
    {
        // The rig is created under this scene at the ReadyPos local pose and left inactive until
        // Ruchang. HandBreath comes from its child named "bones".
        GameObject go = Instantiate(LoadingManager.GetInstance().GetObject("prefab/hero/bones")) as GameObject;
        GameShare.Hand = go.transform;
        GameShare.Hand.SetParent(transform,true);
        GameShare.Hand.localEulerAngles = Vector3.zero;
        GameShare.Hand.localPosition = ReadyPos;
        GameShare.Hand.localScale = Vector3.one;
        GameShare.HandBreath = GameShare.Hand.Find("bones").GetComponent<Breath>();
        go.SetActive(false);
    }
    #endregion

    #region Man

    public void SetMan()
    {
        if (Hero != null)
        {
            Destroy(Hero);

            Hero = null;
        }

        // The prefab is chosen by the equipped hero id. Any earlier hero is destroyed first, so
        // ReTry can call this again.
        string r = "prefab/hero/hero_" + UserData.GetInstance().GetEquipHero();
        Hero = Instantiate(LoadingManager.GetInstance().GetObject(r)) as GameObject;

        Hero.SetActive(true);
        HeroAnimator = Hero.GetComponent<Animator>();
        HeroAnimator.Play(0);
    }

    public void StartManAnimate(object data)
    {
        StartGame();
        
    }

    public void UnloadMan()
    {
        if (Hero != null)
        {
            Destroy(Hero);
            Hero = null;
            HeroAnimator = null;

        }
    }

    #endregion
     
    #region 飞行箭
    /// <summary>
    /// Holds arrows spawned by SetArrow, newest last. ChangeArrow and DestroyLastArrow only remove
    /// an entry that is still parented to this scene. An entry moved under another parent stays in
    /// the list until UnloadArrow or ReTry.
    /// </summary>
    List<GameObject> arrows = new List<GameObject>();

    public void SetArrow()
    {
        // The prefab is picked by DefWind.id. If it cannot be loaded, nothing is added. New arrows
        // are placed at world (0, -5, 0).
        string s = "prefab/arrow/arrow_" + GameConfig.GetInstance().DefWind.id.ToString();
        GameObject obj = LoadingManager.GetInstance().GetObject(s) as GameObject;

        if (obj)
        {
            GameObject go = Instantiate(obj);
            go.transform.SetParent(transform,true);
            arrows.Add(go);
            go.transform.position = new Vector3(0, -5, 0);
        }
    }

    public void ChangeArrow(object data)
    {
        // Needs at least one entry. With an empty list the index becomes -1 and throws
        // ArgumentOutOfRangeException.
        int count = arrows.Count;
        // If the last arrow has been reparented, it is kept and SetArrow just appends a new one,
        // so the list grows by one.
        if (arrows[count - 1] != null && arrows[count - 1].transform.parent == transform)
        {
            Destroy(arrows[count - 1]);
            arrows.RemoveAt(count - 1);
        }
        SetArrow();
    }

    public void DestroyLastArrow(object data)
    {
        int count = arrows.Count;
        if (arrows[count - 1] != null && arrows[count - 1].transform.parent == transform)
        {
            Destroy(arrows[count - 1]);
            arrows.RemoveAt(count - 1);
        }
    }

    public void UnloadArrow()
    {
        int count = arrows.Count;
        for (int i = 0; i < count; i ++ )
        {
            if (arrows[i] != null)
            {
                Destroy(arrows[i]);
            }
        }
        arrows.Clear();
    }

    #endregion

    #region 场景和UI

    private GameObject cj;
    private GameObject stageInfoPanel;
    private GameObject gamePanel;
    private GameObject winPanel;
    private GameObject bonusWinPanel;
    private GameObject losePanel;
    private GameObject pausePanel;


    public void SetCJ()
    {
        if (cj != null)
        {
            Destroy(cj);
            cj = null;
        }
        // This overload always loads the fixed scene-1 prefab. The string overload loads any path,
        // and both replace the existing instance.
        GameObject obj = LoadingManager.GetInstance().GetObject("prefab/cj/scene-1") as GameObject;
        if (obj)
        {
            cj = Instantiate(obj);
            cj.transform.SetParent(transform, true);
        }
    }

    public void SetCJ(string s)
    {
        if (cj != null)
        {
            Destroy(cj);
            cj = null;
        }
        GameObject obj = LoadingManager.GetInstance().GetObject(s) as GameObject;
        if (obj)
        {
            cj = Instantiate(obj);
            cj.transform.SetParent(transform, true);
        }
    }
   
    public void SetUI()
    {
    	string r = "prefab/guide/guidePanel";

        gamePanel = Instantiate(LoadingManager.GetInstance().GetObject(r)) as GameObject;
        // With worldPositionStays false the panel keeps its RectTransform layout under UIRoot. As
        // first sibling it sits behind later UI siblings. StartGame then begins the camera sweep
        // at once.
        gamePanel.transform.SetParent(UIRoot, false);
        gamePanel.transform.SetAsFirstSibling();
        StartGame();
    }

    public void RetryUI()
    {
        StartGame();
    }

    #endregion

    public void InitGame()
    {
        ViewBigMap.popStageInfo = 0;
        ViewBigMap.popShopEquip = 0;
        ViewSuperMap.popStageInfo = 0;
        ViewSuperMap.popShopEquip = 0;

        // Build order matters: SetUI creates the gamePanel that Sight and Ruchang use, and
        // ResetCameraPos then puts the camera at its start pose.
        SetCJ();
        SetJianBa();

        SetArrow();
        SetHand();
        
        SetMan();

        SetUI();
        ResetCameraPos();
        MSGCenter.GetInstance().RunListener("Msg_HeroPos",null);

    }
    

    public void ReTry(object data)
    {
        // Level data is reloaded from UserData for the current level id, and the round state is
        // rebuilt from it.
        GameConfig.GetInstance().data = UserData.GetInstance().GetLevelInfo(GameConfig.config.levelId);

        GameConfig.GetInstance().InitCurData();

        MSGCenter.GetInstance().RunListener("Msg_EnableBlank", false);
        MSGCenter.GetInstance().RunListener("Msg_EnableBuff", false);

        MSGCenter.GetInstance().RunListener("Msg_GameUIRefresh", null);

        MSGCenter.GetInstance().RunListener("Msg_GiftBoxRefresh", null);


        // The hand is unreadied and both flags are cleared, so entry again needs a new
        // Msg_GuideStartGame and then a touch.
        GameShare.Hand.GetComponent<HeroContrl>().UnReady();
        ResetCameraPos();
        ruchang = false;
        canRuchang = false;
        RetryUI();

        int count = arrows.Count;

        // Unlike ChangeArrow, every arrow is destroyed whatever its parent. Afterwards exactly one
        // new arrow is spawned, following the new hero.
        for (int i = 0; i < count; i++)
        {
            Destroy(arrows[i]);
        }
        arrows.Clear();

        SetMan();

        SetArrow();

        GameShare.HandBreath.HideHero();

        MSGCenter.GetInstance().RunListener("Msg_ArrowNum", null);
        MSGCenter.GetInstance().RunListener("Msg_HitNum", null);
        MSGCenter.GetInstance().RunListener("Msg_BullNum", null);
        MSGCenter.GetInstance().RunListener("Msg_HeroPos", null);
    }

	public void InitPauseView()
	{
		string path = "prefab/ui/pausePanel";
        // The counter goes up on every call, and a native-capable SDK selects the alternate pause
        // prefab.
        SDKManager.pauseNum ++;
        if(SDKManager.IsNativeAble())
        {
            path = "prefab/ui/pausePanel1";
        }
        
        pausePanel = Instantiate(LoadingManager.GetInstance().GetObject(path)) as GameObject;
        pausePanel.transform.SetParent(UIRoot, false);
        // Sibling index 2 fixes the pause panel's draw order among UIRoot's children.
        pausePanel.transform.SetSiblingIndex(2);
	}

    public void OnReady(object data)
    {

        ShootCamera.GetComponent<FollowTarget>().StopLook();
        ShootCamera.GetComponent<FollowTarget>().ResetPos();
        GameShare.HandBreath.ResetAngle();
        GameShare.Hand.GetComponent<HeroContrl>().ResetPos();

        SetArrow();
        // An arrow is always added first. If CanShoot is false the method stops without readying
        // the hand or sending Msg_EnableBlank; otherwise ContinueGame does both.
        if (!GameConfig.GetInstance().CanShoot())
        {
            Debug.Log("\u00A0结束");
            return;
        }
        else
        {
            ContinueGame(null);
        }
    }

    public void ContinueGame(object data)
    {
        GameShare.Hand.GetComponent<HeroContrl>().Ready();
        // GuideWindow receives this true flag, and at step 1 it advances to step 2.
        MSGCenter.GetInstance().RunListener("Msg_EnableBlank", true);
    }

    public void RecordCameraPos()
    {
        // StartPos and SightPos are used as world positions, in ResetCameraPos and in Sight's
        // DOMove. ReadyPos is used as a local position, in Ruchang and SetHand.
        StartPos = new Vector3(6.95f, 1.25f, -1.01f);
        SightPos = new Vector3(-0.65f, 1.49f, -3.15f);
        ReadyPos = new Vector3(0.04f, 1.6917f, -0.3627f);
        ShootPos = new Vector3(0, 0, 0);
    }

    public void ResetCameraPos()
    {
        ShootCamera.position = StartPos;
        ShootCamera.localEulerAngles = new Vector3(9.88f, -15.7f, 0);
    }

    public void OnApplicationFocus(bool b)
    {
       
    }
}
