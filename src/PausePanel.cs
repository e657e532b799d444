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

	// Set when a button closes the panel, so an entrance still under way does not stop the round.
	bool closing;

	void Start()
	{
		SDKManager.ShowFullScreenAdPause();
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
		yield return new WaitForSeconds(0.3f);
		yield return bg.DOAnchorPos(new Vector2(0, 100), 0.3f).SetEase(Ease.OutBack).WaitForCompletion();
		// The round stops once the panel is in, since the tweens and waits run on scaled time.
		if (!closing)
			Time.timeScale = 0;
	}

	public void OutToAct(string msg, object data)
	{
		closing = true;
		Time.timeScale = 1;
		Sequence sq = DOTween.Sequence();
		sq.Append(bg.DOAnchorPos(new Vector2(0, 1800), 0.3f).SetEase(Ease.OutSine));
		sq.AppendCallback(() => {
			if (msg != null)
				BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener(msg, data);
			Destroy(gameObject);
		});
		sq.SetAutoKill(true);
		sq.Play();
	}
}
