// Stand-in for Soomla's HighwayEvents (the Soomla SDK is not in this build); see README.
using System;
using System.Collections.Generic;

namespace Soomla.Highway
{
	public class HighwayEvents
	{
		public static Action OnStateSyncStarted = delegate { };
		public static Action<IList<string>, IList<string>> OnStateSyncFinished = delegate { };
	}
}
