
/// <summary>
/// A comconfig row: 1 quiver, 2 aim aid, 3 to 5 trails.
/// </summary>
public class ComConfig {
	public int id;
	public string Name;
	public int Price;
}
