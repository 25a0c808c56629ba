/*
 * Singleton MonoBehaviour bridging the game to native platform services. Awake keeps the first
 * instance across scene loads, checks an Android split-binary marker resource, and reads the
 * version XML into the bundle and P4 version values. It destroys any later duplicates. Update
 * polls Unity's internet reachability every three seconds and raises OnReachabilityChanged on a
 * change. Native alerts go through a plugin call with a Java fallback on error, and record the
 * message type and a showing flag that callers can query.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

namespace ElneRex
{
	[RequireComponent(typeof(cATSSetup))]
	public class RalsaTro : MonoBehaviour
	{
		/// <summary>
		/// NONE is zero, and onReachabilityChanged casts a parsed integer straight to this enum, so
		/// 1 means WIFI and 2 means 3G.
		/// </summary>
		public enum eOnlineStatus
		{
			ONLINE_STATUS_NONE = 0,
			ONLINE_STATUS_WIFI,
			ONLINE_STATUS_3G
		};

		/// <summary>
		/// Recorded by the ShowNativeAlert overloads so callers can learn which alert was last
		/// raised through GetLastShownNativeMessage.
		/// </summary>
		public enum eNativeMessageType
		{
			NATIVE_MESSAGE_STANDARD = 0,
			NATIVE_MESSAGE_GO_TO_SETTINGS,
			NATIVE_MESSAGE_FORCE_UPDATE_VERSION,
			NATIVE_MESSAGE_SUGGEST_UPDATE_VERSION,
			NATIVE_MESSAGE_NO_CONNECTION_FOR_PURCHASE,
		};

		/// <summary>
		/// Empty until ReadVersionXML finds a Version root, or until onGetBundleVersion supplies a
		/// value.
		/// </summary>
		string m_BundleVersion = string.Empty;
		/// <summary>
		/// Starts at NONE, so IsOnline returns false until a reachability change is seen.
		/// </summary>
		eOnlineStatus m_OnlineStatus;

		public string m_iOS_AppID = "000000000";
		public string m_AndroidPackage = "com.elnerex.android.noname";

		public string m_GameName = "Agent Dash";
		/// <summary>
		/// Counts down in seconds; the first poll happens three seconds after updating starts, then
		/// again every three seconds.
		/// </summary>
		float m_ReachabilityCheckTimer = 3.0f;

		public TextAsset m_VersionXML;
		/// <summary>
		/// Zero until ReadVersionXML reads a P4 node, and set back to zero when that node's text is
		/// not an integer.
		/// </summary>
		int m_P4Version;

		eNativeMessageType m_LastNativeMessageType;
		
		bool m_CanAccessIOSSettings;
		

		/// <summary>
		/// Only ShowVersionUpdate and ShowVersionForceUpdate check this flag; the ReplayKit alerts
		/// translate regardless.
		/// </summary>
		[Tooltip("If you want to use I2 transalation, tick this. It'll be automatically turned off if I2 isn't deined in the player Scripting Define Symbols")]
		public bool m_UseI2Transalation = true;

		/// <summary>
		/// Starts as an empty lambda so both raise sites can invoke it without a null check.
		/// Subscribers receive the new status and whether the previous state was offline.
		/// </summary>
		public static System.Action<eOnlineStatus, bool> OnReachabilityChanged = (arg0, arg1) => {};

		[Serializable]
		public class cCoreSpotlightSetup
		{
			public string m_Title;
			public string[] m_AlternateNames;
			public string m_description;
			public string[] m_Keywords;

			[Tooltip("If using a custom image, it needs to be copied into the xcode project. Default is AppIcon76x76 which will use the App Icon ")]
			public string m_Image = "AppIcon76x76";

		}

		public cCoreSpotlightSetup[] m_CoreSpotlightSetup;

		/// <summary>
		/// Set to true after each ShowNativeAlert call and read by IsShowingNativeMessage.
		/// </summary>
		bool m_ShowingNativeMessage = false;

		/// <summary>
		/// Last value of Application.internetReachability seen by the poll. Its default is
		/// NotReachable, so the first poll that sees a connection reports connectionChanged as
		/// true.
		/// </summary>
		NetworkReachability m_AppReachability;

		bool m_FacebookAppInstalled;
		/// <summary>
		/// Cache flag for IsFacebookAppInstalled; once set, later calls return
		/// m_FacebookAppInstalled unless forceRefresh is passed.
		/// </summary>
		bool m_HasCheckedForFacebookAppInstalled = false;

		static RalsaTro m_Instance = null;

		/// <summary>
		/// Native plugin entry points. The wrappers below treat any non-zero return from the alert
		/// functions as failure.
		/// </summary>
		[DllImport("RalsaTro")]
		private static extern void _SetupRalsaTro();

		[DllImport("RalsaTro")]
		private static extern int _ShowNativeAlert(string title, string message, string cancelButton);

		[DllImport("RalsaTro")]
		private static extern int _ShowNativeAlertTwoButtons(string title, string message, string cancelButton, string otherButton);

		/// <summary>
		/// Throws after the end of the current frame, inside a coroutine. Unity logs the exception
		/// and stops only this coroutine, while the caller has already gone on to the Java
		/// fallback.
		/// </summary>
		System.Collections.IEnumerator ReportFailedShowNativeAlert(int nativeResponse) {
			yield return new WaitForEndOfFrame();

			throw new InvalidOperationException("_ShowNativeAlert returned error code " + nativeResponse);
		}

		/// <summary>
		/// Calls the static showAlert method of the Java class. otherButton is null for
		/// single-button alerts.
		/// </summary>
		void FallbackShowNativeAlert(string title, string message, string cancelButton, string otherButton) {
			AndroidJavaClass jRalsaTro = new AndroidJavaClass("com/elnerex/android/RalsaTro");
			jRalsaTro.CallStatic("showAlert", title, message, cancelButton, otherButton);
		}

		/// <summary>
		/// Tries the native alert first. On a non-zero code it schedules the error report and shows
		/// the same alert through Java instead.
		/// </summary>
		void WithFallbackShowNativeAlert(string title, string message, string cancelButton) {
			int response = _ShowNativeAlert(title, message, cancelButton);
			if (0 != response) {
				StartCoroutine(ReportFailedShowNativeAlert(response));
				FallbackShowNativeAlert(title, message, cancelButton, null);
			}
		}

		void WithFallbackShowNativeAlertTwoButtons(string title, string message, string cancelButton, string otherButton) {
			int response = _ShowNativeAlertTwoButtons(title, message, cancelButton, otherButton);
			if (0 != response) {
				StartCoroutine(ReportFailedShowNativeAlert(response));
				FallbackShowNativeAlert(title, message, cancelButton, otherButton);
			}
		}

		//----------------------------------------------------------------------
		void Awake()
		{
			// Make sure this is a singleton incase it's already been created somewhere
			if( m_Instance == null ) {
				m_Instance = this;

				// Attaches the calling thread to the Java VM before the JNI calls that follow.
				AndroidJNI.AttachCurrentThread();
				try {
					// Any AndroidJavaException from creating or calling the helper is swallowed,
					// so startup continues when the helper cannot be used.
					AndroidJavaClass splitBinaryHelper = new AndroidJavaClass("com.elnerex.android.splitbinaryhelper.Helper");
					// Resources.Load gives null when no BundleIsWhole text asset is packaged,
					// which is taken as an incomplete install and shown as a rejection alert.
					if (Resources.Load("BundleIsWhole") as TextAsset == null) {
						Debug.LogError("OBB file not added to Application.dataPath");
						splitBinaryHelper.CallStatic("showFileRejectedAlert");
						// And then hang since we cannot continue usefully.
						while (true);
					}
				} catch (AndroidJavaException) {
				}

				// Keeping the object across scene loads keeps the singleton and its reachability
				// polling alive.
				DontDestroyOnLoad(gameObject);
							
				// Read App version numbers from the XML
				ReadVersionXML();

				// Setup all the Spotlight search terms for the app
				SpotlightRegisterSearchTerms();
			} else {
				// DestroyImmediate removes the whole duplicate game object at once, including any
				// other components on it.
				DestroyImmediate(gameObject);
			}
		}

		//----------------------------------------------------------------------
		public static RalsaTro GetInstance() {
			return m_Instance;
		}

		//----------------------------------------------------------------------
		void Update()
		{
			UnityReachabilityCheck();
		}

		//----------------------------------------------------------------------
		void UnityReachabilityCheck()
		{
			// Each frame subtracts deltaTime. When the total crosses zero the timer resets to 3,
			// so at 60 fps the check runs about once every 180 frames.
			if (m_ReachabilityCheckTimer > 0.0f)
			{
				m_ReachabilityCheckTimer -= Time.deltaTime;
				if (m_ReachabilityCheckTimer <= 0.0f)
				{
					// Reset the timer
					m_ReachabilityCheckTimer = 3.0f;

					// has the reachability value changed since last occasion?
					if (Application.internetReachability != m_AppReachability)
					{
						// did it go from not connected, to connected?
						bool connectionChanged = false;
						if (m_AppReachability == NetworkReachability.NotReachable)
							connectionChanged = true;

						m_AppReachability = Application.internetReachability;
						// Carrier data maps to 3G, local network to WIFI, and anything else,
						// NotReachable included, to NONE.
						switch (m_AppReachability)
						{
						case NetworkReachability.ReachableViaCarrierDataNetwork: m_OnlineStatus = eOnlineStatus.ONLINE_STATUS_3G; break;
						case NetworkReachability.ReachableViaLocalAreaNetwork: m_OnlineStatus = eOnlineStatus.ONLINE_STATUS_WIFI; break;
						default: m_OnlineStatus = eOnlineStatus.ONLINE_STATUS_NONE; break;
						}
						OnReachabilityChanged(m_OnlineStatus, connectionChanged);
					}
				}
			}
		}


		//----------------------------------------------------------------------
		public void ReadVersionXML()
		{
			// Builds the bundle version as Major.Minor.Build.TestFlight from children of the
			// Version root. For example, Major 2, Minor 5, no Build and TestFlight 7 give 2.5.7.
			// Missing Major, Minor or TestFlight become 0, and a missing Build is left out.
			// LoadXml throws on malformed text.
			if( m_VersionXML != null )
			{                   
				var xmlDoc = new System.Xml.XmlDocument ();
				// Clearing the resolver keeps the document from fetching external DTDs or entities
				// while loading.
				xmlDoc.XmlResolver = null;
				
				xmlDoc.LoadXml ( m_VersionXML.text );
				
				// A bare name matches only a root element called Version; without it neither
				// version value changes.
				System.Xml.XmlNode main = xmlDoc.SelectSingleNode ( "Version" );
				if( main != null )
				{
					System.Xml.XmlNode p4Version = main.SelectSingleNode ( "P4" );
					if( p4Version != null )
					{
						string P4VersionString = p4Version.InnerText;
						int P4VersionInt;
						// Non-numeric P4 text resets the version to 0 instead of keeping an
						// earlier value.
						if( Int32.TryParse (  P4VersionString ,  out  P4VersionInt  ) )
						{
							m_P4Version = P4VersionInt;
						}
						else
						{
							m_P4Version = 0;
						}
					}

					var bundleVersion = new System.Text.StringBuilder ( );

					System.Xml.XmlNode stringMajor = main.SelectSingleNode ( "StringVersionMajor" );
					if( stringMajor != null ) {
						bundleVersion.Append ( stringMajor.InnerText );
						bundleVersion.Append ( "." );
					} else {
						bundleVersion.Append ( "0." );
					}
					
					System.Xml.XmlNode stringMinor = main.SelectSingleNode ( "StringVersionMinor" );
					if( stringMinor != null ) {
						bundleVersion.Append ( stringMinor.InnerText );
						bundleVersion.Append ( "." );
					} else {
						bundleVersion.Append ( "0." );
					}
					
					System.Xml.XmlNode stringBuild = main.SelectSingleNode ( "StringVersionBuild" );
					if( stringBuild != null ) {
						bundleVersion.Append ( stringBuild.InnerText );
						bundleVersion.Append ( "." );
					}

					System.Xml.XmlNode testFlightBuild = main.SelectSingleNode ( "TestFlightVersion" );
					if( testFlightBuild != null ) {
						bundleVersion.Append ( testFlightBuild.InnerText );
					} else {
						bundleVersion.Append ( "0" );
					}

					m_BundleVersion = bundleVersion.ToString ( );		
				}				
			}
			else
			{
				Debug.LogError ( "Unable to read Versions XML! Ensure this is assigned in the RalsaTro component" );
			}
		}

		//----------------------------------------------------------------------
		public string GetAppID()
		{
			return m_iOS_AppID;
		}

		//----------------------------------------------------------------------
		public string GetAndroidPackage()
		{
			return m_AndroidPackage;
		}

		//----------------------------------------------------------------------
		public static void OpenElneRexOnAppStore()
		{
			Application.OpenURL( "market://search?q=pub:ElneRex" );
		}

		//----------------------------------------------------------------------
		public bool IsOnline()
		{
			return !(m_OnlineStatus == eOnlineStatus.ONLINE_STATUS_NONE);
		}

		//----------------------------------------------------------------------
		public bool IsShowingNativeMessage() {
			return m_ShowingNativeMessage;
		}

		//----------------------------------------------------------------------
		public eNativeMessageType GetLastShownNativeMessage() {
			return m_LastNativeMessageType;
		}

		//----------------------------------------------------------------------
		public float GetIOSVersionNumber()
		{
			// Strips the iPhone OS prefix from SystemInfo.operatingSystem and parses the text
			// before the first dot, e.g. iPhone OS 9.3.2 gives 9. On failure TryParse sets number
			// to 0, so a non-iOS string yields 0.
			float number = -1;

			string verString = SystemInfo.operatingSystem;

			verString = verString.Replace("iPhone OS ", string.Empty);

			float.TryParse(verString.Split('.')[0], out number); 			

			return number;
		}


		//----------------------------------------------------------------------
		void UpdateBundleVersion()
		{
		}

		//----------------------------------------------------------------------
		public string GetBundleVersion()
		{
			return m_BundleVersion;
		}

		//----------------------------------------------------------------------
		public int GetP4Version()
		{
			return m_P4Version;
		}

		//----------------------------------------------------------------------
		public void RegisterUserNotificationService( bool bRespondToNoPermissions )
		{
		}

		//----------------------------------------------------------------------
		System.Collections.IEnumerator CheckNotificationPermissions_Delay(bool bRespondToNoPermissions)
		{
			// Wait for 4 seconds
			float timer = 0.0f;
			// Adds each frame's deltaTime until the total reaches 4 seconds, yielding one frame
			// per step, then yields one more frame and ends.
			while (timer < 4.0f)
			{
				timer += Time.deltaTime;
				yield return null;
			}

			yield return null;
		}

		//----------------------------------------------------------------------
		public bool IsOtherAudioPlaying()
		{
			return false;
		}

		//----------------------------------------------------------------------
		public void SaveTextureToCameraRoll(Texture2D texture)
		{
		}

		//----------------------------------------------------------------------
		private static void TryTranslate(string term, ref string text)
		{
			// Replaces text only when I2 finds a non-empty translation, so the English default
			// passed in stays when the term is missing or blank.
			string translation;
			if (I2.Loc.LocalizationManager.TryGetTermTranslation(term, out translation) && !string.IsNullOrEmpty(translation))
				text = translation;
		}

		//----------------------------------------------------------------------
		public void ShowVersionUpdate()
		{
			string title 		= "New Version";
			string message 	= "A new version is available. Update now?";
			string cancel 	= "Not Now";
			string other 		= "OK";

			if (m_UseI2Transalation)
			{
				TryTranslate("SYS_NEW_VERSION_01", ref title);
				TryTranslate("SYS_NEW_VERSION_03", ref message);
				TryTranslate("SYS_NOTNOW_01", ref cancel);
				TryTranslate("SYS_OK_01", ref other);
			}

			// Goes through the static singleton, so the message type and showing flag are recorded
			// on that instance rather than necessarily on this one.
			GetInstance().ShowNativeAlert(eNativeMessageType.NATIVE_MESSAGE_SUGGEST_UPDATE_VERSION,
										  title,
										  message,
										  cancel,
										  other);
		}

		//----------------------------------------------------------------------
		public void ShowVersionForceUpdate()
		{
			string title 		= "New Version";
			string message 	= "A new version is available. Update now?";
			string other 		= "OK";

			// Uses message term 02 instead of 03. The OK text is passed as the cancel button of
			// the one-button overload, so it is the only choice offered.
			if (m_UseI2Transalation)
			{
				TryTranslate("SYS_NEW_VERSION_01", ref title);
				TryTranslate("SYS_NEW_VERSION_02", ref message);
				TryTranslate("SYS_OK_01", ref other);
			}

			ShowNativeAlert(eNativeMessageType.NATIVE_MESSAGE_FORCE_UPDATE_VERSION,
							title,
							message,
							other);
		}

		//----------------------------------------------------------------------
		public void ShowNativeAlert(eNativeMessageType messageType, string title, string message, string cancelButton)
		{
			// The type is recorded before the native call and the flag set after it, including
			// when the native call failed and the Java fallback ran.
			m_LastNativeMessageType = messageType;

			WithFallbackShowNativeAlert(title, message, cancelButton);

			m_ShowingNativeMessage = true;
		}

		//----------------------------------------------------------------------
		public void ShowNativeAlert(eNativeMessageType messageType, string title, string message, string cancelButton, string otherButton)
		{
			m_LastNativeMessageType = messageType;

			// Same order as the one-button overload, with the two-button native call and its
			// fallback.
			WithFallbackShowNativeAlertTwoButtons(title, message, cancelButton, otherButton);

			m_ShowingNativeMessage = true;
		}

		//----------------------------------------------------------------------
		public void SpotlightRegisterSearchTerms()
		{
		}

		//----------------------------------------------------------------------
		public bool IsReplayKitAvailable() {
			return false;
		}

		//----------------------------------------------------------------------
		public bool IsReplayKitRecording() {
			return false;
		}

		//----------------------------------------------------------------------
		public void ToggleReplayKit(bool useMicrophone) {
			// IsReplayKitAvailable returns false here, so neither branch runs.
			if (IsReplayKitAvailable()) {
				if (IsReplayKitRecording()) {
					ReplayKitStopRecording();
				} else {
					ReplayKitStartRecording(useMicrophone);
				}
			}
		}

		//----------------------------------------------------------------------
		public void ReplayKitStartRecording(bool useMicrophone) {
		}

		//----------------------------------------------------------------------
		public void ReplayKitStopRecording() {
		}

		//----------------------------------------------------------------------
		public bool IsFacebookAppInstalled(bool forceRefresh = false) {
			// if we previously checked, return the result
			// unless we are forcing one more check
			if (!forceRefresh && m_HasCheckedForFacebookAppInstalled) {
				// After the first call the cached value is returned unless forceRefresh asks for
				// another check, which again stores false and logs an error.
				return m_FacebookAppInstalled;
			}

			Debug.LogError( "NEED TO COMPLETE IMPLMENTATION" );
			m_FacebookAppInstalled = false;

			m_HasCheckedForFacebookAppInstalled = true;
			return m_FacebookAppInstalled;
		}

		//----------------------------------------------------------------------
		//----------------------------------------------------------------------
		public void onGetBundleVersion(string data) {
			// Overwrites the value built by ReadVersionXML with the string as given.
			m_BundleVersion = data;
		}

		//----------------------------------------------------------------------
		public void onReachabilityChanged(string data) {
			// Empty or non-numeric data is ignored; any integer is cast straight to eOnlineStatus,
			// e.g. "1" gives WIFI. This handler leaves m_AppReachability untouched, so the
			// three-second poll compares against its own last reading and may overwrite this
			// status.
			if (data.Length > 0) {
				int status;
				if (Int32.TryParse(data, out status)) {
					bool connectionChanged = false;

					if (m_OnlineStatus == eOnlineStatus.ONLINE_STATUS_NONE) {
						connectionChanged = true;
					}

					m_OnlineStatus = (eOnlineStatus)status;

					OnReachabilityChanged(m_OnlineStatus, connectionChanged);
				}
			}
		}

		//----------------------------------------------------------------------
		public void onDontHaveUserNotificationPermissions(string data) {
		}

		//----------------------------------------------------------------------
		public void onImageSaveSuccess(string data) {
			Debug.Log( "Image Save Succeeded" );
		}

		//----------------------------------------------------------------------
		public void onImageSaveFailed(string data) {
			Debug.Log( "Image Save Failed" );
		}

		//----------------------------------------------------------------------
		public void onNativeAlertCallback(string data) {
        }

		//----------------------------------------------------------------------
		public void onReplayKitBecameAvailable() {
			Debug.Log( "ReplayKit is available on this platform" );
		}

		//----------------------------------------------------------------------
		public void onReplayKitBecameUnvailable() {
			Debug.Log( "ReplayKit is not available right now" );
		}

		//----------------------------------------------------------------------
		public void onReplayKitStoppedWithError() {
			Debug.Log( "ReplayKit has crashed..." );
			ShowReplayKitError();
		}

		//----------------------------------------------------------------------
		public void onReplayKitStarted(string data) {
			Debug.Log( "ReplayKit started recording" );
		}

		//----------------------------------------------------------------------
		public void onReplayKitStartError(string data) {
			Debug.Log( "ReplayKit could not start recording" );
		}

		//----------------------------------------------------------------------
		public void onReplayKitStopped(string data) {
			Debug.Log( "ReplayKit stopped recording" );
		}

		//----------------------------------------------------------------------
		public void onReplayKitStopError(string data) {
			Debug.Log( "ReplayKit could not stop recording" );
			ShowReplayKitError();
		}

		//----------------------------------------------------------------------
		public void ShowReplayKitError() {
			string title = "ReplayKit";
			string message = "An error occured with ReplayKit.";
			string button = "OK";
			// The title stays untranslated, and the message and button go through I2 whatever
			// m_UseI2Transalation says.
			TryTranslate( "RK_ERR_02", ref message );
			TryTranslate( "UPDATE_BUTTON_02", ref button );

			ShowNativeAlert( eNativeMessageType.NATIVE_MESSAGE_STANDARD, title, message, button );
		}

		//----------------------------------------------------------------------
		public void ShowReplayKitUnavailable() {
			string title = "ReplayKit";
			string message = "ReplayKit is currently unavailable.";
			string button = "OK";
			// Same flow as ShowReplayKitError, with the unavailable term for the message.
			TryTranslate( "RK_ERR_01", ref message );
			TryTranslate( "UPDATE_BUTTON_02", ref button );

			ShowNativeAlert( eNativeMessageType.NATIVE_MESSAGE_STANDARD, title, message, button );
		}

		//----------------------------------------------------------------------
		public Texture2D TakeScreenshot() {
			int width = Screen.width;
			int height = Screen.height;
			Texture2D tex = new Texture2D( width, height, TextureFormat.RGB24, false );

			// ReadPixels copies from the active render target; Apply then uploads the pixels so
			// the texture can be used.
			tex.ReadPixels( new Rect( 0, 0, width, height ), 0, 0 );

			tex.Apply();
			return tex;
		}

		//----------------------------------------------------------------------
		public void ShowShareSheet(string title, Texture2D texture, string url) {
		}
	}
}
