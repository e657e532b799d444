/*
 * Steps a four-stage tutorial overlay, driven by messages from the game scene and stored in the
 * static step. OnDidEnter calls Step1, which sends Msg_GuideStartGame so the scene accepts the
 * entry touch. Msg_EnableBlank at step 1 moves to Step2, which sets the wind to 0. Msg_Ready at
 * step 2 moves to Step3, which sets the wind to 1 and shows the wind label. A false
 * Msg_EnableBlank at step 3 moves to Step4 and animates the wind widget, and Msg_Ready at step 4
 * shows the end screen. Msg_Shoot hides every step and the hand hint.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class GuideWindow : MonoBehaviour, LayerOderInterface
{
    [SerializeField]
    private GameObject welcome;
    [SerializeField]
    private GameObject step1;
    [SerializeField]
    private GameObject step2;
    [SerializeField]
    private GameObject step3;
    [SerializeField]
    private GameObject step4;
    [SerializeField]
    private GameObject end;
    [SerializeField]
    private Animator handAnim;
    [SerializeField]
    private GameObject windAnimObj;
    [SerializeField]
    private RectTransform windAnimTrans;
    [SerializeField]
    private RectTransform windAnimArrowTrans;
    [SerializeField]
    private Text windText;
    public GameObject Grade;

    /// <summary>
    /// Static, so it is shared by all instances and keeps its value after this window is destroyed
    /// until Step1 sets it again.
    /// </summary>
    public static int step;
    private Vector3 oldPos;

    public void Awake()
    {
        MSGCenter.GetInstance().Register("Msg_EnableBlank", EnableItemBlank);
        MSGCenter.GetInstance().Register("Msg_Shoot", HideStep);

        MSGCenter.GetInstance().Register("Msg_Ready", OnReady);

        MSGCenter.GetInstance().Register("Msg_HitResult", OnHitResult);
    }

    void OnDestroy()
    {
        MSGCenter.GetInstance().Remove("Msg_EnableBlank", EnableItemBlank);
        MSGCenter.GetInstance().Remove("Msg_Shoot", HideStep);
        MSGCenter.GetInstance().Remove("Msg_Ready", OnReady);

        MSGCenter.GetInstance().Remove("Msg_HitResult", OnHitResult);
    }

    void Start()
    {
        // The wind widget's starting world position, captured before any anchor changes so
        // WindAnim can restore it.
        oldPos = windAnimTrans.position;
    }

    private void EnableItemBlank(object ob)
    {
    	Debug.Log("EnableItemBlank" + (bool)ob);
    	// The payload must be a boxed bool, or the cast throws InvalidCastException.
    	bool b = (bool)ob;
    	// At step 1 any flag advances the guide, while step 3 only advances on false. The game
    	// scene sends true from ContinueGame and false from ReTry.
    	if (step == 1)
    	{
    		Step2 ();
    	}else if(step == 3 && !b)
    	{
    		Step4 ();
    		WindAnim ();
    	}
    }

    private void OnReady(object ob)
    {
        if (step == 2)
        {
            ShowWindAnim();
        }else if (step == 4)
        {
            ShowGuideOver();
        }
    }

    void ShowWindAnim(object data = null)
    {
        Step3();
        windAnimObj.SetActive(true);
        // F1 formats 1f as "1.0", which matches the wind of 1 that Step3 sends. The color tag
        // needs rich text on windText.
        windText.text = "Wind" + string.Format(" <color=#FFF800FF>{0:F1}</color>", 1f);
    }

    void WindAnim()
    {
        // The arrow restarts at x -240 and slides to 0 over 0.5 seconds.
        windAnimArrowTrans.localScale = Vector3.one;
        windAnimArrowTrans.anchoredPosition = new Vector2(-240, -17);
        windAnimArrowTrans.DOAnchorPosX(0, 0.5f).SetEase(Ease.OutSine).OnComplete(()=> {
            // Moving the anchors to the top-right corner can shift the widget, so oldPos is
            // restored afterwards. It then scales to 1 over one second and slides to (-100, -450)
            // from that corner.
            windAnimTrans.anchorMax = new Vector2(1, 1);
            windAnimTrans.anchorMin = new Vector2(1, 1);
            windAnimTrans.position = oldPos;
            windAnimTrans.DOScale(1f, 1f).OnComplete(() =>
            {
                windAnimTrans.DOAnchorPos(new Vector2(-100, -450), 0.8f).SetEase(Ease.OutSine).OnComplete(()=> { });
            });
        });
    }

    public void OnHitResult(object data)
    {
        // Each hit starts its own hide coroutine, so an earlier coroutine can hide Grade sooner
        // than 1.5 seconds after a later hit.
        Grade.SetActive(true);
        StartCoroutine(DelayHide(Grade));
    }
    IEnumerator DelayHide(GameObject go)
    {
        yield return new WaitForSeconds(1.5f);
        go.SetActive(false);
    }

    public void OnDidEnter()
	{
		Step1 ();
	}

    public void OnBack()
    {
      
    }

	public void Step1(object data = null)
	{
		step = 1;
		welcome.SetActive(false);
		step1.SetActive(true);
		step2.SetActive(false);
		step3.SetActive(false);
		step4.SetActive(false);

		handAnim.transform.parent.gameObject.SetActive(true);
		handAnim.Play("hold",0,0);
		handAnim.SetBool("hold",true);
		handAnim.SetBool("release",false);

		MSGCenter.GetInstance().RunListener("Msg_GuideStartGame", null);
	}

	public void Step2(object data = null)
	{
		step = 2;
		welcome.SetActive(false);
		step1.SetActive(false);
		step2.SetActive(true);
		step3.SetActive(false);
		step4.SetActive(false);

		handAnim.SetBool("hold",false);
		handAnim.SetBool("release",true);

		MSGCenter.GetInstance().RunListener("Msg_GuideSetWind", 0f);
	}

	public void Step3(object data = null)
	{
		step = 3;
		welcome.SetActive(false);
		step1.SetActive(false);
		step2.SetActive(false);
		step3.SetActive(true);
		step4.SetActive(false);

		MSGCenter.GetInstance().RunListener("Msg_GuideSetWind", 1f);
	}

	public void Step4(object data = null)
	{
		step = 4;
		welcome.SetActive(false);
		step1.SetActive(false);
		step2.SetActive(false);
		step3.SetActive(false);
		step4.SetActive(true);

		handAnim.transform.parent.gameObject.SetActive(true);
		handAnim.Play("hold",0,0);
		handAnim.SetBool("hold",true);
		handAnim.SetBool("release",false);
	}

	private void HideStep(object data = null)
	{
		handAnim.transform.parent.gameObject.SetActive(false);

		step1.SetActive(false);
		step2.SetActive(false);
		step3.SetActive(false);
		step4.SetActive(false);
		welcome.SetActive(false);
	}

	public void OnClickSkip()
	{
		// PlayerGuide is stored as 1 before the "start" load.
		PlayerPrefs.SetInt("PlayerGuide",1);
        LoadingManager.ToStartLoad("start");
	}

	private void ShowGuideOver()
	{
		end.SetActive(true);
	}
}
