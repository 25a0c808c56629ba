// Stand-in for Soomla's PurchasableVirtualItem (the Soomla SDK is not in this build); see README.
namespace Soomla.Store
{
	public abstract class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseType PurchaseType;

		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId)
		{
			PurchaseType = purchaseType;
		}

		internal virtual bool CanBuy()
		{
			return true;
		}
	}
}
