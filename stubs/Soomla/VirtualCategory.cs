// Stand-in for Soomla's VirtualCategory (the Soomla SDK is not in this build); see README.
using System.Collections.Generic;

namespace Soomla.Store
{
	public class VirtualCategory
	{
		public string Name;
		public List<string> GoodItemIds;

		public VirtualCategory(string name, List<string> goodItemIds)
		{
			Name = name;
			GoodItemIds = goodItemIds;
		}
	}
}
