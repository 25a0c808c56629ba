/*
 * Builds a row of objective visuals for the level's objectives. On each level import, and on
 * enable when m_CreateOnEnable is set, it destroys the previous visuals. It then instantiates one
 * visual from the boss or normal template for every objective being collected, sets it up with
 * that objective's sprite and scale, and spreads the row horizontally around the centre.
 */
using UnityEngine;
using System.Collections.Generic;
using ElneRex;
using ElneRex.EasyUI;

using TMPro;

public class cObjectiveVisualContainer : MonoBehaviour 
{
    public List<Sprite> m_Sprites = new List<Sprite>();
    public List<float> m_SpriteScales = new List<float>();
    public List<cObjectiveVisual> m_ActiveObjectives = new List<cObjectiveVisual>();

    public bool m_CreateOnEnable;
    public cObjectiveVisual m_ObjectiveTemplate;
    public cObjectiveVisual m_ObjectiveBossTemplate;
    public float m_XOffset = 10;

    void Awake()
    {
        Main.Get<cLevelManager>().RegisterListener(OnLevelImported);
    }

    void OnDestroy()
    {
        cLevelManager levelManager = Main.GetIfExists<cLevelManager>();
        if (levelManager != null)
        {
            levelManager.UnregisterListener(OnLevelImported);
        }
    }

    void OnEnable()
    {
        if (m_CreateOnEnable)
        {
            CreateObjectives();
        }
    }

    void OnLevelImported()
    {
        CreateObjectives();
    }

    void CreateObjectives()
    {
        for( int i = m_ActiveObjectives.Count - 1; i >= 0; --i)
        {
            // Entries already destroyed elsewhere compare equal to null and are skipped.
            if (m_ActiveObjectives[i] == null)
                continue;
            
            GameObject.Destroy(m_ActiveObjectives[i].gameObject);
        }

        m_ActiveObjectives.Clear();

        for (int i = 0; i < (int)eLevelObjective.Count; i++)
        {
            // m_Sprites and m_SpriteScales are indexed by objective value, so each needs an entry
            // for every collectable objective below Count.
            if (Main.Get<cLevelObjective>().AreWeCollectingThisObjective((eLevelObjective)i))
            {
                cObjectiveVisual newObjective = CreateObjective();
                newObjective.transform.SetParent(transform);
                // Copies the template's layout after reparenting, so every visual starts from the
                // same position before the row offsets are added.
                cBaseVisualRoot.SyncRectTransform(newObjective.GetComponent<RectTransform>(), m_ObjectiveTemplate.GetComponent<RectTransform>());

                m_ActiveObjectives.Add(newObjective);
                newObjective.SetupObjective((eLevelObjective)i, m_Sprites[i], m_SpriteScales[i]);
            }
        }

        ReorderObjectives();
    }

    cObjectiveVisual CreateObjective()
    {
        if (m_ObjectiveBossTemplate != null && Main.Get<cLevelObjective>().IsBossLevel())
            return GameObject.Instantiate(m_ObjectiveBossTemplate);

        return GameObject.Instantiate(m_ObjectiveTemplate);
    }

    void ReorderObjectives()
    {
        if (m_ActiveObjectives.Count <= 0)
        {
            return;
        }

        // Centres the row: with m_XOffset 10 and three objectives, xPos starts at -15 + 5 = -10,
        // giving offsets -10, 0 and 10.
        float xPos = -(m_XOffset * m_ActiveObjectives.Count) * 0.5f;
        xPos += m_XOffset * 0.5f;

        for (int i = 0; i < m_ActiveObjectives.Count; i++)
        {
           
            Vector2 ObjectPos = m_ActiveObjectives[i].GetComponent<RectTransform>().anchoredPosition;
            // The offset is added to the template-synced x rather than replacing it.
            ObjectPos.x += xPos + (m_XOffset * i);
            m_ActiveObjectives[i].GetComponent<RectTransform>().anchoredPosition = ObjectPos;
        }
    }
}
