using UnityEngine;
using DG.Tweening;

/// <summary>
/// Loading screen panel with no behavior of its own.
/// </summary>
public class LoadingPanel : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable()
	{
	}
}
