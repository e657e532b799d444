
/// <summary>
/// A bowconfig row.
/// </summary>
public class BowConfig {
	public int id;
	public string Name;
	/// <summary>Range in metres; a level farther than this is out of range.</summary>
	public int Power;
	public int Price;
	public float lastTime;
}
