
/// <summary>
/// A quiverconfig row: the price of reaching a quiver level.
/// </summary>
public class QuiverConfig {
	public int level;
	public int Price;
}
