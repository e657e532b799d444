/*
 * Shows one of two guide overlays, chosen in Start: mode 1 shows bowsight and any other value
 * shows wind, so mode must be set before the first frame. The panel registers with
 * LayerOderManager while alive and destroys itself 0.1 seconds after "Msg_RemoveGuide" arrives.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GuidePanel : MonoBehaviour, LayerOderInterface
{
	public GameObject bowsight;
	public GameObject wind;
    public int mode { get; set; }

    public void Awake()
    {
        MSGCenter.GetInstance().Register("Msg_RemoveGuide", OnRemoveGuide);
    }

    public void OnDestroy()
    {
        MSGCenter.GetInstance().Remove("Msg_RemoveGuide", OnRemoveGuide);
        LayerOderManager.GetInstance().Remove(this);
    }

    public void OnBack()
    {
        
    }

    void Start()
    {
		if(mode == 1)
		{
			bowsight.SetActive(true);
			wind.SetActive(false);
		}
		else
		{
			bowsight.SetActive(false);
			wind.SetActive(true);
		}
        LayerOderManager.GetInstance().Push(this);
    }

    void Update()
    {

    }

    public void OnRemoveGuide(object data)
    {
        StartCoroutine(DelayDestroy());
    }

    public IEnumerator DelayDestroy()
    {
        yield return new WaitForSeconds(0.1f);
        Destroy(gameObject);
    }
}
