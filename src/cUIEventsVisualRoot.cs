/*
 * Registers cUIEventsManager and a context-change listener on initialise, and removes both on
 * deinitialise. When the context manager reports a finished change, each sublist whose transition
 * list holds that exact previous-to-next pair has its items run by cUIEventsManager.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using ElneRex;
using ElneRex.EasyUI;

public class cUIEventsVisualRoot : ElneRex.EasyUI.cBaseVisualRoot
{
    [Serializable]
    public class ElementSubItem
    {
        public GameObject m_Root;
        public Component m_Container;
        public int m_FieldIndex;
    }

    [Serializable]
    public class ElementSubList
    {
        public string m_Name;
        public List<cContextVisualRoot.TransitionInfo> m_TransitionList;
        public List<ElementSubItem> m_List;
    }

    public List<ElementSubList> m_UIEventList = null;

    protected override void OnInitialise()
    {
        RegisterManager<cUIEventsManager>();

        Main.Get<cContextManager>().RegisterListener(OnContextChanged);
    }

    protected override void OnDeinitialise()
    {
        UnregisterManager<cUIEventsManager>();

        // GetIfExists plus the null check let deinitialise run without error when the context
        // manager no longer exists.
        cContextManager contextManager_ = Main.GetIfExists<cContextManager>();
        if (contextManager_ != null)
        {
            contextManager_.UnregisterListener(OnContextChanged);
        }
    }

    private void OnContextChanged()
    {
        // The listener is also called in other states, and those calls are ignored.
        if (Main.Get<cContextManager>().m_State != cContextManager.eState.ContextChanged)
            return;

        int nextContext_ = Main.Get<cContextManager>().GetContext();
        int previousContext_ = Main.Get<cContextManager>().GetOldContext();

        for (int sublist_ = 0; sublist_ < m_UIEventList.Count; ++sublist_)
        {
            // Both contexts must match, so an entry 2→5 fires only when moving from 2 to 5, not
            // from 5 to 2.
            int index_ = m_UIEventList[sublist_].m_TransitionList.FindIndex(item => item.m_PreviousContext == previousContext_ && item.m_NextContext == nextContext_);
            if (index_ != -1)
            {
                Main.Get<cUIEventsManager>().ExecuteList(m_UIEventList[sublist_].m_List);
            }
        }
    }
}
