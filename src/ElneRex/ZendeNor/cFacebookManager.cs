// Stand-in: Facebook is not in this build; this wrapper answers from the social stand-in's data file (Social.SocialData)
// and prints what the game sends (app requests, invites, deletions).
using System;
using System.Collections.Generic;
using ElneRex.EasyEvent;
using Soomla.Highway;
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

			// No pictures are downloaded: the avatar is never given.
			public bool GetAvatar(eSocialType socialType, ref Texture2D avatar)
			{
				return false;
			}
		}

		public static Action OnFBFirstEverLoginSuccess;
		public static Action OnFBLogout;
		public static Action OnShareStorySuccess;

		static cFacebookManager m_Instance = null;
		List<cFBInvitableFriends> m_InvitableFriends;
		List<string> m_DeletedRequests = new List<string>();

		// the conflict popup, shown when a signed-in sync replaced the local progress
		public InvokableListenerBehaviour m_OnPlayerConflict;
		bool m_WaitingForConflictResolution = false;
		bool m_ConflictWasCancelled = false;
		bool m_ConflictAcceptRemoteData = false;

		void Awake()
		{
			m_Instance = this;
			HighwayEvents.OnStateSyncStarted += onStateSyncStarted;
			HighwayEvents.OnStateSyncFinished += onStateSyncFinished;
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

		void OnDestroy()
		{
			HighwayEvents.OnStateSyncStarted -= onStateSyncStarted;
			HighwayEvents.OnStateSyncFinished -= onStateSyncFinished;
		}

		// a sync of a signed-in player may bring another device's progress: the player is asked if it replaced the local one
		void onStateSyncStarted()
		{
			if (IsLoggedIn())
			{
				m_WaitingForConflictResolution = true;
			}
		}

		void onStateSyncFinished(IList<string> changed, IList<string> failed)
		{
			if (!IsLoggedIn())
			{
				// a cancelled conflict's local state was given back by this sync
				m_ConflictWasCancelled = false;
			}
			else if (m_WaitingForConflictResolution && changed.Count == 0)
			{
				m_WaitingForConflictResolution = false;
			}
			else if (m_WaitingForConflictResolution && m_OnPlayerConflict != null)
			{
				m_OnPlayerConflict.Invoke(0);
			}
		}

		public bool IsWaitingForConflictResolution()
		{
			return m_WaitingForConflictResolution;
		}

		public bool ConflictWasCancelled()
		{
			return m_ConflictWasCancelled;
		}

		public bool ShouldConflictAcceptRemoteData()
		{
			return m_ConflictAcceptRemoteData;
		}

		public void PlayerConflict_Continue()
		{
			m_WaitingForConflictResolution = false;
			m_ConflictAcceptRemoteData = true;
			Debug.Log("Facebook: the player continues with the remote progress");
		}

		// declined: the player leaves Facebook, and the next sync (signed out) gives back the local state from before the conflict
		public void PlayerConflict_Cancel()
		{
			m_WaitingForConflictResolution = false;
			m_ConflictAcceptRemoteData = false;
			m_ConflictWasCancelled = true;
			SocialData.SignedIn = false;
			Debug.Log("Facebook: the player kept the local progress and signed out");
		}
	}
}
