/*
 * Tracks progress on one level objective. m_Count is the target read from the level file,
 * m_Remaining counts down as items are collected, and m_ActiveCollecting counts collections still
 * in progress. Registered callbacks run in registration order after every DecRemaining or
 * SetRemaining call. Reset must run before counting starts, since m_Remaining begins at 0.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

[System.Serializable]
public class cObjective
{
    public eLevelObjective m_Type;
    public int m_Count = 10;

    public delegate void OnNotifyDelegate();
    private int m_Remaining;
    private int m_ActiveCollecting;
    
    private List<OnNotifyDelegate> m_Listener = null;

    public cObjective()
    {
    }

    /// <summary>
    /// Creates the list on first use and ignores a callback that is already registered.
    /// </summary>
    public void RegisterListener(OnNotifyDelegate callback)
    {
        if (m_Listener == null)
        {
            m_Listener = new List<OnNotifyDelegate>();
        }

        if (m_Listener.Contains(callback) == true)
        {
            return;
        }

        m_Listener.Add(callback);
    }

    public void UnregisterListener(OnNotifyDelegate callback)
    {
        if (m_Listener == null)
        {
            return;
        }

        if(m_Listener.Contains(callback) == false)
        {
            return;
        }

        m_Listener.Remove(callback);
    }

    /// <summary>
    /// Does not notify listeners.
    /// </summary>
    public void Reset()
    {
        m_Remaining = m_Count;
        m_ActiveCollecting = 0;
    }

    /// <summary>
    /// Clamps to what is left and returns the amount actually taken: with 2 remaining and a count
    /// of 5, it removes 2 and returns 2. Listeners are notified even when nothing was removed.
    /// </summary>
    public int DecRemaining(int count = 1)
    {
        int val = Mathf.Min(m_Remaining, count);
        m_Remaining -= val;
        if (m_Listener != null)
        {
            for (int i = 0; i < m_Listener.Count; i++)
            {
                m_Listener[i]();
            }
        }
        return val;
    }

    public int GetRemaining()
    {
        return m_Remaining;
    }

    public void SetRemaining(int remaining)
    {
        m_Remaining = remaining;
        if (m_Listener != null)
        {
            for (int i = 0; i < m_Listener.Count; i++)
            {
                m_Listener[i]();
            }
        }
    }

    /// <summary>
    /// Remaining minus the collections still in flight, floored at 0: 3 remaining with 5 in flight
    /// gives 0.
    /// </summary>
    public int GetDustSettledRemaining()
    {
        int dustSettled = m_Remaining - m_ActiveCollecting;
        return dustSettled < 0 ? 0 : dustSettled;
    }

    public void AddActiveCollecting()
    {
        m_ActiveCollecting++;
    }

    /// <summary>
    /// Floored at 0, so extra calls cannot make the count negative.
    /// </summary>
    public void DecActiveCollecting()
    {
        m_ActiveCollecting--;
        m_ActiveCollecting = m_ActiveCollecting < 0 ? 0 : m_ActiveCollecting;
    }

    public void LevelExport(XmlDocument xmlData, XmlNode rootNode)
    {
        XmlNode objectiveNode = xmlData.CreateElement("objective");
        {
            XmlAttribute attribute = xmlData.CreateAttribute("type");
            attribute.Value = ((int)m_Type).ToString();
            objectiveNode.Attributes.Append(attribute);
        }
        {
            XmlAttribute attribute = xmlData.CreateAttribute("count");
            attribute.Value = m_Count.ToString();
            objectiveNode.Attributes.Append(attribute);
        }

        rootNode.AppendChild(objectiveNode);
    }

    public void LevelImport(XmlNode objectiveNode)
    {
        if (objectiveNode.Attributes["type"] != null)
        {
            m_Type = (eLevelObjective)System.Int32.Parse(objectiveNode.Attributes["type"].InnerText);
        }

        if (objectiveNode.Attributes["count"] != null)
        {
            m_Count = System.Int32.Parse(objectiveNode.Attributes["count"].InnerText);
        }
    }
}
