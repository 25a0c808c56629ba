/*
 * Paces lava imps with a fixed array of slots, one per allowed imp. A slot of 0 is free, -1 means
 * an imp is on the board, and a positive number counts down the moves before the slot frees again.
 * CanSpawnImp needs both enough moves since start and a free slot. ImpSpawned claims a slot,
 * ImpDisappeard starts its countdown, and MoveMade ticks the countdowns and the move counter.
 */
using UnityEngine;
using System.Xml;

public class cLavaImpSpawnSettings : MonoBehaviour
{
    public int m_MovesBeforeSpawn = 3;
    public int m_MaxTurnsStunned = 3;
    public int m_MaxNumberOfImps = 1;    // Max Imps on board at one time
 
    private int m_TurnsPassed = 0;
    /// <summary>
    /// Created only in LevelImport, and only when the maximps attribute is present; the slot
    /// methods rely on that having happened.
    /// </summary>
    private int[] m_RequestedImps;

    public bool CanSpawnImp()
    {
        // Do enough moves have passed
        if (m_TurnsPassed >= m_MovesBeforeSpawn)
        {
            // Check if an empty slot is available
            for (int index = 0; index < m_RequestedImps.Length; index++)
            {
                if (m_RequestedImps[index] == 0)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// An imp that disappears sets its slot to 1, so after the next move the slot is 0 and free
    /// again. Slots at -1 are left alone.
    /// </summary>
    public void MoveMade()
    {
        // Diminish stunned time of active lava imps
        for (int index = 0; index < m_RequestedImps.Length; index++)
        {
            if (m_RequestedImps[index] > 0)
            {
                m_RequestedImps[index]--;
            }
        }


        m_TurnsPassed++;
    }

    /// <summary>
    /// Claims the first free slot. Does nothing if no slot is free.
    /// </summary>
    public void ImpSpawned()
    {
        for (int index = 0; index < m_RequestedImps.Length; index++)
        {
            if (m_RequestedImps[index] == 0)
            {
                m_RequestedImps[index] = -1;
                break;
            }
        }
    }

    /// <summary>
    /// Releases the first occupied slot found, not the slot of any particular imp.
    /// </summary>
    public void ImpDisappeard()
    {
        for (int index = 0; index < m_RequestedImps.Length; index++)
        {
            if (m_RequestedImps[index] == -1)
            {
                m_RequestedImps[index] = 1;
                break;
            }
        }
    }

    public void LevelExport(XmlDocument xmlData, XmlNode rootNode)
    {
        XmlNode settingsNode = xmlData.CreateElement("lavaimpspawnsettings");
       
        {
            XmlAttribute attribute = xmlData.CreateAttribute("movesbeforespawn");
            attribute.Value = m_MovesBeforeSpawn.ToString();
            settingsNode.Attributes.Append(attribute);
        }

        {
            XmlAttribute attribute = xmlData.CreateAttribute("turnsstunned");
            attribute.Value = m_MaxTurnsStunned.ToString();
            settingsNode.Attributes.Append(attribute);
        }

        {
            XmlAttribute attribute = xmlData.CreateAttribute("maximps");
            attribute.Value = m_MaxNumberOfImps.ToString();
            settingsNode.Attributes.Append(attribute);
        }

        rootNode.AppendChild(settingsNode);
    }

    /// <summary>
    /// Reads from a fixed path in the document rather than from settingsNode. If maximps is absent,
    /// the slot array is not rebuilt.
    /// </summary>
    public void LevelImport(XmlDocument xmlData, XmlNode settingsNode)
    {
        XmlNode lavaImpNode = xmlData.DocumentElement.SelectSingleNode("/root/levelsettings/lavaimpsettings/lavaimpspawnsettings");

        if (lavaImpNode.Attributes["movesbeforespawn"] != null)
        {
            m_MovesBeforeSpawn = System.Int32.Parse(lavaImpNode.Attributes["movesbeforespawn"].Value);
        }

        if (lavaImpNode.Attributes["turnsstunned"] != null)
        {
            m_MaxTurnsStunned = System.Int32.Parse(lavaImpNode.Attributes["turnsstunned"].Value);
        }

        if (lavaImpNode.Attributes["maximps"] != null)
        {
            m_MaxNumberOfImps = System.Int32.Parse(lavaImpNode.Attributes["maximps"].Value);
            m_RequestedImps = new int[m_MaxNumberOfImps];
        }
    }
}
