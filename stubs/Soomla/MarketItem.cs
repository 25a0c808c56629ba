// Stand-in for Soomla's MarketItem (the Soomla SDK is not in this build); see README.
namespace Soomla.Store
{
	public class MarketItem
	{
		public string ProductId;
		public double Price;

		public MarketItem(string productId, double price)
		{
			ProductId = productId;
			Price = price;
		}
	}
}
