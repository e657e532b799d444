using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The wind display: this shot's wind strength and an arrow pointing the way it blows.
/// </summary>
public class Wind : MonoBehaviour
{
	public Text windTxt;
	/// <summary>Points right at scale x 1 (WindDir 1), left at -1 (WindDir 0).</summary>
	public Transform arrow;

	public void FreshWind()
	{
		windTxt.text = string.Format("{0:F1}", GameConfig.GetInstance().Wind);
		arrow.localScale = new Vector3(GameConfig.GetInstance().WindDir == 1 ? 1 : -1, 1, 1);
	}
}
