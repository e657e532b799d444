using UnityEngine;

/// <summary>
/// The lucky colour of a special level: it cycles red (1), yellow (2), blue (3) every
/// GameConfig.ColorTime seconds; a gift of that colour is worth more.
/// </summary>
public class ColorSwitch : MonoBehaviour
{
	public static int curColor = 1;
	/// <summary>One marker per colour, index colour - 1; only the current one is shown.</summary>
	public GameObject[] colors = new GameObject[3];
	float count;

	void Start()
	{
		curColor = 1;
		Show();
	}

	void Update()
	{
		count += Time.deltaTime;
		if (count >= GameConfig.GetInstance().ColorTime)
		{
			count = 0;
			curColor = curColor % 3 + 1;
			Show();
		}
	}

	void Show()
	{
		for (int i = 0; i < colors.Length; i++)
		{
			colors[i].SetActive(i == curColor - 1);
		}
	}
}
