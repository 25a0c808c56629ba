/*
 * Fans one invoke out to every event in its list, passing itself and the chosen index, then
 * notifies listeners. It names its invoke entries after the event fields, and it reports its own
 * transform as both its description and its object.
 */
using System.Collections.Generic;
using UnityEngine;
using ElneRex.EasyEvent;

public abstract class cBaseEventContainer<TEvent, TEventType> : InvokableListenerBehaviour, IEventContainer where TEvent : cBaseEvent<TEventType>
{
	public List<TEvent> m_Events = new List<TEvent>();
	public List<cEventField> m_EventField = new List<cEventField>();

	public override void Invoke(int index)
	{
		for (int i = 0; i < m_Events.Count; i++)
		{
			m_Events[i].Trigger(this, index);
		}

		NotifyListeners();
	}

	public override void GetInvokeDescriptions(List<string> reference)
	{
		if (m_EventField.Count == 0)
		{
			reference.Add("Trigger Events");
		}

		for (int i = 0; i < m_EventField.Count; i++)
		{
			reference.Add(m_EventField[i].m_Name);
		}
	}

	public string GetContainerDescription(int containerIndex)
	{
		return transform.name;
	}

	public Transform GetObject()
	{
		return transform;
	}
}
