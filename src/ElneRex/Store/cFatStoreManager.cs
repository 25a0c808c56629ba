/*
 * Wraps the Soomla store: one persistent instance initializes it with the game's catalogue, grants
 * starting coins once, tracks cloud-sync progress and settles one pending purchase through the
 * item-purchased event. Balances, grants, equips and prices go straight to StoreInventory and
 * StoreInfo, and grants raise the static events below so other code can react. A new purchase
 * replaces the pending id and success callback of the previous one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Soomla.Store;
using Soomla.Highway;
using Soomla.Levelup;
using I2.Loc;

namespace ElneRex.Store
{
	public class cFatStoreManager : MonoBehaviour
	{
		public enum eCurrencyIconSizes
		{
			CURRENCY_ICON_SMALL,
			CURRENCY_ICON_MEDIUM,
			CURRENCY_ICON_LARGE
		}

		public delegate void StartPurchaseCallback();
		public delegate void SuccessfulPurchaseCallback();
		public delegate void FailedPurchaseCallback();

		/// <summary>
		/// Empty lambdas let these be invoked without null checks; subscribers add with +=.
		/// </summary>
		public static Action<string, int, string> OnGiveCurrencyForFree = (string a, int b, string c) => { };
		public static Action<string, string, bool> OnGiveItemForFree = (string a, string b, bool c) => { };
		public static Action OnSoomlaSyncFinished = () => { };

		static cFatStoreManager m_Instance = null;

		string m_LastPurchaseItemName = string.Empty;
		/// <summary>
		/// Set by StartPurchaseItem, cleared by onItemPurchased or the failure path; null means
		/// nothing is pending.
		/// </summary>
		string m_PendingPurchaseItemId = null;
		SuccessfulPurchaseCallback m_OnPurchaseSuccess = null;
		bool m_WaitingForSoomlaSync = false;

		public static cFatStoreManager GetInstance()
		{
			return m_Instance;
		}

		/// <summary>
		/// The first instance becomes the persistent singleton, subscribes before initializing the
		/// store, then grants coins; a later copy destroys its whole GameObject at once.
		/// </summary>
		void Awake()
		{
			if (m_Instance == null)
			{
				m_Instance = this;
				DontDestroyOnLoad(this.gameObject);

				StoreEvents.OnItemPurchased += onItemPurchased;
				HighwayEvents.OnStateSyncStarted += onStateSyncStarted;
				HighwayEvents.OnStateSyncFinished += onStateSyncFinished;
				SoomlaStore.Initialize(new FatStore());
				GiveStartingCoins();
			}
			else
			{
				DestroyImmediate(this.gameObject);
			}
		}

		void Start()
		{
			// A resolver added to this GameObject after Awake is still found here; without one, no
			// strategy is registered.
			StoreEventHandler_ConflictResolver resolver = GetComponent<StoreEventHandler_ConflictResolver>();
			if (resolver != null)
			{
				resolver.RegisterConflictStrategy();
			}
		}

		void OnDestroy()
		{
			// Only the singleton subscribed, so only it unsubscribes.
			if (m_Instance == this)
			{
				StoreEvents.OnItemPurchased -= onItemPurchased;
				HighwayEvents.OnStateSyncStarted -= onStateSyncStarted;
				HighwayEvents.OnStateSyncFinished -= onStateSyncFinished;
			}
		}

		void GiveStartingCoins()
		{
			// The marker good's balance guards the grant: on first run it is 0, so the marker and
			// coins are given; afterwards it is 1 and nothing repeats.
			if (GetItemBalance(FatStore.STARTING_VALUE_COINS_ITEM_ID) == 0)
			{
				// The coin amount is the starting good's virtual-item price; the cast throws if
				// that good isn't priced in a virtual item.
				int coins = ((PurchaseWithVirtualItem)FatStore.STARTING_VALUE_COINS_01_GOOD.PurchaseType).Amount;
				// The marker is granted with bSilent true, the coins with false, so a currency
				// coin grant raises OnGiveCurrencyForFree.
				GiveItemForFree(FatStore.STARTING_VALUE_COINS_ITEM_ID, 1, "Starting Coins", true);
				GiveItemForFree(FatStore.COINS_CURRENCY_ITEM_ID, coins, "Starting Coins", false);
			}
		}

		void onStateSyncStarted()
		{
			m_WaitingForSoomlaSync = true;
		}

		void onStateSyncFinished(IList<string> changed, IList<string> failed)
		{
			m_WaitingForSoomlaSync = false;
			OnSoomlaSyncFinished();
		}

		void onItemPurchased(PurchasableVirtualItem pvi, string payload)
		{
			// Only the pending item completes a purchase; clearing the id first tells
			// StartPurchaseItem it succeeded.
			if (pvi.ItemId == m_PendingPurchaseItemId)
			{
				m_PendingPurchaseItemId = null;
				m_OnPurchaseSuccess();
			}
		}

		public bool HasSoomlaBeenInitialised()
		{
			return SoomlaStore.Initialized;
		}

		public bool IsWaitingForSoomlaSync()
		{
			return m_WaitingForSoomlaSync;
		}

		public int GetItemBalance(string itemId)
		{
			return StoreInventory.GetItemBalance(itemId);
		}

		public void GiveItemForFree(string itemId, int amount, string why, bool bSilent)
		{
			StoreInventory.GiveItem(itemId, amount);
			// Currency grants notify only when not silent; any other item always notifies, passing
			// bSilent on.
			if (StoreInfo.GetItemByItemId(itemId) is VirtualCurrency)
			{
				if (!bSilent)
				{
					OnGiveCurrencyForFree(itemId, amount, why);
				}
			}
			else
			{
				OnGiveItemForFree(itemId, why, bSilent);
			}
		}

		public void GiveItemForFreeIfNotOwned(string itemId, string why, bool equip, bool bSilent)
		{
			// Grants one only at balance 0; equipping happens either way when asked.
			if (GetItemBalance(itemId) == 0)
			{
				GiveItemForFree(itemId, 1, why, bSilent);
			}
			if (equip)
			{
				EquipItem(itemId, bSilent);
			}
		}

		public void TakeItem(string itemId, int amount, string why)
		{
			StoreInventory.TakeItem(itemId, amount);
		}

		public void EquipItem(string itemId, bool bSilent)
		{
			StoreInventory.EquipVirtualGood(itemId);
		}

		public bool IsEquipped(string itemId)
		{
			return StoreInventory.IsVirtualGoodEquipped(itemId);
		}

		public bool IsRealMoneyPurchase(string itemId)
		{
			return ((PurchasableVirtualItem)StoreInfo.GetItemByItemId(itemId)).PurchaseType is PurchaseWithMarket;
		}

		public string GetItemCost(string itemId, string prefix)
		{
			// A virtual price prints prefix plus amount, e.g. "x" and 50 gives "x50"; anything
			// else is cast to a market price with two decimals, e.g. 0.99 gives "x0.99".
			PurchaseType purchaseType = ((PurchasableVirtualItem)StoreInfo.GetItemByItemId(itemId)).PurchaseType;
			if (purchaseType is PurchaseWithVirtualItem)
			{
				return prefix + ((PurchaseWithVirtualItem)purchaseType).Amount;
			}
			return prefix + ((PurchaseWithMarket)purchaseType).MarketItem.Price.ToString("0.00");
		}

		public string GetItemName(string itemId, bool bLocalise)
		{
			string name = StoreInfo.GetItemByItemId(itemId).Name;
			return bLocalise ? LocalizationManager.GetTermTranslation(name, false) : name;
		}

		public string GetItemDescription(string itemId, bool bLocalise)
		{
			string description = StoreInfo.GetItemByItemId(itemId).Description;
			return bLocalise ? LocalizationManager.GetTermTranslation(description, false) : description;
		}

		public string GetLastPurchaseItemName()
		{
			return m_LastPurchaseItemName;
		}

		public void StartPurchaseItem(string itemId, bool isRealMoney, StartPurchaseCallback onStart, SuccessfulPurchaseCallback onSuccess, FailedPurchaseCallback onFailed)
		{
			// Stored before buying, so GetLastPurchaseItemName reports this attempt even when it
			// fails.
			m_LastPurchaseItemName = GetItemName(itemId, false);
			m_PendingPurchaseItemId = itemId;
			m_OnPurchaseSuccess = onSuccess;
			onStart();
			try
			{
				StoreInventory.BuyItem(itemId);
			}
			catch (InsufficientFundsException)
			{
				Debug.Log("Not enough funds to buy " + itemId);
			}
			// If the id is still set once BuyItem returns or throws InsufficientFundsException,
			// the purchase counts as failed: with too few coins the exception is logged and
			// onFailed runs. Other exceptions propagate and leave the id pending.
			if (m_PendingPurchaseItemId != null)
			{
				m_PendingPurchaseItemId = null;
				onFailed();
			}
		}

		public void RestorePurchases()
		{
			SoomlaStore.RestoreTransactions();
		}

		public void LevelUpStartLevel(string levelId)
		{
			Level.Get(levelId).Start();
		}

		public void LevelUpEndLevel(string levelId, bool completed)
		{
			Level.Get(levelId).End(completed);
		}
	}
}
