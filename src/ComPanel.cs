/*
 * Shows one of five shop items at a time, picked by index 1 to 5 through the left and right
 * arrows, which wrap around. RefreshUI rebuilds the whole panel from GameData prices and UserData
 * ownership. Item 1 is a quiver upgrade with levels up to 5, item 2 is a one-time purchase, and
 * items 3 to 5 are effects that are bought once and then equipped. OnEquipClick buys or equips the
 * current item and then calls RefreshUI again, so the buttons and labels match the new state.
 */
using UnityEngine;
using UnityEngine.UI;
public class ComPanel : MonoBehaviour
{
    public Text comName;
    public Text Price;
    public Text Equip;
    public GameObject PriceRoot;//含有金币和价格的GameObject
    public Button coin;

    public GameObject quiver;
    public GameObject miaozhun;
    public GameObject eff1;
    public GameObject eff2;
    public GameObject eff3;

    public QuiverPanel quiverpanel;

    public Text desc;
    public GameObject desc1;

    public ShopToggleGroup tgroup;

    /// <summary>
    /// The current item stays in 1..5 because both arrow handlers wrap it: stepping left from 1
    /// gives 5, and stepping right from 5 gives 1.
    /// </summary>
    int index = 1;

    public void Awake()
    {

    }

    public void OnDestroy()
    {
    }
    // Use this for initialization
    void Start()
    {
        RefreshUI();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnClickLeft()
    {
        index--;
        if (index == 0)
        {
            index = 5;
        }
        RefreshUI();
    }

    public void OnClickRight()
    {
        index++;
        if (index == 6)
        {
            index = 1;
        }
        RefreshUI();
    }


    public void RefreshUI()
    {
        // Every preview object is hidden first, so that only the current item's preview is turned
        // back on below.
        quiver.SetActive(false);
        miaozhun.SetActive(false);
        eff1.SetActive(false);
        eff2.SetActive(false);
        eff3.SetActive(false);

        comName.text = GameData.GetInstance().comData[index].Name;

        if (index == 1)//箭袋
        {
            // Level 5 has no next entry to price, so the buy button is disabled and both labels
            // read Max.
            if (UserData.GetInstance().GetJiandaiLevel() == 5)//箭袋等级满级
            {
                desc.text = "The Initial arrow +" + UserData.GetInstance().GetJiandaiLevel().ToString();
                PriceRoot.SetActive(false);
                Price.text = "Max";
                coin.interactable = false;

                Equip.gameObject.SetActive(true);
                Equip.text = "Max";
            }
            else
            {
                desc.text = "The Initial arrow +" + (UserData.GetInstance().GetJiandaiLevel() + 1).ToString();
                // This prices the next level: at level 2 the text reads +3 and the price comes
                // from quiverData[3]. The button is enabled only when the coin balance covers that
                // price.
                int price = GameData.GetInstance().quiverData[UserData.GetInstance().GetJiandaiLevel() + 1].Price;

                if (UserData.GetInstance().GetCoin() >= price)
                {
                    coin.interactable = true;
                }
                else
                {
                    coin.interactable = false;
                }
                PriceRoot.SetActive(true);
                Equip.gameObject.SetActive(false);
                Price.text = GameData.GetInstance().quiverData[UserData.GetInstance().GetJiandaiLevel() + 1].Price.ToString();
            }

            quiver.SetActive(true);
            quiverpanel.RefreshUI();

        }
        else if (index == 2)//瞄准镜
        {
            desc.text = "The score = 10";
            if (UserData.GetInstance().HaveMiaozhun())
            {
                PriceRoot.SetActive(false);
                coin.interactable = false;

                Equip.gameObject.SetActive(true);
                Equip.text = "Equiped";
            }
            else
            {
                int price = GameData.GetInstance().comData[index].Price;

                if (UserData.GetInstance().GetCoin() >= price)
                {
                    coin.interactable = true;
                }
                else
                {
                    coin.interactable = false;
                }
                PriceRoot.SetActive(true);
                Equip.gameObject.SetActive(false);
                Price.text = GameData.GetInstance().comData[index].Price.ToString();
            }
            miaozhun.SetActive(true);
        }
        else
        {
            desc.text = string.Empty;
            if (index == 3)
                eff1.SetActive(true);
            else if (index == 4)
                eff2.SetActive(true);
            else
                eff3.SetActive(true);

            // An effect has three states. If it is not owned, the price shows; if it is owned but
            // not equipped, the button is enabled and labelled Equip; if it is equipped, the
            // button is disabled.
            if (UserData.GetInstance().HaveOwnEffect(index))
            {
                if (UserData.GetInstance().HaveEquipEffect(index))
                {
                    PriceRoot.SetActive(false);
                    coin.interactable = false;

                    Equip.gameObject.SetActive(true);
                    Equip.text = "Equiped";
                }
                else
                {
                    PriceRoot.SetActive(false);
                    coin.interactable = true;

                    Equip.gameObject.SetActive(true);
                    Equip.text = "Equip";
                }
            }
            else
            {
                int price = GameData.GetInstance().comData[index].Price;

                if (UserData.GetInstance().GetCoin() >= price)
                {
                    coin.interactable = true;
                }
                else
                {
                    coin.interactable = false;
                }
                PriceRoot.SetActive(true);
                Equip.gameObject.SetActive(false);
                Price.text = GameData.GetInstance().comData[index].Price.ToString();
            }

        }

        // The extra description shows only for item 2.
        if (index == 2)
            desc1.SetActive(true);
        else
            desc1.SetActive(false);

        // Passes the current index so the toggle group reflects the same item.
        tgroup.RefreshToggle(index);
    }
    public void OnDisable()
    {
    }
    public void OnEnable()
    {
    }

    /// <summary>
    /// 装备
    /// </summary>
    public void OnEquipClick()
    {
        if (index == 1)
        {
            // The price is read at the current level plus one before UpgradeJiandai raises the
            // level; swapping these two calls would charge the following level's price instead.
            UserData.GetInstance().AddCoin(-GameData.GetInstance().quiverData[UserData.GetInstance().GetJiandaiLevel() + 1].Price);
            UserData.GetInstance().UpgradeJiandai();
            RefreshUI();
        }
        else if (index == 2)
        {
            UserData.GetInstance().AddCoin(-GameData.GetInstance().comData[index].Price);
            UserData.GetInstance().AddMiaozhun();
            RefreshUI();
        }
        else
        {
            // Only an unowned effect is charged and unlocked. An owned effect is just equipped, so
            // pressing Equip on it costs nothing.
            if (!UserData.GetInstance().HaveOwnEffect(index))
            {
                UserData.GetInstance().AddCoin(-GameData.GetInstance().comData[index].Price);
                //购买
                UserData.GetInstance().UnlockEffect(index);
            }
            //装备
            UserData.GetInstance().EquipEffect(index);
            RefreshUI();
        }

    }
}
