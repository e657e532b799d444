/*
 * Shows the PVP result. InitUI, run from Start, draws both avatars, decides the winner from the
 * bullseye totals in GameConfig, shows the pot and may show an opponent chat line. Buttons return
 * to the PVP menu, fire Msg_Retry for a rematch, or post one of five fixed chat lines for the
 * local player. The panel is on LayerOderManager's stack while alive, and its OnBack acts like the
 * back button.
 */
using UnityEngine;
using UnityEngine.UI;

public class PvpOverPanel : MonoBehaviour, LayerOderInterface
{
    public Text YouCoin;
    public Text PlayerCoin;
    public GameObject YouWin;
    public GameObject YouLose;
    public GameObject PlayerWin;
    public GameObject PlayerLose;
    public GameObject TalkPanel;
    public GameObject YouTalk;
    public GameObject PlayerTalk;
    public Text YouTxt;
    public Text PlayerTxt;
    public Text PlayerName;
    public GameObject YouNan;
    public GameObject YouNv;
    public GameObject PlayerNan;
    public GameObject PlayerNv;
    public void OnDestroy()
    {
        LayerOderManager.GetInstance().Remove(this);
    }
    void Start()
    {
        InitUI();
        LayerOderManager.GetInstance().Push(this);
    }
    // Update is called once per frame
    void Update()
    {

    }

    public void OnBack()
    {
        OnClickBack();
    }

    public void InitUI()
    {
        PlayerName.text = GameConfig.GetInstance().PlayerId;
        if (UserData.GetInstance().GetEquipHero() == 1)
        {
            YouNan.SetActive(true);
            YouNv.SetActive(false);
        }
        else
        {
            YouNv.SetActive(true);
            YouNan.SetActive(false);
        }
        if (GameConfig.GetInstance().sex == 1)
        {
            PlayerNan.SetActive(true);
            PlayerNv.SetActive(false);
        }
        else
        {
            PlayerNv.SetActive(true);
            PlayerNan.SetActive(false);
        }
        // r is 0 to 10, so 6 to 10 shows the opponent's line, 5 draws out of 11.
        int r = Random.Range(0, 11);
        // Ties go to the local player; the winner is shown both fees, so a fee of 100 displays 200
        // and the loser 0.
        if (GameConfig.GetInstance().TotalBull >= GameConfig.GetInstance().TotalBullPlayer1)
        {
            YouWin.SetActive(true);
            YouLose.SetActive(false);
            PlayerWin.SetActive(false);
            PlayerLose.SetActive(true);
            YouCoin.text = (GameConfig.GetInstance().pvpConfig.Fee * 2).ToString();
            PlayerCoin.text = "0";
            if (r > 5)
            {
                PlayerSay("Well done!");
            }
        }
        else
        {
            YouWin.SetActive(false);
            YouLose.SetActive(true);
            PlayerWin.SetActive(true);
            PlayerLose.SetActive(false);
            PlayerCoin.text = (GameConfig.GetInstance().pvpConfig.Fee * 2).ToString();
            YouCoin.text = "0";
            if (r > 5)
            {
                PlayerSay("Thanks!");
            }
        }
    }

    public void OnClickBack()
    {
        MSGCenter.GetInstance().RunListener("Msg_GoTo", "pvp");
        Destroy(gameObject);
    }
    public void OnClickTalk()
    {
        if (TalkPanel.activeSelf)
        {
            TalkPanel.SetActive(false);
        }
        else
        {
            TalkPanel.SetActive(true);
        }
    }
    public void YouSay(string s)
    {
        YouTalk.SetActive(true);
        YouTxt.text = s;
    }
    public void PlayerSay(string s)
    {
        PlayerTalk.SetActive(true);
        PlayerTxt.text = s;
    }
    public void OnClickRematch()
    {
        // GamePanelPvp resets its score slots on Msg_Retry; this panel then destroys itself.
        MSGCenter.GetInstance().RunListener("Msg_Retry", null);
        Destroy(gameObject);
    }
    public void OnClickNice()
    {
        // Each chat button closes the picker and shows its line in the local speech bubble,
        // replacing any earlier line.
        TalkPanel.SetActive(false);
        YouSay("Nice try!");
    }
    public void OnClickOops()
    {
        TalkPanel.SetActive(false);
        YouSay("Oopsie!!");
    }
    public void OnClickThanks()
    {
        TalkPanel.SetActive(false);
        YouSay("Thanks!");
    }
    public void OnClickWell()
    {
        TalkPanel.SetActive(false);
        YouSay("Well done!");
    }
    public void OnClickClose()
    {
        TalkPanel.SetActive(false);
        YouSay("So close!");
    }
}
