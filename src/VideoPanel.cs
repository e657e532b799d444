/*
 * Shows a popup offering a video, with the same pop-in, shrink-and-destroy and LayerOderManager
 * handling as TipsPanel. txt must be set before Start copies it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class VideoPanel : MonoBehaviour,LayerOderInterface
{
    public string txt {get;set;}
    public RectTransform bg;
    public Text text;

    void Start()
    {
        text.text = txt;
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
        OnClickClose();
    }

    void Update()
    {

    }

    public void OnClickClose()
	{
		OutToAct ();
	}

	public void OnClickOk()
	{
		// When a video is available, videoPos is set to "unlocklevel" before playback and the
		// panel closes. Otherwise a TipsPanel is added beside this panel under the same parent,
		// and this panel stays open.
		if(SDKManager.IsVedioAble())
		{
			SDKManager.videoPos = "unlocklevel";
			SDKManager.PlayVedio();
			OutToAct();
		}
		else
		{
	        GameObject panel = Instantiate(LoadingManager.GetInstance().GetObject("prefab/ui/tipsPanel")) as GameObject;
	        panel.transform.SetParent(transform.parent,false);
	        panel.GetComponent<TipsPanel>().txt = "Video is not ready yet!";
		}
	}

	public IEnumerator IntoAct()
	{
		yield return new WaitForSeconds (0.3f);
		bg.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
	}

	public void OutToAct()
	{
		var alotOut = DOTween.Sequence();
		alotOut.Append(bg.DOScale(Vector3.zero, 0.3f).SetEase(Ease.OutSine));
		alotOut.AppendCallback (delegate () {
			Destroy(gameObject);
		});
		alotOut.SetAutoKill (true);
		alotOut.Play ();
	}
}
