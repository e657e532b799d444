using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;


public class earnPanel : MonoBehaviour , LayerOderInterface
{
	public RectTransform bg;
	// Set by the first OK or back, so the reward is granted once.
	bool act;




	// Use this for initialization
	void Start ()
	{
		// Scale zero hides the panel until IntoAct grows it to full size after 0.3s.
		bg.localScale=Vector3.zero;

		StartCoroutine(IntoAct());

		LayerOderManager.GetInstance().Push(this);
	}

	void OnDestroy()
	{
		LayerOderManager.GetInstance().Remove(this);
	}

	public void OnBack()
	{
		// Back acts as OK, so the +3 arrow and +3 hit reward is granted on either path.
		OnClickOK();
	}



	// Update is called once per frame
	void Update ()
	{
	 
	}

	public void OnClickOK()
	{
		if(act)
			return;
		act=true;
		// Granted immediately; the continue message waits until the shrink animation ends.
		GameConfig.GetInstance().AddArrow(3);
		GameConfig.GetInstance().AddHit(3);
		OutToAct();
	}

	public IEnumerator IntoAct()
	{
		yield return new WaitForSeconds(0.3f);
		bg.DOScale(Vector3.one,0.3f).SetEase(Ease.OutBack);
			
	}


	public void OutToAct()
	{
		Sequence seq=DOTween.Sequence();
		seq.Append(bg.DOScale(Vector3.zero,0.3f).SetEase(Ease.OutSine));
		seq.AppendCallback(()=>{
			// Sent before Destroy so listeners still run while the panel exists.
			MSGCenter.GetInstance().RunListener("Msg_IncreaseArrowNum",1);
			MSGCenter.GetInstance().RunListener("Msg_ContinueGame",null);
			Destroy(this.gameObject);
		});
		seq.SetAutoKill(true);
		seq.Play();
	}
}
