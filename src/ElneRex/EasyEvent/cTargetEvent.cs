/*
 * Adds serialized target arrays to a base event. cEvent reads m_TargetComponent and
 * m_TargetFieldIndex by the same slot.
 */
using System;
using UnityEngine;

namespace ElneRex.EasyEvent
{
	[Serializable]
	public abstract class cTargetEvent<T> : cBaseEvent<T> where T : new()
	{
		[SerializeField]
		public GameObject[] m_Target;

		[SerializeField]
		public Component[] m_TargetComponent;

		[SerializeField]
		public int[] m_TargetFieldIndex;

		[SerializeField]
		public string[] m_TargetComponentPath;
	}
}
