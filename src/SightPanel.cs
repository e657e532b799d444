/*
 * Runs the same carousel as the hero panel, here for scope models. LoadBows loads the prefabs one
 * at a time under root, and Left and Right wrap the 1-based index. RefreshBow and RefreshUI then
 * show the selected model and its buy, equip, in-use or video buttons. Each model gets an
 * ArrowAround component. Update shows, every frame, how long the selected scope stays owned. A
 * coin purchase unlocks with -1 and a video with 3600, and videoPos "unlocksight" keeps this
 * panel's Msg_VideoSuccess apart from other panels'.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SightPanel : MonoBehaviour
{
    public CanvasGroup canvas;
    public Text Name;
    public Text Price;
    public Text RemainTime;

    public Text Desc;
    
    public GameObject Buy;
    public GameObject Equip;
    public GameObject Using;
    public GameObject Video;

    public Transform root;
    private ResourceRequest req;

    /// <summary>
    /// Loaded scope models in prefab order, so bows[0] belongs to index 1.
    /// </summary>
    private List<GameObject> bows = new List<GameObject>();
    private int index = 1;
    private int limite = GameShare.SightMax;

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
        // The buttons stay disabled until all scope models are loaded, because Left and Right
        // step through all limite of them.
        canvas.interactable = false;
        StartCoroutine(LoadBows());
    }

    IEnumerator LoadBows()
    {
        // Starting at bows.Count lets a restarted coroutine skip the models already loaded. Prefab
        // names run from maozhun_1 to maozhun_limite.
        for (int i = bows.Count; i < limite; i++)
        {
            string s = "prefab/miaozhun/maozhun_" + (i + 1);
            req = Resources.LoadAsync(s);
            yield return req;
            while (!req.isDone)
            {
                yield return null;
            }
            GameObject go = Instantiate(req.asset) as GameObject;
            go.AddComponent<ArrowAround>();
            go.transform.SetParent(root, true);
            go.SetActive(false);
            bows.Add(go);
        }
        Init();
        canvas.interactable = true;
    }


    // Update is called once per frame
    void Update()
    {
        // For a scope that is not owned, the remaining-time text is blanked.
        if(!UserData.GetInstance().HaveOwnSight(index))
        {
            RemainTime.text = string.Empty;
            return;
        }

        SightData sightData = UserData.GetInstance().GetSightData(index);
        // The value is truncated to an int: a lastTime of 125.9 becomes 125 and goes through
        // ConvertToTimeStr. A value of 0 blanks the text, and a negative value such as -1 reads
        // Forever.
        int remain = (int)sightData.lastTime;

        if (remain > 0)
        {
            RemainTime.text = GameUtil.ConvertToTimeStr(remain);
        } else if (remain == 0)
        {
            RemainTime.text = string.Empty;
        }
        else
        {
            RemainTime.text = "Forever";
        }
        
    }

    public void Init()
    {
        // Does nothing until LoadBows has loaded a model; LoadBows calls Init again once loading is
        // done.
        if (bows.Count == 0) return;
        RefreshBow();
        RefreshUI();
    }


    public void OnClickLeft()
    {
        index--;

        // With limite 4, stepping left from index 1 reaches 0, which becomes 4.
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

        // With limite 4, index 5 becomes 1.
        if (index == (limite + 1))
        {
            index = 1;
        }

        RefreshBow();
        RefreshUI();
    }

    public void RefreshBow()
    {
        for (int i = 0; i < bows.Count; i++)
        {
            // Only bows[index - 1] is shown. If it is not loaded yet, none are.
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
        // miaozhunqiData is read by the same 1-based index, and Desc adds the zoom value.
        Name.text = GameData.GetInstance().miaozhunqiData[index].Name;

        var data = GameData.GetInstance().miaozhunqiData[index];
        Price.text = data.Price.ToString();
        Desc.text = "Zoom:  " + GameData.GetInstance().miaozhunqiData[index].zoom;
        // Owned and equipped shows Using, owned only shows Equip, and not owned shows Buy and
        // Video.
        if (UserData.GetInstance().HaveOwnSight(index))
        {
            Video.SetActive(false);
            if (UserData.GetInstance().HaveEquipSight(index))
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
        // Destroys the models and empties the list, so LoadBows would load from the first prefab
        // again.
        if (bows.Count == 0) return;

        for (int i = 0; i < bows.Count; i++)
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
            // Destroyed models compare as false and are skipped.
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
        // RefreshBow brings back the model OnDisable hid. req is null until LoadBows first runs,
        // so the first OnEnable, before Start, leaves loading to Start.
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

    public void OnEquipClick()
    {
        UserData.GetInstance().EquipSight(index);
        RefreshUI();
        var data = new MicData("equip", false);
        MSGCenter.GetInstance().RunListener("PLAY_EFFECT", data);
    }

    public void OnBuyClick()
    {
        // With enough coins, the scope is unlocked with -1, the price is taken off through a
        // negative AddCoin, and the scope is equipped and refreshed. With too few coins,
        // Msg_ShopChangeLayer with 1 switches the shop to its coin layer.
        if (UserData.GetInstance().GetCoin() >= GameData.GetInstance().miaozhunqiData[index].Price)
        {
            UserData.GetInstance().UnlockSight(index, -1);
            UserData.GetInstance().AddCoin(-GameData.GetInstance().miaozhunqiData[index].Price);
            UserData.GetInstance().EquipSight(index);
            RefreshUI();
            var data = new MicData("equip", false);
            MSGCenter.GetInstance().RunListener("PLAY_EFFECT", data);
        }
        else
        {
            MSGCenter.GetInstance().RunListener("Msg_ShopChangeLayer", 1);
        }
    }

    public void OnClickVideo()
    {
        if (SDKManager.IsVedioAble())
        {
            // The tag is set before playing, and OnVideoSuccess acts only while it still reads
            // "unlocksight".
            SDKManager.videoPos = "unlocksight";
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
        if (SDKManager.videoPos == "unlocksight")
        {
            // A video unlock passes 3600 where a purchase passes -1, and it equips the scope at
            // once.
            UserData.GetInstance().UnlockSight(index, 3600);
            UserData.GetInstance().EquipSight(index);
            RefreshUI();
            MSGCenter.GetInstance().RunListener("PLAY_EFFECT", new MicData("equip", false));
        }
    }
}
