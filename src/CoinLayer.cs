/*
 * Offers coins for a rewarded video. The button text shows CoinData[0].realNum. A click starts a
 * video tagged "coin", or shows a tip if no video is ready. When Msg_VideoSuccess arrives with
 * that tag, the same amount is added to the player's coins and a tip reports it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoinLayer : MonoBehaviour {

    public CanvasGroup canvas;

    public Text videoNum;
    public Button BtnVideo;

    // Use this for initialization
    private void Awake() {
        // Other panels also handle this message, so the handler filters on videoPos.
        MSGCenter.GetInstance().Register("Msg_VideoSuccess", OnVideoSuccess);
    }
    private void OnDestroy() {
        MSGCenter.GetInstance().Remove("Msg_VideoSuccess", OnVideoSuccess);
    }
    void Start () {
        Init();
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    void Init() {
        videoNum.text = GameData.GetInstance().CoinData[0].realNum.ToString();
        BtnVideo.interactable = true;
    }

    public void OnCLickVideo() {
        if (SDKManager.IsVedioAble()) {
            // Locked while the video plays; only the success handler unlocks it.
            canvas.interactable = false;
            SDKManager.videoPos = "coin";
            SDKManager.PlayVedio();
        }
        else {
            GameObject tips = Instantiate(LoadingManager.GetInstance().GetObject("prefab/ui/tipsPanel")) as GameObject;
            tips.transform.SetParent(transform.parent, false);
            tips.GetComponent<TipsPanel>().txt = "Video is not ready yet!";
        }
    }

    public void OnVideoSuccess(object data) {
        if (SDKManager.videoPos == "coin") {
            canvas.interactable = true;
            // The reward uses the same CoinData[0] entry that the label shows.
            UserData.GetInstance().AddCoin(GameData.GetInstance().CoinData[0].realNum);
            Init();
            
            GameObject tips = Instantiate(LoadingManager.GetInstance().GetObject("prefab/ui/tipsPanel")) as GameObject;
            tips.transform.SetParent(ManagerScene.CurScene.GetComponent<SceneBase>().UIRoot, false);
            tips.GetComponent<TipsPanel>().txt = "You got " + GameData.GetInstance().CoinData[0].realNum + " coins!";
        }
    }
}
