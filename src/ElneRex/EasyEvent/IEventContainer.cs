/*
 * Contract for containers that describe an indexed container and expose their transform.
 */
using UnityEngine;

namespace ElneRex.EasyEvent
{
	public interface IEventContainer
	{
		string GetContainerDescription(int containerIndex);

		Transform GetObject();
	}
}
