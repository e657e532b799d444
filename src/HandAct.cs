/*
 * Builds a looping DOTween sequence in Start that moves this RectTransform to pos1 and then pos2,
 * 0.3 seconds each. Later changes to pos1 or pos2 are not picked up.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class HandAct : MonoBehaviour
{
    RectTransform myTransform;
    public Vector2 pos1 = new Vector2(-387, 90);
    public Vector2 pos2 = new Vector2(-424, 127);

    void Start()
    {
        myTransform = this.GetComponent<RectTransform>();
        var sq = DOTween.Sequence();
        sq.Append(myTransform.DOAnchorPos(pos1, 0.3f));
        sq.Append(myTransform.DOAnchorPos(pos2, 0.3f));
        sq.SetLoops(-1);
        sq.SetAutoKill(true);
        sq.Play();
    }

    void Update()
    {

    }
}
