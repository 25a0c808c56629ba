/*
 * Decides when a naughty imp may appear and which colour it takes, and saves those rules to level
 * XML. cImpSettings is one weighted colour entry. cImpSpawnSettings holds the list of entries, the
 * on-board limits, and a move delay measured against the level objective's remaining move count.
 * CanSpawnImp checks that delay and the number of imps the gem manager reports as active, and
 * records the move count when it approves a spawn; TypeWasCollected restarts the delay when an imp
 * is collected. GetRandomImpColour makes a weighted pick with Unity's random generator, not the
 * puzzle manager's.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

/// <summary>
/// One imp colour with its relative weight. It is written as a spawnsetting element, with the
/// colour stored as its integer value.
/// </summary>
[System.Serializable]
public class cImpSettings
{
    public cGem.eGemColour m_ImpColour;
    public int m_ChanceToSpawn = 10;

    public cImpSettings(cGem.eGemColour colour, int chanceToSpawn)
    {
        m_ImpColour = colour;
        m_ChanceToSpawn = chanceToSpawn;
    }

    public void LevelExport(XmlDocument xmlData, XmlNode rootNode)
    {
        XmlNode setting = xmlData.CreateElement("spawnsetting");
        {
            XmlAttribute attribute = xmlData.CreateAttribute("colour");
            attribute.Value = ((int)m_ImpColour).ToString();
            setting.Attributes.Append(attribute);
        }
        {
            XmlAttribute attribute = xmlData.CreateAttribute("chance");
            attribute.Value = m_ChanceToSpawn.ToString();
            setting.Attributes.Append(attribute);
        }

        rootNode.AppendChild(setting);
    }

    /// <summary>
    /// Only the attributes that are present overwrite the current values. Invalid numbers make
    /// Parse throw.
    /// </summary>
    public void LevelImport(XmlNode rootNode)
    {
        if (rootNode.Attributes["colour"] != null)
        {
            m_ImpColour = (cGem.eGemColour)System.Int32.Parse(rootNode.Attributes["colour"].InnerText);
        }

        if (rootNode.Attributes["chance"] != null)
        {
            m_ChanceToSpawn = System.Int32.Parse(rootNode.Attributes["chance"].InnerText);
        }
    }
}

public class cImpSpawnSettings : MonoBehaviour
{
    public List<cImpSettings> m_SpawnSettings = new List<cImpSettings>();
    /// <summary>
    /// Cap on active imps during normal play. During the initial spawn, m_InitialOnBoard is the cap
    /// instead.
    /// </summary>
    public int m_MaxOnBoard = 1;
    public int m_InitialOnBoard = 1;
    /// <summary>
    /// Number of moves that must pass after the recorded move count before another imp can spawn.
    /// </summary>
    public int m_MovesBeforeSpawn = 1;

    /// <summary>
    /// Remaining-move count recorded at start, on collection, or after a spawn. A value of 0 is
    /// treated as unset and read again.
    /// </summary>
    private int m_MovesWhenCollected = 0;

    // Use this for initialization
    void Start()
    {
        m_MovesWhenCollected = ElneRex.Main.Get<cLevelObjective>().GetMovesRemaining();
    }

    /// <summary>
    /// Example with m_MovesBeforeSpawn 1: with 20 recorded and 20 moves left, 19 &lt; 20, so no
    /// spawn. At 19 moves left, 19 &lt; 19 is false and the limit check runs. A granted spawn
    /// records remaining minus one, so the next imp needs one move more than the setting.
    /// </summary>
    public bool CanSpawnImp(bool isInitialSpawn)
    {
        // Perhaps the Objective changed?  Like if an Eggplant has been blown up
        if (m_MovesWhenCollected == 0)
        {
            m_MovesWhenCollected = ElneRex.Main.Get<cLevelObjective>().GetMovesRemaining();
        }

        int remainingMoves = ElneRex.Main.Get<cLevelObjective>().GetMovesRemaining();

        // Diff between the moves, plus moves left must be smaller than the moves before spawn
        if (!isInitialSpawn && m_MovesWhenCollected - m_MovesBeforeSpawn < remainingMoves)
        {
            return false;
        }

        int numberOfActiveImps = ElneRex.Main.Get<cPuzzleManager>().GemManager.GetActiveGemsOfType(cGem.eGemTypes.NaughtyImp);

        // The initial spawn skips the move delay and is capped by m_InitialOnBoard rather than
        // m_MaxOnBoard.
        if (isInitialSpawn)
        {
            // Reached the maximum yet?
            if (numberOfActiveImps >= m_InitialOnBoard)
            {
                return false;
            }

            m_MovesWhenCollected = ElneRex.Main.Get<cLevelObjective>().GetMovesRemaining() - 1;
            return true;
        }

        // Reached the maximum yet?
        if (numberOfActiveImps >= m_MaxOnBoard)
        {
            return false;
        }

        m_MovesWhenCollected = ElneRex.Main.Get<cLevelObjective>().GetMovesRemaining() - 1;
        return true;
    }

    /// <summary>
    /// Unity's integer Random.Range excludes its upper bound, so the value lies between 0 and total
    /// minus 1, and each entry owns a slice as wide as its weight. With weights 10 and 30, a value
    /// of 25 falls in the second slice. Null entries are skipped in both passes. Blue is returned
    /// when nothing matches, such as with an empty list or all weights zero.
    /// </summary>
    public cGem.eGemColour GetRandomImpColour()
    {
        int totalChance = 0;
        for (int index = 0; index < m_SpawnSettings.Count; index++)
        {
            cImpSettings setting = m_SpawnSettings[index];
            if (setting != null)
            {
                totalChance += setting.m_ChanceToSpawn;
            }
        }

        // Pick random value between 0 and total
        int spawnValue = Random.Range(0, totalChance);

        // Reset total chance to 0
        totalChance = 0;
        for (int index = 0; index < m_SpawnSettings.Count; index++)
        {
            cImpSettings setting = m_SpawnSettings[index];
            if (setting != null)
            {
                // Note the total chance of all spawns
                totalChance += setting.m_ChanceToSpawn;

                // Check if the random value falls within the range for
                // this gem type to be spawned.
                if (totalChance > spawnValue)
                {
                    return setting.m_ImpColour;
                }
            }
        }

        return cGem.eGemColour.Blue;
    }

    public void TypeWasCollected()
    {
        m_MovesWhenCollected = ElneRex.Main.Get<cLevelObjective>().GetMovesRemaining();
    }

    /// <summary>
    /// Writes each colour entry as a child element and the limits as attributes of one impsetting
    /// element.
    /// </summary>
    public void LevelExport(XmlDocument xmlData, XmlNode rootNode)
    {
        XmlNode settings = xmlData.CreateElement("impsetting");

        // Export all the spawn settings that make up this level
        for (int index = 0; index < m_SpawnSettings.Count; index++)
        {
            m_SpawnSettings[index].LevelExport(xmlData, settings);
        }

        {
            XmlAttribute attribute = xmlData.CreateAttribute("max");
            attribute.Value = m_MaxOnBoard.ToString();
            settings.Attributes.Append(attribute);
        }
        {
            XmlAttribute attribute = xmlData.CreateAttribute("initial");
            attribute.Value = m_InitialOnBoard.ToString();
            settings.Attributes.Append(attribute);
        }
        {
            XmlAttribute attribute = xmlData.CreateAttribute("moves");
            attribute.Value = m_MovesBeforeSpawn.ToString();
            settings.Attributes.Append(attribute);
        }

        rootNode.AppendChild(settings);
    }

    /// <summary>
    /// Colour entries are read from a fixed path in the whole document, while the limits come from
    /// settingsNode, so the caller must pass the matching impsetting node.
    /// </summary>
    public void LevelImport(XmlDocument xmlData, XmlNode settingsNode)
    {
        // Grab all the spawn setting nodes
        XmlNodeList impSettings = xmlData.DocumentElement.SelectNodes("/root/levelsettings/impsettings/impsetting/spawnsetting");
        m_SpawnSettings.Clear();

        // Import each node into a spawn setting list
        for (int index = 0; index < impSettings.Count; index++)
        {
            // The placeholder values remain for any attribute the node lacks.
            m_SpawnSettings.Add(new cImpSettings(cGem.eGemColour.Blue, 10));
            m_SpawnSettings[index].LevelImport(impSettings[index]);
        }

        if (settingsNode.Attributes["max"] != null)
        {
            m_MaxOnBoard = System.Int32.Parse(settingsNode.Attributes["max"].InnerText);
        }

        if (settingsNode.Attributes["initial"] != null)
        {
            m_InitialOnBoard = System.Int32.Parse(settingsNode.Attributes["initial"].InnerText);
        }

        if (settingsNode.Attributes["moves"] != null)
        {
            m_MovesBeforeSpawn = System.Int32.Parse(settingsNode.Attributes["moves"].InnerText);
        }
    }
}
