using UnityEngine;

/// <summary>
/// The hand model (child "bones" of prefab/hero/bones): shown or hidden, with a slow breathing
/// sway of a fraction of a degree.
/// </summary>
public class Breath : MonoBehaviour
{
	float t;

	void Update()
	{
		t += Time.deltaTime;
		transform.localEulerAngles = new Vector3(Mathf.Sin(t * 1.3f) * 0.4f, Mathf.Sin(t * 0.7f) * 0.4f, 0);
	}

	public void ShowHero()
	{
		gameObject.SetActive(true);
	}

	public void HideHero()
	{
		gameObject.SetActive(false);
	}

	public void ResetAngle()
	{
		t = 0;
		transform.localEulerAngles = Vector3.zero;
	}
}
