/*
 * Watches a text that shows a lives count and notifies listeners when the number rises. OnEnable
 * records the starting number, or -1 if the text isn't an integer. Update parses the text each
 * frame and compares it with the previous value. This component's own Invoke does nothing.
 */
using System.Collections.Generic;
using ElneRex.EasyEvent;
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TextMeshProUGUI))]
public class cLivesIncreasedEvent : InvokableListenerBehaviour 
{
    public TextMeshProUGUI m_TextMesh;
    public InvokableListenerBehaviour m_EventContainer_LivesChanged;
    public int m_EventContainerFieldIndex_LivesChanged;

    /// <summary>
    /// Last parsed count; -1 means there is no baseline yet, so the next parsed value becomes the
    /// baseline without firing.
    /// </summary>
    private int m_PreviousLives = 5;
    private int m_CurrentLives = 5;

    public override void GetInvokeDescriptions(List<string> reference)
    {
        reference.Add("-");
    }

    public override void Invoke(int index)
    { }

    private void OnEnable()
    {
        if(m_TextMesh == null)
        {
            m_TextMesh = GetComponent<TextMeshProUGUI>();
        }

        if (int.TryParse(m_TextMesh.text, out m_CurrentLives))
        {
            m_PreviousLives = m_CurrentLives;
        }
        else
        {
            m_PreviousLives = -1;
        }
    }

    void Update ()
    {
        if(m_TextMesh == null)
        {
            return;
        }

        if (int.TryParse(m_TextMesh.text, out m_CurrentLives))
        {
            // Drops, unchanged values and the first value after an unparseable start only update
            // the baseline. For example, 3 to 4 fires, 4 to 2 does not, and non-numeric text
            // leaves everything unchanged.
            if (m_PreviousLives < 0 || m_CurrentLives <= m_PreviousLives)
            {
                m_PreviousLives = m_CurrentLives;
            }
            else
            {
                m_PreviousLives = m_CurrentLives;

                // When an event container is linked, its chosen entry is invoked before this
                // component's own listeners are notified.
                if (m_EventContainer_LivesChanged != null)
                {
                    m_EventContainer_LivesChanged.Invoke(m_EventContainerFieldIndex_LivesChanged);
                    NotifyListeners();
                }
                else
                {
                    NotifyListeners();
                }
            }
        }
    }
}
