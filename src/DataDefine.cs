
/// <summary>
/// A player's equipment: the rival's in a PvP match.
/// </summary>
public class DataDefine {
	public int EquipBow;
	public int EquipArrow;
	public int EquipEffect;
	public int EquipHero;
}
