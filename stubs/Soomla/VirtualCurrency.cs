// Stand-in for Soomla's VirtualCurrency (the Soomla SDK is not in this build); see README.
namespace Soomla.Store
{
	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId)
		{
		}
	}
}
