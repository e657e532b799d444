/*
 * Fakes matchmaking for a PVP round. Start picks a random wait, opponent sex and robot loadout and
 * stores the loadout in GameConfig.PlayerData, while Update counts the seconds shown. When the
 * wait ends, it invents an opponent name and stores it and the sex in GameConfig, where the game
 * and result panels read them. It then shows the versus view and, two seconds later, destroys the
 * panel's grandparent and asks for the game scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class PvpMatchPanel : MonoBehaviour
{
    bool matched = false;
    float matchTime;
    float elapsed;
    public Text PlayerName;
    public GameObject SelfCoin;
    public GameObject PlayerCoin;
    public Text SelfNum;
    public Text PlayerNum;
    public GameObject SelfNan;
    public GameObject SelfNv;
    public GameObject PlayerNan;
    public GameObject PlayerNv;
    public GameObject SexShadow;
    public GameObject Search;
    public GameObject Vs;
    public Text time;
    int playerSex = 1;
    // Use this for initialization
    void Start()
    {
        // The float range gives a wait anywhere from 5 to 20 seconds; the integer range for sex
        // excludes its upper bound, giving 1 or 2.
        matchTime = Random.Range(5f, 20f);
        elapsed = 0;
        playerSex = Random.Range(1, 3);
        //对局机器人的数据
        DataDefine dataDefine = new DataDefine();
        int t = GameConfig.GetInstance().pvpConfig.id;
        // Higher PVP tiers raise the robot's lowest bow: tier 1 draws 1 to 4, tier 2 draws 2 to 4,
        // tier 3 draws 3 to 4, and any other id gets a fixed 4.
        if (t == 1)
        {
            dataDefine.EquipBow = Random.Range(1, 5);
        }
        else if (t == 2)
        {
            dataDefine.EquipBow = Random.Range(2, 5);
        }
        else if (t == 3)
        {
            dataDefine.EquipBow = Random.Range(3, 5);
        }
        else
        {
            dataDefine.EquipBow = 4;
        }
        // Arrow 1 to 6 and effect 0 to 3, again excluding the upper bounds.
        dataDefine.EquipArrow = Random.Range(1, 7);
        dataDefine.EquipEffect = Random.Range(0, 4);
        dataDefine.EquipHero = playerSex;
        GameConfig.GetInstance().PlayerData = dataDefine;
        InitUI();
    }

    // Update is called once per frame
    void Update()
    {
        if (!matched)
        {
            elapsed += Time.deltaTime;
            time.text = ((int)elapsed).ToString();
            if (elapsed >= matchTime)
            {
                // Setting matched stops further counting, so the name, sound and coroutine fire a
                // single time.
                matched = true;
                // Names range from Player10 to Player99998.
                int t = Random.Range(10, 99999);
                string s = "Player" + t.ToString();
                PlayerName.text = s;
                GameConfig.GetInstance().sex = playerSex;
                GameConfig.GetInstance().PlayerId = s;
                if (playerSex == 1)
                {
                    PlayerNan.SetActive(true);
                    PlayerNv.SetActive(false);
                }
                else
                {
                    PlayerNan.SetActive(false);
                    PlayerNv.SetActive(true);
                }
                SexShadow.SetActive(false);
                SelfCoin.SetActive(true);
                PlayerCoin.SetActive(true);
                Search.SetActive(false);
                Vs.SetActive(true);
                MSGCenter.GetInstance().RunListener("Msg_HidePvpBack", null);
                MicData musicData = new MicData("match",false);
                MSGCenter.GetInstance().RunListener("PLAY_EFFECT", musicData);
                StartCoroutine(DelayStart());

            }
        }
    }
    public IEnumerator DelayStart()
    {
        

        yield return new WaitForSeconds(2f);

        // Removes the whole match UI two levels up before requesting the game scene.
        Destroy(transform.parent.parent.gameObject);
        MSGCenter.GetInstance().RunListener("Msg_GoTo", "game");
        
    }
    public void InitUI()
    {
        PlayerName.text = "Waiting";
        SelfCoin.SetActive(false);
        PlayerCoin.SetActive(false);
        if (UserData.GetInstance().GetEquipHero() == 1)
        {
            SelfNan.SetActive(true);
            SelfNv.SetActive(false);
        }
        else
        {
            SelfNan.SetActive(false);
            SelfNv.SetActive(true);
        }
        // Both sides show the same entry fee from the PVP config.
        SelfNum.text = GameConfig.GetInstance().pvpConfig.Fee.ToString();
        PlayerNum.text = GameConfig.GetInstance().pvpConfig.Fee.ToString();
        PlayerNan.SetActive(false);
        PlayerNv.SetActive(false);
        Search.SetActive(true);
        Vs.SetActive(false);
        time.text = "0";
    }
}
