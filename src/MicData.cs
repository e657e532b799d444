
/// <summary>
/// A sound request for PLAY_BGM or PLAY_EFFECT: a clip name under Resources/sound.
/// </summary>
public class MicData {
	public string clip;
	public bool loop;

	public MicData(string clip, bool loop = false){
		this.clip = clip;
		this.loop = loop;
	}
}
