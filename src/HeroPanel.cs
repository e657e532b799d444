/*
 * Shows the shop's hero models one at a time and, for the hero at index, the buy, equip, in-use
 * and video buttons. LoadBows loads each prefab in turn, parks it hidden under root and, once all
 * are in, calls Init. Left and Right move the 1-based index with wrap-around, and every change
 * runs RefreshBow, then RefreshUI. Purchases, equips and video unlocks go to UserData, then
 * refresh the buttons and send PLAY_EFFECT. The video unlock arrives as the shared
 * Msg_VideoSuccess message, so SDKManager.videoPos tells this panel's videos apart from those of
 * other panels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
public class HeroPanel : MonoBehaviour
{
    public CanvasGroup canvas;
    public Text Name;
    public Text Price;

    public GameObject Buy;
    public GameObject Equip;
    public GameObject Using;
    public GameObject Video;

    public Transform root;
    private ResourceRequest req;

    /// <summary>
    /// Loaded models in prefab order, so bows[0] belongs to index 1.
    /// </summary>
    private List<GameObject> bows = new List<GameObject>();
    /// <summary>
    /// 1-based selection, kept between 1 and limite by the click handlers.
    /// </summary>
    private int index = 1;
    private int limite = GameShare.HeroMax;

    public void Awake()
    {
        MSGCenter.GetInstance().Register("Msg_VideoSuccess", OnVideoSuccess);
    }

    public void OnDestroy()
    {
        MSGCenter.GetInstance().Remove("Msg_VideoSuccess", OnVideoSuccess);
        Clear();
    }

    // Use this for initialization
    void Start()
    {
        // The buttons stay disabled until all models are loaded, because Left and Right step
        // through all limite of them.
        canvas.interactable = false;
        StartCoroutine(LoadBows());
    }

    IEnumerator LoadBows()
    {
        // Starting at bows.Count lets a restarted coroutine skip the models already loaded. Prefab
        // names run from hero_1 to hero_limite.
        for (int i = bows.Count; i < limite; i++)
        {
            string s = "prefab/hero/hero_" + (i + 1);
            req = Resources.LoadAsync(s);
            yield return req;
            while(!req.isDone)
            {
                yield return null;
            }
            GameObject go = Instantiate(req.asset) as GameObject;
            
            go.transform.SetParent(root, true);
            // Each model is turned 180 degrees around Y and stays hidden until RefreshBow picks
            // it.
            go.transform.localEulerAngles = new Vector3(0, 180, 0);
            go.SetActive(false);
            bows.Add(go);
        }
        // Any earlier Init ran with no models and did nothing, so this call shows the first
        // selection.
        Init();
        canvas.interactable = true;
    }


    // Update is called once per frame
    void Update()
    {

    }

    public void Init()
    {
        if (bows.Count == 0) return;
        RefreshBow();
        RefreshUI();
    }


    public void OnClickLeft()
    {
        index--;

        // Wraps from the first hero to the last: with limite 5, index 1 drops to 0 and becomes 5.
        if (index == 0)
        {
            index = limite;
        }

        RefreshBow();
        RefreshUI();
    }

    public void OnClickRight()
    {
        index++;

        // Wraps from the last hero to the first: with limite 5, index 6 becomes 1.
        if (index == (limite + 1))
        {
            index = 1;
        }

        RefreshBow();
        RefreshUI();
    }

    public void RefreshBow()
    {
        // Only bows[index - 1] is shown. If that model is not loaded yet, every model stays
        // hidden.
        for (int i = 0; i < bows.Count; i++)
        {
            if ((i + 1) == index)
            {
                bows[i].SetActive(true);
            }
            else
            {
                bows[i].SetActive(false);
            }
        }
    }

    public void RefreshUI()
    {
        // HeroData is read by the same 1-based index as the models.
        Name.text = GameData.GetInstance().HeroData[index].name;
        var data = GameData.GetInstance().HeroData[index];
        Price.text = data.price.ToString();

        // There are three states. Owned and equipped shows Using, owned only shows Equip, and not
        // owned shows Buy and Video.
        if (UserData.GetInstance().HavaOwnHero(index))
        {
            Video.SetActive(false);
            if (UserData.GetInstance().HaveEquipHero(index))
            {
                Equip.SetActive(false);
                Buy.SetActive(false);
                Using.SetActive(true);
            }
            else
            {
                Equip.SetActive(true);
                Buy.SetActive(false);
                Using.SetActive(false);
            }
        }
        else
        {
            Equip.SetActive(false);
            Buy.SetActive(true);
            Video.SetActive(true);
            Using.SetActive(false);
        }
    }

    public void Clear()
    {
        // Models are destroyed, not just hidden, and the list is emptied, so a later LoadBows
        // would start again from the first prefab.
        if (bows.Count == 0) return;

        for(int i = 0; i < bows.Count; i++)
        {
            Destroy(bows[i]);
        }
        bows.Clear();
    }

    public void HideBows()
    {
        if (bows.Count == 0) return;

        for (int i = 0; i < bows.Count; i++)
        {
            // A model that was already destroyed compares as false and is skipped.
            if (bows[i])
            {
                bows[i].SetActive(false);
            }
        }
    }

    public void OnDisable()
    {
        if (bows != null && bows.Count != 0)
        {
            HideBows();
        }
    }

    public void OnEnable()
    {
        // RefreshBow brings back the model that OnDisable hid. req stays null until LoadBows first
        // runs, so the first OnEnable, which comes before Start, leaves loading to Start.
        if (bows != null && bows.Count != 0)
        {
            RefreshBow();
        }
        // A deactivation stops LoadBows; it goes on from the models already loaded.
        if (req != null && bows.Count < limite)
        {
            StartCoroutine(LoadBows());
        }
    }

    public void OnClickVideo()
    {
        if (SDKManager.IsVedioAble())
        {
            // videoPos is set before the video plays, so OnVideoSuccess can tell this unlock apart
            // from other panels' videos.
            SDKManager.videoPos = "unlockhero";
            SDKManager.PlayVedio();
        }
        else
        {
            GameObject tips = Instantiate(LoadingManager.GetInstance().GetObject("prefab/ui/tipsPanel")) as GameObject;
            tips.transform.SetParent(transform.parent, false);
            tips.GetComponent<TipsPanel>().txt = "Video is not ready yet!";
        }
    }

    public void OnVideoSuccess(object data)
    {
        // Every listener of Msg_VideoSuccess is called, and only a video started by this panel's
        // OnClickVideo passes this check.
        if(SDKManager.videoPos == "unlockhero")
        {
            // A video unlock also equips the hero at once.
            UserData.GetInstance().UnlockHero(index);
            UserData.GetInstance().EquipHero(index);
            RefreshUI();
            MSGCenter.GetInstance().RunListener("PLAY_EFFECT", new MicData("equip" ,false));
        }
    }

    public void OnEquipClick()
    {
        UserData.GetInstance().EquipHero(index);
        RefreshUI();
        var data = new MicData("equip", false);
        MSGCenter.GetInstance().RunListener("PLAY_EFFECT", data);
    }

    public void OnBuyClick()
    {
        // With enough coins, the hero is unlocked, the price is taken off through a negative
        // AddCoin, and the hero is equipped and refreshed. With too few coins, Msg_ShopChangeLayer
        // with 1 makes shopPanel switch to its coin layer.
        if (UserData.GetInstance().GetCoin() >= GameData.GetInstance().HeroData[index].price)
        {
            UserData.GetInstance().UnlockHero(index);
            UserData.GetInstance().AddCoin(-GameData.GetInstance().HeroData[index].price);
            UserData.GetInstance().EquipHero(index);
            RefreshUI();

            var data = new MicData("equip", false);
            MSGCenter.GetInstance().RunListener("PLAY_EFFECT", data);
        }
        else
        {
            MSGCenter.GetInstance().RunListener("Msg_ShopChangeLayer", 1);
        }
    }
}
