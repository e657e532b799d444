
/// <summary>
/// What the iOS ad SDK last reported as ready; SDKManager answers from it on iOS.
/// </summary>
public class IOSAdManager : BaseAllSceneSingleton<IOSAdManager> {
	public bool hasGiftAd;
	public bool hasVideo;
	public bool hasNative;
}
