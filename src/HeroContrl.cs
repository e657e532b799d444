using UnityEngine;

/// <summary>
/// The archer's hand, on the root of prefab/hero/bones. After Ready a press starts the draw and
/// the release shoots: the aim starts on the target centre, the drag moves it and the wind pushes
/// it sideways. While the round is paused (timeScale 0) the hand takes no press and no release.
/// </summary>
public class HeroContrl : MonoBehaviour
{
	/// <summary>World units the aim moves for each pixel dragged.</summary>
	const float DragScale = 0.002f;
	/// <summary>World units the aim drifts sideways for each unit of wind the arrow does not resist.</summary>
	const float WindScale = 0.05f;

	bool ready;
	bool armed;
	bool drawing;
	Vector3 pressPos;

	public void Ready()
	{
		ready = true;
		drawing = false;
		// A press already under way (the tap that entered the range) does not start a draw.
		armed = false;
	}

	public void UnReady()
	{
		ready = false;
		drawing = false;
	}

	public void ResetPos()
	{
		drawing = false;
		transform.localEulerAngles = Vector3.zero;
	}

	void Update()
	{
		if (!ready || Time.timeScale == 0 || GameConfig.GetInstance().JianBaCenter == null)
			return;
		if (!armed)
		{
			armed = !Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0);
			return;
		}
		if (!drawing)
		{
			if (!Input.GetMouseButtonDown(0))
				return;
			drawing = true;
			pressPos = Input.mousePosition;
			MSGCenter.GetInstance().RunListener("Msg_EnableBlank", false);
		}
		transform.LookAt(GetZhunxingPos());
		if (Input.GetMouseButtonUp(0))
			Shoot();
	}

	/// <summary>
	/// The point the arrow would hit now: the target centre, plus the drag so far, plus the wind
	/// (Wind toward WindDir, 1 = +x, less the equipped arrow's Defend share).
	/// </summary>
	public Vector3 GetZhunxingPos()
	{
		Vector3 aim = GameConfig.GetInstance().JianBaCenter.position;
		if (drawing)
			aim = aim + (Input.mousePosition - pressPos) * DragScale;
		float wind = GameConfig.GetInstance().Wind * (1f - (float)GameConfig.GetInstance().DefWind.Defend) * WindScale;
		aim.x = aim.x + (GameConfig.GetInstance().WindDir == 1 ? wind : -wind);
		return aim;
	}

	void Shoot()
	{
		Vector3 hit = GetZhunxingPos();
		ready = false;
		drawing = false;
		MSGCenter.GetInstance().RunListener("Msg_HitPos", hit);
		GameConfig.GetInstance().Shoot();
		MSGCenter.GetInstance().RunListener("Msg_Shoot", null);
	}
}
