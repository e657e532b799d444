using UnityEngine;

/// <summary>
/// Sits on the SDK object; QuitCase records when the player asked to quit, so a return to the
/// foreground after the quit prompt can be told apart.
/// </summary>
public class TimeManager : MonoBehaviour {

	public System.DateTime quitTime;

	public void QuitCase(){
		quitTime = System.DateTime.Now;
	}
}
