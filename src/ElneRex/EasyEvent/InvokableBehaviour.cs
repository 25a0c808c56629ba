/*
 * MonoBehaviour base for IInvokable whose hooks default to doing nothing, so subclasses override
 * only what they use.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ElneRex.EasyEvent
{
	public abstract class InvokableBehaviour : MonoBehaviour, IInvokable
	{
		public virtual void Invoke(int index)
		{
		}

		public virtual void GetInvokeDescriptions(List<string> reference)
		{
		}
	}
}
