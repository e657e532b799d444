
/// <summary>
/// A coinconfig row: a coin pack; id 0 is the video reward.
/// </summary>
public class CoinConfig {
	public int id;
	public double price;
	public int originNum;
	public int realNum;
	public string androidId;
	public string iosId;
}
