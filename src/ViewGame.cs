using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The level HUD on prefab/ui/gamePanel: the start and finish labels, arrows left, score, the three
/// tasks, the wind, the level tip and the Pause button. A watched "revive" video opens the earn panel.
/// </summary>
public class ViewGame : MonoBehaviour
{
	public GameObject startLabel;
	public GameObject finishLabel;
	public Text arrowNum;
	public Text score;
	/// <summary>Tasks one to three at indexes 0 to 2.</summary>
	public Text[] taskTxt = new Text[3];
	public GameObject[] taskDone = new GameObject[3];
	public Wind wind;
	public GameObject tip;
	public Text tipTxt;

	void Awake()
	{
		MSGCenter.GetInstance().Register("Msg_ArrowNum", OnArrowNum);
		MSGCenter.GetInstance().Register("Msg_BullNum", OnBullNum);
		MSGCenter.GetInstance().Register("Msg_TaskComplte", OnTaskComplete);
		MSGCenter.GetInstance().Register("Msg_Tips", OnTips);
		MSGCenter.GetInstance().Register("Msg_ChangeWind", OnWindChange);
		MSGCenter.GetInstance().Register("Msg_GameUIRefresh", Refresh);
		MSGCenter.GetInstance().Register("Msg_VideoSuccess", OnVideoSuccess);
	}

	void OnDestroy()
	{
		MSGCenter.GetInstance().Remove("Msg_ArrowNum", OnArrowNum);
		MSGCenter.GetInstance().Remove("Msg_BullNum", OnBullNum);
		MSGCenter.GetInstance().Remove("Msg_TaskComplte", OnTaskComplete);
		MSGCenter.GetInstance().Remove("Msg_Tips", OnTips);
		MSGCenter.GetInstance().Remove("Msg_ChangeWind", OnWindChange);
		MSGCenter.GetInstance().Remove("Msg_GameUIRefresh", Refresh);
		MSGCenter.GetInstance().Remove("Msg_VideoSuccess", OnVideoSuccess);
	}

	void Start()
	{
		Refresh(null);
	}

	void Update()
	{
		// "Tap to start" goes with the tap that enters the range.
		if (startLabel.activeSelf && Input.GetMouseButtonDown(0))
			startLabel.SetActive(false);
	}

	public void ShowStartLabel()
	{
		finishLabel.SetActive(false);
		startLabel.SetActive(true);
	}

	public void ShowFinishLabel()
	{
		finishLabel.SetActive(true);
	}

	public void Refresh(object data)
	{
		OnArrowNum(null);
		OnBullNum(null);
		LevelInfo config = GameConfig.config;
		taskTxt[0].text = GameData.GetInstance().GetTaskDesc(1, config.taskOneScore);
		taskTxt[1].text = GameData.GetInstance().GetTaskDesc(config.taskTwoType, config.taskTwoNum);
		taskTxt[2].text = GameData.GetInstance().GetTaskDesc(config.taskThreeType, config.taskThreeNum);
		LevelData cur = GameConfig.GetInstance().CurData;
		taskDone[0].SetActive(cur.OneComplete);
		taskDone[1].SetActive(cur.TwoComplete);
		taskDone[2].SetActive(cur.ThreeComplete);
	}

	public void OnArrowNum(object data)
	{
		arrowNum.text = GameConfig.GetInstance().ArrowNum.ToString();
	}

	public void OnBullNum(object data)
	{
		score.text = GameConfig.GetInstance().TotalBull.ToString();
	}

	public void OnTaskComplete(object data)
	{
		taskDone[(int)data - 1].SetActive(true);
	}

	public void OnWindChange(object data)
	{
		// A level without wind hides the wind display, as GamePanelPvp does.
		wind.gameObject.SetActive(GameConfig.config.WindMax > 0);
		if (GameConfig.config.WindMax > 0)
			wind.FreshWind();
	}

	public void OnTips(object data)
	{
		tipTxt.text = ((TipInfo)data).txt;
		tip.SetActive(true);
		StartCoroutine(HideTip());
	}

	IEnumerator HideTip()
	{
		// TipsManager sends the next tip 3.5 s later at the earliest.
		yield return new WaitForSeconds(3f);
		tip.SetActive(false);
	}

	public void OnClickPause()
	{
		ManagerScene.CurScene.GetComponent<SceneGame>().InitPauseView();
	}

	public void OnVideoSuccess(object data)
	{
		if (SDKManager.videoPos != "revive")
			return;
		GameObject earn = (GameObject)Instantiate(LoadingManager.GetInstance().GetObject("prefab/ui/earnPanel"));
		earn.transform.SetParent(transform.parent, false);
		earn.transform.SetAsLastSibling();
	}
}
