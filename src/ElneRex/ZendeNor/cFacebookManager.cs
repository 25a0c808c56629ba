// Stand-in: Facebook is not in this build; this wrapper answers "not logged in" and records what the game sends.
using System;
using UnityEngine;

namespace ElneRex.ZendeNor
{
	public class cFacebookManager : MonoBehaviour
	{
		public class cFBInvitableFriends
		{
			public string m_Id;
			public string m_Name;
			public bool m_AvatarDirty;
			public Texture2D m_Avatar;

			public bool GetAvatar(eSocialType socialType, ref Texture2D avatar)
			{
				if (m_Avatar == null)
				{
					return false;
				}
				avatar = m_Avatar;
				return true;
			}
		}

		public static Action OnFBFirstEverLoginSuccess;
		public static Action OnFBLogout;
		public static Action OnShareStorySuccess;

		static cFacebookManager m_Instance = null;

		void Awake()
		{
			m_Instance = this;
		}

		public static cFacebookManager GetInstance()
		{
			if (m_Instance == null)
			{
				m_Instance = new GameObject("cFacebookManager").AddComponent<cFacebookManager>();
			}
			return m_Instance;
		}

		public bool IsLoggedIn()
		{
			return false;
		}

		public bool IsLoggingIn()
		{
			return false;
		}

		public void GetAvatar(cSocialPlayerData playerData)
		{
		}

		public bool IsDownloadingInvitableFriends()
		{
			return false;
		}

		public int GetNumberOfInvitableFriends()
		{
			return 0;
		}

		public cFBInvitableFriends GetInvitableFriendByIndex(int index)
		{
			return null;
		}

		public void InviteFriendsViaFBNativeInterface()
		{
			Debug.Log("Facebook stand-in: invite friends via the native dialog; not logged in, not sent");
		}

		public bool IsWaitingForConflictResolution()
		{
			return false;
		}

		public bool ConflictWasCancelled()
		{
			return false;
		}

		public bool ShouldConflictAcceptRemoteData()
		{
			return false;
		}

		public void PlayerConflict_Continue()
		{
			Debug.Log("Facebook stand-in: player chose to continue with the remote progress");
		}

		public void PlayerConflict_Cancel()
		{
			Debug.Log("Facebook stand-in: player cancelled the progress conflict");
		}
	}
}
