
/// <summary>
/// An arrowconfig row.
/// </summary>
public class ArrowConfig {
	public int id;
	public string Name;
	/// <summary>Share of the wind the arrow resists, 0 to 1.</summary>
	public double Defend;
	public int Price;
	public float lastTime;
}
