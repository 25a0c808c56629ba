using UnityEngine;
using System;

/// <summary>
/// Ad framework interface - wraps all locations to which brarolix needs to make native calls
/// </summary>
public class AdFrameworkInterface : MonoBehaviour
{
	[Tooltip("Provide the Fyber Application ID for the Fyber account associated with your iOS build")]
	public string m_IOS_FyberAppID = string.Empty;
	[Tooltip("Provide the Fyber API authentication token for your iOS build")]
	public string m_IOS_FyberToken = string.Empty;
	[Tooltip("Provide the Chartboost Application ID for your iOS build")]
	public string m_IOS_ChartboostAppID = string.Empty;
	[Tooltip("Provide the Chartboost App Signature for your iOS build")]
	public string m_IOS_ChartboostSignature = string.Empty;
	
	[Tooltip("Provide the Fyber Application ID for the Fyber account associated with your Android build")]
	public string m_Android_FyberAppID = string.Empty;
	[Tooltip("Provide the Fyber API authentication token for your Android build")]
	public string m_Android_FyberToken = string.Empty;
	[Tooltip("Provide the Chartboost Application ID for your Android build")]
	public string m_Android_ChartboostAppID = string.Empty;
	[Tooltip("Provide the Chartboost App Signature for your Android build")]
	public string m_Android_ChartboostSignature = string.Empty;
	
	/// <summary>
	/// Held as a name rather than a reference. Renaming the scene object or its functions must be
	/// mirrored in these strings by hand.
	/// </summary>
	[Tooltip("Provide the name of the object in your scene that implements the m_RewardQueuedFunction and m_RewardGivenFunction callback functions")]
	public string m_RewardCallbackObject = string.Empty;
	[Tooltip("Provide the name of the function within m_RewardCallbackObject to be called whenever offer wall currency is queued on the device")]
	public string m_RewardQueuedFunction = string.Empty;
	[Tooltip("Provide the name of the function within m_RewardCallbackObject to be called when offer wall currency is credited to the device")]
	public string m_RewardGivenFunction = string.Empty;
	
	[Tooltip("Provide the name of the function within m_RewardCallbackObject to be called when an advert that will play audio is configured to play")]
	public string m_AdvertHasAudioFunction = string.Empty;

	/// <summary>
	/// Static, so it survives scene loads together with the object kept alive in Awake.
	/// </summary>
	private static AdFrameworkInterface ms_Instance = null;

	void Awake()
	{
		// The first instance to wake takes the static slot. Any later copy, such as the same
		// object placed in another scene, is discarded, so only one lives at a time.
		if(ms_Instance == null)
		{
			ms_Instance = this;
			// Keeps the first instance across scene loads. Without it, the kept object would be
			// destroyed on the next load and its callbacks lost.
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			// DestroyImmediate removes a duplicate at once, so a second copy brought in by a later
			// scene load never gets its own Start or Update calls alongside the kept instance.
			DestroyImmediate(gameObject);
		}
	}
	
	public void OnApplicationPause(bool pauseStatus) { }
	
	public void OnApplicationQuit() { }

	
	/// <summary>
	/// Returns null until some instance has run Awake. Callers running in their own Awake must
	/// allow for that, because Unity does not fix the Awake order between objects.
	/// </summary>
	public static AdFrameworkInterface GetInstance()
	{
		return ms_Instance;
	}

	void DrainMessageQueue(string param) { }

	/// <summary>
	/// Method through which all data from the native messages is passed
	/// Callback objects can register for a dictionary of strings corresponding to the message and parameter keys in the .h (IOS), .cs (WP8)
	/// or JSONObject (Android) files
	/// </summary>
	/// <param name="strData">String data.</param>
	public void SetNewData(string strData) { }

	/// <summary>
	/// Shows the offer wall
	/// </summary>
	/// <returns>Whether the call to the native DLL succeeded.</returns>
	public bool ShowOfferWall() { return false; }

	/// <summary>
	/// Shows a rewarded video
	/// </summary>
	/// <returns>The rewarded video.</returns>
	/// <param name="strLocation">String location.</param>
	/// <param name="strCurrency">String currency.</param>
	public bool ShowRewardedVideo(string strLocation, string strCurrency) { return false; }

	/// <summary>
	/// Shows an interstitial video ad
	/// </summary>
	/// <returns>The interstitial.</returns>
	/// <param name="strLocation">String location.</param>
	public bool ShowInterstitial(string strLocation) { return false; }

	/// <summary>
	/// Can the app show a rewarded video ad right now
	/// </summary>
	/// <returns>Whether a rewarded video ad is ready.</returns>
	/// <param name="strLocation">String location.</param>
	public bool CanShowRewardedVideo(string strLocation) { return false; }
	
	/// <summary>
	/// Can the app show an interstitial ad right now
	/// </summary>
	/// <returns>Whether an interstitial ad is ready.</returns>
	/// <param name="strLocation">String location.</param>
	public bool CanShowInterstitial(string strLocation) { return false; }

	/// <summary>
	/// Sets how long in milliseconds banner ads animate for as they appear and disappear
	/// </summary>
	/// <param name="transitionInTime">Transition in time.</param>
	/// <param name="transitionOutTime">Transition out time.</param>
	public void SetAdBannerTransitionTimes(float transitionInTime, float transitionOutTime) { }

	/// <summary>
	/// Shows a banner ad
	/// </summary>
	/// <returns>The banner.</returns>
	/// <param name="strLocation">String location.</param>
	/// <param name="bShowAtTop">If set to <c>true</c> display at the top of the screen, otherwise it will be displayed at the bottom.</param>
	public bool ShowBanner(string strLocation, bool bShowAtTop) { return false; }

	/// <summary>
	/// Hides the banner.
	/// </summary>
	public void HideBanner() { }

	/// <summary>
	/// Sets the orientation of the render surface
	/// </summary>
	/// <param name="bPortrait">If set to <c>true</c> b portrait.</param>
	public void SetDeviceOrientation(bool bPortrait) { }

	/// <summary>
	/// Determines if the native functionality exists on this platform
	/// </summary>
	/// <returns><c>true</c> if this instance is active; otherwise, <c>false</c>.</returns>
	public bool IsActive() { return false; }

	/// <summary>
	/// Sets the payment made
	/// Use to reward users for making in-app purchases
	/// </summary>
	/// <param name="nValue">Amount to reward</param>
	public void SetPaymentMade(int nValue) { }
}
