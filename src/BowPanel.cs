/*
 * Runs the bow page of the shop. Start places the rotate parent and a coroutine loads each bow
 * prefab in order under it, resetting each one's local transform and hiding it, then Init shows
 * the selected bow and unlocks the controls. The 1-based index selects both bows[index - 1] and
 * the bowData and UserData entries, and the left and right buttons step it with wrap-around. After
 * loading and after each step, Msg_ChangeBowTab is broadcast. Buying, equipping and rewarded
 * videos update UserData and redraw the buttons, and the video result is matched through
 * SDKManager.videoPos.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BowPanel : MonoBehaviour {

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
    /// Bow models in load order; entry i is gong_(i + 1).
    /// </summary>
    List<GameObject> bows = new List<GameObject>();

    public Transform rotate;

    /// <summary>
    /// The current selection, kept in 1..limite.
    /// </summary>
    int index = 1;
    int limite = GameShare.BowMax;

    /// <summary>
    /// A static flag read once by Init: when set, Init clears it and moves one bow to the right, so
    /// the page opens on the second bow instead of the first.
    /// </summary>
    public static bool scroll2Next = false;

    ResourceRequest req;
    // Use this for initialization
    public void Awake() {
        // Every listener to this message sees each video success, so OnVideoSuccess checks
        // videoPos before acting.
        MSGCenter.GetInstance().Register("Msg_VideoSuccess", OnVideoSuccess);
    }
    public void OnDestroy() {
        MSGCenter.GetInstance().Remove("Msg_VideoSuccess", OnVideoSuccess);
        Clear();
    }
    void Start () {
        // Locked until LoadBows has built every model and called Init.
        canvas.interactable = false;
        // Fixes where the parent sits before any bow is attached, so all models share one
        // placement.
        rotate.position = new Vector3(0, -0.08f, -0.341f);
        StartCoroutine(LoadBows());
    }
	
	IEnumerator LoadBows() {
        // Resumes from the current count, so a coroutine restarted by OnEnable loads only the bows
        // still missing.
        for (int i = bows.Count; i < limite; ++i) {
            string path = "prefab/bow/" + "gong_" + (i + 1);
            req = Resources.LoadAsync<Object>(path);
            yield return req;
            while (!req.isDone) {
                yield return null;
            }
            GameObject go = Instantiate(req.asset) as GameObject;
            // After parenting, the local rotation, position and scale are reset, so each prefab's
            // own transform is replaced and every bow sits 0.4 ahead on z of rotate.
            go.transform.SetParent(rotate, true);
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localPosition = new Vector3(0, 0, 0.4f);
            go.transform.localScale = Vector3.one;
            go.SetActive(false);
            bows.Add(go);
        }
        Init();

        // Listeners hear about the selection once loading ends, and again after each left or right
        // step.
        MSGCenter.GetInstance().RunListener("Msg_ChangeBowTab", null);
        canvas.interactable = true;
    }

    // Update is called once per frame
    void Update () {
        // Runs every frame so the countdown label keeps updating.
        if (!UserData.GetInstance().HaveOwnBow(index)) {
            RemainTime.text = string.Empty;
        }
        else {
            // A positive lastTime shows the converted time, zero shows nothing and a negative
            // value shows Forever.
            int time = (int)UserData.GetInstance().GetBowData(index).lastTime;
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
        // The flag is cleared before OnClickRight so the skip happens only once; OnClickRight also
        // redraws and broadcasts the tab change.
        if (scroll2Next) {
            scroll2Next = false;
            OnClickRight();
        }
    }

    public void OnClickLeft() {
        index--;
        // Left from 1 wraps to limite; with a limite of 3 the order is 1, 3, 2.
        if (index == 0) {
            index = limite;
        }

        RefreshBow();
        RefreshUI();

        MSGCenter.GetInstance().RunListener("Msg_ChangeBowTab", null);
    }
    public void OnClickRight() {
        index++;
        // Right from limite wraps back to 1.
        if (index == limite + 1) {
            index = 1;
        }

        RefreshBow();
        RefreshUI();

        MSGCenter.GetInstance().RunListener("Msg_ChangeBowTab", null);
    }

    public void RefreshBow() {
        for (int i = 0; i < bows.Count; ++i) {
            // Shows only the model at index - 1, so index 2 shows bows[1].
            if (i + 1 == index) {
                bows[i].SetActive(true);
            }
            else {
                bows[i].SetActive(false);
            }
        }
    }

    public void RefreshUI() {
        Name.text = GameData.GetInstance().bowData[index].Name;
        Price.text = GameData.GetInstance().bowData[index].Price.ToString();
        // Power is printed with a metre suffix, so 50 gives "Range:  50 m".
        Desc.text = "Range:  " + GameData.GetInstance().bowData[index].Power + " m";

        // Owned and equipped shows Using, owned but not equipped shows Equip, and not owned shows
        // Buy and Video.
        if (UserData.GetInstance().HaveOwnBow(index)) {
            Video.SetActive(false);
            if (UserData.GetInstance().HaveEquipBow(index)) {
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


    /// <summary>
    /// Destroys the instances this panel made and empties the list.
    /// </summary>
    public void Clear() {
        if (bows.Count == 0)
            return;
        for (int i = 0; i < bows.Count; ++i) {
            Destroy(bows[i]);
        }
        bows.Clear();
    }
    public void HideBows() {
        if (bows.Count == 0)
            return;
        for (int i = 0; i < bows.Count; ++i) {
            // Skips entries that Unity has already destroyed.
            if(bows[i])
                bows[i].SetActive(false);
        }
    }

    public void OnDisable() {
        if (bows != null && bows.Count != 0)
            HideBows();
    }
    /// <summary>
    /// Before Start, req is null, so the first enable does not start a second loader next to
    /// Start's.
    /// </summary>
    public void OnEnable() {
        if (bows != null && bows.Count != 0)
            RefreshBow();
        // A deactivation stops LoadBows; it goes on from the models already loaded.
        if (req != null && bows.Count < limite)
            StartCoroutine(LoadBows());
    }

    public void OnEquipClick() {
        UserData.GetInstance().EquipBow(index);
        RefreshUI();

        MicData data = new MicData("equip");
        MSGCenter.GetInstance().RunListener("PLAY_EFFECT", data);
    }

    public void OnBuyClick() {
        // Affordability is checked first. The bow is then unlocked, its price is subtracted
        // through a negative AddCoin, and it is equipped.
        if (UserData.GetInstance().GetCoin() >= GameData.GetInstance().bowData[index].Price) {
            UserData.GetInstance().UnlockBow(index);
            UserData.GetInstance().AddCoin(-GameData.GetInstance().bowData[index].Price);
            UserData.GetInstance().EquipBow(index);
            RefreshUI();

            MicData data = new MicData("equip");
            MSGCenter.GetInstance().RunListener("PLAY_EFFECT", data);
        }
        else {
            // With too few coins, the shop is sent the layer-change message with 1.
            MSGCenter.GetInstance().RunListener("Msg_ShopChangeLayer", 1);
        }
    }

    public void OnClickVideo() {
        if (SDKManager.IsVedioAble()) {
            // This tag is what OnVideoSuccess compares against.
            SDKManager.videoPos = "unlockbow";
            SDKManager.PlayVedio();
        }
        else {
            GameObject tips = Instantiate(LoadingManager.GetInstance().GetObject("prefab/ui/tipsPanel")) as GameObject;
            tips.transform.SetParent(transform.parent, false);
            tips.GetComponent<TipsPanel>().txt = "Video is not ready yet!";
        }
    }

    public void OnVideoSuccess(object data) {
        if (SDKManager.videoPos == "unlockbow") {
            // Grants the bow with 3600 as a second argument and equips it, at no coin cost.
            UserData.GetInstance().UnlockBow(index, 3600);
            UserData.GetInstance().EquipBow(index);
            RefreshUI();

            MicData mic = new MicData("equip");
            MSGCenter.GetInstance().RunListener("PLAY_EFFECT", mic);
        }
    }

}
