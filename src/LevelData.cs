
/// <summary>
/// A level record. UserData keeps id, Score, Star and lastTime; the task flags and Metal are the
/// round's state in GameConfig.CurData.
/// </summary>
public class LevelData {
	/// <summary>-1 when the level was never finished.</summary>
	public int id = -1;
	public int Score;
	public int Star;
	public bool Metal;
	public bool OneComplete;
	public bool TwoComplete;
	public bool ThreeComplete;
	/// <summary>When the record was last written, read back with UserData.GetTime.</summary>
	public string lastTime;
}
