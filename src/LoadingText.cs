/*
 * Loops forever over seven sprites, moving each up 50 units and back down, 0.2 s each way, one
 * after another, to make a wave.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class LoadingText : MonoBehaviour {

	private Tweener tween;

	public Transform[] sprites=new Transform[7];

	// Use this for initialization
	void Start ()
	{
		StartCoroutine(Anim());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator Anim()
	{
		while(true)
		{
		for(int i=0;i<7;i++)
		{
			// Relative blendable moves bring each sprite back to its start after the pair.
			yield return sprites[i].DOBlendableLocalMoveBy(new Vector3(0,50,0),0.2f).SetEase(Ease.InSine).WaitForCompletion();
			yield return sprites[i].DOBlendableLocalMoveBy(new Vector3(0,-50,0),0.2f).SetEase(Ease.OutSine).WaitForCompletion();
		}
		}
	}
}
