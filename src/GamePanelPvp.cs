/*
 * Drives the match display for a PVP archery round: five score slots for each side, bullseye
 * totals, a turn countdown, an aim timer that follows the crosshair, the wind-guard and aim shop
 * buttons, and short pop-ups. Updates arrive as message callbacks registered in Awake and removed
 * in OnDestroy. Apart from the bool or int payloads some of them carry, they read their state from
 * the GameConfig, UserData and GameData singletons. Start must run before the projecting pop-ups,
 * since it caches the shooting camera and screen half-sizes. RefreshUI is the central redraw that
 * ResetUI, the shop buttons and the refresh message all lead into.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Pushed onto LayerOderManager in Start and removed in OnDestroy; the interface's OnBack is left
/// empty here.
/// </summary>
public class GamePanelPvp : MonoBehaviour, LayerOderInterface
{
    public GameObject Item1, ScoreBuff;
    public Sprite Item1Sprite;
    public GameObject Item2;
    /// <summary>
    /// Moved each frame to sit on the aim point while active; its active state also gates the fill
    /// animation in Update.
    /// </summary>
    public RectTransform timeCircle;
    /// <summary>
    /// Radial image whose fillAmount and color show how much of the 10.75-second aim window is
    /// left; EnableTimeCircle moves it between this panel and the panel's parent.
    /// </summary>
    public GameObject timeobj;
    public Button miaozhun;

    /// <summary>
    /// Set only by EnableTimeObj; while true and timeCounter is above zero, Update runs the turn
    /// countdown.
    /// </summary>
    private bool startCount = false;
    /// <summary>
    /// Button i stands for wind guard id i + 2 priced at arrowData[i + 2], so the five buttons
    /// cover ids 2 to 6.
    /// </summary>
    public Button[] winds = new Button[5];

    public Button wind;
    public GameObject WindBtnPanel;
    /// <summary>
    /// Mirrors WindBtnPanel's visibility so OnOutWindClick can toggle it.
    /// </summary>
    private bool open = false;
    public GameObject warn;
    public Image perfect;
    public Text resultTxt;
    public Text[] YouScoreTxt = new Text[5];
    public Text[] PlayerScoreTxt = new Text[5];
    /// <summary>
    /// Seconds left on the aim circle; 10.75 is both its start value and the divisor for the fill
    /// fraction.
    /// </summary>
    float time = 10.75f;
    public GameObject WindBg, BuffPanel, Windbuff;
    public Text windTxt;
    public Text YouBullTxt;
    public Text PlayerBullTxt;
    public Text PlayerName;
    public GameObject TurnTxt;
    Camera shoot;

    public GameObject TimeObj;
    public Text timeTxt;
    /// <summary>
    /// Length of a turn countdown; EnableTimeObj resets timeCounter to this on every call.
    /// </summary>
    float limiteTime = 20f;
    float timeCounter = 20f;

    /// <summary>
    /// Start recomputes both; OnJianbaPerfect subtracts them to turn a screen point into an offset
    /// from the screen center.
    /// </summary>
    float w = Screen.width * 0.5f; // 屏幕一半的宽度
    float h = Screen.height * 0.5f; // 屏幕一半的高度

    // 以下两个方法是在 Unity 3D 脚本生命周期中比较特殊的方法了。
    // 它们确保该脚本无论在任何情况下使用，订阅与退订事件都不会配对出错
    void Awake()
    {
        // 订阅事件
        MSGCenter.GetInstance().Register("Msg_EnableBlank", EnableItemBlank);
        MSGCenter.GetInstance().Register("Msg_HitNum", UpdateHitNum);
        MSGCenter.GetInstance().Register("Msg_BullNum", UpdateBullNum);
        MSGCenter.GetInstance().Register("Msg_EnableCircle", EnableTimeCircle);
        MSGCenter.GetInstance().Register("Msg_GameUIRefresh", RefreshUI);
        MSGCenter.GetInstance().Register("Msg_JianbaPerfect", OnJianbaPerfect);
        MSGCenter.GetInstance().Register("Msg_HitResult", OnHitResult);
        MSGCenter.GetInstance().Register("Msg_ChangeWind", OnWindChange);
        MSGCenter.GetInstance().Register("Msg_EnableBuff", EnableBuff);
        MSGCenter.GetInstance().Register("Msg_VideoSuccess", OnVideoSuccess);
        MSGCenter.GetInstance().Register("Msg_Retry", ResetUI);
        MSGCenter.GetInstance().Register("Msg_EnableTimePvp", EnableTimeObj);
    }
    void OnDestroy()
    {
        // 退订一下
        MSGCenter.GetInstance().Remove("Msg_EnableBlank", EnableItemBlank);
        MSGCenter.GetInstance().Remove("Msg_HitNum", UpdateHitNum);
        MSGCenter.GetInstance().Remove("Msg_BullNum", UpdateBullNum);
        MSGCenter.GetInstance().Remove("Msg_EnableCircle", EnableTimeCircle);
        MSGCenter.GetInstance().Remove("Msg_GameUIRefresh", RefreshUI);
        MSGCenter.GetInstance().Remove("Msg_JianbaPerfect", OnJianbaPerfect);
        MSGCenter.GetInstance().Remove("Msg_HitResult", OnHitResult);
        MSGCenter.GetInstance().Remove("Msg_ChangeWind", OnWindChange);
        MSGCenter.GetInstance().Remove("Msg_EnableBuff", EnableBuff);
        MSGCenter.GetInstance().Remove("Msg_VideoSuccess", OnVideoSuccess);
        MSGCenter.GetInstance().Remove("Msg_Retry", ResetUI);
        MSGCenter.GetInstance().Remove("Msg_EnableTimePvp", EnableTimeObj);
        // Undoes the Push and EnterScene calls made in Start.
        LayerOderManager.GetInstance().Remove(this);
        SDKManager.ExitScene("GameLayer");
    }
    // Use this for initialization
    void Start()
    {

        w = Screen.width * 0.5f; // 屏幕一半的宽度
        h = Screen.height * 0.5f; // 屏幕一半的高度

        // Camera used by Update and OnJianbaPerfect to project world points onto the screen;
        // ManagerScene.CurScene must already carry a SceneGame when Start runs.
        shoot = ManagerScene.CurScene.GetComponent<SceneGame>().ShootCamera.GetComponent<Camera>();
        // Clears the score slots and does the first full redraw before the panel joins the layer
        // stack.
        ResetUI(null);
        LayerOderManager.GetInstance().Push(this);
        SDKManager.EnterScene("GameLayer");
        SDKManager.StartLevel(GameConfig.config.levelId);
    }

    public void OnBack()
    {
        
    }

    /// <summary>
    /// Also the Msg_Retry handler, so a rematch sets all ten score slots back to "---" and
    /// refreshes the bullseye counts.
    /// </summary>
    public void ResetUI(object data)
    {
        UpdateHitNum(null);
        UpdateBullNum(null);
        for (int i = 0; i < 5; i++)
        {
            YouScoreTxt[i].text = "---";
            PlayerScoreTxt[i].text = "---";
        }
        RefreshUI(null);
    }

    public void RefreshUI(object data)
    {
        // The opponent name comes from GameConfig.PlayerId, which PvpMatchPanel sets once a match
        // is found.
        PlayerName.text = GameConfig.GetInstance().PlayerId;
        //是否是自己的回合，是否是swith模式
        if (GameConfig.GetInstance().IsSpLevel())
        {
            // On special levels both item slots are hidden here, though the aim branch below can
            // switch Item2 back on during turn 1.
            Item1.SetActive(false);
            Item2.SetActive(false);
        }
        //是否有瞄准,玩家开关瞄准，第一局，第二局
        if (UserData.GetInstance().HaveMiaozhun())
        {
            // Turn 1 is the local player's turn throughout this panel, as OnHitResult writes your
            // score row only then.
            if (GameConfig.GetInstance().turn == 1)
            {
                ScoreBuff.SetActive(true);
                miaozhun.interactable = false;
                Item2.SetActive(true);
            }
            else
            {
                ScoreBuff.SetActive(false);
                Item2.SetActive(false);
            }
            // With the aim item owned, the score buff badge ends up shown on every turn.
            ScoreBuff.SetActive(true);
        } //没有瞄准
        else
        {
            ScoreBuff.SetActive(false);
            // Without the aim item, the button is disabled when coins are below comData[2].Price
            // and enabled only on turn 1 when they suffice; on other turns it keeps its previous
            // state.
            if (UserData.GetInstance().GetCoin() < GameData.GetInstance().comData[2].Price)
            {
                miaozhun.interactable = false;
            }
            else
            {
                if (GameConfig.GetInstance().turn == 1)
                {
                    miaozhun.interactable = true;
                }
            }
        }
        //刷新风阻
        if (GameConfig.GetInstance().DefWind.id == 1)
        {
            // Guard id 1 means no guard: the slot shows the default sprite and the buff badge is
            // hidden.
            Windbuff.SetActive(false);
            Item1.GetComponent<Image>().sprite = Item1Sprite;
        }
        else
        {
            // Other ids reuse the matching shop button's sprite, so id 4 reads winds[2].
            Item1.GetComponent<Image>().sprite = winds[GameConfig.GetInstance().DefWind.id - 2].GetComponent<Image>().sprite;
            Windbuff.SetActive(true);
            // Defend is the share of wind the guard takes off, so 0.4 shows as "-40%".
            windTxt.text = "-" + string.Format("{0:0%}", GameConfig.GetInstance().DefWind.Defend);
        }
        // Run after the guard display so the buttons reflect the current coins and equipped guard.
        RefreshWindBtns();
        //是否有弓
        if (GameConfig.GetInstance().BowRangeEnough)
        {
            warn.SetActive(false);
        }
        else
        {
            // A too-short bow raises the warning only on turn 1; on other turns the warning keeps
            // whatever state it had.
            if (GameConfig.GetInstance().turn == 1)
            {
                warn.SetActive(true);
            }
        }
    }

    public void RefreshWindBtns()
    {
        for (int i = 0; i < 5; i++)
        {
            // A button turns off when its guard costs more than the coins held or is the one
            // equipped; with 50 coins and a price of 80 it stays off.
            if (GameData.GetInstance().arrowData[i + 2].Price > UserData.GetInstance().GetCoin() || GameConfig.GetInstance().DefWind.id == i + 2)
            {
                winds[i].interactable = false;
            }
            else
            {
                winds[i].interactable = true;
            }
        }
    }

    //扳手风阻按钮
    public void OnOutWindClick()
    {
        if (open)
        {
            open = false;
            WindBtnPanel.SetActive(false);
        }
        else
        {
            open = true;
            WindBtnPanel.SetActive(true);
        }
    }
    public void ClosewindBtnPanel()
    {
        // Also called after a confirmation panel opens, so the guard list does not stay open
        // behind it.
        open = false;
        WindBtnPanel.SetActive(false);
    }
    public void OnWind1BtnClick()
    {
        // If guard id 2 is already equipped, DefWind is reassigned from arrowData[2],
        // Msg_ChangeArrow is broadcast and the panel redrawn, and no purchase is offered.
        if (GameConfig.GetInstance().DefWind.id == 2)
        {
            //卸下装备
            GameConfig.GetInstance().DefWind = GameData.GetInstance().arrowData[2];
            MSGCenter.GetInstance().RunListener("Msg_ChangeArrow", null);
            RefreshUI(null);
            return;
        }
        // Otherwise, with enough coins, a confirmation panel carrying a type-1 BuyData for id 2 is
        // spawned beside this panel; this method charges nothing itself, and with too few coins
        // the click does nothing.
        if (UserData.GetInstance().GetCoin() >= GameData.GetInstance().arrowData[2].Price)
        {
            BuyData bd = new BuyData();
            bd.BuyType = 1;
            bd.id = 2;
            bd.price = GameData.GetInstance().arrowData[2].Price;
            GameObject sure = (GameObject)Instantiate(LoadingManager.GetInstance().GetObject("prefab/ui/buySurePanel"));
            sure.transform.SetParent(transform.parent, false);
            sure.GetComponent<BuySurePanel>().data = bd;
            ClosewindBtnPanel();
        }
    }
    public void OnWind2BtnClick()
    {
        // Same flow as OnWind1BtnClick, for guard id 3 and arrowData[3].
        if (GameConfig.GetInstance().DefWind.id == 3)
        {
            //卸下装备
            GameConfig.GetInstance().DefWind = GameData.GetInstance().arrowData[3];
            MSGCenter.GetInstance().RunListener("Msg_ChangeArrow", null);
            RefreshUI(null);
            return;
        }
        if (UserData.GetInstance().GetCoin() >= GameData.GetInstance().arrowData[3].Price)
        {
            BuyData bd = new BuyData();
            bd.BuyType = 1;
            bd.id = 3;
            bd.price = GameData.GetInstance().arrowData[3].Price;
            GameObject sure = (GameObject)Instantiate(LoadingManager.GetInstance().GetObject("prefab/ui/buySurePanel"));
            sure.transform.SetParent(transform.parent, false);
            sure.GetComponent<BuySurePanel>().data = bd;
            ClosewindBtnPanel();
        }
    }
    public void OnWind3BtnClick()
    {
        // Same flow as OnWind1BtnClick, for guard id 4 and arrowData[4].
        if (GameConfig.GetInstance().DefWind.id == 4)
        {
            //卸下装备
            GameConfig.GetInstance().DefWind = GameData.GetInstance().arrowData[4];
            MSGCenter.GetInstance().RunListener("Msg_ChangeArrow", null);
            RefreshUI(null);
            return;
        }
        if (UserData.GetInstance().GetCoin() >= GameData.GetInstance().arrowData[4].Price)
        {
            BuyData bd = new BuyData();
            bd.BuyType = 1;
            bd.id = 4;
            bd.price = GameData.GetInstance().arrowData[4].Price;
            GameObject sure = (GameObject)Instantiate(LoadingManager.GetInstance().GetObject("prefab/ui/buySurePanel"));
            sure.transform.SetParent(transform.parent, false);
            sure.GetComponent<BuySurePanel>().data = bd;
            ClosewindBtnPanel();
        }
    }
    public void OnWind4BtnClick()
    {
        // Same flow as OnWind1BtnClick, for guard id 5 and arrowData[5].
        if (GameConfig.GetInstance().DefWind.id == 5)
        {
            //卸下装备
            GameConfig.GetInstance().DefWind = GameData.GetInstance().arrowData[5];
            MSGCenter.GetInstance().RunListener("Msg_ChangeArrow", null);
            RefreshUI(null);
            return;
        }
        if (UserData.GetInstance().GetCoin() >= GameData.GetInstance().arrowData[5].Price)
        {
            BuyData bd = new BuyData();
            bd.BuyType = 1;
            bd.id = 5;
            bd.price = GameData.GetInstance().arrowData[5].Price;
            GameObject sure = (GameObject)Instantiate(LoadingManager.GetInstance().GetObject("prefab/ui/buySurePanel"));
            sure.transform.SetParent(transform.parent, false);
            sure.GetComponent<BuySurePanel>().data = bd;
            ClosewindBtnPanel();
        }
    }
    public void OnWind5BtnClick()
    {
        // Same flow as OnWind1BtnClick, for guard id 6 and arrowData[6].
        if (GameConfig.GetInstance().DefWind.id == 6)
        {
            //卸下装备
            GameConfig.GetInstance().DefWind = GameData.GetInstance().arrowData[6];
            MSGCenter.GetInstance().RunListener("Msg_ChangeArrow", null);
            RefreshUI(null);
            return;
        }
        if (UserData.GetInstance().GetCoin() >= GameData.GetInstance().arrowData[6].Price)
        {
            BuyData bd = new BuyData();
            bd.BuyType = 1;
            bd.id = 6;
            bd.price = GameData.GetInstance().arrowData[6].Price;
            GameObject sure = (GameObject)Instantiate(LoadingManager.GetInstance().GetObject("prefab/ui/buySurePanel"));
            sure.transform.SetParent(transform.parent, false);
            sure.GetComponent<BuySurePanel>().data = bd;
            ClosewindBtnPanel();
        }
    }

    //瞄准扳手按钮
    public void OnClickMiaozhun()
    {
        // Offers the aim item as a type-2 BuyData priced from comData[2]; unlike the guard buttons
        // it leaves the guard list as it is, and nothing happens when coins fall short.
        if (UserData.GetInstance().GetCoin() >= GameData.GetInstance().comData[2].Price)
        {
            BuyData bd = new BuyData();
            bd.BuyType = 2;
            bd.id = 2;
            bd.price = GameData.GetInstance().comData[2].Price;
            GameObject sure = (GameObject)Instantiate(LoadingManager.GetInstance().GetObject("prefab/ui/buySurePanel"));
            sure.transform.SetParent(transform.parent, false);
            sure.GetComponent<BuySurePanel>().data = bd;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
        // Runs only after EnableTimeObj(true) and halts once the counter reaches zero, until
        // EnableTimeObj resets it.
        if (startCount && timeCounter > 0)
        {
            timeCounter -= Time.deltaTime;
            // On timeout, the turn is closed for player 0. The circle and hand are hidden and the
            // scene is flagged as timed out. A shot is made and recorded with a score of 0, the
            // camera moves on, aiming is re-enabled and the last arrow is removed.
            if (timeCounter <= 0)
            {
                // Clamped so the label below never shows a negative number.
                timeCounter = 0;
                timeCircle.gameObject.SetActive(false);
                GameShare.Hand.gameObject.SetActive(false);
                ManagerScene.CurScene.GetComponent<SceneGame>().timeOut = true;
                GameConfig.GetInstance().ShootPlayer0();
                ManagerScene.CurScene.GetComponent<SceneGame>().ShootCamera.GetComponent<FollowTarget>().StopAndMove();
                GameConfig.GetInstance().OneShootResultPlayer0(0);
                MSGCenter.GetInstance().RunListener("Msg_EnableJianbaMove", true);
                MSGCenter.GetInstance().RunListener("Msg_DestroyLastArrow", null);
            }
            // The cast truncates, so 19.6 seconds left shows 19 and the final 0.9 seconds shows 0.
            timeTxt.text = ((int)timeCounter).ToString();
        }
        
        // The aim circle animates whenever timeCircle is active, independent of the turn countdown
        // above.
        if (timeCircle.gameObject.activeSelf)
        {
            time -= Time.deltaTime;
            float tFill = time / 10.75f;
            timeobj.GetComponent<Image>().fillAmount = tFill;
            // Fades from green to red as the fraction drops: tFill 1 gives (79, 244, 14), tFill
            // 0.5 gives (162.5, 123, 8) and tFill 0 gives (246, 2, 2), on the 0 to 255 scale.
            float red = 167f * (1 - tFill) + 79f;
            float green = 244f - 242f * (1 - tFill);
            float blue = 14f - 12f * (1 - tFill);
            timeobj.GetComponent<Image>().color = new Color(red / 255f, green / 255f, blue / 255f, 1f);
            Vector3 pos = GameShare.Hand.GetComponent<HeroContrl>().GetZhunxingPos();
            Vector2 scrPoint = shoot.WorldToScreenPoint(pos);
            // Screen pixels are rescaled to a 1080 by 1920 layout, so on a 540-pixel-wide screen x
            // = 270 becomes 540.
            timeCircle.anchoredPosition = new Vector2(scrPoint.x * 1080 / Screen.width, scrPoint.y * 1920 / Screen.height);
        }
        
    }

    public void EnableTimeObj(object data)
    {
        // Enabling and disabling both reset timeCounter, so the next enable always starts a full
        // 20 seconds.
        bool state = (bool)data;
        startCount = state;
        timeCounter = limiteTime;
        TimeObj.SetActive(state);
    }

    public void EnableItemBlank(object data)
    {
        bool state = (bool)data;
        // Item slots and the warning appear only in game mode 1, or in PVP on turn 1; any other
        // case hides all three whatever state says.
        if (GameConfig.GetInstance().GameMode == 1 || (GameConfig.GetInstance().GameMode == (int)GameModel.PVP && GameConfig.GetInstance().turn == 1))
        {
            Item1.SetActive(state);
            Item2.SetActive(state);
            if (UserData.GetInstance().HaveMiaozhun())
            {
                // An owned aim item keeps the aim button disabled.
                miaozhun.interactable = false;
            }
            if (GameConfig.GetInstance().BowRangeEnough)
            {
                warn.SetActive(false);
            }
            else
            {
                warn.SetActive(state);
            }
        }
        else
        {
            Item1.SetActive(false);
            Item2.SetActive(false);
            warn.SetActive(false);
        }
        
    }

    public void EnableBuff(object data)
    {
        bool state = (bool)data;
        BuffPanel.SetActive(state);
        // Special levels hide the buff panel even when state is true.
        if (GameConfig.GetInstance().IsSpLevel())
        {
            BuffPanel.SetActive(false);
        }
    }

    public void UpdateHitNum(object data)
    {
    }
    public void UpdateBullNum(object data)
    {
        // Left shows the local total and right the opponent's; PvpOverPanel compares the same two
        // totals to pick the winner.
        YouBullTxt.text = GameConfig.GetInstance().TotalBull.ToString();
        PlayerBullTxt.text = GameConfig.GetInstance().TotalBullPlayer1.ToString();
    }

    public void EnableTimeCircle(object data)
    {
        bool state = (bool)data;
        // Only turn 1 gets the aim timer; on other turns it stays hidden.
        if (GameConfig.GetInstance().turn == 1)
        {
            timeobj.SetActive(state);
            if (state)
            {
                time = 10.75f;
                timeobj.GetComponent<Image>().fillAmount = 1;
                // Matches the Update color formula at a full fraction.
                timeobj.GetComponent<Image>().color = new Color(79f / 255f, 244f / 255f, 14f / 255f, 1f);
                // While shown, timeobj sits under this panel's parent with its local layout kept;
                // on hide it returns under this panel.
                timeobj.transform.SetParent(transform.parent, false);
            }
            else
            {
                time = 10.75f;
                timeobj.transform.SetParent(transform, false);
            }
        }
        else
        {
            timeobj.SetActive(false);
        }
        
    }
    
    
    public void OnJianbaPerfect(object data)
    {
        Vector3 pos = GameConfig.GetInstance().JianBaCenter.position;
        RectTransform rt = perfect.GetComponent<RectTransform>();
        // 世界坐标转屏幕坐标再-半个屏幕宽高
        pos = shoot.WorldToScreenPoint(pos) - new Vector3(w, h, 0);
        rt.anchoredPosition3D = pos;
        perfect.gameObject.SetActive(true);
        perfect.color = Color.white;
        // Floats the label 500 units up while fading its alpha to zero, both over 0.8 seconds; the
        // color was reset to opaque white so a repeat starts visible.
        rt.DOAnchorPos3D(pos + new Vector3(0, 500, 0), 0.8f);
        perfect.DOColor(new Color(1, 1, 1, 0f), 0.8f);
    }

    public void OnHitResult(object data)
    {
        int result = (int)data;
        if (GameConfig.GetInstance().turn == 1)
        {
            // HitNum 4 writes slot 0 and HitNum 0 writes slot 4, so HitNum must be 0 to 4 here;
            // the opponent row uses HitNumPlayer1 the same way.
            YouScoreTxt[5 - GameConfig.GetInstance().HitNum - 1].text = result.ToString();
        }
        else
        {
            PlayerScoreTxt[5 - GameConfig.GetInstance().HitNumPlayer1 - 1].text = result.ToString();
        }
        // Only results below 11 get the floating label; 11 and above only fill the slot. A
        // negative result is shown as a bonus, so -3 reads "+3", and 0 reads "Miss".
        if (result < 11)
        {
            string resultStr = result.ToString();
            if (result > 0)
            {
                resultStr = result.ToString();
            }
            else if (result < 0)
            {
                resultStr = "+" + (-result).ToString();
            }
            else if (result == 0)
            {
                resultStr = "Miss";
            }
            resultTxt.text = resultStr;
            resultTxt.gameObject.SetActive(true);
            resultTxt.color = Color.white;
            // The label holds for 1.5 seconds, then fades over 1 second; it stays active but
            // transparent afterwards.
            Sequence sequence = DOTween.Sequence();
            sequence.AppendInterval(1.5f);
            sequence.Append(resultTxt.DOColor(new Color(1, 1, 1, 0f), 1f));
            sequence.SetAutoKill(true);
            sequence.Play();
        }
        
    }

    public void OnWindChange(object data)
    {
        // Mode 1 takes the wind limit from the level config, any other mode from the PVP config; a
        // limit of zero or less hides the wind display.
        if (GameConfig.GetInstance().GameMode == 1)
        {
            if (GameConfig.config.WindMax <= 0)
            {
                WindBg.SetActive(false);
            }
            else
            {
                WindBg.SetActive(true);
                WindBg.GetComponent<Wind>().FreshWind();
            }
        }
        else
        {
            if (GameConfig.GetInstance().pvpConfig.WindMax <= 0)
            {
                WindBg.SetActive(false);
            }
            else
            {
                WindBg.SetActive(true);
                WindBg.GetComponent<Wind>().FreshWind();
            }
        }
    }

    public void OnVideoSuccess(object data)
    {
        // The earn panel is added under this panel's parent, then this panel moves to the end of
        // the sibling list, which in Unity UI draws it above the new panel.
        GameObject earn = (GameObject)Instantiate(LoadingManager.GetInstance().GetObject("prefab/ui/earnPanel"));
        earn.transform.SetParent(transform.parent, false);
        transform.SetAsLastSibling();
    }
}
