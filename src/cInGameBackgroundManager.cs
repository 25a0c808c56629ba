/*
 * Chooses the background sprite and tile colours for the level the level manager will load. Each
 * entry covers an inclusive level range, and the first entry in list order whose range contains
 * the level wins. When no range matches, the first entry is used. Sprites load from Resources on
 * first request and stay cached in the entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ElneRex;

[System.Serializable]
public class cInGameBackground
{
    public string m_BackgroundPath = string.Empty;
    public Sprite m_Background;
    public Color m_TileColour = Color.white;
    public Color m_TileAltColour = Color.black;
    public int m_StartLevel;
    public int m_EndLevel;

    public void LoadBackground()
    {
        // Loads only once, and a sprite assigned directly is never replaced from the path.
        if (m_Background == null)
        {
            m_Background = Resources.Load<Sprite>(m_BackgroundPath);
        }
    }
}

public class cInGameBackgroundManager : ElneRex.cBaseManager
{
    public List<cInGameBackground> m_Backgrounds = new List<cInGameBackground>();

    public Sprite GetCurrentBackground()
    {
        int current_level = Main.Get<cLevelManager>().m_LevelToLoad;

        for (int i = 0; i < m_Backgrounds.Count; i++ )
        {
            if(m_Backgrounds[i].m_StartLevel <= current_level &&
               m_Backgrounds[i].m_EndLevel >= current_level)
            {
                m_Backgrounds[i].LoadBackground();
                return m_Backgrounds[i].m_Background;
            }
        }
        // No range matched, so entry zero is the default, and the list needs at least one entry.
        m_Backgrounds[0].LoadBackground();
        return m_Backgrounds[0].m_Background;
    }

    public Color GetTileColour(bool alternateColor)
    {
        int current_level = Main.Get<cLevelManager>().m_LevelToLoad;

        for (int i = 0; i < m_Backgrounds.Count; i++)
        {
            if (m_Backgrounds[i].m_StartLevel <= current_level &&
               m_Backgrounds[i].m_EndLevel >= current_level)
            {
                if(alternateColor)
                    return m_Backgrounds[i].m_TileAltColour;
                else
                    return m_Backgrounds[i].m_TileColour;
            }
        }
        return m_Backgrounds[0].m_TileColour;
    }
}
