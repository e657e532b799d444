using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level map: a button per level with its best stars, or locked. An unlocked level is played; a
/// locked one offers the video that unlocks it. Its flags ask it to open the stage-info panel or the
/// shop when shown.
/// </summary>
public class ViewBigMap : MonoBehaviour {
	public static int popStageInfo;
	public static int popShopEquip;

	/// <summary>The inactive level button that each level's button is copied from.</summary>
	public GameObject levelItem;
	public GameObject superBtn;

	// The locked level whose video is offered.
	int videoLevel;

	void Awake()
	{
		MSGCenter.GetInstance().Register("Msg_VideoSuccess", OnVideoSuccess);
	}

	void OnDestroy()
	{
		MSGCenter.GetInstance().Remove("Msg_VideoSuccess", OnVideoSuccess);
	}

	void Start()
	{
		ShowLevels(1, GameShare.LevelMax);
		superBtn.SetActive(UserData.GetInstance().IsSuperLevelUnlock(1001));
		if (popShopEquip == 1)
		{
			popShopEquip = 0;
			OpenShopEquip();
		}
	}

	protected void ShowLevels(int first, int count)
	{
		for (int n = first; n < first + count; n++)
		{
			GameObject item = Instantiate(levelItem);
			item.name = "Level" + n;
			item.transform.SetParent(levelItem.transform.parent, false);
			item.SetActive(true);
			int level = n;
			item.GetComponent<Button>().onClick.AddListener(() => OnClickLevel(level));
			ShowLevel(level);
		}
	}

	void ShowLevel(int n)
	{
		Text text = levelItem.transform.parent.Find("Level" + n).GetComponent<Text>();
		text.text = IsUnlock(n) ? n + ": " + UserData.GetInstance().GetLevelInfo(n).Star + " stars" : n + ": locked";
	}

	static bool IsUnlock(int n)
	{
		return n > 1000 ? UserData.GetInstance().IsSuperLevelUnlock(n) : UserData.GetInstance().IsLevelUnlock(n);
	}

	/// <summary>
	/// Super levels are numbered from 1001 and played in mode 2.
	/// </summary>
	public void OnClickLevel(int n)
	{
		if (!IsUnlock(n))
		{
			videoLevel = n;
			Open("prefab/ui/videoPanel").GetComponent<VideoPanel>().txt = "Watch a video to unlock level " + n + "?";
			return;
		}
		bool super = n > 1000;
		GameShare.CurMode = super ? 2 : 1;
		GameConfig.config = Resources.Load((super ? "superlevels/level_" : "levels/level_") + n) as LevelInfo;
		GameConfig.GetInstance().data = UserData.GetInstance().GetLevelInfo(n);
		MSGCenter.GetInstance().RunListener("Msg_GoTo", "game");
	}

	public void OnVideoSuccess(object data)
	{
		if (SDKManager.videoPos != "unlocklevel")
			return;
		if (videoLevel > 1000)
			UserData.GetInstance().UnlockSuperLevel(videoLevel);
		else
			UserData.GetInstance().UnlockLevel(videoLevel);
		ShowLevel(videoLevel);
	}

	/// <summary>
	/// The shop on its equipment layer, whose first tab is the bows.
	/// </summary>
	protected void OpenShopEquip()
	{
		Open("prefab/ui/shopPanel").GetComponent<shopPanel>().LayerIndex = 2;
	}

	GameObject Open(string path)
	{
		GameObject go = Instantiate(LoadingManager.GetInstance().GetObject(path)) as GameObject;
		go.transform.SetParent(transform.parent, false);
		go.transform.SetAsLastSibling();
		return go;
	}

	public void OnClickSuper()
	{
		MSGCenter.GetInstance().RunListener("Msg_GoTo", "supermap");
	}

	public virtual void OnClickBack()
	{
		MSGCenter.GetInstance().RunListener("Msg_GoTo", "start");
	}
}
