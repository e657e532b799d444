/*
 * A popup that registers with LayerOderManager while it exists and scales its background in after
 * 0.3 s with an overshoot. Close, OK and back all shrink it out over 0.3 s, send Msg_ShowWin and
 * destroy it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UnlcokChallengeTip : MonoBehaviour,LayerOderInterface
{
	public RectTransform bg;

    void Start()
    {
		bg.localScale = Vector3.zero;

		StartCoroutine (IntoAct ());
        LayerOderManager.GetInstance().Push(this);
    }

	void OnDestroy(){
		LayerOderManager.GetInstance().Remove(this);
	}

	public void OnBack()
	{
        OnClickClose();
	}

	void Update () {
	}

	public void OnClickClose()
	{
        OutToAct();
	}

	public void OnClickOk()
	{
        OutToAct();
	}

    public IEnumerator IntoAct()
	{
        yield return new WaitForSeconds(0.3f);
		bg.DOScale (Vector3.one, 0.3f).SetEase (Ease.OutBack);
	}

    public void OutToAct()
	{	
		Sequence sequence = DOTween.Sequence();
        sequence.Append(bg.DOScale(Vector3.zero, 0.3f).SetEase(Ease.OutSine));
        // The message and the destroy run only after the shrink finishes, so the win panel appears
        // once this popup has gone.
        sequence.AppendCallback(() => {
            MSGCenter.GetInstance().RunListener("Msg_ShowWin",null);
            Destroy (this.gameObject); 
        });
        sequence.SetAutoKill(true);
        sequence.Play();
	}
}
