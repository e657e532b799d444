
/// <summary>
/// The super map's flags: 1 asks it to open the stage-info panel or the shop when shown.
/// </summary>
public class ViewSuperMap {
	public static int popStageInfo;
	public static int popShopEquip;
}
