// Stand-in for Soomla's PurchaseWithVirtualItem (the Soomla SDK is not in this build); see README.
namespace Soomla.Store
{
	public class PurchaseWithVirtualItem : PurchaseType
	{
		public string TargetItemId;
		public int Amount;

		public PurchaseWithVirtualItem(string targetItemId, int amount)
		{
			TargetItemId = targetItemId;
			Amount = amount;
		}

		internal override void Buy(PurchasableVirtualItem item, string payload)
		{
			if (StoreInventory.GetItemBalance(TargetItemId) < Amount)
			{
				throw new InsufficientFundsException(TargetItemId);
			}
			StoreInventory.TakeItem(TargetItemId, Amount);
			StoreInventory.GiveItem(item.ItemId, 1);
			StoreEvents.OnItemPurchased(item, payload);
		}
	}
}
