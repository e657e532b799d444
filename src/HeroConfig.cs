
/// <summary>
/// A heroconfig row.
/// </summary>
public class HeroConfig {
	public int id;
	public string name;
	public int price;
}
