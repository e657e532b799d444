/*
 * Moves the shop camera. The bow view runs an endless push-in and pull-back tween, and the hero,
 * arrow and sight views snap to fixed positions. Every entry point first kills the running
 * sequence, so two sequences never move the camera at once. Reset also answers Msg_ChangeBowTab.
 */
using UnityEngine;
using DG.Tweening;
public class ShopCamera : MonoBehaviour
{
    private Sequence seq;
    private Transform myTransform;
    private Vector3 originPos = new Vector3(0, -0.1f, -1.8f);
    private Vector3 closePos = new Vector3(0, -0.2f, -0.8f);
    private Vector3 originHeroPos = new Vector3(0, 0.8f, -2f);
    private Vector3 originArrowPos = new Vector3(0, -0.1f, -1.4f);
    private Vector3 originSightPos = new Vector3(0, -0.1f, -0.6f);

    // Use this for initialization
    void Awake()
    {
        myTransform = transform;
        MSGCenter.GetInstance().Register("Msg_ChangeBowTab", Reset);
    }

    void OnDestroy()
    {
        MSGCenter.GetInstance().Remove("Msg_ChangeBowTab", Reset);
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The data parameter only fits the message callback and is not used. One cycle lasts 12.8 s: a
    /// 1 s wait, 0.8 s in to closePos, a 6 s hold, 2 s back to originPos and a 3 s wait.
    /// SetLoops(-1) repeats it forever.
    /// </summary>
    public void Reset(object data = null)
    {
        if (seq != null)
        {
            seq.Kill();
            seq = null;
        }
        // Snapping to originPos first makes each cycle start and end at the same point.
        myTransform.position = originPos;
        seq = DOTween.Sequence();
        seq.AppendInterval(1.0f);
        seq.Append(myTransform.DOMove(closePos, 0.8f).SetEase(Ease.OutSine));
        seq.AppendInterval(6.0f);
        seq.Append(myTransform.DOMove(originPos, 2f).SetEase(Ease.Linear));
        seq.AppendInterval(3.0f);
        seq.SetLoops(-1);
        seq.Play();
    }

    public void ChangeToHero()
    {
        if(seq != null)
        {
            seq.Kill();
            seq = null;
        }
        myTransform.position = originHeroPos;
    }

    public void ChangeToBow()
    {
        Reset();
    }

    public void ChangeToArrow()
    {
        if(seq != null)
        {
            seq.Kill();
            seq = null;
        }
        myTransform.position = originArrowPos;
    }

    public void ChangeToSight()
    {
        if (seq != null)
        {
            seq.Kill();
            seq = null;
        }
        myTransform.position = originSightPos;
    }
}
