/*
 * Runs the arrow page of the shop. Start locks the panel's controls while a coroutine loads each
 * arrow prefab in order, adds ArrowAround to it, hides it and stores it under root. Init then
 * shows the selected arrow and its details, and the controls are unlocked. The 1-based index picks
 * both the visible model, bows[index - 1], and the arrowData and UserData entries, and the left
 * and right buttons step it with wrap-around. The buy, equip and video buttons change ownership
 * through UserData and then redraw, and a finished rewarded video is matched back to this panel
 * through SDKManager.videoPos.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ArrowPanel : MonoBehaviour {

    public CanvasGroup canvas;

    public Text Name;
    public Text Price;
    public Text RemainTime;
    public Text Desc;

    public GameObject Buy;
    public GameObject Equip;
    public GameObject Using;
    public GameObject Video;

    /// <summary>
    /// Arrow models in load order; entry i holds model number i + 1, so list position and prefab
    /// suffix stay one apart.
    /// </summary>
    List<GameObject> bows = new List<GameObject>();

    /// <summary>
    /// The current selection, kept in 1..limite; it starts on the first arrow.
    /// </summary>
    int index = 1;
    int limite = GameShare.ArrowMax;

    public Transform root;

    ResourceRequest req;
    // Use this for initialization
    public void Awake() {
        // Registered here and removed in OnDestroy, so the handler lives as long as the component.
        // Every listener to this message sees each video success and filters it by videoPos.
        MSGCenter.GetInstance().Register("Msg_VideoSuccess", OnVideoSuccess);
    }
    public void OnDestroy() {
        MSGCenter.GetInstance().Remove("Msg_VideoSuccess", OnVideoSuccess);
        Clear();
    }
    void Start () {
        // The buttons stay locked until LoadBows finishes, so navigation and buying wait for the
        // models and the first redraw.
        canvas.interactable = false;
        StartCoroutine(LoadBows());
    }
	
	IEnumerator LoadBows() {
        // Starting at bows.Count lets a restarted coroutine skip the models it already has: with 2
        // loaded it resumes at i = 2 and loads jian_3.
        for (int i = bows.Count; i < limite; ++i) {
            string path = "prefab/arrow/" + "jian_" + (i + 1);
            // Kept in a field so OnEnable can tell that loading has already begun.
            req = Resources.LoadAsync<Object>(path);
            yield return req;
            while (!req.isDone) {
                yield return null;
            }
            GameObject go = Instantiate(req.asset) as GameObject;
            go.layer = LayerMask.NameToLayer("shop");
            go.AddComponent<ArrowAround>();
            // Passing true keeps the model's world position when it is parented under root.
            go.transform.SetParent(root, true);
            go.SetActive(false);
            bows.Add(go);
        }
        Init();
        canvas.interactable = true;
    }

    // Update is called once per frame
    void Update () {
        // Runs every frame, so the remaining-time label stays current without any other refresh
        // call.
        if (!UserData.GetInstance().HaveOwnArrow(index)) {
            RemainTime.text = string.Empty;
        }
        else {
            // The sign of lastTime picks the label: a positive value shows a converted time
            // string, zero shows nothing and a negative value shows Forever.
            int time = (int)UserData.GetInstance().GetArrowData(index).lastTime;
            if (time > 0) {
                RemainTime.text = GameUtil.ConvertToTimeStr(time);
            }
            else if (time == 0) {
                RemainTime.text = string.Empty;
            }
            else {
                RemainTime.text = "Forever";
            }
        }
    }

    public void Init() {
        if (bows.Count == 0)
            return;
        RefreshBow();
        RefreshUI();
    }

    public void OnClickLeft() {
        index--;
        // Wraps around: left from 1 goes to limite, so with a limite of 4 the order is 1, 4, 3.
        if (index == 0) {
            index = limite;
        }
        
        RefreshBow();
        RefreshUI();
    }
    public void OnClickRight() {
        index++;
        // Right from limite returns to 1.
        if (index == limite + 1) {
            index = 1;
        }
        
        RefreshBow();
        RefreshUI();
    }

    public void RefreshBow() {
        for (int i = 0; i < bows.Count; ++i) {
            // Turns the 1-based index into a list position, so index 3 shows bows[2] and hides
            // every other model.
            if (i + 1 == index) {
                bows[i].SetActive(true);
            }
            else {
                bows[i].SetActive(false);
            }
        }
    }

    public void RefreshUI() {
        Name.text = GameData.GetInstance().arrowData[index].Name;
        Price.text = GameData.GetInstance().arrowData[index].Price.ToString();
        // P1 formats the Defend fraction as a percentage with one decimal, so 0.25 becomes 25.0
        // percent.
        Desc.text = "Anti-wind:  " + string.Format("{0:P1}", GameData.GetInstance().arrowData[index].Defend);

        // There are three button states: owned and equipped shows only Using, owned but not
        // equipped shows only Equip, and not owned shows Buy and Video.
        if (UserData.GetInstance().HaveOwnArrow(index)) {
            Video.SetActive(false);
            if (UserData.GetInstance().HaveEquipArrow(index)) {
                Equip.SetActive(false);
                Buy.SetActive(false);
                Using.SetActive(true);
            }
            else {
                Equip.SetActive(true);
                Buy.SetActive(false);
                Using.SetActive(false);
            }
        }
        else {
            Equip.SetActive(false);
            Buy.SetActive(true);
            Video.SetActive(true);
            Using.SetActive(false);
        }
    }


    public void Clear() {
        if(bows.Count == 0)
            return;
        for (int i = 0; i < bows.Count; ++i) {
            // Destroys the model instances this panel created, then empties the list so a later
            // load starts from zero.
            Destroy(bows[i]);
        }
        bows.Clear();
    }
    public void HideBows() {
        if (bows.Count == 0)
            return;
        for (int i = 0; i < bows.Count; ++i) {
            // A destroyed Unity object tests as false, so models already destroyed are skipped.
            if (bows[i])
                bows[i].SetActive(false);
        }
    }

    public void OnDisable() {
        if(bows != null && bows.Count != 0)
            HideBows();
    }
    /// <summary>
    /// Unity calls this before Start on the first activation. req is still null then, so only
    /// Start's coroutine loads models, and with no models yet nothing is shown.
    /// </summary>
    public void OnEnable() {
        if (bows != null && bows.Count != 0)
            RefreshBow();
        // A deactivation stops LoadBows; it goes on from the models already loaded.
        if (req != null && bows.Count < limite)
            StartCoroutine(LoadBows());
    }

    public void OnEquipClick() {
        UserData.GetInstance().EquipArrow(index);
        RefreshUI();

        MicData data = new MicData("equip");
        MSGCenter.GetInstance().RunListener("PLAY_EFFECT", data);
    }

    public void OnBuyClick() {
        // The price is checked before anything changes. On success the arrow is unlocked, its
        // price is taken off by passing a negative amount to AddCoin, and it is equipped at once.
        if (UserData.GetInstance().GetCoin() >= GameData.GetInstance().arrowData[index].Price) {
            UserData.GetInstance().UnlockArrow(index);
            UserData.GetInstance().AddCoin(-GameData.GetInstance().arrowData[index].Price);
            UserData.GetInstance().EquipArrow(index);
            RefreshUI();

            MicData data = new MicData("equip");
            MSGCenter.GetInstance().RunListener("PLAY_EFFECT", data);
        }
        else {
            // Without enough coins, nothing is bought; the shop is asked to change layer with the
            // argument 1.
            MSGCenter.GetInstance().RunListener("Msg_ShopChangeLayer", 1);
        }
    }

    public void OnClickVideo() {
        if (SDKManager.IsVedioAble()) {
            // Tags the pending video, so OnVideoSuccess here reacts only to this request and not
            // to videos started by other panels.
            SDKManager.videoPos = "unlockarrow";
            SDKManager.PlayVedio();
        }
        else {
            GameObject tips = Instantiate(LoadingManager.GetInstance().GetObject("prefab/ui/tipsPanel")) as GameObject;
            tips.transform.SetParent(transform.parent, false);
            tips.GetComponent<TipsPanel>().txt = "Video is not ready yet!";
        }
    }

    public void OnVideoSuccess(object data) {
        if (SDKManager.videoPos == "unlockarrow") {
            // Unlocks and equips as buying does, but with no coin cost and with 3600 as a second
            // argument.
            UserData.GetInstance().UnlockArrow(index, 3600);
            UserData.GetInstance().EquipArrow(index);
            RefreshUI();

            MicData mic = new MicData("equip");
            MSGCenter.GetInstance().RunListener("PLAY_EFFECT", mic);
        }
    }
}
