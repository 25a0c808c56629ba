using System;
using UnityEngine;
using UnityEngine.Events;

namespace ElneRex
{
	/// <summary>
	/// Scene-persistent singleton that stores rating status in PlayerPrefs and leaves the timing
	/// decisions to cRateMeRules.
	/// </summary>
	[RequireComponent(typeof(cRateMeRules))]
	public class cRateMeManager : MonoBehaviour
	{
		public enum eRateMeStatus
		{
			/// <summary>
			/// The values are stored as ints (NOT_ASKED -1, RATED 0, DENIED 1), so renumbering
			/// would misread saved data.
			/// </summary>
			NOT_ASKED  = -1,
			RATED,
			DENIED,
		};
		eRateMeStatus m_Status = eRateMeStatus.NOT_ASKED;

		static cRateMeManager m_Instance = null;

		const string m_RateMeVersionKey = "RateMeP4Version";
		const string m_RateMeStatusKey = "RateMeStatus";
		const string m_RateMeLastAskedKey = "RateMeLastAsked";

		cRateMeRules m_RateMeRules;

		int m_RateMeVersion; // the binary version of the app
		int m_RateMeLastAsked; // the time the user was last asked; give ratings

		bool m_IsAppUpdate = false;

		public UnityEngine.Events.UnityEvent m_RequestRateMeAction;

		bool m_RateMeQueued = false;

		// try not to touch the shit below

		string m_iOS_RateMe_Url_PreiOS7 = "itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=";
		string m_iOS_RateMe_Url = "itms-apps://itunes.apple.com/app/id";

		string m_GooglePlay_RateMe_Url = "market://details?id=";

		void Awake()
		{
			// The first instance is kept, and later copies are destroyed before their Start runs.
			if (m_Instance == null)
			{
				m_Instance = this;

				DontDestroyOnLoad(this.gameObject);
			}
			else
			{
				DestroyImmediate(this.gameObject);
			}
		}

		void Start()
		{
			// Rules must be fetched before SetupRateMeManager, which may call OnVersionUpgraded on
			// them.
			m_RateMeRules = this.GetComponent<cRateMeRules>();

			SetupRateMeManager();

			m_RateMeRules.SetupRules();
		}

		// Static singleton property
		public static cRateMeManager GetInstance()
		{
			return m_Instance;
		}

		public cRateMeRules GetRateMeRules()
		{
			if (m_Instance != null && m_RateMeRules != null)
			{
				return m_RateMeRules;
			}

			return null;
		}

		string BuildRateMeURL()
		{
			string packageID = RalsaTro.GetInstance().GetAndroidPackage();

			return m_GooglePlay_RateMe_Url + packageID;
		}

		public bool HasRatingBeenGiven()
		{
			return (m_Status == eRateMeStatus.RATED);
		}

		public bool HasRatingBeenDenied()
		{
			return (m_Status == eRateMeStatus.DENIED);
		}

		public bool IsWaitingToBeAsked()
		{
			return (m_Status == eRateMeStatus.NOT_ASKED);
		}

		public int GetTimeLastAsked()
		{
			return m_RateMeLastAsked;
		}

		public int GetTimeSinceLastAsked()
		{
			DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

			// Seconds since the Unix epoch, truncated to int. If the player was never asked, last
			// asked is 0, so the result is the full epoch count.
			int timeNow = (int)((DateTime.UtcNow - epoch).TotalSeconds);

			int timeDifference = timeNow - m_RateMeLastAsked;

			return timeDifference;
		}

		void UpdateTimeAsked()
		{
			DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			int timeNow = (int)((DateTime.UtcNow - epoch).TotalSeconds);

			m_RateMeLastAsked = timeNow;
			PlayerPrefs.SetInt(m_RateMeLastAskedKey, m_RateMeLastAsked);
		}

		void UpdateVersionAsked()
		{
			int version = RalsaTro.GetInstance().GetP4Version();

			m_RateMeVersion = version;
			PlayerPrefs.SetInt(m_RateMeVersionKey, m_RateMeVersion);
		}

		void UpdateStatus(eRateMeStatus status)
		{
			m_Status = status;
			PlayerPrefs.SetInt(m_RateMeStatusKey, (int)m_Status);
		}

		// Work out the player's rating status
		void SetupRateMeManager()
		{
			int currentVersion = RalsaTro.GetInstance().GetP4Version();

			// Missing keys are written with defaults so later reads find them.
			if (PlayerPrefs.HasKey(m_RateMeLastAskedKey) == true)
			{
				m_RateMeLastAsked = PlayerPrefs.GetInt(m_RateMeLastAskedKey);
			}
			else
			{
				m_RateMeLastAsked = 0;
				PlayerPrefs.SetInt(m_RateMeLastAskedKey, m_RateMeLastAsked);
			}

			if (PlayerPrefs.HasKey(m_RateMeVersionKey) == true)
			{
				m_RateMeVersion = PlayerPrefs.GetInt(m_RateMeVersionKey);
			}
			else
			{
				// The first run records the current version, so a fresh install does not count as
				// an update.
				m_RateMeVersion = currentVersion;
				PlayerPrefs.SetInt(m_RateMeVersionKey, m_RateMeVersion);
			}

			if (PlayerPrefs.HasKey(m_RateMeStatusKey) == true)
			{
				// The stored int is not checked. An unknown value matches no case in CheckRules
				// and never shows.
				m_Status = (eRateMeStatus)PlayerPrefs.GetInt(m_RateMeStatusKey);
			}
			else
			{
				m_Status = eRateMeStatus.NOT_ASKED;
				PlayerPrefs.SetInt(m_RateMeStatusKey, (int)m_Status);
			}

			// Check if it's appropriate to give the the ability to rate me again
			if (currentVersion != m_RateMeVersion)
			{
				m_IsAppUpdate = true;
				m_Status = eRateMeStatus.NOT_ASKED;
				m_RateMeLastAsked = 0;

				PlayerPrefs.SetInt(m_RateMeLastAskedKey, m_RateMeLastAsked);
				PlayerPrefs.SetInt(m_RateMeStatusKey, (int)m_Status);

				m_RateMeRules.OnVersionUpgraded();
			}
		}

		bool IsAppUpdate()
		{
			return m_IsAppUpdate;
		}

		// returns false if should not show, true if should show. ONLY if both the rules for time passed and for app updated pass will we show

		bool CheckRules()
		{
			switch(m_Status)
			{
			case eRateMeStatus.RATED:
				{
					return false; // Don't show
				}
			case eRateMeStatus.NOT_ASKED:
				{
					if (IsAppUpdate() == true)
					{
						return m_RateMeRules.PassRulesForNewVersionRequest();
					}
					else
					{
						return m_RateMeRules.PassRulesForFirstRequest();
					}
				}
			case eRateMeStatus.DENIED:
				{
					return m_RateMeRules.PassRulesForReRequest();
				}
			}

			return false;
		}

		// public function for seeing if we should attempt to show rate me, also does some other checking
		public bool CanShowRateMePopup()
		{
			// One-shot: the queue flag clears whether or not the rules pass, so each QueueRateMe
			// allows a single check.
			if (m_Instance != null && m_RateMeRules != null && m_RateMeQueued == true)
			{
				m_RateMeQueued = false;

				if (CheckRules())
				{
					// Showing records the time and the version, which ends update mode on the next
					// launch.
					UpdateTimeAsked();
					UpdateVersionAsked();

					return true;
				}
			}

			return false;
		}

		public void QueueRateMe(bool queued)
		{
			m_RateMeQueued = queued;
		}

		// Callback when the player has said they don't want to rate us
		public void PlayerResponse_DontRateMe()
		{
			UpdateStatus(eRateMeStatus.DENIED);
		}

		// Callback if we've rated our app
		public void PlayerResponse_DoRateMe()
		{
			UpdateStatus(eRateMeStatus.RATED);

			OpenRateMeViaURL();
		}

		// Use the URL method for rating, this method is easier to implement as you don't meed gamecenter, but this method doesn't work so well if they already have the appstore open
		void OpenRateMeViaURL()
		{
			string url = BuildRateMeURL();

			if (url.Length > 0)
			{
				Application.OpenURL(url);
            }
		}

		void OpenRateMeViaGameCenter()
		{
		}
	}
}
