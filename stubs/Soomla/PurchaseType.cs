// Stand-in for Soomla's PurchaseType (the Soomla SDK is not in this build); see README.
namespace Soomla.Store
{
	public abstract class PurchaseType
	{
		internal abstract void Buy(PurchasableVirtualItem item, string payload);
	}
}
