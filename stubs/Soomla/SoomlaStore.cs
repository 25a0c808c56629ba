// Stand-in for Soomla's SoomlaStore (the Soomla SDK is not in this build); see README.
namespace Soomla.Store
{
	public class SoomlaStore
	{
		// Stand-in only: billing is not rebuilt, market purchases are cancelled unless a test sets this.
		public static bool StandInMarketPays = false;

		public static bool Initialized { get; private set; }

		public static void Initialize(IStoreAssets storeAssets)
		{
			StoreInfo.SetStoreAssets(storeAssets);
			Initialized = true;
		}

		public static void RestoreTransactions()
		{
			StoreEvents.OnRestoreTransactionsFinished(false);
		}
	}
}
