/*
 * Controls when one ingredient type may spawn. It uses a move delay counted against the level
 * objective's remaining moves, a cap during the initial spawn, and, in normal play, a cap from
 * both the on-board maximum and the number the objective still needs. Several of these components
 * can sit on one GameObject; cGemSpawnSettings gathers them, asks each in turn through
 * CanSpawnIngredient, and calls TypeWasCollected when its ingredient is collected.
 */
using UnityEngine;
using System.Xml;

public class cIngredientSpawnSettings : MonoBehaviour
{
    public cGem.eGemTypes m_IngredientType = cGem.eGemTypes.Ingredient1;
    public int m_MaxOnBoard = 1;
    public int m_InitialOnBoard = 1;
    public int m_MovesBeforeSpawn = 1;

    /// <summary>
    /// Remaining-move count recorded at start, on collection, or after a spawn. A value of 0 is
    /// treated as unset.
    /// </summary>
    private int m_MovesWhenCollected = 0;

    // Use this for initialization
    void Start()
    {
        m_MovesWhenCollected = ElneRex.Main.Get<cLevelObjective>().GetMovesRemaining();
    }

    /// <summary>
    /// Uses the same move-delay arithmetic as the imp settings. With m_MovesBeforeSpawn 2 and 20
    /// recorded, a spawn is blocked until 18 or fewer moves remain; a granted spawn records
    /// remaining minus one.
    /// </summary>
    public bool CanSpawnIngredient(bool isInitialSpawn)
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
        
        int numberOfActiveIngredients = ElneRex.Main.Get<cPuzzleManager>().GemManager.GetActiveGemsOfType(m_IngredientType);

        if (isInitialSpawn)
        {
            // Reached the maximum yet?
            if (numberOfActiveIngredients >= m_InitialOnBoard)
            {
                return false;
            }

            m_MovesWhenCollected = ElneRex.Main.Get<cLevelObjective>().GetMovesRemaining() - 1;
            return true;
        }

        // Total Ingredients Remaining
        if (numberOfActiveIngredients >= m_MaxOnBoard || numberOfActiveIngredients >= ElneRex.Main.Get<cLevelObjective>().GetRemainingIngredients(m_IngredientType))
        {
            return false;
        }

        m_MovesWhenCollected = ElneRex.Main.Get<cLevelObjective>().GetMovesRemaining() - 1;
        return true;
    }

    public void TypeWasCollected()
    {
        m_MovesWhenCollected = ElneRex.Main.Get<cLevelObjective>().GetMovesRemaining();
    }

    public void LevelExport(XmlDocument xmlData, XmlNode rootNode)
    {
        XmlNode settings = xmlData.CreateElement("ingredientsetting");
        {
            XmlAttribute attribute = xmlData.CreateAttribute("type");
            attribute.Value = ((int)m_IngredientType).ToString();
            settings.Attributes.Append(attribute);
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
    /// Only the attributes that are present overwrite values. Invalid numbers make Parse throw.
    /// </summary>
    public void LevelImport(XmlNode settingsNode)
    {
        if (settingsNode.Attributes["type"] != null)
        {
            m_IngredientType = (cGem.eGemTypes)System.Int32.Parse(settingsNode.Attributes["type"].InnerText);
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
