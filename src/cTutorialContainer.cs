/*
 * A tutorial that registers itself with the tutorial manager from Awake until OnDestroy. Invoke
 * asks the manager to trigger this tutorial's ID; on refusal it notifies listeners at once so the
 * chain goes on. Run plays the events in order and notifies when they all finish.
 */
using ElneRex;
using ElneRex.EasyEvent;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class cTutorialContainer : cBaseEventContainer<cTutorialEvent, eTutorialEventType>, IInvokableTimed
{
    [System.Serializable]
    public class ActiveObject
    {
        public GameObject m_Object;
        public Transform m_Parent;
        public Vector3 m_GlobalScale;
        public Vector3 m_LocalScale;
        public int m_SiblingsIndex;
    }

    public int m_TutorialID;
    public List<ActiveObject> m_HighlightedObjects;

    // Use this for initialization
    private void Awake()
    {
        Main.Get<cTutorialManager>().RegisterTutorial(this);
    }

    /// <summary>
    /// GetIfExists is used, so teardown without a manager is skipped.
    /// </summary>
    private void OnDestroy()
    {
        cTutorialManager manager = Main.GetIfExists<cTutorialManager>();
        if (manager != null)
        {
            manager.UnregisterTutorial(this);
        }
    }

    /// <summary>
    /// Each event is triggered, then polled once per frame until UpdateEvent returns true. An event
    /// that never finishes holds the sequence. With no events, listeners are notified during the
    /// Run call itself.
    /// </summary>
    private IEnumerator InvokeCoroutine()
    {
        for (int i = 0; i < m_Events.Count; i++)
        {
            m_Events[i].Trigger(this, 0);
            while (!m_Events[i].UpdateEvent())
            {
                yield return null;
            }
        }
        NotifyListeners();
    }

    public void Run()
    {
        StartCoroutine(InvokeCoroutine());
    }


    public override void Invoke(int index)
    {
        if (!Main.Get<cTutorialManager>().TriggerTutorial(m_TutorialID))
        {
            NotifyListeners();
        }
    }
}
