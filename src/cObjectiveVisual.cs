/*
 * Shows one level objective and forwards its change notifications. It registers its GameObject
 * with cLevelObjective on Awake. SetupObjective moves its change listener to the given objective,
 * sets the sprite and scale on the child cObjectiveImage, and points the child cObjectiveText at
 * the same objective. Each change then invokes the chosen index on m_OnObjectiveChanged.
 */
using UnityEngine;
using ElneRex;
using ElneRex.EasyUI;
using ElneRex.EasyUI.Effects;
using ElneRex.EasyEvent;


using TMPro;

public class cObjectiveVisual : MonoBehaviour 
{
    public eLevelObjective m_Objective;

    public InvokableListenerBehaviour m_OnObjectiveChanged;
    public int m_OnObjectiveChangedIndex;

	void Awake () 
    {
        Main.Get<cLevelObjective>().RegisterObjectiveVisual(gameObject);
    }

    void OnDestroy()
    {
        // Release all particles
        cFxManager fxManager = Main.GetIfExists<cFxManager>();
        // GetIfExists is used during teardown, when the managers may already be gone.
        if (fxManager)
        {
            fxManager.ReleaseAllParticlesOnObject(gameObject);
        }

        cLevelObjective objective = Main.GetIfExists<cLevelObjective>();
        if (objective)
        {
            objective.UnregisterObjectiveVisual(gameObject);
            objective.UnregisterObjectiveListener(m_Objective, OnObjectiveChanged);
        }
    }

    void Update()
    {
        if (!Main.Get<cLevelObjective>().AreWeCollectingThisObjective(m_Objective))
        {
            // Hides itself as soon as the level stops collecting this objective.
            gameObject.SetActive(false);
        }
    }

    public void SetupObjective(eLevelObjective objectiveType, Sprite newSprite, float newScale)
    {
        // Runs before m_Objective changes, so the listener is removed from the objective it was
        // registered on.
        Main.Get<cLevelObjective>().UnregisterObjectiveListener(m_Objective, OnObjectiveChanged);

        m_Objective = objectiveType;
        cObjectiveImage image = GetComponentInChildren<cObjectiveImage>();
        
        if (image)
        {
            UnityEngine.UI.Image imageBox = image.GetComponent<UnityEngine.UI.Image>();

            if (imageBox != null)
            {
                imageBox.sprite = newSprite;
            }

            image.gameObject.transform.localScale = new Vector3(newScale,newScale,newScale);

            // Release all particles
            
            Main.Get<cFxManager>().ReleaseAllParticlesOnObject(gameObject);
        }

        cObjectiveText Text = GetComponentInChildren<cObjectiveText>();
        if (Text)
        {
            Text.m_objective = objectiveType;
        }

        Main.Get<cLevelObjective>().RegisterObjectiveListener(m_Objective, OnObjectiveChanged);
    }

    /// <summary>
    /// On the objective changed.
    /// Called via OnObjectiveChanged in Scene File
    /// </summary>
    public void OnObjectiveChanged()
    {
        // With no target assigned, changes are ignored.
        if (m_OnObjectiveChanged == null)
            return;

        m_OnObjectiveChanged.Invoke(m_OnObjectiveChangedIndex);
    }
        
}
