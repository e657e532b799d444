
/// <summary>
/// The super map: the level map's buttons for the super levels, from 1001. Its flags ask it to open
/// the stage-info panel or the shop when shown.
/// </summary>
public class ViewSuperMap : ViewBigMap {
	public static new int popStageInfo;
	public static new int popShopEquip;

	void Start()
	{
		ShowLevels(1001, GameShare.SuperLevelMax);
		if (popShopEquip == 1)
		{
			popShopEquip = 0;
			OpenShopEquip();
		}
	}

	public override void OnClickBack()
	{
		MSGCenter.GetInstance().RunListener("Msg_GoTo", "map");
	}
}
