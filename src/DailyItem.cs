/*
 * Shows one day of the sign-in rewards: Awake looks up the SignConfig for day, and Start shows the
 * day number, a signed mark from UserData, and either a coin amount or an equipment name with a
 * duration in hours. Sign only turns the mark on.
 */
using UnityEngine;
using UnityEngine.UI;





public class DailyItem : MonoBehaviour {


	public Text DayText;
	public Text CoinNum;
	public Text EquipName;
	public GameObject CoinImg;
	public GameObject EquipImg;
	public GameObject TimeBg;
	public Text TimeText;

	public GameObject Mark;



	public int day=1;
	SignConfig config;

	void Awake()
	{
		// day must be set before Awake, because the config is read here and not again.
		config = GameData.GetInstance().SignData[day];
	}


	// Use this for initialization
	void Start () {
		Init();
	}

	// Update is called once per frame
	void Update () {
	
	}

	private void Init()
	{
		DayText.text=day.ToString();
		if(UserData.GetInstance().IsSign(day))
		{
			Mark.SetActive(true);
		}
		else
		{
			Mark.SetActive(false);
		}

		if(config.rewardType==1)
		{
			CoinImg.SetActive(true);
			EquipImg.SetActive(false);
			CoinNum.gameObject.SetActive(true);
			EquipName.gameObject.SetActive(false);
			CoinNum.text= config.rewardNum.ToString();
			TimeBg.SetActive(false);
		}
		else 
		{
			CoinImg.SetActive(false);
			EquipImg.SetActive(true);

			CoinNum.gameObject.SetActive(false);

			EquipName.gameObject.SetActive(true);
			// Type 2 reads bowData, 3 arrowData and 4 miaozhunqiData; any other type leaves
			// EquipName's text as it was.
			if(config.rewardType==2)
			{
				EquipName.text=  GameData.GetInstance().bowData[config.rewardId].Name;
			}
			else if (config.rewardType==3)
			{
				EquipName.text= GameData.GetInstance().arrowData[config.rewardId].Name; 
			
			}
			else if (config.rewardType==4)
			{
				EquipName.text= GameData.GetInstance().miaozhunqiData[config.rewardId].Name;
			}

			TimeBg.SetActive(true);
			// Seconds shown as hours, so a rewardTime of 7200 shows "2H".
			TimeText.text= (config.rewardTime/3600).ToString()+"H";
		}

	}



	//sign

	public void Sign()
	{
		Mark.SetActive(true);
	}


}
