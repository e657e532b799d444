using UnityEngine;

/// <summary>
/// State shared across scenes: the map mode, level counts, shop sizes and the shooting rig of the
/// current game scene.
/// </summary>
public class GameShare {
	/// <summary>1 = the level map (levels 1..LevelMax), otherwise the super map (from 1001).</summary>
	public static int CurMode = 1;
	public static int LevelMax = 30;
	/// <summary>Super levels are 1001 to 1000 + SuperLevelMax.</summary>
	public static int SuperLevelMax = 5;
	/// <summary>The first level whose win may ask for a rating.</summary>
	public static int RateLevel = 5;

	/// <summary>The target's move speed of the current level, set by GameConfig.InitCurData.</summary>
	public static float moveSpeed;

	/// <summary>The hand rig (HeroContrl on its root) and its Breath, set by the game or guide scene.</summary>
	public static Transform Hand;
	public static Breath HandBreath;
	public static Target CurTarget;

	// Shop sizes; the shops sell ids 1 to max.
	public static int HeroMax = 2;
	public static int ArrowMax = 4;
	public static int BowMax = 4;
	public static int SightMax = 3;
}
