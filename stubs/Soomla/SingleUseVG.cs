// Stand-in for Soomla's SingleUseVG (the Soomla SDK is not in this build); see README.
namespace Soomla.Store
{
	public class SingleUseVG : VirtualGood
	{
		public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType)
		{
		}
	}
}
