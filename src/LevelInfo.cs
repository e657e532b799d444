/*
 * Stores one level's settings as a ScriptableObject asset that is made from the editor menu.
 * GameConfig loads these assets from levels/level_N or superlevels/level_N and reads arrows, hits,
 * distance, speeds, unlock stars and task settings from them.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "LevelEditor/Create Level Info")]
public class LevelInfo : ScriptableObject {	[SerializeField]	public int levelId = 1;	[SerializeField]	public int sceneId = 1;		[SerializeField]	public int arrowNum = 5;		[SerializeField]	public int hitChance = 5;		[SerializeField]	public string TargetType = "Basic";	[SerializeField]	public float TargetDistance = 10f;		[SerializeField]	public float handSpeed = 40f;		[SerializeField]	public float shakeSpeed = 25f;

	/// <summary>
	/// unlockStar is compared with the player's total stars before this level can open, and
	/// taskOneScore is the TotalBull needed for task one and its first star.
	/// </summary>
	[SerializeField]	public int unlockStar;	[SerializeField]	public float WindMin;	[SerializeField]	public float WindMax;	[SerializeField]	public float TargetOffset;			[SerializeField]	public int taskOneScore = 10;

	/// <summary>
	/// Task types use codes 1 to 5, and type 4 needs misses strictly fewer than the number, judged
	/// only at the round's end.
	/// </summary>
	[SerializeField]	public int taskTwoType = 1;		[SerializeField]	public int taskTwoNum = 10;		[SerializeField]	public int taskThreeType = 1;		[SerializeField]	public int taskThreeNum = 10;		[SerializeField]	public string tip;		[SerializeField]	public float targetMoveSpeed = 1f;

	/// <summary>
	/// The target prefab's kind, as Arrow reads it: 0 to 3 Jianba, 4 AnimalJianba, above 4
	/// SpecialJianba.
	/// </summary>
	[SerializeField]	public int JianbaMode;

}
