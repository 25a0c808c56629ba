// Stand-in for Soomla's EquippableVG (the Soomla SDK is not in this build); see README.
namespace Soomla.Store
{
	public class EquippableVG : LifetimeVG
	{
		public enum EquippingModel
		{
			CATEGORY
		}

		public EquippableVG(EquippingModel equippingModel, string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType)
		{
		}
	}
}
