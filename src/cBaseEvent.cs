/*
 * Serializable base holding a type tag, index and switch, whose Trigger does nothing unless
 * overridden.
 */
using System;
using ElneRex.EasyEvent;

[Serializable]
public abstract class cBaseEvent<TEventType>
{
	public TEventType m_Type;
	public int m_Index;
	public int m_Switch;

	public virtual void Trigger(IEventContainer source, int sourceContainerIndex)
	{
	}
}
