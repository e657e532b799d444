using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

/// <summary>
/// Shows the item just granted (a sign-in reward). EquipType is the reward type: 2 bow, 3 arrow,
/// 4 sight; EquipId its id. Both are set by the opener before Start.
/// </summary>
public class ShowEquipPanel : MonoBehaviour, LayerOderInterface
{
	public int EquipType;
	public int EquipId;
	public RectTransform bg;
	public Text text;

	void Start()
	{
		string itemName = string.Empty;
		if (EquipType == 2)
			itemName = GameData.GetInstance().bowData[EquipId].Name;
		else if (EquipType == 3)
			itemName = GameData.GetInstance().arrowData[EquipId].Name;
		else if (EquipType == 4)
			itemName = GameData.GetInstance().miaozhunqiData[EquipId].Name;
		text.text = "You got " + itemName + "!";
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
		OnClickOk();
	}

	public void OnClickOk()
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
		Sequence seq = DOTween.Sequence();
		seq.Append(bg.DOScale(Vector3.zero, 0.3f).SetEase(Ease.OutSine));
		seq.AppendCallback(() => {
			Destroy(gameObject);
		});
		seq.SetAutoKill(true);
		seq.Play();
	}
}
