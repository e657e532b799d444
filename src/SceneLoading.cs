/*
 * Loading scene. Start begins LoadingManager's load and, when native ads are available, hides the
 * banner and shows a loading ad. When "Msg_LoadDone" arrives, it unloads the last view's resources
 * and loads LoadingManager.curView asynchronously.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.SceneManagement;
public class SceneLoading : SceneBase {

	AsyncOperation opt;
	// Use this for initialization
	void Awake()
	{
		MSGCenter.GetInstance().Register("Msg_LoadDone",OnSceneLoadComplete);

	}

	void OnDestroy()
	{
		MSGCenter.GetInstance().Remove("Msg_LoadDone",OnSceneLoadComplete);
	}

	void Start ()
	{

		LoadingManager.GetInstance().StartLoad();

		
		if(SDKManager.IsNativeAble())
		{
		SDKManager.HideBanner();
		SDKManager.ShowLoadingAD();
		}
		
	}

	public void OnSceneLoadComplete(object data)
	{
		LoadingManager.GetInstance().UnLoadLastViewRes();
		StartCoroutine(LoadScene());
	}
	

	IEnumerator LoadScene()
	{
		string curView =LoadingManager.curView;

		opt= SceneManager.LoadSceneAsync(curView);
		opt.allowSceneActivation=true;
		while(!opt.isDone)
		{
			// While the load runs, each frame hides the native ad and shows the banner, except for
			// the "game" and "guide" views.
			yield return null;
			SDKManager.HideNative();

			if(LoadingManager.curView!="game"&&LoadingManager.curView!="guide")
			{
				SDKManager.ShowBanner();
			}
			else
			{
				SDKManager.HideBanner();
			}

		 
		}
	

	}
}
