
/// <summary>
/// A sightconfig row.
/// </summary>
public class MiaozhunConfig {
	public int id;
	public string Name;
	public int zoom;
	public int Price;
	public float lastTime;
}
