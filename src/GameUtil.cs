
/// <summary>
/// Small helpers for the shop panels.
/// </summary>
public class GameUtil {
	/// <summary>Seconds as "hh:mm:ss", e.g. 3599 gives "00:59:59".</summary>
	public static string ConvertToTimeStr(int secs){
		return string.Format("{0:D2}:{1:D2}:{2:D2}", secs / 3600, secs / 60 % 60, secs % 60);
	}
}
