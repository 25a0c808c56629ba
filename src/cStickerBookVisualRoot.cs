/*
 * Sticker book screen that shows one page per pet, creating page visuals from a template the first
 * time an index is asked for. OnEnable takes any pending page index from the sticker manager,
 * refreshes all stickers, then shows the current page; page actions change m_CurrentPage and call
 * RefreshCurrentPage, which activates only that page and updates its stickers, the stickers-to-go
 * text and the token display. The sticker manager is registered on initialise and unregistered on
 * deinitialise.
 */
using UnityEngine;
using System.Collections.Generic;

using ElneRex;
using ElneRex.EasyUI;
using ElneRex.EasyEvent;
using ElneRex.Store;

public class cStickerBookVisualRoot : cBaseVisualRoot
{
	// one page per pet is cloned from this template
	public cStickerBookPageVisual m_PageTemplate;
	public TMPro.TextMeshProUGUI m_StickersToGoText;
	public cStickerBookPetTicketController m_TicketController;

	public InvokableListenerBehaviour m_OnStickerPlacedEvent;
	public int m_OnStickerPlacedEventFieldIndex;
	public InvokableListenerBehaviour m_OnLastStickerPlacedEvent;
	public int m_OnLastStickerPlacedEventFieldIndex;
	public InvokableListenerBehaviour m_OnStickerTappedEvent;
	public int m_OnStickerTappedEventFieldIndex;

	private List<cStickerBookPageVisual> m_Pages = new List<cStickerBookPageVisual>();
	private int m_CurrentPage;

	protected override void OnInitialise()
	{
		RegisterManager<cStickerManager>();
	}

	protected override void OnDeinitialise()
	{
		UnregisterManager<cStickerManager>();
	}

	private void OnEnable()
	{
		cStickerManager manager = Main.Get<cStickerManager>();
		// -1 means no pending request; the request is cleared once taken, so a later open keeps
		// the page the player left on.
		if (manager.GetOpenStickerBookToIndex() != -1)
		{
			m_CurrentPage = manager.GetOpenStickerBookToIndex();
			manager.ResetOpenStickerBookToIndex();
		}
		// every page, so the highlighted count covers stickers won since the book was last open
		manager.RefreshAllStickers();
		RefreshCurrentPage();
	}

	private cStickerBookPageVisual GetPageVisual(int petIndex)
	{
		// Pages are created in order up to petIndex, so asking for page 3 first also creates pages
		// 0 to 2; petIndex must be within the sticker list, and a null entry there yields a page
		// with no bundle, which later refreshes skip.
		while (m_Pages.Count <= petIndex)
		{
			cStickerBookPageVisual page = Instantiate(m_PageTemplate);
			// false keeps the template's local layout under the shared parent.
			page.transform.SetParent(m_PageTemplate.transform.parent, false);
			m_Pages.Add(page);
			if (Main.Get<cStickerManager>().m_StickerList[m_Pages.Count - 1] != null)
			{
				page.CreateStickerBundle(m_Pages.Count - 1);
			}
		}
		return m_Pages[petIndex];
	}

	public cRewardStickerBundle GetOriginalBundle(int petIndex)
	{
		return GetPageVisual(petIndex).m_BundleInstance;
	}

	public bool GotSticker(int petIndex, int stickerID)
	{
		return Main.Get<cBackupManager>().RestoreSticker(petIndex, stickerID);
	}

	public int GetPage()
	{
		return m_CurrentPage;
	}

	public void DoPageAction(cStickerBookPageHandler.PageAction action)
	{
		switch (action)
		{
			case cStickerBookPageHandler.PageAction.NextPage:
				// Paging is clamped to 0 and to the last sticker-list index, so paging past either
				// end stays put; the active pet index is taken as it is.
				m_CurrentPage = Mathf.Min(m_CurrentPage + 1, Main.Get<cStickerManager>().m_StickerList.Length - 1);
				break;
			case cStickerBookPageHandler.PageAction.PreviousPage:
				m_CurrentPage = Mathf.Max(m_CurrentPage - 1, 0);
				break;
			case cStickerBookPageHandler.PageAction.FirstPage:
				m_CurrentPage = 0;
				break;
			case cStickerBookPageHandler.PageAction.ShowActivePetPage:
				m_CurrentPage = Main.Get<cPetManager>().GetActivePetIndex();
				break;
		}
		RefreshCurrentPage();
	}

	public void RefreshCurrentPage()
	{
		cStickerBookPageVisual current = GetPageVisual(m_CurrentPage);
		// Only the current page stays active, and its bundle is activated with it.
		for (int i = 0; i < m_Pages.Count; i++)
		{
			m_Pages[i].gameObject.SetActive(m_Pages[i] == current);
		}
		if (current.m_BundleInstance != null)
		{
			current.m_BundleInstance.gameObject.SetActive(true);
		}
		RefreshPage(m_CurrentPage);
		RefreshStickersToGo();
		RefreshTokensToDisplay();
	}

	public void RefreshPage(int petIndex)
	{
		cRewardStickerBundle bundle = GetOriginalBundle(petIndex);
		// Pages for pets with no sticker bundle are left unchanged.
		if (bundle == null)
		{
			return;
		}
		bundle.RestoreAllStickers();
		bundle.RefreshThresholds();
		if (Main.Get<cPetManager>().IsPetComplete(petIndex))
		{
			bundle.SetPetAnimated();
		}
	}

	public void RefreshStickersToGo()
	{
		// Blank for pages without a bundle.
		m_StickersToGoText.text = GetOriginalBundle(m_CurrentPage) == null ? string.Empty : Main.Get<cStickerManager>().GetStickersToGo(m_CurrentPage).ToString();
	}

	// friend tokens are shown on the page of the pet bought with them
	public void RefreshTokensToDisplay()
	{
		bool tokensOnly = Main.Get<cPetManager>().GetPetTemplate(m_CurrentPage).m_PetType == cPet.ePetType.FriendTokensOnly;
		// The ticket counter appears only for FriendTokensOnly pets and shows the store balance of
		// that currency item.
		m_TicketController.gameObject.SetActive(tokensOnly);
		if (tokensOnly)
		{
			m_TicketController.UpdateNumberOfTickets(cFatStoreManager.GetInstance().GetItemBalance(FatStore.FRIENDS_PET_09_CURRENCY_ITEM_ID));
		}
	}
}
