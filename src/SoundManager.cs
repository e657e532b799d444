using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the music (PLAY_BGM) and the sound effects (PLAY_EFFECT) sent as MicData, each through
/// its own AudioSource. The two switches are kept in PlayerPrefs "bgm" and "effect" (1 = on).
/// </summary>
public class SoundManager : BaseAllSceneSingleton<SoundManager> {

	AudioSource music;
	AudioSource effect;
	Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

	void Awake(){
		music = gameObject.AddComponent<AudioSource>();
		effect = gameObject.AddComponent<AudioSource>();
		MSGCenter.GetInstance().Register("PLAY_BGM", OnPlayBGM);
		MSGCenter.GetInstance().Register("PLAY_EFFECT", OnPlayEffect);
	}

	void OnDestroy(){
		MSGCenter.GetInstance().Remove("PLAY_BGM", OnPlayBGM);
		MSGCenter.GetInstance().Remove("PLAY_EFFECT", OnPlayEffect);
	}

	void OnPlayBGM(object data){
		MicData mic = (MicData)data;
		// The clip is kept while the music is off, so turning it on plays it.
		music.clip = GetAudioClip(mic.clip);
		music.loop = mic.loop;
		music.volume = 1f;
		PlayBGM(true);
	}

	void OnPlayEffect(object data){
		MicData mic = (MicData)data;
		if(isEffectOpen()){
			effect.PlayOneShot(GetAudioClip(mic.clip));
		}
	}

	public bool isBGMOpen(){
		return PlayerPrefs.GetInt("bgm", 1) == 1;
	}

	public bool isEffectOpen(){
		return PlayerPrefs.GetInt("effect", 1) == 1;
	}

	public void OpenBGM(){
		PlayerPrefs.SetInt("bgm", 1);
		PlayerPrefs.Save();
	}

	public void CloseBGM(){
		PlayerPrefs.SetInt("bgm", 0);
		PlayerPrefs.Save();
		PlayBGM(false);
	}

	public void OpenEffect(){
		PlayerPrefs.SetInt("effect", 1);
		PlayerPrefs.Save();
	}

	public void CloseEffect(){
		PlayerPrefs.SetInt("effect", 0);
		PlayerPrefs.Save();
		effect.Stop();
	}

	/// <summary>Plays the current music when true and the music is on; stops it when false.</summary>
	public void PlayBGM(bool play){
		if(play && isBGMOpen() && music.clip != null){
			music.Play();
		}else if(!play){
			music.Stop();
		}
	}

	public void SetBGMVolume(float volume){
		music.volume = volume;
	}

	public AudioClip GetAudioClip(string name){
		AudioClip clip;
		if(!clips.TryGetValue(name, out clip)){
			clip = Resources.Load<AudioClip>("sound/" + name);
			clips[name] = clip;
		}
		return clip;
	}
}
