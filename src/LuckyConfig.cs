
/// <summary>
/// A luckyconfig row.
/// </summary>
public class LuckyConfig {
	public int id;
	public int rewardId;
	public int rewardType;
	public int rewardNum;
	public int rewardTime;
	public int rewardWeight;
}
