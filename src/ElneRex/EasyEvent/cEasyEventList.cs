/*
 * Holds a named, serializable list of cEasyEvent entries that acts as its own event source. Invoke
 * records the given transform as m_Source before triggering the events in order with container
 * index 0, so events that read GetObject or GetContainerDescription see that transform and its
 * name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ElneRex.EasyEvent
{
    [System.Serializable]
    public class cEasyEventList : IEventContainer
    {
        public Transform m_Source;
        public string m_ListName = string.Empty;
        [SerializeField]
        public List<cEasyEvent> m_Events = new List<cEasyEvent>();

        public string GetContainerDescription(int containerIndex)
        {
            return this.m_Source.name;
        }

        public Transform GetObject()
        {
            return this.m_Source;
        }

        public void Invoke(Transform transform)
        {
            m_Source = transform;

            for (int i = 0; i < m_Events.Count; i++)
            {
                m_Events[i].Trigger(this, 0);
            }
        }

        void OnDestroy()
        {
            while (m_Events.Count > 0)
            {
                m_Events.RemoveAt(0);
            }
        }
    }
}
