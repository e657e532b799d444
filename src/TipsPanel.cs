/*
 * Shows txt in a popup. txt must be set before Start copies it. bg starts at scale zero and pops
 * to full size with OutBack after 0.3 seconds. Close, OK and Back all shrink it over 0.3 seconds
 * and then destroy the object. It stays registered with LayerOderManager while alive.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class TipsPanel : MonoBehaviour, LayerOderInterface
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
		OutToAct();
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
