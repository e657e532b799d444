/*
 * Menu scene startup. Awake calls each manager's GetInstance, loads game data, reads the removead
 * flag, sets a frame rate per platform and records this transform as the current scene. Start asks
 * for menu music. Each frame, cj tilts around z to follow the accelerometer's x.
 */
using UnityEngine;
using DG.Tweening;

public class SceneInit : SceneBase
{
	public Transform cj;


	Vector3 accer=Vector3.zero;

		
	float originX;
	float targetZ;
	bool rotate=false;
	Vector3 angles=Vector3.zero;
	float speed=1;
	float direction=1;
	
	void Awake()
	{
		//管理类
		IOSAdManager.GetInstance();
		SDKManager.GetInstance();
		SoundManager.GetInstance();
		LayerOderManager.GetInstance();
		KeyListener.GetInstance();

		// Keeps the app running while it is not in focus.
		Application.runInBackground=true;




		GameData.GetInstance().GetData();


		SDKManager.RemoveAD=PlayerPrefs.GetInt("removead",0);


		UserData.GetInstance();


		LoadingManager.GetInstance();


		if (Application.platform==RuntimePlatform.Android)
		{
			Application.targetFrameRate = 30;
		}
		else
		{
			Application.targetFrameRate = 60;
		}

		ManagerScene.CurScene=this.transform;


	}
	

	// Use this for initialization
	void Start ()
	{





		
		MicData micdata=new MicData("BGmenu",true);
		MSGCenter.GetInstance().RunListener("PLAY_BGM",micdata);

	}

	private void OnGetData(string s)
	{
		Debug.Log(s);
	}
	
	// Update is called once per frame
	void Update ()
	{
		accer=Input.acceleration;

		// Reacts only when x moves more than 0.04 from the last accepted reading, filtering out
		// small jitter.
		if (Mathf.Abs(accer.x-originX)>0.04f)
		{	
			// Direction is +1 when tilt grows and -1 when it shrinks, so the frame steps head
			// toward the new target.
			direction=-1;
			if (accer.x>originX)
			{
				direction=1;
			}
			originX=accer.x;
			rotate=true;
			// Twenty degrees per unit of x: x 0.5 gives 10, and x 1.3 gives 26, clamped to 20.
			targetZ=accer.x*20;
			
			if (targetZ>20)
			{
				targetZ=20;
			}

			if (targetZ<-20)
			{
				targetZ=-20;
			}

			//反向区域
			if (targetZ<340&&targetZ>180)
			{
				targetZ=340;
			}

		}




		if (rotate)
		{
			// Steps one degree per frame toward targetZ and snaps to targetZ when it passes it.
			angles+=new Vector3(0,0,speed*direction);

			if (direction>0)
			{
				if (angles.z>=targetZ)
				{
					angles.z=targetZ;
					rotate=false;
				}
			}
			else
			{
				if (angles.z<=targetZ)
				{
					angles.z=targetZ;
					rotate=false;
				}
			}
			
			cj.localEulerAngles=angles;
		}

	}
}
