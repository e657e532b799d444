using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The page marks of a shop page: RefreshToggle(i) turns on mark i (1-based) and the others off.
/// </summary>
public class ShopToggleGroup : MonoBehaviour
{
	public Toggle[] toggles;

	public void RefreshToggle(int index)
	{
		for (int i = 0; i < toggles.Length; i++)
		{
			toggles[i].isOn = i == index - 1;
		}
	}
}
