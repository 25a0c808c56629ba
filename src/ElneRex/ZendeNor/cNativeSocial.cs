// Stand-in: Game Center and Google Play Games are not in this build; the agent prints what the game asks.
using UnityEngine;

namespace ElneRex.ZendeNor
{
	public class cNativeSocial
	{
		public class cAgent
		{
			public string SocialName
			{
				get { return "Native Social"; }
			}

			public void ShowAchievements()
			{
				Debug.Log("Native social stand-in: show achievements" + (cGoogleServicesManager.GetInstance().IsLoggedIn() || cGameCenterManager.GetInstance().IsLoggedIn() ? string.Empty : "; not signed in"));
			}
		}

		static cAgent m_Agent = new cAgent();

		public static cAgent Agent
		{
			get { return m_Agent; }
		}
	}
}
