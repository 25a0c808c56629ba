using UnityEngine;
using System.Collections;
using ElneRex;
using ElneRex.EasyUI.Effects;

/// <summary>
/// In-game Luna. Owns a wand glow instance that follows the wand during the end-game wave.
/// </summary>
public class cLunaIngame : MonoBehaviour
{
    // Reference to the prefab object that will be instantiated on enable if the wand glow (Different ones per theme)
    public GameObject           m_EndGameWandGlowTemplate;

    // Set from the overview of the prefab
    [Header("References below are assigned automatically")]
    public Animator             m_Animator;
    public Transform            m_WandObject;
    public GameObject           m_EndGameWandGlowInstance;
    public ParticleSystem[]     m_EndGameWandGlowParticles;

    private GameObject          m_CounterDummyObject;

    private cFxManager          m_FxManager;

    private cFxManager GetFXManager()
    {
        if (m_FxManager == null)
            m_FxManager = Main.Get<cFxManager>();

        return m_FxManager;
    }


    void Start()
    {
        // Registers with the end-level bonuses only when parented under a cProperLunaCharacter.
        if (base.transform.parent == null) { return; }

        cProperLunaCharacter proper = base.transform.parent.GetComponent<cProperLunaCharacter>();
        if (proper == null) { return; }

        Main.Get<cLevelObjective>().m_EndLevelBonuses.m_LunaGameObject = this;
    }
    void OnEnable()
    {
        // Could get this more professional
        m_Animator = base.GetComponentInChildren<Animator>();
        // Requires a cPathElementContainer in the children; its m_Root is the wand.
        m_WandObject = base.GetComponentInChildren<ElneRex.EasyUI.cPathElementContainer>().m_Root;
        // Created once per enable. OnDisable destroys it, so each re-enable creates a new
        // instance.
        if (m_WandObject && m_EndGameWandGlowTemplate && m_EndGameWandGlowInstance == null)
        {
            // Instantiate the wand effect prefab
            m_EndGameWandGlowInstance = Instantiate(m_EndGameWandGlowTemplate);
            m_EndGameWandGlowParticles = m_EndGameWandGlowInstance.GetComponentsInChildren<ParticleSystem>();
        }

        // Emission stays off until a wave starts.
        if (m_EndGameWandGlowParticles != null)
        {
            // We need to turn off the emission in case the particle system does not loop.
            for (int i = 0; i < m_EndGameWandGlowParticles.Length; i++)
                m_EndGameWandGlowParticles[i].enableEmission = false;
        }
    }
    void OnDisable()
    {
        // Kill the wand effect when we turn off.
        // Ideally in the game it really shouldn't.
        if (m_EndGameWandGlowInstance)
        {
            Object.Destroy(m_EndGameWandGlowInstance);
            m_EndGameWandGlowParticles = null;
            m_EndGameWandGlowInstance = null;
        }
    }
    public void PlayWandWaveAnimation(float fDuration)
    {
        // Without the animator, glow instance and wand, no wave runs.
        if (m_Animator && m_EndGameWandGlowInstance && m_WandObject)
        {
            // We can also instantiate the wand at the right position
            if (m_CounterDummyObject == null)
            {
                m_CounterDummyObject = new GameObject("CounterPosition");
                // Fixed world target for the flash effect, created once and reused.
                m_CounterDummyObject.transform.position = new Vector3(0.0f, 4.5f, 0.0f);
            }

            StartCoroutine(ProcessWandWave(fDuration));
        }
    }

    /// <summary>
    /// Two seconds are added so the end timings fall after the requested duration. For example, 3 s
    /// becomes 5 s, CollectSpecialsEnd fires at 2 s left and emission stops at 0.5 s left.
    /// </summary>
    IEnumerator ProcessWandWave(float fDuration)
    {
        // The wand waving effect should not be faster then the totatotaco
        fDuration += 2.0f;
        
        // Fire off the appropriate animation ://
        m_Animator.SetTrigger("CollectSpecials");

        // Turn on the particle emission
        for (int i = 0; i < m_EndGameWandGlowParticles.Length; i++)
            m_EndGameWandGlowParticles[i].enableEmission = true;

        // Create the position which we use to track the wand object
        Transform wandTransform = m_WandObject.transform;
        Vector3 newPosition = wandTransform.position;

        // Cache the reference to the transform of our prefab so we don't do the managed
        Transform glowInstanceTransform = m_EndGameWandGlowInstance.transform;

        bool bEmissionOFF = false;
        bool bAnimatedOUT = false;

        bool bEffectFlashCounter = false;
        float fTimerFlashCounter = 0.0f;

        while (fDuration > 0.0f)
        {
            fTimerFlashCounter += Time.deltaTime;
            if (m_EndGameWandGlowInstance)
            {
                if (bEmissionOFF == false && fDuration < 0.5f)
                {
                    bEmissionOFF = true;
                    for (int i = 0; i < m_EndGameWandGlowParticles.Length; i++)
                        m_EndGameWandGlowParticles[i].enableEmission = false;
                }

                if (bAnimatedOUT == false && fDuration < 2.0f)
                {
                    bAnimatedOUT = true;
                    if (m_Animator)
                    {
                        m_Animator.SetTrigger("CollectSpecialsEnd");
                    }
                }

                // The flash fires once, after one second has elapsed.
                if(bEffectFlashCounter == false && fTimerFlashCounter > 1.0f)
                {
                    bEffectFlashCounter = true;
                    GetFXManager().TriggerEffect(eEffects.EndGameSpecialObjectivesFlash, m_CounterDummyObject.transform);
                }

                // Track the wand position
                if (wandTransform)
                {
                    // Keeps the last known position if the wand is destroyed.
                    newPosition = wandTransform.position;
                }

                // The position into the prefab
                glowInstanceTransform.position = newPosition;
            }

            // In case we have no reference to the prefab anymore, we end the routine prematurely
            else { fDuration = 0.0f; }

            // Ends early once the glow instance is gone, e.g. after OnDisable.
            fDuration -= Time.deltaTime;
            yield return null;
        }
    }
}
