using UnityEngine;

/// <summary>
/// A gift box on the special-level frame (a trigger tagged "gift"). score is its colour: 1 red,
/// 2 yellow, 3 blue. A hit box bursts; a retry (Msg_GiftBoxRefresh) brings it back.
/// </summary>
public class Gift : MonoBehaviour
{
	public int score;
	public GameObject body;
	public GameObject boom;
	public bool isDie;

	void Awake()
	{
		MSGCenter.GetInstance().Register("Msg_GiftBoxRefresh", Refresh);
	}

	void OnDestroy()
	{
		MSGCenter.GetInstance().Remove("Msg_GiftBoxRefresh", Refresh);
	}

	public void ShowBoom()
	{
		isDie = true;
		body.SetActive(false);
		boom.SetActive(true);
	}

	public void Refresh(object data)
	{
		isDie = false;
		body.SetActive(true);
		boom.SetActive(false);
	}
}
