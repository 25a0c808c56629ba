// Stand-in for Soomla's LifetimeVG (the Soomla SDK is not in this build); see README.
namespace Soomla.Store
{
	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType)
		{
		}

		internal override bool CanBuy()
		{
			return StoreInventory.GetItemBalance(ItemId) < 1;
		}
	}
}
