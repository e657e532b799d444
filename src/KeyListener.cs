using UnityEngine;

/// <summary>
/// Sends the back key (Escape on Android) to the topmost popup.
/// </summary>
public class KeyListener : BaseAllSceneSingleton<KeyListener> {

	void Update(){
		if(Input.GetKeyDown(KeyCode.Escape)){
			LayerOderManager.GetInstance().Back();
		}
	}
}
