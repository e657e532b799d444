using UnityEngine;

/// <summary>
/// The start view: Play goes to the level map; Shop, Daily and Settings open their panels over it.
/// </summary>
public class ViewStart : MonoBehaviour {

	public void OnClickPlay()
	{
		MSGCenter.GetInstance().RunListener("Msg_GoTo", "map");
	}

	public void OnClickShop()
	{
		Open("prefab/ui/shopPanel");
	}

	public void OnClickDaily()
	{
		Open("prefab/ui/dailyPanel");
	}

	public void OnClickSetting()
	{
		Open("prefab/ui/settingPanel");
	}

	void Open(string path)
	{
		GameObject go = Instantiate(LoadingManager.GetInstance().GetObject(path)) as GameObject;
		go.transform.SetParent(transform.parent, false);
		go.transform.SetAsLastSibling();
	}
}
