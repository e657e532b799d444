/*
 * Shop window with a coin layer and an equipment layer, the second split into bow, arrow, sight
 * and hero tabs. Toggles, messages and OnClickCoin all end up setting layerIndex or tabIndex and
 * calling InitLayer or InitTab. These activate one panel, call its Init and move shopCam to match.
 * Start slides the window in and pushes it onto LayerOderManager. Back slides it out and destroys
 * it, and OnDestroy removes the listeners and the LayerOderManager entry.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class shopPanel : MonoBehaviour, LayerOderInterface
{
	public Toggle BowTab;
	public Toggle ArrowTab;
	public Toggle SightTab;
	public Toggle HeroTab;

	public GameObject BowPanel;
	public GameObject ArrowPanel;
	public GameObject SightPanel;
	public GameObject HeroPanel;

	/// <summary>
	/// 1 is the coin layer and any other value the equipment layer. It can be set through
	/// LayerIndex before Start reads it.
	/// </summary>
	private int layerIndex = 1;
	public int LayerIndex { get { return layerIndex; } set { layerIndex = value; } }
	/// <summary>
	/// 1 is bow, 2 arrow, 3 sight, and any other value hero.
	/// </summary>
	private int tabIndex = 1;
	public int TabIndex { get { return tabIndex; } set { tabIndex = value; } }
	public Toggle CoinTab;
	public Toggle EquiTab;
	public GameObject CoinLayer;
	public GameObject EquipLayer;

	public RectTransform bg;

	public ShopCamera shopCam;
	// Set by the first Back, so the window slides out and is destroyed once.
	bool act;

	public void Awake()
	{
		MSGCenter.GetInstance().Register("Msg_ShopChangeTab", OnTabChange);
		MSGCenter.GetInstance().Register("Msg_ShopChangeLayer", OnLayerChange);
	}

	public void OnDestroy()
	{
		MSGCenter.GetInstance().Remove("Msg_ShopChangeTab", OnTabChange);
		MSGCenter.GetInstance().Remove("Msg_ShopChangeLayer", OnLayerChange);
		LayerOderManager.GetInstance().Remove(this);
	}

	// Use this for initialization
	void Start ()
	{
		// Listeners are added before isOn is set, so toggles whose value changes run their
		// handlers.
		CoinTab.onValueChanged.AddListener(OnCoinLayerChange);
		BowTab.onValueChanged.AddListener(OnBowTabChange);
		ArrowTab.onValueChanged.AddListener(OnArrowTabChange);
		SightTab.onValueChanged.AddListener(OnSightTabChange);
		HeroTab.onValueChanged.AddListener(OnHeroTabChange);

		if(layerIndex == 1)
		{
			CoinTab.isOn = true;
			EquiTab.isOn = false;
		}
		else
		{
			EquiTab.isOn = true;
			CoinTab.isOn = false;
		}
		if(tabIndex == 1)
		{
			BowTab.isOn = true;
		}
		else if(tabIndex == 2)
		{
			ArrowTab.isOn = true;
		}
		else if(tabIndex == 3)
		{
			SightTab.isOn = true;
		}
		else
		{
			HeroTab.isOn = true;
		}
		// A toggle fires only when its value changes, so this call makes sure InitLayer runs even
		// if CoinTab already held that value.
		OnCoinLayerChange(CoinTab.isOn);
	    // Moves the background 1700 up, out of view, so IntoAct can slide it in.
	    bg.anchoredPosition += new Vector2(0, 1700);
	    StartCoroutine(IntoAct());
	    LayerOderManager.GetInstance().Push(this);
	}

	void InitLayer()
	{
		if (layerIndex == 1)
		{
			CoinLayer.SetActive(true);
			EquipLayer.SetActive(false);
		}
		else
		{
			CoinLayer.SetActive(false);
			EquipLayer.SetActive(true);
			// The coin layer leaves the equipment panels as they are; only the equipment layer
			// sets up a tab.
			InitTab();
		}
	}

	void InitTab()
	{
		// Each branch activates one panel, hides the other three, calls that panel's Init and
		// moves the camera. SightPanel's and HeroPanel's Init do nothing until their models are
		// loaded.
		if (tabIndex == 1)
		{
			BowPanel.SetActive(true);
			ArrowPanel.SetActive(false);
			SightPanel.SetActive(false);
			HeroPanel.SetActive(false);
			BowPanel.GetComponent<BowPanel>().Init();
			shopCam.ChangeToBow();
		}
		else if (tabIndex == 2)
		{
			BowPanel.SetActive(false);
			ArrowPanel.SetActive(true);
			SightPanel.SetActive(false);
			HeroPanel.SetActive(false);
			ArrowPanel.GetComponent<ArrowPanel>().Init();
			shopCam.ChangeToArrow();
		}
		else if (tabIndex == 3)
		{
			BowPanel.SetActive(false);
			ArrowPanel.SetActive(false);
			SightPanel.SetActive(true);
			HeroPanel.SetActive(false);
			SightPanel.GetComponent<SightPanel>().Init();
			shopCam.ChangeToSight();
		}
		else
		{
			BowPanel.SetActive(false);
			ArrowPanel.SetActive(false);
			SightPanel.SetActive(false);
			HeroPanel.SetActive(true);
			HeroPanel.GetComponent<HeroPanel>().Init();
			shopCam.ChangeToHero();
		}
	}

	public void OnLayerChange(object data)
	{
		// data must be a boxed int: 1 turns CoinTab on and any other value EquiTab. Only CoinTab
		// has a listener, so the layer itself switches through OnCoinLayerChange.
		int index = (int)data;
		if (index == 1)
		{
			CoinTab.isOn = true;
		}
		else
		{
			EquiTab.isOn = true;
		}
	}

	public void OnTabChange(object data)
	{
		tabIndex = (int)data;
		InitTab();
		// Its toggle turns on too, so the one that was on can be pressed again.
		(tabIndex == 1 ? BowTab : tabIndex == 2 ? ArrowTab : tabIndex == 3 ? SightTab : HeroTab).isOn = true;
	}

	public void OnBowTabChange(bool isOn)
	{
		// Turning a toggle off also fires this handler, but only the toggle turned on changes the
		// tab.
		if (isOn)
		{
			tabIndex = 1;
            InitTab();
        }
	}

	public void OnArrowTabChange(bool isOn)
	{
		if (isOn)
		{
			tabIndex = 2;
            InitTab();
        }
	}

	public void OnSightTabChange(bool isOn)
	{
		if (isOn)
		{
			tabIndex = 3;
			InitTab();
		}
	}

	public void OnHeroTabChange(bool isOn)
	{
		if (isOn)
		{
			tabIndex = 4;
			InitTab();
		}
	}

	public void OnCoinLayerChange(bool isOn)
	{
		// Off means the equipment layer, layerIndex 2.
		if (isOn)
		{
			layerIndex = 1;
		}
		else
		{
			layerIndex = 2;
		}

		InitLayer();
	}

	public void OnClickBack()
	{
		if (act)
			return;
		act = true;
		OutToAct();
	}

	public void OnBack()
	{
		// Back is ignored while the window's CanvasGroup is not interactable.
		if(GetComponent<CanvasGroup>().interactable)
		{
			OnClickBack();
		}
	}

	public IEnumerator IntoAct()
	{
	    yield return new WaitForSeconds(0.3f);
		// After 0.3 s the background tweens to (0, 100) over 0.3 s, and OutBack overshoots a
		// little before settling.
		bg.DOAnchorPos(new Vector2(0,100), 0.3f).SetEase(Ease.OutBack);
	}
	public void OutToAct()
	{
	    // Slides the background up to (0, 1800). The callback runs after both appended 0.3 s
	    // tweens, 0.6 s in all, and destroying the window triggers OnDestroy.
	    var seq = DOTween.Sequence();
	    seq.Append(bg.DOAnchorPos(new Vector2(0, 1800), 0.3f).SetEase(Ease.OutSine));
		seq.Append(bg.DOAnchorPos(new Vector2(0, 1800), 0.3f).SetEase(Ease.OutSine));
		seq.AppendCallback(() =>
		{
			Destroy(gameObject);
		});
	    seq.SetAutoKill(true);
	    seq.Play();
	}

	public void OnClickCoin()
	{
		// Takes the same path as a Msg_ShopChangeLayer message with 1.
		OnLayerChange(1);
	}
}
