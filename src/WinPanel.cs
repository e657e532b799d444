using UnityEngine.UI;

/// <summary>
/// The win panel (prefab ui/winPanel and winPanel1): the lose panel's Retry and Map, with the
/// round's stars, score and coins, as CalResult or CalResultSp has just set them before it opens.
/// </summary>
public class WinPanel : LosePanel
{
	public Text star;
	public Text score;
	public Text coin;

	void Awake()
	{
		star.text = GameConfig.GetInstance().CurData.Star.ToString();
		score.text = GameConfig.GetInstance().CurData.Score.ToString();
		coin.text = GameConfig.GetInstance().Coin.ToString();
	}
}
