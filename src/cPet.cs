/*
 * Store-backed pet reward whose name, description, price and ownership are read from
 * cFatStoreManager by m_SoomlaItemID. Buying starts a store purchase with callbacks; on success
 * the pet manager resolves the item ID to a pet index and records the pet as purchased or given. A
 * pet can optionally be limited to an inclusive window in local time, built from the start and end
 * fields.
 */
using UnityEngine;
using System;
using ElneRex;
using ElneRex.Store;

public class cPet : cRewardBase,iStoreItem
{
	public string m_SoomlaItemID;

	public enum ePetType { NormalPurchase, FriendTokensOnly, FreePet };

	public ePetType m_PetType = ePetType.NormalPurchase;

	public string m_UniqueName { get { return cFatStoreManager.GetInstance().GetItemName(m_SoomlaItemID, false); } }
	public string m_Description {get { return cFatStoreManager.GetInstance().GetItemDescription(m_SoomlaItemID, false); } }
	public string m_Price { get { return cFatStoreManager.GetInstance().GetItemCost(m_SoomlaItemID, string.Empty); } }

	[Header("Time Limited")]
	public bool m_TimeLimited;

	[Tooltip("1 - 31. Be sure to check it is a valid day for the given month (i.e. no 31st Feb etc!)")]
	[Header("Time Limited Options - Start Date (inclusive)")]
	public int m_StartDay = 1;
	[Tooltip("1 - 12")]
	public int m_StartMonth = 1;
	public int m_StartYear = 1970;
	public int m_StartHour = 0;

	[Tooltip("1 - 31. Be sure to check it is a valid day for the given month (i.e. no 31st Feb etc!)")]
	[Header("Time Limited Options - End Date (inclusive)")]
	public int m_EndDay = 1;
	[Tooltip("1 - 12")]
	public int m_EndMonth = 1;
	public int m_EndYear = 2200;
	public int m_EndHour = 0;

	public bool IsPetOwned()
	{
		// Owned means a store balance above zero for this item ID.
		return (cFatStoreManager.GetInstance().GetItemBalance(m_SoomlaItemID) > 0);

	}

	public void BuyPet()
	{
		PurchaseItem();
	}

	public void GivePetForFree(string why)
	{
		Main.Get<cPetManager>().GivePetForFree(m_SoomlaItemID, why, false);
	}

	public void PurchaseItem()
	{
		// The store decides whether the item costs real money, and that flag is passed back into
		// the purchase call.
		bool isRealMoney = cFatStoreManager.GetInstance().IsRealMoneyPurchase(m_SoomlaItemID);

		cFatStoreManager.GetInstance().StartPurchaseItem(m_SoomlaItemID,
														isRealMoney,
														new cFatStoreManager.StartPurchaseCallback(OnPurchaseStart),
														new cFatStoreManager.SuccessfulPurchaseCallback(OnPurchaseSuccess),
														new cFatStoreManager.FailedPurchaseCallback(OnPurchaseFailed));
	}

	public void OnPurchaseStart()
	{}

	public void OnPurchaseSuccess()
	{
		int index = Main.Get<cPetManager>().GetPetIndex(m_SoomlaItemID);
		Main.Get<cPetManager>().PetHasBeenPurchasedOrGiven(index);
	}

	public void OnPurchaseFailed()
	{}

	public bool IsPetTimeLimited()
	{
		return m_TimeLimited;
	}

	public bool IsPetWithinTimeRange()
	{
		if(!m_TimeLimited)
			return true;

		// DateTime throws if these fields form an invalid date, such as day 0 or month 13. Minutes
		// and seconds are zero, so an end hour of 0 closes the window at the very start of the end
		// day.
		DateTime startTime = new DateTime(m_StartYear , m_StartMonth , m_StartDay , m_StartHour , 0 , 0);
		DateTime endTime   = new DateTime(m_EndYear , m_EndMonth , m_EndDay , m_EndHour , 0 ,0);

		// The window is compared against the device's local clock.
		DateTime now = DateTime.Now;

		if(now >= startTime && now <= endTime)
		{
			return true;
		}

		return false;
	}

	public DateTime GetEndDate()
	{
		return new DateTime(m_EndYear , m_EndMonth , m_EndDay , m_EndHour , 0 ,0);
	}
}
