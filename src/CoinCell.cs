/*
 * Shows one coin pack in the shop and handles its purchase. Index picks a CoinConfig from
 * GameData.CoinData; its price and coin counts fill the texts, and the strike line is sized to the
 * original count. Buy starts a store purchase with the platform's product id. Results come back as
 * broadcast pay messages that every cell hears, so each cell acts only on its own ids.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoinCell : MonoBehaviour {

    public int Index;

    public Text Price;
    public Text OriginNum;
    public Text RealNum;

    public CanvasGroup canvas;
    public RectTransform line;

    CoinConfig config;

    private void Awake() {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("Msg_PaySuccess", OnPaySuccess);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("Msg_PayFaild", OnPayFail);
    }
    private void OnDestroy() {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("Msg_PaySuccess", OnPaySuccess);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("Msg_PayFaild", OnPayFail);
    }
    void Start () {
        // Read in Start, so Index must be set before the first frame.
        config = GameData.GetInstance().CoinData[Index];
        Init();
    }

    // Update is called once per frame
    void Update () {
		
	}

    void Init() {
        // F2 always shows two decimals, so 1.5 becomes "$1.50"; N0 adds group separators and drops
        // decimals.
        Price.text = "$" + string.Format("{0:F2}", config.price);
        OriginNum.text = string.Format("{0:N0}", config.originNum);
        RealNum.text = string.Format("{0:N0}", config.realNum);
        StartCoroutine(SetLineWidth());
    }

    IEnumerator SetLineWidth() {
        // Waits until the end of the frame, after the text is set, before reading the OriginNum
        // rect size.
        yield return new WaitForEndOfFrame();
        // The line is 40 wider than the number and 4 high, so a 120-wide text gives 160 x 4.
        line.sizeDelta = new Vector2(40 + OriginNum.GetComponent<RectTransform>().sizeDelta.x, 4);
    }

    public void Buy()
    {

        // Stays locked until a matching success or failure message comes back.
        canvas.interactable = false;
        if (Application.platform == RuntimePlatform.Android)
        {
            SDKManager.Buy(config.androidId);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            SDKManager.Buy(config.iosId);
        }
        else {
            // Off Android and iOS, success is broadcast at once with the Android id, so coins are
            // granted without a store.
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_PaySuccess", config.androidId);
        }
    }

    public void OnPaySuccess(object data) {
        string id = (string)data;
        // A matching id unlocks the cell and adds realNum coins; other ids are ignored.
        if (id == config.androidId || id == config.iosId) {
            canvas.interactable = true;
            UserData.GetInstance().AddCoin(config.realNum);

            GameObject tips = Instantiate(LoadingManager.GetInstance().GetObject("prefab/ui/tipsPanel")) as GameObject;
            tips.transform.SetParent(ManagerScene.CurScene.GetComponent<SceneBase>().UIRoot, false);
            tips.GetComponent<TipsPanel>().txt = "You got " + RealNum.text + " coins!";
        }
    }

    public void OnPayFail(object data) {
        string id = (string)data;
        if (id == config.androidId || id == config.iosId) {
            canvas.interactable = true;
            GameObject tips = Instantiate(LoadingManager.GetInstance().GetObject("prefab/ui/tipsPanel")) as GameObject;
            tips.transform.SetParent(ManagerScene.CurScene.GetComponent<SceneBase>().UIRoot, false);
            tips.GetComponent<TipsPanel>().txt = "Sorry,Purchase failed!";
        }
    }

}
