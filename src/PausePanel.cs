using UnityEngine;
using System.Collections;
using DG.Tweening;

/// <summary>
/// The pause panel (prefab ui/pausePanel and pausePanel1), opened from the HUD's Pause button. The
/// round stops while it is open (timeScale 0); Resume closes it, Retry replays the round, Map goes
/// back to the map.
/// </summary>
public class PausePanel : MonoBehaviour, LayerOderInterface
{
	public RectTransform bg;

	void Start()
	{
		SDKManager.ShowFullScreenAdPause();
		// The round stops at once; the panel's entrance runs on real time.
		Time.timeScale = 0;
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
		OnClickResume();
	}

	public void OnClickResume()
	{
		OutToAct(null, null);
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
		yield return new WaitForSecondsRealtime(0.3f);
		bg.DOAnchorPos(new Vector2(0, 100), 0.3f).SetEase(Ease.OutBack).SetUpdate(true);
	}

	public void OutToAct(string msg, object data)
	{
		Time.timeScale = 1;
		Sequence sq = DOTween.Sequence();
		sq.Append(bg.DOAnchorPos(new Vector2(0, 1800), 0.3f).SetEase(Ease.OutSine));
		sq.AppendCallback(() => {
			if (msg != null)
				MSGCenter.GetInstance().RunListener(msg, data);
			Destroy(gameObject);
		});
		sq.SetAutoKill(true);
		sq.Play();
	}
}
