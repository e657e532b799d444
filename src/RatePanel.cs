using UnityEngine;
using System.Collections;
using DG.Tweening;

/// <summary>
/// The rating prompt (prefab ui/ratePanel), which SceneGame opens in place of the win panel. Rate
/// and Later both close it and then send Msg_ShowWin, so the held-back win is shown and counted.
/// </summary>
public class RatePanel : MonoBehaviour, LayerOderInterface
{
	public RectTransform bg;

	void Start()
	{
		bg.localScale = Vector3.zero;
		StartCoroutine(IntoAct());
		LayerOderManager.GetInstance().Push(this);
	}

	void OnDestroy()
	{
		LayerOderManager.GetInstance().Remove(this);
	}

	public void OnBack()
	{
		OnClickLater();
	}

	public void OnClickRate()
	{
		SDKManager.Comment();
		// SceneGame asks no more once "rate" is set.
		PlayerPrefs.SetInt("rate", 1);
		OutToAct();
	}

	public void OnClickLater()
	{
		OutToAct();
	}

	public IEnumerator IntoAct()
	{
		yield return new WaitForSeconds(0.3f);
		bg.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
	}

	public void OutToAct()
	{
		Sequence sequence = DOTween.Sequence();
		sequence.Append(bg.DOScale(Vector3.zero, 0.3f).SetEase(Ease.OutSine));
		sequence.AppendCallback(() => {
			MSGCenter.GetInstance().RunListener("Msg_ShowWin", null);
			Destroy(this.gameObject);
		});
		sequence.SetAutoKill(true);
		sequence.Play();
	}
}
