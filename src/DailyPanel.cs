/*
 * Seven-day sign-in popup. Start reads the current sign day, sets the buttons from whether the
 * user signed today, slides the panel in from above and pushes it on LayerOderManager until
 * OnDestroy. Signing directly uses mode 1, and signing after a rewarded video reported for "daily"
 * uses mode 2. Either way it calls UserData.Sign, marks that day's item and disables both buttons.
 * SignMode stays set so OnShowEquip can multiply the coin amount it reports.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;


public class DailyPanel : MonoBehaviour , LayerOderInterface {


	

	public RectTransform bg;
	
	public Button BtnObtain;
	public Button BtnDouble;

	public DailyItem[] btns=new DailyItem[7];
	private int day=1;
	private int SignMode=1;
	// Use this for initialization
	void Start ()
	{
		day=UserData.GetInstance().GetSignDayIndex();
		Init();

		// Offset upward so the IntoAct tween to (0,100) slides it down into view.
		bg.anchoredPosition+=new Vector2(0,1700);

		StartCoroutine(IntoAct());

		LayerOderManager.GetInstance().Push(this);
	}

	private void Init()
	{
		// Once signed today, both plain and double sign are disabled.
		if(UserData.GetInstance().IsSignToday())
		{
			 BtnDouble.interactable=false;
			 BtnObtain.interactable=false;
		}
		else
		{
			 BtnObtain.interactable=true;
			 BtnDouble.interactable=true;
		}
	}

	void Awake()
	{
		MSGCenter.GetInstance().Register("Msg_ShowEquip",OnShowEquip);
		MSGCenter.GetInstance().Register("Msg_VideoSuccess",OnVideoSuccess);
	}

	void OnDestroy()
	{
		MSGCenter.GetInstance().Remove("Msg_ShowEquip",OnShowEquip);
		MSGCenter.GetInstance().Remove("Msg_VideoSuccess",OnVideoSuccess);
		LayerOderManager.GetInstance().Remove(this);
	}

	public void OnBack()
	{
		OnClickClose();
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	public void OnClickSign()
	{
		MicData micData=new MicData("dailyaward",false);
		MSGCenter.GetInstance().RunListener("PLAY_EFFECT",micData);
		SignMode=1;
		UserData.GetInstance().Sign(1);
		// day is treated as 1-based: day 1 marks btns[0].
		btns[day-1].Sign();
		Init();
	}

	public void OnClickDouble()
	{
		if(SDKManager.IsVedioAble())
			{
		SDKManager.videoPos="daily";
		SDKManager.PlayVedio();
			}
			else
			{
				GameObject go =Instantiate(LoadingManager.GetInstance().GetObject( "prefab/ui/tipsPanel" )) as GameObject;
				go.transform.SetParent(transform.parent,false);
				go.GetComponent<TipsPanel>().txt= "Video is not ready yet!";
			}
	}

	public void OnVideoSuccess(object data)
	{
		
		// videoPos tells which screen started the video; RevivePanel sets "revive", so only
		// "daily" signs here.
		if(SDKManager.videoPos=="daily")
		{
		SignMode=2;
		UserData.GetInstance().Sign(2);
		btns[day-1].Sign();
		Init();
		}
	}

	public IEnumerator IntoAct()
	{
		yield return new WaitForSeconds(0.3f);
		bg.DOAnchorPos(new Vector2(0,100f),0.3f).SetEase(Ease.OutBack);
			
	}


	public void OutToAct()
	{
		Sequence seq=DOTween.Sequence();
		seq.Append(bg.DOAnchorPos(new Vector2(0,1800),0.3f).SetEase(Ease.OutSine));
		// This second tween goes to the spot already reached, so it holds 0.3 s before the
		// callback; closing takes 0.6 s in all.
		seq.Append(bg.DOAnchorPos(new Vector2(0,1800),0.3f).SetEase(Ease.OutSine));
		seq.AppendCallback(()=>{
			Destroy(this.gameObject);
		});
		seq.SetAutoKill(true);
		seq.Play();
	}

	public void OutToShop()
	{
		Sequence seq=DOTween.Sequence();
		seq.Append(bg.DOAnchorPos(new Vector2(0,1800),0.3f).SetEase(Ease.OutSine));
		seq.Append(bg.DOAnchorPos(new Vector2(0,1800),0.3f).SetEase(Ease.OutSine));
		seq.AppendCallback(()=>{

			GameObject go =Instantiate(LoadingManager.GetInstance().GetObject( "prefab/ui/shopPanel" )) as GameObject;
			go.transform.SetParent(transform.parent,false);
			go.transform.SetAsLastSibling();


			Destroy(this.gameObject);
		});
		seq.SetAutoKill(true);
		seq.Play();
	}

	public void OnClickClose()
	{
		OutToAct();
	}

	public void OnClickShopCoin()
	{
		OutToShop();
	}

	public void OnShowEquip(object data)
	{
		
		// Payload must be a SignConfig; a different type throws on the cast.
		SignConfig config=(SignConfig)data;

		if(config.rewardType==1)
		{
			
			GameObject go =Instantiate(LoadingManager.GetInstance().GetObject( "prefab/ui/tipsPanel" )) as GameObject;
			go.transform.SetParent(transform.parent,false);
			go.transform.SetAsLastSibling();
			// With rewardNum 50 after a video sign (SignMode 2) the tip reads "You got 100
			// coins!".
			go.GetComponent<TipsPanel>().txt="You got "+ (config.rewardNum*SignMode).ToString()+" coins!";
		}
		else
		{
			// Non-coin rewards open the equipment panel with the reward's type and id.
			GameObject go=Instantiate( LoadingManager.GetInstance().GetObject( "prefab/ui/equipPanel")) as GameObject;
			go.transform.SetParent(transform.parent,false);
			go.transform.SetAsLastSibling();
			go.GetComponent<ShowEquipPanel>().EquipType=config.rewardType;
			go.GetComponent<ShowEquipPanel>().EquipId=config.rewardId;
		}
		
	}
	
}
