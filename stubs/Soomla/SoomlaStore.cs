// Stand-in for Soomla's SoomlaStore (the Soomla SDK is not in this build); see README.
using UnityEngine;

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

		// The market is not rebuilt and no purchase was ever paid to it: the restore finishes with nothing to give back.
		public static void RestoreTransactions()
		{
			Debug.Log("Soomla stand-in: restore transactions finished, the market holds no paid purchase, nothing restored");
			StoreEvents.OnRestoreTransactionsFinished(true);
		}
	}
}
