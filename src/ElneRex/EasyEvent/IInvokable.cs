/*
 * Contract to run an action by index and add action descriptions to a caller's list.
 */
using System.Collections.Generic;

namespace ElneRex.EasyEvent
{
	public interface IInvokable
	{
		void Invoke(int index);

		void GetInvokeDescriptions(List<string> reference);
	}
}
