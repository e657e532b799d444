
/// <summary>
/// A signconfig row: the reward of one sign-in day.
/// </summary>
public class SignConfig {
	public int day;
	public bool sign;
	public int rewardId;
	/// <summary>1 coins (rewardNum), 2 bow, 3 arrow, 4 sight (rewardId for rewardTime seconds).</summary>
	public int rewardType;
	public int rewardNum;
	public int rewardTime;
}
