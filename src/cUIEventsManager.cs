/*
 * Invokes each sub-item's container, cast to IInvokable, at that item's field index, in list
 * order.
 */
using System.Collections.Generic;
using ElneRex;
using ElneRex.EasyEvent;

public class cUIEventsManager : cBaseManager
{
	public void ExecuteList(List<cUIEventsVisualRoot.ElementSubItem> list)
	{
		for (int i = 0; i < list.Count; ++i)
		{
			((IInvokable)list[i].m_Container).Invoke(list[i].m_FieldIndex);
		}
	}
}
