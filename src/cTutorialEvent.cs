using ElneRex.EasyEvent;

// a tutorial step: runs a cEvent (the Tutorial_* event types) with the tutorial container as its source
[System.Serializable]
public class cTutorialEvent : cBaseEvent<eTutorialEventType>
{
	public cEvent m_Event;

	public override void Trigger(IEventContainer source, int sourceContainerIndex)
	{
		if (m_Type == eTutorialEventType.Event)
		{
			m_Event.Trigger(source, sourceContainerIndex);
		}
	}

	public bool UpdateEvent()
	{
		return m_Type != eTutorialEventType.Event || m_Event.UpdateEvent();
	}
}
