using UnityEngine;
using System.Collections;
using DG.Tweening;

/// <summary>
/// The lose panel (prefab ui/losePanel and losePanel1): the level is failed; Retry replays the
/// round, Map goes back to the map.
/// </summary>
public class LosePanel : MonoBehaviour, LayerOderInterface
{
	public RectTransform bg;

	void Start()
	{
		bg.anchoredPosition += new Vector2(0, 1700);
		StartCoroutine(IntoAct());
		LayerOderManager.GetInstance().Push(this);
	}

	void OnDestroy()
	{
		LayerOderManager.GetInstance().Remove(this);
	}

	public void OnBack()
	{
		OnClickMap();
	}

	public void OnClickRetry()
	{
		OutToAct("Msg_Retry", null);
	}

	public void OnClickMap()
	{
		OutToAct("Msg_GoTo", GameShare.CurMode == 1 ? "map" : "supermap");
	}

	public IEnumerator IntoAct()
	{
		yield return new WaitForSeconds(0.3f);
		bg.DOAnchorPos(new Vector2(0, 100), 0.3f).SetEase(Ease.OutBack);
	}

	public void OutToAct(string msg, object data)
	{
		Sequence sq = DOTween.Sequence();
		sq.Append(bg.DOAnchorPos(new Vector2(0, 1800), 0.3f).SetEase(Ease.OutSine));
		sq.AppendCallback(() => {
			MSGCenter.GetInstance().RunListener(msg, data);
			Destroy(gameObject);
		});
		sq.SetAutoKill(true);
		sq.Play();
	}
}
