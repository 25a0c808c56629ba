// Stand-in for Soomla's StoreEvents (the Soomla SDK is not in this build); see README.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
	/// <summary>
	/// Unlike Soomla's StoreEvents, a MonoBehaviour fed by native store messages, this stub holds
	/// only the static actions.
	/// </summary>
	public class StoreEvents
	{
		public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged = delegate { };
		public static Action<VirtualGood, int, int> OnGoodBalanceChanged = delegate { };
		public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate { };
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
		public static Action<bool> OnRestoreTransactionsFinished = delegate { };
		public static Action<int> OnUnexpectedStoreError = delegate { };
	}
}
