using System.Runtime.InteropServices;

/// <summary>
/// The iOS native calls for rating and level statistics; SDKManager reaches them only on iOS.
/// </summary>
public class CppBridge {
	[DllImport("__Internal")]
	public static extern void GoToRate();

	[DllImport("__Internal")]
	public static extern void StartLevel(string level);

	[DllImport("__Internal")]
	public static extern void FinishLevel(string level);

	[DllImport("__Internal")]
	public static extern void FailLevel(string level);

	[DllImport("__Internal")]
	public static extern void LevelStar(string level, string star);
}
