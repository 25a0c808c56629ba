/*
 * Tints a TextMeshPro text by the level about to load, using the first listed range whose
 * inclusive start and end contain that level.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

[System.Serializable]
public class cLevelTextColourSettings
{
    public int m_StartLevel;
    public int m_EndLevel;
    public Color32 m_Colour;
}

public class cLevelTextColour : MonoBehaviour
{
    public TextMeshProUGUI m_Text;

    public List<cLevelTextColourSettings> m_Colours = new List<cLevelTextColourSettings>();

    private void OnEnable()
    {
        int LevelToLoad = ElneRex.Main.Get<ElneRex.cLevelManager>().m_LevelToLoad;
        // Falls back to the current face colour when no range matches. With ranges 1–10 and 5–20,
        // level 7 takes the first range's colour.
        Color32 MyColour = m_Text.faceColor;

        for (int i = 0; i < m_Colours.Count; i++)
        {
            if(m_Colours[i].m_StartLevel <= LevelToLoad && m_Colours[i].m_EndLevel >= LevelToLoad)
            { 
                MyColour = m_Colours[i].m_Colour;
                break;
            }
        }

        m_Text.color = MyColour;
    }
}
