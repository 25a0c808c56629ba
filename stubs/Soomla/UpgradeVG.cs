// Stand-in for Soomla's UpgradeVG (the Soomla SDK is not in this build); see README.
namespace Soomla.Store
{
	public class UpgradeVG : LifetimeVG
	{
		public string GoodItemId;

		public UpgradeVG(string goodItemId, string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType)
		{
			GoodItemId = goodItemId;
		}
	}
}
