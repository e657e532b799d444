
/// <summary>
/// The level map's flags: 1 asks it to open the stage-info panel or the shop when shown.
/// </summary>
public class ViewBigMap {
	public static int popStageInfo;
	public static int popShopEquip;
}
