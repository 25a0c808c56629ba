/*
 * Runs every cEasyEvent in m_Events in list order, passing the incoming index as the source
 * container index, and then notifies listeners. Awake logs a deprecation warning naming this
 * transform.
 */
using UnityEngine;
using ElneRex;

namespace ElneRex.EasyEvent
{
    public class cEasyEventContainer : cBaseEventContainer<cEasyEvent, eEasyEventType>,
    IInvokable
    {
        public override void Invoke(int index)
        {
            for (int i = 0; i < m_Events.Count; i++)
            {
                m_Events[i].Trigger(this, index);
            }

            this.NotifyListeners();
        }

        private void Awake()
        {
            Debug.LogWarning(this.transform + ": cEasyEventContainer is DEPRECATED. Use cEventContainer instead.");
        }
    }
}
