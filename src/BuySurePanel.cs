using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

/// <summary>
/// Asks to confirm a purchase (data, set by the opener before Start). OK spends the price and
/// applies it: BuyType 1 fits the anti-wind arrow data.id for this round, BuyType 2 buys the com
/// item, the aim aid (id 2) being the one sold in a game.
/// </summary>
public class BuySurePanel : MonoBehaviour, LayerOderInterface
{
	public RectTransform bg;
	public Text text;
	public BuyData data;

	void Start()
	{
		text.text = data.price.ToString();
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

	public void OnClickClose()
	{
		OutToAct();
	}

	public void OnClickOk()
	{
		UserData.GetInstance().AddCoin(-data.price);
		if (data.BuyType == 1)
		{
			GameConfig.GetInstance().DefWind = GameData.GetInstance().arrowData[data.id];
			MSGCenter.GetInstance().RunListener("Msg_ChangeArrow", null);
		}
		else
		{
			UserData.GetInstance().AddMiaozhun();
		}
		MSGCenter.GetInstance().RunListener("Msg_GameUIRefresh", null);
		OutToAct();
	}

	public IEnumerator IntoAct()
	{
		yield return new WaitForSeconds(0.3f);
		bg.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
	}

	public void OutToAct()
	{
		Sequence seq = DOTween.Sequence();
		seq.Append(bg.DOScale(Vector3.zero, 0.3f).SetEase(Ease.OutSine));
		seq.AppendCallback(() => {
			Destroy(gameObject);
		});
		seq.SetAutoKill(true);
		seq.Play();
	}
}
