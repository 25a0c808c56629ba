/*
 * Same empty IInvokable defaults as InvokableBehaviour, but on cBaseListener, so the object also
 * keeps callback listeners.
 */
using System.Collections.Generic;

namespace ElneRex.EasyEvent
{
	public abstract class InvokableListenerBehaviour : cBaseListener, IInvokable
	{
		public virtual void Invoke(int index)
		{
		}

		public virtual void GetInvokeDescriptions(List<string> reference)
		{
		}
	}
}
