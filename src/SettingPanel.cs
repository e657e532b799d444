/*
 * Runs the settings dialog. Start connects the sound and music toggles to SoundManager and sets
 * them to its current states, then slides bg in and joins LayerOderManager for back handling.
 * OutToAct slides the panel away and destroys it. Close, back and any payment success all lead
 * there. The click and change handlers switch effects and background music on or off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SettingPanel : MonoBehaviour, LayerOderInterface {

    public RectTransform bg;

    public MyToggle Sound;
    public MyToggle Music;

    /// <summary>
    /// True while the closing slide runs. OnBack checks it to ignore repeated back presses;
    /// OnClickClose does not.
    /// </summary>
    bool act;

    // Use this for initialization
    private void Awake() {
        // Any payment success closes the panel.
        MSGCenter.GetInstance().Register("Msg_PaySuccess", OnPurchaseSuccess);
    }
    private void OnDestroy() {
        MSGCenter.GetInstance().Remove("Msg_PaySuccess", OnPurchaseSuccess);
        LayerOderManager.GetInstance().Remove(this);
    }
    void Start () {
        // The change handlers are assigned first; the toggles are then set from SoundManager's
        // current states.
        Music.OnChange = OnMusicChange;
        Sound.OnChange = OnSoundChange;
        if (SoundManager.GetInstance().isBGMOpen()) {
            Music.Init(true);
        }
        else {
            Music.Init(false);
        }
        if (SoundManager.GetInstance().isEffectOpen()) {
            Sound.Init(true);
        }
        else {
            Sound.Init(false);
        }
        Init();
        // Starts 1700 units above its place; IntoAct waits 0.3 seconds and then eases it down to y
        // 100.
        bg.anchoredPosition += new Vector2(0, 1700);
        StartCoroutine(IntoAct());
        LayerOderManager.GetInstance().Push(this);
    }

    public void OnPurchaseSuccess(object data) {
        OutToAct();
    }

    public void OnBack() {
        if (act) {
            return;
        }
        OutToAct();
    }

    // Update is called once per frame
    void Update () {
		
	}

    void Init() {
    }

    public IEnumerator IntoAct() {
        yield return new WaitForSeconds(0.3f);
        bg.DOAnchorPos(new Vector2(0, 100), 0.3f).SetEase(Ease.OutBack);
    }

    public void OutToAct() {
        // Set before the tween and cleared in its final callback, just before the object is
        // destroyed.
        act = true;
        Sequence sq = DOTween.Sequence();
        sq.Append(bg.DOAnchorPos(new Vector2(0, 1800), 0.3f).SetEase(Ease.OutSine));
        sq.AppendCallback(()=>
        {
            act = false;
            Destroy(gameObject);
        });
        sq.SetAutoKill(true);
        sq.Play();
    }

    public void OnClickClose() {
        OutToAct();
    }

    public void OnClickRestore() {
        // Only forwards to SDKManager; if restoring raises Msg_PaySuccess, the panel closes.
        SDKManager.RestoreProduct();
    }

    //sound
    public void OnSoundClick() {

        // Toggles effects against SoundManager's current state, not against the toggle.
        if (SoundManager.GetInstance().isEffectOpen())
        {
            SoundManager.GetInstance().CloseEffect();
        }
        else
        {
            SoundManager.GetInstance().OpenEffect();
        }
        
        
    }

    public void OnMusicClick()
    {
        if (SoundManager.GetInstance().isBGMOpen())
        {
            SoundManager.GetInstance().CloseBGM();
        }
        else
        {
            // Turning music on also starts playback with PlayBGM(true); turning it off only calls
            // CloseBGM.
            SoundManager.GetInstance().OpenBGM();
            SoundManager.GetInstance().PlayBGM(true);
        }
    }

    public void OnMusicChange(bool b) {
        // The toggle's new value decides the setting directly; true opens and plays the music,
        // false closes it.
        if (b) {
            
            SoundManager.GetInstance().OpenBGM();
            SoundManager.GetInstance().PlayBGM(true);
        }
        else {
            SoundManager.GetInstance().CloseBGM();
        }
    }

    public void OnSoundChange(bool b) {
        // Effects only need opening or closing, so no playback call is made.
        if (b) {
            
            SoundManager.GetInstance().OpenEffect();
        }
        else {
            SoundManager.GetInstance().CloseEffect();
        }
    }

}
