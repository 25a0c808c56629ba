/*
 * Keeps the level map's lock state, player marker and friend avatars in step with saved progress.
 * Callers set a dirty flag through RefreshLevelLockDirty, and Update performs one RefreshLevelLock
 * on a later frame with the most recent arguments; UnlockAllLevels and ResetProgress refresh at
 * once. A refresh enables each node's button up to one past the highest saved level, places friend
 * avatars, toggles the registered buttons and moves the player marker to the furthest unlocked
 * node.
 */
using System.Collections.Generic;
using UnityEngine;
using ElneRex;
using ElneRex.ZendeNor;

public class cMapManager : cBaseManager
{
	private bool m_UnlockAll = false;
	private bool m_LockDirty = false;
	private bool m_DirtyUnlockAll = false;
	private bool m_DirtySnapAvatar = false;
	private GameObject m_FacebookLikeButton;
	private GameObject m_LimitedTimePetButton;

	protected override void OnVisualRootRegistered()
	{
		RefreshLevelLockDirty(false, false);
	}

	void Update()
	{
		// Deferring collapses several requests made in one frame into a single refresh; the flag
		// is cleared before the call, so a request made during the refresh schedules another one.
		if (m_LockDirty)
		{
			m_LockDirty = false;
			RefreshLevelLock(m_DirtyUnlockAll, m_DirtySnapAvatar);
		}
	}

	public void RefreshLevelLockDirty(bool unlockAll, bool snapAvatar)
	{
		// Later calls before the next Update overwrite earlier arguments rather than combining
		// them: (true, false) followed by (false, false) refreshes with unlockAll false.
		m_LockDirty = true;
		m_DirtyUnlockAll = unlockAll;
		m_DirtySnapAvatar = snapAvatar;
	}

	public void RefreshLevelLock(bool unlockAll, bool snapAvatar)
	{
		cMapVisualRoot root = m_VisualRoot as cMapVisualRoot;
		// Nothing is refreshed until a map visual root is registered; OnVisualRootRegistered
		// requests a refresh for that moment.
		if (root == null)
		{
			return;
		}

		// The level after the highest saved one is playable: if RestoreHighLevel returns 4, nodes
		// numbered up to 5 are unlocked.
		int nextLevel = Main.Get<cBackupManager>().RestoreHighLevel() + 1;
		cMapNode nextNode = null;
		// Passing true includes inactive nodes.
		cMapNode[] nodes = root.m_LevelsRoot.GetComponentsInChildren<cMapNode>(true);
		for (int i = 0; i < nodes.Length; ++i)
		{
			bool unlocked = nodes[i].m_LevelNum <= nextLevel;
			nodes[i].m_EasyButtonContainer.SetInteractable(unlocked || unlockAll || m_UnlockAll);
			nodes[i].m_StarContainer.Refresh();
			// nextNode ends as the unlocked node with the highest level number, whatever order the
			// children come in; unlockAll affects only interactability, so the marker still
			// follows real progress.
			if (unlocked && (nextNode == null || nodes[i].m_LevelNum > nextNode.m_LevelNum))
			{
				nextNode = nodes[i];
			}
		}

		PlaceFriendAvatars(root, nodes);
		RefreshRegisteredButtons();

		if (snapAvatar)
		{
			root.m_PlayerPosition.Reset();
		}

		// With no unlocked node the marker is left where it is.
		if (nextNode != null)
		{
			root.m_PlayerPosition.NextPlayerPosition(nextNode.m_EasyButtonContainer);
		}
	}

	public void UnlockAllLevels(bool unlock)
	{
		// m_UnlockAll stays in force for every later refresh, unlike the unlockAll argument, which
		// applies to one refresh only.
		m_UnlockAll = unlock;
		RefreshLevelLock(false, false);
	}

	public void ResetProgress()
	{
		// Clears the persistent unlock and refreshes with the marker snapped.
		m_UnlockAll = false;
		RefreshLevelLock(false, true);
	}

	public void SetBookButtonAnimated(bool animated)
	{
		(m_VisualRoot as cMapVisualRoot).m_StickerBookButton.SetAnimated(animated);
	}

	public void SetFacebookLikeButton(GameObject button)
	{
		// Registered buttons are only stored here and toggled during RefreshLevelLock; a null
		// button is left untouched.
		m_FacebookLikeButton = button;
	}

	public void SetLimitedTimePetButton(GameObject button)
	{
		m_LimitedTimePetButton = button;
	}

	// The buttons registered with the map: the like button until the page is liked, the limited-time pet's while its offer runs.
	void RefreshRegisteredButtons()
	{
		if (m_FacebookLikeButton != null)
		{
			m_FacebookLikeButton.SetActive(!cSaveDataComponent_Player.GetInstance().GetSaveData().m_LikedFBPage);
		}
		if (m_LimitedTimePetButton != null)
		{
			// The first pet in the list that is time-limited and inside its time range is shown,
			// and its end date drives the timer.
			cPet offer = System.Array.Find(Main.Get<cPetManager>().m_PetList, x => x.IsPetTimeLimited() && x.IsPetWithinTimeRange());
			m_LimitedTimePetButton.SetActive(offer != null);
			if (offer != null)
			{
				m_LimitedTimePetButton.GetComponentInChildren<cLimitedTimePetTimer>(true).SetTimeRemaining(offer.GetEndDate());
			}
		}
	}

	// Friends' avatars stand on the node of their highest level; those without a node are hidden.
	void PlaceFriendAvatars(cMapVisualRoot root, cMapNode[] nodes)
	{
		// Avatars are created for the friend count and all are marked; each friend placed below
		// clears its own mark, and the final call hides those still marked.
		List<cSocialPlayer> friends = cSocialPlayerManager.GetInstance().GetFriends();
		root.AddNewFriendAvatars(friends.Count);
		root.MarkAllAvatarsForPotentialDisable();
		for (int i = 0; i < friends.Count; ++i)
		{
			// Only an exact level match places a friend; a friend whose highest level has no node
			// keeps the disable mark.
			cMapNode node = System.Array.Find(nodes, x => x.m_LevelNum == friends[i].GetPlayerGameData().GetHighestLevel());
			if (node == null)
			{
				continue;
			}
			root.UpdateFriendAvatar(i, friends[i]);
			root.UpdateFriendPosition(i, node.m_EasyButtonContainer);
			root.EnableFriendAvatar(i, true);
			root.GetPlayerPositionForSocialPlayer(friends[i]).SetToDisable(false);
		}
		root.DisableAllAvatarsWithSetToDisableFlag();
	}
}
