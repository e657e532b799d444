
/// <summary>
/// A purchase waiting for BuySurePanel: BuyType 1 an anti-wind arrow, 2 a com item.
/// </summary>
public class BuyData {
	public int BuyType;
	public int id;
	public int price;
}
