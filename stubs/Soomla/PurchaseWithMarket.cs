// Stand-in for Soomla's PurchaseWithMarket (the Soomla SDK is not in this build); see README.
using System.Collections.Generic;

namespace Soomla.Store
{
	public class PurchaseWithMarket : PurchaseType
	{
		public MarketItem MarketItem;

		public PurchaseWithMarket(MarketItem marketItem)
		{
			MarketItem = marketItem;
		}

		internal override void Buy(PurchasableVirtualItem item, string payload)
		{
			StoreEvents.OnMarketPurchaseStarted(item);
			// No billing is reached: this flag cancels or pays at once, where Soomla waits for the
			// market.
			if (!SoomlaStore.StandInMarketPays)
			{
				StoreEvents.OnMarketPurchaseCancelled(item);
				return;
			}
			StoreInventory.GiveItem(item.ItemId, 1);
			StoreEvents.OnMarketPurchase(item, "stand-in", new Dictionary<string, string>());
			StoreEvents.OnItemPurchased(item, payload);
		}
	}
}
