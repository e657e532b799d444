using UnityEngine;

/// <summary>
/// Sits on the SDK object; QuitCase records when the player asked to quit.
/// </summary>
public class TimeManager : MonoBehaviour {

	public System.DateTime quitTime;

	public void QuitCase(){
		quitTime = System.DateTime.Now;
	}
}
