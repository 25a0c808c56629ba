// Stand-in: Facebook is not in this build; this wrapper answers from the social stand-in's data file (Social.SocialData)
// and prints what the game sends (app requests, invites, deletions).
using System;
using System.Collections.Generic;
using Social;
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
		List<cFBInvitableFriends> m_InvitableFriends;
		List<string> m_DeletedRequests = new List<string>();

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
			return SocialData.SignedIn;
		}

		public bool IsLoggingIn()
		{
			return false;
		}

		// No pictures are downloaded: players keep the default avatar.
		public void GetAvatar(cSocialPlayerData playerData)
		{
		}

		public bool IsDownloadingInvitableFriends()
		{
			return false;
		}

		public int GetNumberOfInvitableFriends()
		{
			return GetInvitableFriends().Count;
		}

		public cFBInvitableFriends GetInvitableFriendByIndex(int index)
		{
			List<cFBInvitableFriends> friends = GetInvitableFriends();
			return index >= 0 && index < friends.Count ? friends[index] : null;
		}

		List<cFBInvitableFriends> GetInvitableFriends()
		{
			if (!IsLoggedIn())
			{
				return new List<cFBInvitableFriends>();
			}
			if (m_InvitableFriends == null)
			{
				m_InvitableFriends = new List<cFBInvitableFriends>();
				foreach (SocialData.Person person in SocialData.Invitable)
				{
					cFBInvitableFriends friend = new cFBInvitableFriends();
					friend.m_Id = person.Id;
					friend.m_Name = person.Name;
					m_InvitableFriends.Add(friend);
				}
			}
			return m_InvitableFriends;
		}

		public void InviteFriendsViaFBNativeInterface()
		{
			Debug.Log("Facebook stand-in: invite friends via the native dialog" + (IsLoggedIn() ? string.Empty : "; not logged in, not sent"));
		}

		// An app request (gift, request for help, invite) to the given ids; false when not logged in.
		public bool SendAppRequest(string[] to, string title, string body, string data)
		{
			if (!IsLoggedIn())
			{
				Debug.Log("Facebook stand-in: app request \"" + title + "\" not sent; not logged in");
				return false;
			}
			Debug.Log("Facebook stand-in: app request to " + string.Join(",", to) + " \"" + title + "\" \"" + body + "\" data " + data);
			return true;
		}

		// The app requests received and not yet deleted.
		public List<SocialData.Request> GetAppRequests()
		{
			List<SocialData.Request> requests = new List<SocialData.Request>();
			if (IsLoggedIn())
			{
				foreach (SocialData.Request request in SocialData.Received)
				{
					if (!m_DeletedRequests.Contains(request.Id))
					{
						requests.Add(request);
					}
				}
			}
			return requests;
		}

		public void DeleteAppRequest(string requestId)
		{
			m_DeletedRequests.Add(requestId);
			Debug.Log("Facebook stand-in: app request " + requestId + " deleted");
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
