using UnityEngine;

/// <summary>
/// Singleton component kept across scenes. GetInstance makes it on its own GameObject, named after
/// the type, the first time and again whenever the last one was destroyed.
/// </summary>
public class BaseAllSceneSingleton<T> : MonoBehaviour where T : MonoBehaviour {

	static T _instance;

	public static T GetInstance(){
		if(_instance == null){
			GameObject go = new GameObject(typeof(T).Name);
			_instance = go.AddComponent<T>();
			DontDestroyOnLoad(go);
		}
		return _instance;
	}
}
