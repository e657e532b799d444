/*
 * Connects game code to native features for purchases, ads, app rating, exit and level statistics.
 * On Android each call gets the current activity through UnityPlayer and calls a named static
 * method on it. On iOS it uses extern functions linked into the player, CppBridge, or
 * MetaUnity.invokeMeta with a numeric code and a JSON string. On any other platform the native
 * part is skipped and availability checks return false. Results that arrive later come in through
 * OnPaySuccess, OnPayFailed and PlayVedioCallBack, which pass them on through MSGCenter.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.InteropServices;

public class SDKManager : MonoBehaviour
{


    
	public static int pauseNum = 0;
	public static int overNum = 0;
	public static int winNUm = 0;
	/// <summary>
	/// When set to 1, the gift, full-screen and native ad methods return early or report false;
	/// video ads and the hide calls ignore it.
	/// </summary>
	public static int RemoveAD = 0;

    static SDKManager _instance = null;
	public static string videoPos = "coin";

	/// <summary>
	/// TimeManager added to the same GameObject in GetInstance; QuitCase forwards to it.
	/// </summary>
	static TimeManager _time;
    public static SDKManager GetInstance()
    {


        // The first call creates one persistent object holding both components and runs Init,
        // which sets up purchases only on iOS.
        if (_instance == null)
        {
            var go = new GameObject();
			_instance = go.AddComponent<SDKManager> ();
			_time = go.AddComponent <TimeManager>();
            go.name = "sdkmanager";
			DontDestroyOnLoad(go);
            _instance.Init();

        }
        return _instance;
    }
	void OnDestroy(){
		Destroy (this.gameObject);
	}
    #region IOS内购函数
    /// <summary>
    /// "__Internal" makes these resolve to native functions linked into the iOS player.
    /// </summary>
    [DllImport("__Internal")]
   private static extern bool IsProductAvailable();

   [DllImport("__Internal")]
   private static extern void RequstProductInfo(string s);

   [DllImport("__Internal")]
   private static extern void BuyProduct(string s);

   [DllImport("__Internal")]
   private static extern void Restore();

    [DllImport("__Internal")]
    private static extern void InitIAPManager();

    /// <summary>
    /// Compared with Application.platform; editor and desktop builds match neither value.
    /// </summary>
    static RuntimePlatform plat = RuntimePlatform.Android;
    static RuntimePlatform platIOS = RuntimePlatform.IPhonePlayer;
	#endregion

    public void Init()
    {
		if (Application.platform == platIOS) {
			InitIAPManager ();
		}
    }

    /// <summary>
    /// The string is forwarded unchanged. In test mode OnPaySuccess fires at once with it;
    /// otherwise the result comes only if OnPaySuccess or OnPayFailed is called later.
    /// </summary>
    public static void Buy(string money)
    {
		string m = money;
       
		if (GameData.test) {
			GetInstance ().OnPaySuccess (m);
			return;
		}
		if (Application.platform == platIOS) {
			BuyProduct (m);
		} else if (Application.platform == plat) {
			// The using blocks dispose the Java class and activity handles after the call.
			using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
					jo.CallStatic ("pay", m);
				}
			}
		}
    }

    public static void RestoreProduct()
    {
		if (Application.platform == platIOS) {
			Restore ();
		}
    }

    public void OnPaySuccess(string s)
    {
		MSGCenter.GetInstance().RunListener("Msg_PaySuccess", s);
	}

    public void OnPayFailed(string s)
    {
        // The event name is spelled Msg_PayFaild, and listeners must register that exact string.
        MSGCenter.GetInstance().RunListener("Msg_PayFaild", s);
    }



    public static void Comment()
    {
		if (Application.platform == plat) {
			using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
					jo.CallStatic ("commentApp");
				}
			}
		} else if (Application.platform == platIOS) {
			CppBridge.GoToRate();
		}
    }

    #region 广告
    public static void ShowBanner()
    {
		
    }

    public static void HideBanner(){
        if (Application.platform == plat)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.CallStatic("hideBanner");
                }
            }
		}
		else if(Application.platform == platIOS)
        {
            // Hides the banner on iOS by sending code 2 with an empty payload.
            MetaUnity.invokeMeta(2, string.Empty);
        }
    }

    public static bool IsGiftAvilable()
    {
        if(RemoveAD == 1){
            return false;
        }
        // The Android check is synchronous and counts only a return value of exactly 1 as
        // available.
        if (Application.platform == plat)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    var avilable = jo.CallStatic<int>("isGiftAdAvailable");
                    if (avilable == 1)
                    {
                        return true;
                    }
                }
            }
        }
        else if (Application.platform == platIOS)
        {
            MetaUnity.invokeMeta(0x100004, "{\"page\":\"main\"}");
            // Returns the flag as it stands right after the request is sent; this call does not
            // wait for any answer to it.
            return IOSAdManager.GetInstance().hasGiftAd;
        }
        return false;
    }

    public static void ShowGiftAd()
    {  
        if (Application.platform == plat)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.CallStatic("showGiftAd");
                }
            }
        }
        else if (Application.platform == platIOS)
        {
            MetaUnity.invokeMeta(0x100005, "{\"page\":\"main\"}");
        }
    }

	public static void Exit(){

        // Runs QuitCase on every platform before the native step; GetInstance creates the manager
        // if none exists yet.
        GetInstance().QuitCase();

		// Android shows a quit prompt through the activity, while iOS quits the application
		// directly.
		if (Application.platform == plat) {
			using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
					jo.CallStatic ("openQuitAlert");
				}
			}

		} else if (Application.platform == platIOS) {
			Application.Quit ();
		}
	}

    //放置防止统计莫名其妙地退回前台导致误差的情况
    public void QuitCase()
    {
        _time.QuitCase();
    }

    public static void ShowFullScreenAd(int position)
    {
        if(RemoveAD == 1){
            return;
        }
		if (Application.platform == plat)
		{
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					// Android receives the position unchanged.
					jo.CallStatic("ShowFullScreenAd", position);
				}
			}

		}
		else if (Application.platform == platIOS)
        {
            // The iOS position is one-based. An Android position of 0 is sent as "1".
            string re = "{\"page\":\"main\",\"position\":\"" + (position + 1).ToString() + "\",\"gapEnable\":\"false\"}";
            MetaUnity.invokeMeta(0x100003, re);
        }
    }

    public static void ShowFullScreenAdPause()
    {
        if(RemoveAD == 1){
            return;
        }
        if (Application.platform == plat)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.CallStatic("ShowFullScreenAdPause");
                }
            }

        }
        else if (Application.platform == platIOS)
        {
            MetaUnity.invokeMeta(0x100002, "{\"page\":\"pause\"}");
        }
    }
		

    public static void ShowFullScreenAdWin()
    {

    }

    public static void ShowFullScreenAdFail()
    {

    }
    #region 视频广告
    /// <summary>
    /// Not gated by RemoveAD, so videos stay available when ads are removed.
    /// </summary>
    public static bool IsVedioAble()
    {
        if (Application.platform == plat)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    var avilable = jo.CallStatic <int>("canPlayVideo");
                    if (avilable == 1)
                    {
                        return true;
                    }
                }
            }

        }
        else if (Application.platform == platIOS)
        {   
            MetaUnity.invokeMeta(0x200001, string.Empty);
            return IOSAdManager.GetInstance().hasVideo;
           
        }
        return false;
    }

    /// <summary>
    /// The outcome is reported through PlayVedioCallBack.
    /// </summary>
    public static void PlayVedio()
    {
        if (Application.platform == plat)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.CallStatic("playVideo");
                }
            }


        }
        else if (Application.platform == platIOS)
        {
            MetaUnity.invokeMeta(0x200002, string.Empty);

        }
    }

   

    #endregion
    #region 原生广告
    public static bool IsNativeAble()
    {
        if(RemoveAD == 1){
            return false;
        }
        if (Application.platform == plat)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    var avilable = jo.CallStatic<int>("canPlayNativeAd");
                    if (avilable == 1)
                    {
                        return true;
                    }
                }
            }


        }
        else if (Application.platform == platIOS)
        {
            MetaUnity.invokeMeta (0x300001, string.Empty);
            return IOSAdManager.GetInstance().hasNative;
        }
        return false;
    }

    /// <summary>
    /// Width, height and position are pixel values. Android gets them as w, h, x, y; iOS gets JSON
    /// with x, y, width and height, each as a string, so w 900, h 300, x 70, y 190 become
    /// {"x":"70", "y":"190","width":"900", "height":"300"}.
    /// </summary>
    public static void PlayNative(int w, int h, int x, int y)
    {
        if(RemoveAD == 1){
            return;
        }
        if (Application.platform == plat)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.CallStatic("playNativeAd", w, h, x, y);
                }
            }


        }
        else if (Application.platform == platIOS)
        {


            string re = "{\"x\":\"" + x.ToString() + "\", \"y\":\"" + y.ToString() + "\",\"width\":\"" + w.ToString() + "\", \"height\":\"" + h.ToString() + "\"}";
                    MetaUnity.invokeMeta(0x300002, re);

        }
    }

    public static void HideNative(){
		if (Application.platform == plat) {
			using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
					jo.CallStatic ("hideNative");
				}
			}

		} else if (Application.platform == platIOS) {
			// iOS receives a single space as the payload.
			MetaUnity.invokeMeta(0x300003, " ");
		}
    }


	public static bool GetNativeWithBanner()
	{
		// Always false, so ShowLoadingAD always takes the HideBanner branch.
		return false;
	}

    public static bool GetNativeWithNgs(){
        return true;
    }

    #endregion
    /// <summary>
    /// The string argument is ignored; Msg_VideoSuccess goes out with null data.
    /// </summary>
    public void PlayVedioCallBack(string s)
    {
        
		MSGCenter.GetInstance().RunListener("Msg_VideoSuccess",null);
    }

	/// <summary>
	/// Sizes the native ad as fractions of the screen: on a 1080x1920 screen it is 933x576 at (73,
	/// 351), since each product is truncated to an int.
	/// </summary>
	public static void ShowLoadingAD(){
		if (IsNativeAble ()) {
			if (GetNativeWithBanner ()) {
				ShowBanner ();
			} else {
				HideBanner ();
			}
            PlayNative((int)(0.864f*Screen.width),(int)(0.3f*Screen.height),(int)(0.068f*Screen.width),(int)(0.183f*Screen.height));
		}
	}
	/// <summary>
	/// Does not call IsNativeAble first; PlayNative's own RemoveAD check still applies.
	/// </summary>
	public static void ShowPopNative(){
        PlayNative((int)(0.9259f*Screen.width),(int)(0.353f*Screen.height),(int)(0.03888f*Screen.width),(int)(0.39635f*Screen.height));
	}
	public static void ShowWinNative(){
		PlayNative ((int)(0.8333f*Screen.width), (int)(0.3177f*Screen.height), (int)(0.085f*Screen.width), (int)(0.4328125f*Screen.height));
	}
	#endregion


	#region 统计
	public static void StartLevel(string level){
		if (Application.platform == plat) {
			using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
					jo.CallStatic ("UmengStartLevel",level);
				}
			}
		} else if (Application.platform == platIOS) {
			CppBridge.StartLevel (level);
		}
	}

	public static void FinishLevel(string level){
		if (Application.platform == plat) {
			using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
					jo.CallStatic ("UmengFinishLevel",level);
				}
			}
		} else if (Application.platform == platIOS) {
			CppBridge.FinishLevel (level);
		}
	}

	public static void FailLevel(string level){
		if (Application.platform == plat) {
			using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
					jo.CallStatic ("UmengFailLevel",level);
				}
			}
		} else if (Application.platform == platIOS) {
			CppBridge.FailLevel (level);
		}
	}

	//通关星级数
	public static void LevelStar(int l,int s){
		// D3 pads to at least three digits: 7 gives Level_007, and 1234 gives Level_1234.
		string level = string.Format ("Level_{0:D3}",l);
		string star = s.ToString ();
		if (Application.platform == plat) {
			using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
					jo.CallStatic ("LevelStar",level,star);
				}
			}
		} else if (Application.platform == platIOS) {
			CppBridge.LevelStar (level, star);
		}
	}


	public static AndroidJavaObject dicToMap(Dictionary<string ,string > dictionary){
		return null;
	}

	public static void RecordEvent(string key,int count){
	}
	public static void RecordEvent(string key,Dictionary<string ,string > dic,int count){
	}

	public static void EnterScene(string name){
	}

	public static void ExitScene(string name){
	}

	//关卡开始
	public static void StartLevel(int level){
		string l;
		if (level >= 1000) {
			l = "Level_" + level;
		} else {
			l = "Level_" + string.Format ("{0:D3}", level);
			}
		StartLevel (l);
	}
	//关卡完成
	public static void FinishLevel(int level){
		string l;
		if (level >= 1000) {
			l = "Level_" + level;
		} else {
			l = "Level_" + string.Format ("{0:D3}", level);
		}
		FinishLevel (l);
	}

	//关卡失败
	public static void FailLevel(int level){
		string l;
		if (level >= 1000) {
			l = "Level_" + level;
		} else {
			l = "Level_" + string.Format ("{0:D3}", level);
		}
		FailLevel (l);
	}

	public static void RecordStar(int star){
	}
	#endregion
}
