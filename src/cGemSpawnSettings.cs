/*
 * Chooses what the board spawns next: weighted random picks of gem colours and types, rotation
 * among ingredient settings, and the timers that react when an ingredient or imp is collected.
 * cSpawnSetting is one weighted entry that writes itself to and reads itself from an XML
 * spawnsetting element. cGemSpawnSettings holds a default list of six standard colours and, in
 * Initialise, gathers the ingredient and imp setting components from its own GameObject. Random
 * picks draw from the puzzle manager's random source and ask the game board whether entries that
 * do not start on the board may be picked yet. CollectedType passes collection events to the
 * matching ingredient and imp settings so their move countdowns restart.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

[System.Serializable]
public class cSpawnSetting
{
    public string m_Name = string.Empty;
    public cGem.eGemColour m_Colour;
    public cGem.eGemTypes m_Type;
    public int m_SpawnChance = 10;
    public bool m_StartOnBoard = true;

    public cSpawnSetting(string Name, cGem.eGemColour colour, cGem.eGemTypes type, int spawnChance)
    {
        m_Name = Name;
        m_Colour = colour;
        m_Type = type;
        m_SpawnChance = spawnChance;
        m_StartOnBoard = true;
    }

    /// <summary>
    /// Writes the entry as a spawnsetting element under rootNode. Enums are stored as their integer
    /// values and the bool in its ToString form, which is what LevelImport parses back.
    /// </summary>
    public void LevelExport(XmlDocument xmlData, XmlNode rootNode)
    {
        XmlNode setting = xmlData.CreateElement("spawnsetting");
        {
            XmlAttribute attribute = xmlData.CreateAttribute("name");
            attribute.Value = m_Name;
            setting.Attributes.Append(attribute);
        }
        {
            XmlAttribute attribute = xmlData.CreateAttribute("colour");
            attribute.Value = ((int)m_Colour).ToString();
            setting.Attributes.Append(attribute);
        }
        {
            XmlAttribute attribute = xmlData.CreateAttribute("type");
            attribute.Value = ((int)m_Type).ToString();
            setting.Attributes.Append(attribute);
        }
        {
            XmlAttribute attribute = xmlData.CreateAttribute("chance");
            attribute.Value = m_SpawnChance.ToString();
            setting.Attributes.Append(attribute);
        }
        {
            XmlAttribute attribute = xmlData.CreateAttribute("startonboard");
            attribute.Value = m_StartOnBoard.ToString();
            setting.Attributes.Append(attribute);
        }

        rootNode.AppendChild(setting);
    }

    /// <summary>
    /// Overwrites only the fields whose attributes are present, so missing attributes keep whatever
    /// the object already held. A non-numeric colour, type or chance, or a startonboard that is not
    /// true or false text, makes Parse throw.
    /// </summary>
    public void LevelImport(XmlNode rootNode)
    {
        if (rootNode.Attributes["name"] != null)
        {
            m_Name = rootNode.Attributes["name"].InnerText;
        }

        if (rootNode.Attributes["colour"] != null)
        {
            m_Colour = (cGem.eGemColour)System.Int32.Parse(rootNode.Attributes["colour"].InnerText);
        }

        if (rootNode.Attributes["type"] != null)
        {
            m_Type = (cGem.eGemTypes)System.Int32.Parse(rootNode.Attributes["type"].InnerText);
        }

        if (rootNode.Attributes["chance"] != null)
        {
            m_SpawnChance = System.Int32.Parse(rootNode.Attributes["chance"].InnerText);
        }

        if (rootNode.Attributes["startonboard"] != null)
        {
            m_StartOnBoard = System.Boolean.Parse(rootNode.Attributes["startonboard"].InnerText);
        }
    }
}

public class cGemSpawnSettings : MonoBehaviour
{
    /// <summary>
    /// Default weighted list, used when GetRandomGem is given no specific list. LevelImport
    /// replaces its contents entirely.
    /// </summary>
    public List<cSpawnSetting> m_SpawnSettings = new List<cSpawnSetting>()
    {
        new cSpawnSetting("Blue Gem", cGem.eGemColour.Blue, cGem.eGemTypes.Standard, 10),
        new cSpawnSetting("Green Gem", cGem.eGemColour.Green, cGem.eGemTypes.Standard, 10),
        new cSpawnSetting("Orange Gem", cGem.eGemColour.Orange, cGem.eGemTypes.Standard, 10),
        new cSpawnSetting("Purple Gem", cGem.eGemColour.Purple, cGem.eGemTypes.Standard, 10),
        new cSpawnSetting("Red Gem", cGem.eGemColour.Red, cGem.eGemTypes.Standard, 10),
        new cSpawnSetting("Yellow Gem", cGem.eGemColour.Yellow, cGem.eGemTypes.Standard, 10)
    };

    private cImpSpawnSettings m_ImpSpawnSettings;
    private List<cIngredientSpawnSettings> m_IngredientSpawnSettings = new List<cIngredientSpawnSettings>();
    /// <summary>
    /// One shared instance returned by both ingredient lookups. Each call overwrites m_Type, so a
    /// caller still holding an earlier result sees its type change.
    /// </summary>
    private cSpawnSetting m_Ingredient = new cSpawnSetting("Ingredient", cGem.eGemColour.None, cGem.eGemTypes.Ingredient1, 0);
	
	// Use this for initialization
	void Start () 
    {
        Initialise();
	}

    /// <summary>
    /// Rebuilds the ingredient list from every cIngredientSpawnSettings component on this
    /// GameObject, in GetComponents order, and picks up the imp component, which stays null if
    /// absent. Calling this again throws away the rotation order that GetIngredientToSpawn has
    /// built up.
    /// </summary>
    public void Initialise()
    {
        // Find all Ingredient Settings that are attached
        m_IngredientSpawnSettings.Clear();
        cIngredientSpawnSettings[] ingredientSettings = gameObject.GetComponents<cIngredientSpawnSettings>();
        for (int index = 0; index < ingredientSettings.Length; index++)
        {
            m_IngredientSpawnSettings.Add(ingredientSettings[index]);
        }

        // Find Imp Settings
        m_ImpSpawnSettings = null;
        m_ImpSpawnSettings = gameObject.GetComponent<cImpSpawnSettings>();
    }

    /// <summary>
    /// Falls back to the default list when availableGems is null or empty.
    /// </summary>
    public cSpawnSetting GetRandomGem(List<cSpawnSetting> availableGems)
    {
        // Specific Spawn Settings
        if (availableGems != null && availableGems.Count > 0)
        {
            return GetRandomGemFromList(availableGems);
        }

        // Use Default Settings
        return GetRandomGemFromList(m_SpawnSettings);
    }

    /// <summary>
    /// Makes two passes with the same eligibility rule. The first sums the weights; the second
    /// keeps a running total and returns the first entry whose total exceeds the random value.
    /// Example: Blue 10 and Red 20, both eligible, give a total of 30; a value of 12 passes Blue at
    /// 10 and stops at Red at 30. Returns null if no running total exceeds the value, for example
    /// when every eligible weight is zero.
    /// </summary>
    public cSpawnSetting GetRandomGemFromList(List<cSpawnSetting> availableGems)
    {
        int totalChance = 0;
        for (int index = 0; index < availableGems.Count; index++)
        {
            // Work out the total of all chances to spawns
            if (ElneRex.Main.Get<cGameBoard>().HasInitialSpawnFinished() || availableGems[index].m_StartOnBoard)
            {
                totalChance += availableGems[index].m_SpawnChance;
            }
        }

        // Pick random value between 0 and total
        int spawnValue = ElneRex.Main.Get<cPuzzleManager>().GetPuzzleRandom(0, totalChance);

        // Reset total chance to 0
        totalChance = 0;
        for (int index = 0; index < availableGems.Count; index++)
        {
            // Work out the total of all chances to spawns
            if (ElneRex.Main.Get<cGameBoard>().HasInitialSpawnFinished() || availableGems[index].m_StartOnBoard)
            {
                // Note the total chance of all spawns
                totalChance += availableGems[index].m_SpawnChance;

                // Check if the random value falls within the range for
                // this gem type to be spawned.
                if (spawnValue < totalChance)
                {
                    return availableGems[index];
                }
            }
        }

        // Just in case we don't find a match
        return null;
    }

    /// <summary>
    /// Checks only the default list m_SpawnSettings, not any list passed to GetRandomGem. Null
    /// entries are skipped.
    /// </summary>
    public bool CanSpawnGemColour(cGem.eGemColour colour)
    {
        for (int index = 0; index < m_SpawnSettings.Count; index++)
        {
            if(m_SpawnSettings[index] != null && m_SpawnSettings[index].m_Colour == colour)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the first ingredient setting, in current list order, that allows a spawn now, then
    /// moves it to the end of the list so the next call tries the others first; this rotates spawns
    /// among ingredients. The list is changed only just before returning, so the loop never
    /// continues over the altered list.
    /// </summary>
    public cSpawnSetting GetIngredientToSpawn(bool initialSpawn)
    {
        if (m_IngredientSpawnSettings == null)
        {
            return null;
        }
        for (int index = 0; index < m_IngredientSpawnSettings.Count; index++)
        {
            cIngredientSpawnSettings setting = m_IngredientSpawnSettings[index];
            if (setting && setting.CanSpawnIngredient(initialSpawn))
            {
                m_Ingredient.m_Type = m_IngredientSpawnSettings[index].m_IngredientType;
                
                // Remove the setting from the list
                m_IngredientSpawnSettings.Remove(setting);

                // Re-add setting to the list, thus making it at the end of the list
                m_IngredientSpawnSettings.Add(setting);

                return m_Ingredient;
            }
        }

        return null;
    }

    /// <summary>
    /// The range check relies on Ingredient1 to Ingredient10 being contiguous in eGemTypes. Unlike
    /// GetIngredientToSpawn, this ignores spawn limits and does not rotate the list.
    /// </summary>
    public cSpawnSetting GetSpecificIngredientToSpawn(cGem.eGemTypes ingredient)
    {
        // Scan throgh the settings to find the ingredient required
        if (m_IngredientSpawnSettings == null || ingredient < cGem.eGemTypes.Ingredient1 || ingredient > cGem.eGemTypes.Ingredient10)
        {
            Debug.Log("No Ingredient Spawn settings add them to the Level Specific settings node");
            return null;
        }

        for (int index = 0; index < m_IngredientSpawnSettings.Count; index++)
        {
            cIngredientSpawnSettings setting = m_IngredientSpawnSettings[index];
            if (setting.m_IngredientType == ingredient)
            {
                m_Ingredient.m_Type = m_IngredientSpawnSettings[index].m_IngredientType;
                return m_Ingredient;
            }
        }

        return null;
    }

    /// <summary>
    /// Restarts the move countdown of every ingredient setting of the collected type, and of the
    /// imp settings when an imp is collected.
    /// </summary>
    public void CollectedType(cGem.eGemTypes type)
    {
        // Run through all the spawn settings, and set any that use the
        // collected type so they remember when it was collected
        for (int index = 0; index < m_IngredientSpawnSettings.Count; index++)
        {
            if (m_IngredientSpawnSettings[index].m_IngredientType == type)
            {
                m_IngredientSpawnSettings[index].TypeWasCollected();
            }
        }
        
        // Check if it's an Imp
        if (type == cGem.eGemTypes.NaughtyImp && m_ImpSpawnSettings != null)
        {
            m_ImpSpawnSettings.TypeWasCollected();
        }
    }

    /// <summary>
    /// Returns the initial count from the first setting of that type. Returns 0 when no such
    /// setting exists or its component has been destroyed.
    /// </summary>
    public int GetInitialIngredientsOfType(cGem.eGemTypes ingredient)
    {
        for (int index = 0; index < m_IngredientSpawnSettings.Count; index++)
        {
            cIngredientSpawnSettings setting = m_IngredientSpawnSettings[index];
            if (setting && setting.m_IngredientType == ingredient)
            {
                return setting.m_InitialOnBoard;
            }
        }
        return 0;
    }

    /// <summary>
    /// Nests each entry's spawnsetting element inside one gemspawnsettings element, which is the
    /// path LevelImport reads back.
    /// </summary>
    public void LevelExport(XmlDocument xmlData, XmlNode rootNode)
    {
        XmlNode settings = xmlData.CreateElement("gemspawnsettings");

        // Export all the spawn settings that make up this level
        for (int index = 0; index < m_SpawnSettings.Count; index++)
        {
            m_SpawnSettings[index].LevelExport(xmlData, settings);
        }

        rootNode.AppendChild(settings);
    }

    /// <summary>
    /// Replaces the default list with one entry per spawnsetting node found at a fixed path in the
    /// document. With no matching nodes the list ends up empty, which leaves GetRandomGem nothing
    /// to fall back on.
    /// </summary>
    public void LevelImport(XmlDocument xmlData)
    {
        // Grab all the spawn setting nodes
        XmlNodeList gemSettings = xmlData.DocumentElement.SelectNodes("/root/levelsettings/gemspawnsettings/spawnsetting");

        m_SpawnSettings.Clear();

        // Import each node into a spawn setting list
        for (int index = 0; index < gemSettings.Count; index++)
        {
            // The placeholder values remain for any attribute the node lacks.
            m_SpawnSettings.Add(new cSpawnSetting("Blue Gem", cGem.eGemColour.Blue, cGem.eGemTypes.Standard, 10));
            m_SpawnSettings[index].LevelImport(gemSettings[index]);
        }
    }
}
