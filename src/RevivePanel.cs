/*
 * Revive offer popup that slides in from above after 0.3 s and stays on LayerOderManager while
 * alive. Video starts a rewarded video tagged "revive" and slides the panel out. No, or the back
 * key, slides it out and then sends "Msg_ShowLose" before destroying it.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;


public class RevivePanel : MonoBehaviour , LayerOderInterface
{

	public RectTransform bg;

	// Set once Video or No starts the slide-out, so a second press or the back key does nothing.
	bool act;




	// Use this for initialization
	void Start ()
	{
		bg.anchoredPosition+=new Vector2(0,1700);

		StartCoroutine(IntoAct());

		LayerOderManager.GetInstance().Push(this);
	}

	void OnDestroy()
	{
		LayerOderManager.GetInstance().Remove(this);
	}

	public void OnBack()
	{
		OnClickNo();
	}



	// Update is called once per frame
	void Update ()
	{
	 
	}

	public void OnClickVideo()
	{
		if(act)
			return;
		act=true;
		OutToAct();

		// The video starts right away while the panel is still sliding out.
		SDKManager.videoPos="revive";
		SDKManager.PlayVedio();
	}


	public void OnClickNo()
	{
		if(act)
			return;
		act=true;
		OutToActLose();
	

	}

	public IEnumerator IntoAct()
		{
		yield return new WaitForSeconds(0.3f);
		bg.DOAnchorPos(new Vector2(0,100f),0.3f).SetEase(Ease.OutBack);
			
		}


	public void OutToAct()
	{
		Sequence seq=DOTween.Sequence();
		seq.Append(bg.DOAnchorPos(new Vector2(0,1800),0.3f).SetEase(Ease.OutSine));
		// Tweens to the position already reached, holding 0.3 s before the panel is destroyed.
		seq.Append(bg.DOAnchorPos(new Vector2(0,1800),0.3f).SetEase(Ease.OutSine));
		seq.AppendCallback(()=>{
			Destroy(this.gameObject);
		});
		seq.SetAutoKill(true);
		seq.Play();
	}


	public void OutToActLose()
	{
		Sequence seq=DOTween.Sequence();
		seq.Append(bg.DOAnchorPos(new Vector2(0,1800),0.3f).SetEase(Ease.OutSine));
		seq.Append(bg.DOAnchorPos(new Vector2(0,1800),0.3f).SetEase(Ease.OutSine));
		seq.AppendCallback(()=>{
			// The lose message is sent only on this No path, before the panel goes away.
			MSGCenter.GetInstance().RunListener("Msg_ShowLose",null);
			Destroy(this.gameObject);
		});
		seq.SetAutoKill(true);
		seq.Play();
	}

		
}
