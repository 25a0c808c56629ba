/*
 * Serializable named list of events, starting empty rather than null.
 */
using System;
using System.Collections.Generic;

namespace ElneRex.EasyEvent
{
	[Serializable]
	public class cEventField
	{
		public string m_Name;
		public List<cEvent> m_Events = new List<cEvent>();
	}
}
