using UnityEngine;

/// <summary>
/// An on/off switch drawn as two objects. Init shows a state without telling anyone; OnClick
/// (its button) flips it and calls OnChange with the new state.
/// </summary>
public class MyToggle : MonoBehaviour
{
	public GameObject on;
	public GameObject off;
	public System.Action<bool> OnChange;
	bool isOn;

	public void Init(bool b)
	{
		isOn = b;
		on.SetActive(b);
		off.SetActive(!b);
	}

	public void OnClick()
	{
		Init(!isOn);
		if (OnChange != null)
			OnChange(isOn);
	}
}
