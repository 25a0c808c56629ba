/*
 * Drives a character's Animator from game events. Listeners are registered in Awake and removed in
 * OnDestroy; they map puzzle, level, booster and gem events to TriggerType values, and OnEvent
 * fires a random animator trigger and voice-over from the first matching TriggerGroup. Update
 * separately fires RandomOverTime groups when their timestamps pass, and it periodically eases an
 * idle blend parameter toward a randomly chosen idle variant. Events raised while the object is
 * inactive are remembered, but OnEnable replays only a pending OnLoose. Pausing stops the timed
 * behaviour, and unpausing plays an OnEnable or OnStickerAlive group.
 */
using UnityEngine;
using System.Collections.Generic;
using ElneRex;

public class cBaseStateMachine: MonoBehaviour
{
    public enum TriggerType
    {
        OnGameEntered,
        OnCombo,
        OnWin,
        OnLoose,
        RandomOverTime,
        OnMatch,
        OnBossThrowsBlockers,
        OnBossHit,
        OnBossStunned,
        OnBossStunEnd,
        OnBossDead,
        OnBoostSelected,
        OnBoostDeselected,
        OnBoostPieceClear,
        OnBoostRowClear,
        OnBoostColumnClear,
        OnBoostColourClear,
        OnStickerAlive,
        OnShuffle,
        OnEnable,
        None,
    }
    
    /// <summary>
    /// One reaction set up in the inspector: the event it answers, animator trigger names to pick
    /// from at random, and voice-over ids picked independently of the trigger.
    /// </summary>
    [System.Serializable]
    public class TriggerGroup
    {
        public TriggerType                          m_TriggerType;
        public string                               m_Name; // Debug
        public List<string>                         m_Triggers;
        /// <summary>
        /// For RandomOverTime groups, the next fire time is Time.time plus a random delay between
        /// m_RandomFromTimestamp and m_RandomToTimestamp seconds, stored in m_NextRandomTimestamp.
        /// Its serialized starting value decides when the group first fires.
        /// </summary>
        public float                                m_RandomFromTimestamp;
        public float                                m_RandomToTimestamp;
        public float                                m_NextRandomTimestamp;

        public List<int>                            m_VoiceOver;
    }


    /// <summary>
    /// Number of idle variants, spread evenly over the 0..1 range of the blend parameter named by
    /// m_AnimatorIdleBlendValueName.
    /// </summary>
    public int                                      m_IdleLoopCount;
    public string                                   m_AnimatorIdleBlendValueName;
    public float                                    m_CurrentIdleLoop;
    public float                                    m_IdleLoopFrom;
    public float                                    m_IdleLoopTo;
    /// <summary>
    /// Time.time after which Update picks a new idle variant. Awake and each change set it to now
    /// plus a random delay between m_IdleLoopFrom and m_IdleLoopTo.
    /// </summary>
    public float                                    m_NextIdleLoopChangeTimestamp = 0;
    public bool                                     m_IsPaused = false;
    private Animator                                m_Animator;

    [SerializeField]
    public List<TriggerGroup>                       m_TriggerGroups;

    private string                                  m_BlendVariable;
    private float                                   m_SourceValue;
    private float                                   m_TargetValue;
    private float                                   m_TimeStamp;

    /// <summary>
    /// Event raised while the object was inactive. OnEvent resets it to None when the object is
    /// active, and OnEnable replays it only when it is OnLoose.
    /// </summary>
    TriggerType                                     m_LastOfflineEvent = TriggerType.None;

    /// <summary>
    /// Trigger name remembered from the first OnLoose group fired. Once it is set, while an
    /// animator bool with this name is true, TriggerRandom sets no further triggers.
    /// </summary>
    string m_SadAnimName = string.Empty;

    public void SetPaused(bool state, bool onAlive = false)
    {
        // Only a change from paused to unpaused on an active object plays a group. Find returns
        // null for a missing group, and TriggerRandom ignores null.
        if (m_IsPaused && !state && this.gameObject.activeInHierarchy)
        {
            if (onAlive)
                TriggerRandom(m_TriggerGroups.Find(x => x.m_TriggerType == TriggerType.OnStickerAlive));
            else
                TriggerRandom(m_TriggerGroups.Find(x => x.m_TriggerType == TriggerType.OnEnable));
        }
        m_IsPaused = state;
    }

    private void UpdateLerp()
    {
        // Equal values mean no transition is running; SetRandomBlend starts one by setting a
        // different target.
        if (m_SourceValue == m_TargetValue)
            return;

        // The transition lasts a third of a second. From 0 to 1 with 0.2s elapsed, diff is 0.6 and
        // the value is 0.6. At 0.34s diff is 1.02, so the value is clamped to 1 and the source
        // becomes the target, and later calls return early.
        float diff = (Time.time - m_TimeStamp) * 3; //Speed up by 3.
        float appliedValue = (m_TargetValue - m_SourceValue) * diff + m_SourceValue;

        if (diff > 1)
            appliedValue = m_TargetValue;

        GetComponent<Animator>().SetFloat(m_BlendVariable, appliedValue);

        if (diff >= 1)
            m_SourceValue = m_TargetValue;
    }

    private void SetRandomBlend(string blendVariable, int total, float deltaTime)
    {
        // Maps a random variant index onto 0..1. With total 4, Range(0, 4) gives 0 to 3, and
        // dividing by 3 yields 0, 0.33, 0.67 or 1; a single variant always gives 0.
        float randomValue = total == 1 ? 0 : (float)UnityEngine.Random.Range(0, total) / (float)(total - 1);
        
        m_BlendVariable = blendVariable;
        m_TimeStamp     = Time.time;
        // Starting from the animator's current value keeps the blend continuous when a new target
        // is picked mid-transition.
        m_SourceValue   = GetComponent<Animator>().GetFloat(blendVariable);
        m_TargetValue   = randomValue;
    }

    private void TriggerRandom(TriggerGroup group)
    {
        if (group == null)
            return;

        if (group.m_Triggers.Count > 0)
        {
            int randomElement   = UnityEngine.Random.Range(0, group.m_Triggers.Count);
            
            bool ko = group.m_TriggerType == TriggerType.OnLoose;

            // For an OnLoose group, the first chosen trigger is stored as the sad animation name;
            // later OnLoose calls keep that first name.
            if (ko && string.IsNullOrEmpty(m_SadAnimName))
            {
                m_SadAnimName = group.m_Triggers[randomElement];
            }

            if (GetAnimator() == null) return;

            // While the animator bool of that name is true, the method returns here. This also
            // skips the voice-over and, for RandomOverTime groups, the rescheduling, so such a
            // group is retried on every Update.
            if (!string.IsNullOrEmpty(m_SadAnimName) && GetAnimator().GetBool(m_SadAnimName))
            {
                return;
            }

            GetAnimator().SetTrigger(group.m_Triggers[randomElement]);

            // Only RandomOverTime groups are rescheduled, and only after a trigger was actually
            // set.
            if (group.m_TriggerType == TriggerType.RandomOverTime)
                GenerateNextRandom(ref group.m_NextRandomTimestamp, group.m_RandomFromTimestamp, group.m_RandomToTimestamp);
        }
        // Voice-over also plays for groups that have no triggers.
        if (group.m_VoiceOver.Count > 0)
        {
            int random = UnityEngine.Random.Range(0, group.m_VoiceOver.Count);
            Main.Get<cAudioManager>().PlayVoiceOver(group.m_VoiceOver[random]);
        }
    }

    private Animator GetAnimator()
    {
        if (m_Animator == null)
            m_Animator = GetComponent<Animator>();

        return m_Animator;
    }

    void Update()
    {
        // Tutorials and pause both stop the timed triggers, the idle variant changes and the blend
        // easing.
        if (this.m_IsPaused || Main.Get<cTutorialManager>().IsAnyTutorialActive())
            return;

        for (int i = 0; i < m_TriggerGroups.Count; ++i)
        {
            if (m_TriggerGroups[i].m_TriggerType != TriggerType.RandomOverTime)
                continue;

            if (Time.time > m_TriggerGroups[i].m_NextRandomTimestamp)
                TriggerRandom(m_TriggerGroups[i]);
        }

        if (Time.time > m_NextIdleLoopChangeTimestamp)
        {
            SetRandomBlend(m_AnimatorIdleBlendValueName, m_IdleLoopCount, 0.35f);
            GenerateNextRandom(ref m_NextIdleLoopChangeTimestamp, m_IdleLoopFrom, m_IdleLoopTo);
        }

        UpdateLerp();
    }

    /// <summary>
    /// Example: from 5 and to 10 at Time.time 100 give a timestamp between 105 and 110.
    /// </summary>
    private void GenerateNextRandom(ref float timeStamp, float from, float to)
    {
        timeStamp = UnityEngine.Random.Range(from, to) + Time.time;
    }

    #region Mini States
    private void OnMoveManagerState()
    {
        // Unity's overloaded equality reports a destroyed component as null, so a listener call
        // that arrives after destruction returns here.
        if (this == null)
            return;

        if (Main.Get<cPuzzleManager>().MoveManager.IsInState(eMoveState.WaitingForMoveDelay))
            OnEvent(TriggerType.OnMatch);
        else if (Main.Get<cPuzzleManager>().MoveManager.IsInState(eMoveState.BossThrowsBlockers))
            OnEvent(TriggerType.OnBossThrowsBlockers);
    }

    private void OnCombo()
    {
        OnEvent(TriggerType.OnCombo);
    }

    private void OnGameState()
    {
        var newState = Main.Get<cLevelObjective>().GetState();

        // Entering Playing fires the OnEnable group and then the OnGameEntered group. States not
        // listed here fire nothing.
        switch (newState)
        {
            case cLevelObjective.ObjectiveState.Playing:
            OnEvent(TriggerType.OnEnable);
            OnEvent(TriggerType.OnGameEntered);
            break;

            case cLevelObjective.ObjectiveState.ObjectiveFullfiled:
            OnEvent(TriggerType.OnWin);
            break;

            case cLevelObjective.ObjectiveState.NoMoreMoves:
            OnEvent(TriggerType.OnLoose);
            break;
        }
    }

    private void OnShuffle()
    {
        OnEvent(TriggerType.OnShuffle);
    }

    /// <summary>
    /// Buying a lifeline replays the game-entered reaction.
    /// </summary>
    private void OnLifelinePurchased()
    {
        OnEvent(TriggerType.OnGameEntered);
    }
    

    #endregion

    public void OnEvent(TriggerType type)
    {
        // An inactive object only remembers the latest event, overwriting any earlier one, so only
        // the last event raised while hidden can be replayed.
        if (this.gameObject == null || (gameObject != null && !gameObject.activeInHierarchy))
        {
            m_LastOfflineEvent = type;
            return;
        }

        m_LastOfflineEvent = TriggerType.None;

        // Only the first group with the matching type fires; later groups of the same type are
        // never used by OnEvent.
        for (int i = 0; i < m_TriggerGroups.Count; ++i)
        {
            if (m_TriggerGroups[i].m_TriggerType == type)
            {
                TriggerRandom(m_TriggerGroups[i]);
                break;
            }
        }
    }

    private void OnEnable()
    {
        if(!m_IsPaused)
            TriggerRandom(m_TriggerGroups.Find(x => x.m_TriggerType == TriggerType.OnEnable));

        // Only a pending OnLoose is replayed on enable; other pending events are not.
        if (m_LastOfflineEvent == TriggerType.OnLoose)
        {
            OnEvent(m_LastOfflineEvent);
        }
    }
    
    void Awake()
    {
        // GetIfExists lets the component work in scenes that lack these managers. Each
        // registration here needs a matching removal in OnDestroy.
        cPuzzleManager puzzleManager = Main.GetIfExists<cPuzzleManager>();
        if (puzzleManager != null)
        {
            puzzleManager.GameTextManager.RegisterListener(OnCombo);
            puzzleManager.MoveManager.RegisterListener(OnMoveManagerState);
        }

        cLevelObjective levelObjective = Main.GetIfExists<cLevelObjective>();
        if (levelObjective != null)
            levelObjective.RegisterListener(OnGameState);

        cBoosterManager boosterManager = Main.GetIfExists<cBoosterManager>();
        if (boosterManager != null)
            boosterManager.RegisterListener(OnBoost);

        if (puzzleManager != null && puzzleManager.GemManager != null)
        {
            puzzleManager.GemManager.RegisterShuffleListener(OnShuffle);
            puzzleManager.GemManager.RegisterLifeLinePurchasedListener(OnLifelinePurchased);
        }

        GenerateNextRandom(ref m_NextIdleLoopChangeTimestamp, m_IdleLoopFrom, m_IdleLoopTo);
    }

    void OnDestroy()
    {
        cPuzzleManager puzzleManager = Main.GetIfExists<cPuzzleManager>();
        if (puzzleManager != null && puzzleManager.GameTextManager != null)
        {
            puzzleManager.GameTextManager.UnregisterListener(OnCombo);
            puzzleManager.MoveManager.UnregisterListener(OnMoveManagerState);
        }

        cLevelObjective levelObjective = Main.GetIfExists<cLevelObjective>();
        if (levelObjective != null)
            levelObjective.UnregisterListener(OnGameState);

        cBoosterManager boosterManager = Main.GetIfExists<cBoosterManager>();
        if (boosterManager != null)
            boosterManager.UnregisterListener(OnBoost);

        if (puzzleManager != null && puzzleManager.GemManager != null)
        {
            puzzleManager.GemManager.UnregisterShuffleListener(OnShuffle);
            puzzleManager.GemManager.UnregisterLifelinePurchasedListener(OnLifelinePurchased);
        }
    }

    private void OnBoost()
    {
        // No active booster means the selection changed, giving OnBoostSelected or
        // OnBoostDeselected. Each clear booster maps to its own event, and booster types not
        // listed fire nothing.
        switch (Main.Get<cBoosterManager>().GetActiveBooster())
        {
            case eBoosterType.None:
            if (Main.Get<cBoosterManager>().IsBoosterSelected())
                OnEvent(TriggerType.OnBoostSelected);
            else
                OnEvent(TriggerType.OnBoostDeselected);
            break;

            case eBoosterType.ToggleInGameClearPiece:
            OnEvent(TriggerType.OnBoostPieceClear);
            break;
            case eBoosterType.ToggleInGameClearRow:
            OnEvent(TriggerType.OnBoostRowClear);
            break;
            case eBoosterType.ToggleInGameClearColumn:
            OnEvent(TriggerType.OnBoostColumnClear);
            break;
            case eBoosterType.ToggleInGameClearColour:
            OnEvent(TriggerType.OnBoostColourClear);
            break;
        }
    }
}
