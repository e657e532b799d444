/*
 * Shows a dialog that slides in and out. Start lifts bg 1700 units, waits 0.3 seconds and eases it
 * to y 100, and pushes the panel onto LayerOderManager so that back input reaches OnBack. Close
 * slides it away and broadcasts messages that re-enable other UI. OK slides it away and sends the
 * player to a map scene, setting a flag so that scene opens the shop's equipment page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;

public class BowRangePanel : MonoBehaviour, LayerOderInterface {

    public RectTransform bg;

    public Text text;

    // Use this for initialization
    void Start () {
        bg.anchoredPosition += new Vector2(0, 1700);
        StartCoroutine(IntoAct());
        LayerOderManager.GetInstance().Push(this);
    }
    private void OnDestroy() {
        // Leaves the layer stack whenever the object is destroyed, including through the tween
        // callbacks.
        LayerOderManager.GetInstance().Remove(this);
    }
    public void OnBack() {
        OnClickClose();
    }

    // Update is called once per frame
    void Update () {
		
	}

    public void OnClickClose() {
        OutToAct();
    }

    public void OnClickOk() {
        OutToActShop();
    }

    public IEnumerator IntoAct() {
        yield return new WaitForSeconds(0.3f);
        bg.DOAnchorPos(new Vector2(0, 100), 0.3f).SetEase(Ease.OutBack);
    }

    public void OutToAct() {
        Sequence sq = DOTween.Sequence();
        sq.Append(bg.DOAnchorPos(new Vector2(0, 1800), 0.3f).SetEase(Ease.OutSine));
        // The callback runs only after the 0.3 second slide, so the messages and the destruction
        // happen once the panel is off screen.
        sq.AppendCallback(() => {
            MSGCenter.GetInstance().RunListener("Msg_EnableBlank", true);
            MSGCenter.GetInstance().RunListener("Msg_EnableBuff", true);
            Destroy(gameObject);
        });
        sq.SetAutoKill(true);
        sq.Play();
    }
    public void OutToActShop() {
        Sequence sq = DOTween.Sequence();
        sq.Append(bg.DOAnchorPos(new Vector2(0, 1800), 0.3f).SetEase(Ease.OutSine));
        sq.AppendCallback(() => {
            // CurMode 1 leads to the map scene and any other mode to supermap. The static
            // popShopEquip flag is set before Msg_GoTo so the target scene can read it.
            if (GameShare.CurMode == 1) {
                ViewBigMap.popShopEquip = 1;
                MSGCenter.GetInstance().RunListener("Msg_GoTo", "map");
            }
            else {
                ViewSuperMap.popShopEquip = 1;
                MSGCenter.GetInstance().RunListener("Msg_GoTo", "supermap");
            }

            Destroy(gameObject);
        });
        sq.SetAutoKill(true);
        sq.Play();
    }

}
