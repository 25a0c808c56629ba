// Stand-in for Soomla's SoomlaSync (the Soomla SDK is not in this build); see README.
using Soomla.Levelup;
using Soomla.Store;

namespace Soomla.Sync
{
	public class SoomlaSync
	{
		public delegate JSONObject StateConflictResolver(JSONObject remoteState, JSONObject currentState, JSONObject stateDiff);

		public static StateConflictResolver CurrentStateConflictResolver { get; set; }

		public static void ResetState()
		{
			StoreInventory.ResetState();
			Level.ResetAll();
		}
	}
}
