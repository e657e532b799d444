/*
 * Title view. On first entry, when lastView is empty, it fades out img over 1.2 s and then fades
 * the canvas in; when coming back from another view, it fades the canvas in at once. Start goes to
 * the guide until PlayerGuide equals 1.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class ViewInit : MonoBehaviour, LayerOderInterface {

	public Image img;

	public CanvasGroup canvas;

	// Use this for initialization
	void Awake ()
	{
		// Pushed in Awake and removed in OnDestroy.
		LayerOderManager.GetInstance().Push(this);
	}

	void OnDestroy()
	{
		LayerOderManager.GetInstance().Remove(this);
	}

	void Start ()
	{
		if(LoadingManager.lastView==string.Empty)
		{
			img.gameObject.SetActive(true);
			StartCoroutine(Hide());
		}
		else
		{
			img.gameObject.SetActive(false);
			canvas.DOFade(1,1).SetEase(Ease.Linear);
		}

		SDKManager.ShowBanner();
	}

	// Update is called once per frame
	void Update ()
	{
	
	}


	IEnumerator Hide()
	{
		
		yield return img.DOFade(0,1.2f).SetEase(Ease.Linear).WaitForCompletion();
		img.gameObject.SetActive(false);

		yield return canvas.DOFade(1,1).WaitForCompletion();

	}

	public void OnBack()
	{
		SDKManager.Exit();
	}

	public void OnClickStart()
	{
		// GetInt returns 0 when the key is absent, so a first run always goes to the guide.
		if(PlayerPrefs.GetInt("PlayerGuide")!=1)
		{
			MSGCenter.GetInstance().RunListener("Msg_GoTo","guide");
		}
		else
		{
			LoadingManager.ToStartLoad("start");
		}

	}
	
}
