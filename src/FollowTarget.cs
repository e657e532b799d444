using UnityEngine;
using System.Collections;
using DG.Tweening;

/// <summary>
/// The shoot camera: it chases the flying arrow (Mode 1) or watches it from the side (Mode 2), and
/// goes back to the shooting pose, the archer's hand looking down the range.
/// </summary>
public class FollowTarget : MonoBehaviour
{
	public Transform Target;
	public int Mode = 1;
	public Vector3 offset;
	public float smoothing = 10f;

	bool follow;
	Transform look;

	void LateUpdate()
	{
		if (follow && Target)
		{
			transform.position = Vector3.Lerp(transform.position, Target.position + offset, smoothing * Time.deltaTime);
		}
		if (look)
		{
			transform.LookAt(look.position);
		}
	}

	public void StartFollow()
	{
		follow = true;
	}

	public void StopFollow()
	{
		follow = false;
	}

	public void Look(Transform t)
	{
		look = t;
	}

	public void StopLook()
	{
		look = null;
	}

	public void ResetPos()
	{
		StopFollow();
		StopLook();
		transform.position = GameShare.Hand.position;
		transform.localEulerAngles = Vector3.zero;
	}

	/// <summary>
	/// After a shot that stuck nowhere: the camera lets the arrow go, swings back to the shooting
	/// pose and sends Msg_Ready, as Arrow's own StopAndMove does after a hit.
	/// </summary>
	public void StopAndMove()
	{
		StartCoroutine(MoveBack());
	}

	IEnumerator MoveBack()
	{
		yield return new WaitForSeconds(1f);
		StopFollow();
		StopLook();
		GameShare.Hand.gameObject.SetActive(true);
		transform.DORotate(Vector3.zero, 0.5f);
		yield return transform.DOMove(GameShare.Hand.position, 0.5f).SetEase(Ease.OutSine).WaitForCompletion();
		MSGCenter.GetInstance().RunListener("Msg_Ready", null);
	}
}
