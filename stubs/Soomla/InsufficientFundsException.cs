// Stand-in for Soomla's InsufficientFundsException (the Soomla SDK is not in this build); see README.
using System;

namespace Soomla.Store
{
	public class InsufficientFundsException : Exception
	{
		public InsufficientFundsException(string itemId) : base("Not enough " + itemId)
		{
		}
	}
}
