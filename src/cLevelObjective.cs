/*
 * Tracks a puzzle level's goals and moves, and decides when the level is won or lost. Collected
 * gems, cobwebs, orbs and ingredients come in through CheckObjectiveAndCollect and the *Collected
 * methods. Each one either counts down the matching cObjective or, on a boss level, hits every
 * registered boss. Update polls each frame, and once the level has finished it waits for the board
 * to settle, plays the cauldron win or lose change, and runs the end-level bonuses. It then fires
 * the success or no-moves listener and saves stars, high score and highest level. Cauldron
 * visuals, objective visuals and bosses register themselves here, and LevelImport and LevelExport
 * move the settings to and from level XML.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using ElneRex;
using ElneRex.EasyEvent;
using ElneRex.EasyUI.Effects;
using ElneRex.Store;

/// <summary>
/// Every state change goes through SetState, which stores the new state and then calls
/// NotifyListeners from the base manager.
/// </summary>
public class cLevelObjective : cBaseListenerManager
{
    /// <summary>
    /// Playing while moves are being taken; ObjectiveFullfiled once all goals are met and bonuses
    /// start; NoMoreMoves after a loss outside AI mode; WaitingToPlay for a one-second pause after
    /// moves are added; Nothing whenever this object's context is not the current one.
    /// </summary>
    public enum ObjectiveState {
        Nothing,
        Playing,
        ObjectiveFullfiled,
        NoMoreMoves,
        WaitingToPlay,
    }

    [HideInInspector]
    public List<cObjective> m_Objectives = new List<cObjective>();
    /// <summary>
    /// Score thresholds for one, two and three stars, filled by CalculateStarScore or LevelImport;
    /// GetStarsForScore counts how many of them a score reaches.
    /// </summary>
    [HideInInspector]
    public int[] m_StarScore = new int[3];
    public cLevelObjective.ObjectiveState m_ObjectiveState;
    private List<cBoss> m_Bosses = new List<cBoss>(); //Bosses that are shot into on this level, can be multiple

    /// <summary>
    /// Copied into m_CauldronChangeTime by TriggerCauldronWin; the win path itself waits on the
    /// end-level bonuses, not on this countdown.
    /// </summary>
    public float m_CauldronChangeWinDelay = 1.0f;
    /// <summary>
    /// Copied into m_CauldronChangeTime by TriggerCauldronLose; Update only calls OnNoMoves once
    /// that countdown drops below zero.
    /// </summary>
    public float m_CauldronChangeLoseDelay = 1.0f;

    /// <summary>
    /// Starting move budget, copied into m_MovesRemaining by InitObjectives; LevelImport reads it
    /// from XML and adds any pet extra-move boosts.
    /// </summary>
    public int m_Moves = 10;

    public cEndLevelBonuses m_EndLevelBonuses;

    /// <summary>
    /// Each listener is invoked with its paired field index. The success, first-move and
    /// objective-completed listeners are invoked directly, so they must be assigned; m_OnNoMoves
    /// may be left empty.
    /// </summary>
    public InvokableListenerBehaviour m_OnLevelSuccess;
    public int m_OnLevelSuccessFieldIndex;
    public InvokableListenerBehaviour m_OnNoMoves;
    public int m_OnNoMovesFieldIndex;
    public InvokableListenerBehaviour m_OnFirstMove;
    public int m_OnFirstMoveFieldIndex;
    public InvokableListenerBehaviour m_OnObjectiveCompleted;
    public int m_OnObjectiveCopmletedFieldIndex;

    /// <summary>
    /// Set once OnLevelSuccess runs outside AI mode; it stops Update from running the end-of-level
    /// logic again until InitObjectives clears it.
    /// </summary>
    private bool m_LevelEnded = false;

    /// <summary>
    /// True after ResetProgress, so the next MoveMade fires OnFirstMove exactly once.
    /// </summary>
    private bool m_FirstMove = false;
    /// <summary>
    /// Whether the cauldron win or lose change has been played for the current ending; AddMoves and
    /// ResetCauldronVisual clear it so a lose can play again.
    /// </summary>
    private bool m_CauldronChanged = false;
    /// <summary>
    /// Countdown in seconds, set by TriggerCauldronWin or TriggerCauldronLose and reduced in
    /// Update.
    /// </summary>
    private float m_CauldronChangeTime;

    //Stars
    public int m_MovesRemaining = 0;
    /// <summary>
    /// Moves left at the moment of winning, captured by TriggerCauldronWin and cleared by
    /// ResetProgress.
    /// </summary>
    private int m_MovesRemainingAtEnd = 0;

    /// <summary>
    /// When true and m_ThreeStarScore is non-zero, CalculateStarScore replaces the computed two-
    /// and three-star thresholds.
    /// </summary>
    public bool m_OverrideDefaultScore = false;
    public int m_ThreeStarScore = 0;

    private List<GameObject> m_ObjectiveVisualList = new List<GameObject>();

    /// <summary>
    /// Half-width of the collection area. Random collection offsets span from minus to plus this
    /// value, and IsAtLevelObjectivePosition uses it as both its horizontal and vertical tolerance.
    /// </summary>
    private float m_CauldronWidth = 1.0f;

    private List<cCauldronVisual> m_CauldronVisualList = new List<cCauldronVisual>();

    /// <summary>
    /// Highest score the formula in CalculateStarScore expects, reported by GetMaxScore.
    /// </summary>
    private float m_MaxScore = 0.0f;

    /// <summary>
    /// Set by ImpCollected; it ends the level just like running out of moves until InitObjectives
    /// or AddMoves clears it.
    /// </summary>
    private bool m_ImpCollected = false;

    public GameObject m_CollectionNode = null;
    /// <summary>
    /// The last two random x offsets handed out by GetLevelObjectivePosition, kept as a two-slot
    /// ring; m_LastPositionIndex is the slot to overwrite next.
    /// </summary>
    private List<float> m_PreviousObjectivePositions = new List<float>();
    private int m_LastPositionIndex = 0;

    /// <summary>
    /// Taken from components on this object by LevelImport or LevelExport; a non-null
    /// m_BossSettings is what makes IsBossLevel true.
    /// </summary>
    private cBossSettings m_BossSettings = null;
    private cImpSpawnSettings m_ImpSettings = null;
    private cLavaImpSpawnSettings m_LavaImpSettings = null;

    /// <summary>
    /// Seconds left in the WaitingToPlay pause started by AddMoves.
    /// </summary>
    private float m_WaitToPlayTimer = 0.0f;

    /// <summary>
    /// Collected pieces still travelling toward the collection point; while this is above zero
    /// HasLevelFinished returns false, so the level cannot end mid-flight.
    /// </summary>
    private int m_CollectedPiecesActive = 0;

    /// <summary>
    /// Set by TriggerLifelinePurchasedHappyAnim and consumed when the WaitingToPlay pause ends.
    /// </summary>
    private bool m_TriggerLifelinePurchasedHappyAnim = false;

	/// <summary>
	/// Objectives are reset on initialise so the remaining moves and the end flags match m_Moves
	/// before the first frame.
	/// </summary>
	protected override void OnInitialise()
	{
		base.OnInitialise();
		InitObjectives();
	}
	
    void SetState(cLevelObjective.ObjectiveState state)
    {
        m_ObjectiveState = state;
		NotifyListeners();		
    }
	
    public cLevelObjective.ObjectiveState GetState()
    {
        return m_ObjectiveState;
    }
    
    /// <summary>
    /// Routes a cleared gem to the goal it counts toward and returns how much was taken off that
    /// goal. Coloured gems, including the clear and bomb variants, count by colour; orbs count as
    /// orbs; Ingredient1 to Ingredient10 count as their ingredient. Any other type returns 0, and
    /// each gem counts as one.
    /// </summary>
    public int CheckObjectiveAndCollect(cGem instance)
    {
        switch (instance.m_Type)
        {
            case cGem.eGemTypes.Standard:
            case cGem.eGemTypes.RowClear:
            case cGem.eGemTypes.ColumnClear:
            case cGem.eGemTypes.Bomb:
            case cGem.eGemTypes.DiagonalClear:
            case cGem.eGemTypes.RowBomb:
            case cGem.eGemTypes.ColumnBomb:
            case cGem.eGemTypes.DiagonalBomb:
            case cGem.eGemTypes.DoubleRow:
            case cGem.eGemTypes.DoubleColumn:
            case cGem.eGemTypes.DoubleDiagonal:
            case cGem.eGemTypes.DoubleBomb:
                return GemsCollected(instance.m_GemColour, 1);
            case cGem.eGemTypes.Orb:
                return OrbsCollected(1);
            case cGem.eGemTypes.Ingredient1:
            case cGem.eGemTypes.Ingredient2:
            case cGem.eGemTypes.Ingredient3:
            case cGem.eGemTypes.Ingredient4:
            case cGem.eGemTypes.Ingredient5:
            case cGem.eGemTypes.Ingredient6:
            case cGem.eGemTypes.Ingredient7:
            case cGem.eGemTypes.Ingredient8:
            case cGem.eGemTypes.Ingredient9:
            case cGem.eGemTypes.Ingredient10:
                return IngredientCollected(instance.m_Type, 1);
        }

        return 0;
    }

    /// <summary>
    /// Sums each objective's starting count, not what is left; CalculateStarScore uses this as the
    /// level's size.
    /// </summary>
    public int GetTotalObjectives()
    {
        int totalObj = 0;
        for(int i=0; i< m_Objectives.Count; ++i)
        {
            totalObj += m_Objectives[i].m_Count;
        }
        
        return totalObj;
    }
    
    /// <summary>
    /// Sums what each objective reports from GetDustSettledRemaining; HasLevelAlmostFinished treats
    /// a zero total as pieces in flight being enough to finish.
    /// </summary>
    public int GetTotalDustSettledObjectives()
    {
        int totalObj = 0;
        for(int i=0; i< m_Objectives.Count; ++i)
        {
            totalObj += m_Objectives[i].GetDustSettledRemaining();
        }
        
        return totalObj;
    }

    /// <summary>
    /// Restarts the level. The state goes back to Playing before objectives and bonuses reset, the
    /// first-move listener is re-armed, visuals are restored and the in-flight piece count is
    /// forgotten.
    /// </summary>
    public void ResetProgress(bool increaseLevelAttempts)
    {
        SetState(ObjectiveState.Playing);

        InitObjectives();
        m_EndLevelBonuses.ResetProgress();

        m_FirstMove = true;

        ResetCauldronVisual();
        ResetObjectiveVisual();

        m_CollectedPiecesActive = 0;
        
        if (increaseLevelAttempts)
        {
            IncreaseLevelAttempts();
            
            // The level number is padded to five digits for the store call, so level 42 becomes
            // "00042".
            int levelAttemptsID = ElneRex.Main.Get<cLevelManager>().m_LevelToLoad;
            string strLevelAttemptsID = levelAttemptsID.ToString("00000");
            cFatStoreManager.GetInstance().LevelUpStartLevel(strLevelAttemptsID);
        }
    
        m_MovesRemainingAtEnd = 0;
    }

    public void TriggerLifelinePurchasedHappyAnim()
    {
        m_TriggerLifelinePurchasedHappyAnim = true;
    }

    // Update is called once per frame
    public void Update()
    {
        // When this object's context is not current, the state drops to Nothing once and nothing
        // else runs, so no end-of-level logic happens in the background.
        if (!GetComponent<cContextMap>().IsMyContext())
        {
            if (m_ObjectiveState != ObjectiveState.Nothing)
            {
                SetState(ObjectiveState.Nothing);
            }
            return;
        }

        // After AddMoves, play resumes only when the one-second timer runs out. The lifeline
        // animation request is sent at that point and then cleared, so it plays once.
        if (m_ObjectiveState == cLevelObjective.ObjectiveState.WaitingToPlay)
        {
            m_WaitToPlayTimer -= Time.deltaTime;
            if (m_WaitToPlayTimer <= 0.0f)
            {
                SetState(ObjectiveState.Playing);

                if(m_TriggerLifelinePurchasedHappyAnim)
                {
                    cPuzzleManager puzzleManager = Main.GetIfExists<cPuzzleManager>();
                    if(puzzleManager != null && puzzleManager.GemManager != null)
                    {
                        puzzleManager.GemManager.NotifyLifelinePurchasedListener();
                    }
                    
                    m_TriggerLifelinePurchasedHappyAnim = false;
                }
            }
        }
        else
        {
            // End-of-level handling waits for three things: a finished level, the move manager
            // waiting for input, and (checked below) every gem idle. This lets cascades settle
            // before a win or loss is decided.
            if (HasLevelFinished() && !m_LevelEnded)
            {
                if (Main.Get<cPuzzleManager>().MoveManager.IsInState(eMoveState.WaitingForMove))
                {
                    // The cauldron countdown runs while waiting for a move even if gems are still
                    // moving, because the idle check only comes after it.
                    if (m_CauldronChangeTime >= 0.0f)
                    {
                        m_CauldronChangeTime -= Time.deltaTime;
                    }

                    if (!Main.Get<cGameBoard>().AreAllGemsIdle())
                    {
                        return;
                    }

                    //level is complete
                    if (HasEverythingBeenCollected())
                    {
                        // Win path. On the first idle frame the bonuses are neither active nor
                        // finished, so the cauldron win plays, the state becomes
                        // ObjectiveFullfiled, the completed listener fires and the bonuses start.
                        // Later frames wait until HasFinished reports true and then call
                        // OnLevelSuccess.
                        if (!m_EndLevelBonuses.HasFinished())
                        {
                            if (!m_EndLevelBonuses.IsActive())
                            {
                                TriggerCauldronWin();
                                SetState(ObjectiveState.ObjectiveFullfiled);

                                m_OnObjectiveCompleted.Invoke(m_OnObjectiveCopmletedFieldIndex);

                                m_EndLevelBonuses.TriggerEndLevelBonuses();
                            }
                        }
                        else
                        {
                            OnLevelSuccess();
                        }
                    }
                    else
                    {
                        // Lose path, run only while Playing or under AI control. The first pass
                        // plays the cauldron lose and starts its delay; once the delay drops below
                        // zero, OnNoMoves fires. Outside AI mode that switches the state to
                        // NoMoreMoves, which keeps this branch from firing again.
                        if (m_ObjectiveState == ObjectiveState.Playing || Main.Get<cPuzzleManager>().AIActive)
                        {
                            if (!m_CauldronChanged)
                            {
                                TriggerCauldronLose();
                            }
                            else if (m_CauldronChangeTime < 0.0f)
                            {
                                OnNoMoves();
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Under AI control the AI manager is told instead, and the state and listener are left
    /// untouched.
    /// </summary>
    void OnNoMoves()
    {
        if (Main.Get<cPuzzleManager>().AIActive)
        {
            Main.Get<cPuzzleManager>().AIManager.OnNoMoves();
        }
        else
        {
            SetState(ObjectiveState.NoMoreMoves);

            if (m_OnNoMoves != null)
            {
                m_OnNoMoves.Invoke(m_OnNoMovesFieldIndex);
            }
        }
    }

    /// <summary>
    /// Outside AI mode, m_LevelEnded is set first so Update will not run this again. Stars are
    /// saved before the high score and the highest level.
    /// </summary>
    void OnLevelSuccess()
    {
        if (Main.Get<cPuzzleManager>().AIActive)
        {
            Main.Get<cPuzzleManager>().AIManager.OnLevelSuccess();
        }
        else
        {
            m_LevelEnded = true;
            
            BackupStars();
            BackupHighScore();
            BackupHighLevel();
            
            int levelAttemptsID = ElneRex.Main.Get<cLevelManager>().m_LevelToLoad;
            string strLevelAttemptsID = levelAttemptsID.ToString("00000");
            cFatStoreManager.GetInstance().LevelUpEndLevel(strLevelAttemptsID, true);

            m_OnLevelSuccess.Invoke(m_OnLevelSuccessFieldIndex);
        }
    }

    /// <summary>
    /// Called from MoveMade on the first move after ResetProgress.
    /// </summary>
    public void OnFirstMove()
    {
        m_OnFirstMove.Invoke(m_OnFirstMoveFieldIndex);
        m_FirstMove = false;
    }

    /// <summary>
    /// Sets the score manager's beaten flag only when the backup call for the current level and
    /// score returns true.
    /// </summary>
    void BackupHighScore()
    {
        if (Main.Get<cBackupManager>().BackupHighScore(Main.Get<cLevelManager>().m_LevelToLoad, Main.Get<cPuzzleManager>().ScoreManager.GetCurrentScore(true)))
        {
            Main.Get<cPuzzleManager>().ScoreManager.SetHighScoreBeatenFlag(true);
        }
    }

    /// <summary>
    /// Only ever raises the saved highest level, then asks the map to refresh its level locks.
    /// </summary>
    void BackupHighLevel()
    {
        int currLevel = Main.Get<cLevelManager>().m_LevelToLoad;
        if (Main.Get<cBackupManager>().RestoreHighLevel() < currLevel)
        {
            Main.Get<cBackupManager>().BackupHighLevel(currLevel);
        }

        Main.Get<cMapManager>().RefreshLevelLock(false, false);
    }

    /// <summary>
    /// Stores the star count for the current score on the score manager, and saves it only if it
    /// beats the count already saved for this level.
    /// </summary>
    void BackupStars()
    {
        int currLevel = ElneRex.Main.Get<cLevelManager>().m_LevelToLoad;

        int currScore = Main.Get<cPuzzleManager>().ScoreManager.GetCurrentScore(true);

        int nextStar = GetStarsForScore(currScore);

        Main.Get<cPuzzleManager>().ScoreManager.SetCurrentStars(nextStar);

        if (Main.Get<cBackupManager>().RestoreStars(currLevel) < nextStar)
        {
            Main.Get<cBackupManager>().BackupStars(currLevel, nextStar);
        }
    }
    
    void IncreaseLevelAttempts()
    {
        int currLevel = ElneRex.Main.Get<cLevelManager>().m_LevelToLoad;
        Main.Get<cBackupManager>().IncreaseLevelAttempts(currLevel);
    }

    /// <summary>
    /// Counts the thresholds reached, reading them from the cLevelObjective registered with Main.
    /// With thresholds 6000, 14400 and 19800, a score of 15000 meets two and earns 2 stars; a score
    /// below the first earns 0.
    /// </summary>
    public int GetStarsForScore(int score)
    {
        int starsEarned = 0;

        int [] levelScoreList = Main.Get<cLevelObjective>().m_StarScore;
        for (int i = 0; i < levelScoreList.Length; ++i)
        {
            if (score >= levelScoreList[i])
                ++starsEarned;
        }

        return starsEarned;
    }

    /// <summary>
    /// Resets each non-null objective, restores the full move budget and clears the ended and imp
    /// flags.
    /// </summary>
    public void InitObjectives()
    {

        for(int i = 0; i < m_Objectives.Count; ++i)
        {

            if(m_Objectives[i] != null)
                m_Objectives[i].Reset();
        }

        m_MovesRemaining = m_Moves;
        m_LevelEnded = false;
        m_ImpCollected = false;
    }

    /// <summary>
    /// Returns the first objective of the given type, or null if the level has none.
    /// </summary>
    public cObjective GetObjective(eLevelObjective objective)
    {
        for (int i = 0; i < m_Objectives.Count; ++i)
        {
            if (m_Objectives[i] != null)
            {
                if (m_Objectives[i].m_Type == objective)
                    return m_Objectives[i];
            }
        }

        return null;
    }

    /// <summary>
    /// A plain integer cast, which relies on eLevelObjective listing the gem colour goals at the
    /// same numeric values as eGemColour.
    /// </summary>
    public eLevelObjective GetObjectiveType(cGem.eGemColour colour)
    {
        int convertIndex = (int)colour;
        return (eLevelObjective)convertIndex;
    }

    /// <summary>
    /// Keeps the ingredient's offset: Ingredient3 is two past Ingredient1 in eGemTypes, so it maps
    /// to two past eLevelObjective.Ingredient1. Only meaningful for the ten ingredient types.
    /// </summary>
    public eLevelObjective GetObjectiveIngredientType(cGem.eGemTypes type)
    {
        int convertIndex = ((int)type - (int)cGem.eGemTypes.Ingredient1);
        return (eLevelObjective)(convertIndex + (int)eLevelObjective.Ingredient1);
    }

    /// <summary>
    /// Lava imps are told about every move, and remaining moves are clamped at zero.
    /// </summary>
    public void MoveMade()
    {
        if(m_LavaImpSettings)
        {
            m_LavaImpSettings.MoveMade();
        }

        m_MovesRemaining = Mathf.Max(0, m_MovesRemaining -= 1);
        if(m_FirstMove)
            OnFirstMove();
    }
  
    /// <summary>
    /// A positive amount pauses in WaitingToPlay for one second and lets the cauldron lose play
    /// again later. Any call clears the imp flag, so the level stops counting as finished once
    /// moves are above zero again, and it sets imps and the move manager to resume.
    /// </summary>
    public void AddMoves(int movesToAdd)
    {
        if (movesToAdd > 0)
        {
            SetState(ObjectiveState.WaitingToPlay);
            m_WaitToPlayTimer = 1.0f;

            m_CauldronChanged = false;
        }

        m_MovesRemaining += movesToAdd;
        m_ImpCollected = false;

        Main.Get<cPuzzleManager>().GemManager.SetAllImpsReadyToMove();
        Main.Get<cPuzzleManager>().MoveManager.SetState(eMoveState.GemsFallingAndClearing);
    }

    public int GetMovesRemaining()
    {
        return m_MovesRemaining;
    }

    public int GetTotalMoves()
    {
        return m_Moves;
    }

    public int GemsCollected(cGem.eGemColour gemType, int gemCount)
    {
        return ObjectiveCollected(GetObjectiveType(gemType), gemCount);
    }

    /// <summary>
    /// On a boss level a cobweb hits the bosses like any other goal. Otherwise the goal's remaining
    /// count is reset from the cobwebs left on the board instead of being decremented, and the tick
    /// effect plays when that count reaches zero.
    /// </summary>
    public void CobwebCollected()
    {
        if (IsBossLevel())
        {
            ObjectiveCollected(eLevelObjective.Cobwebs);
            return;
        }

        cObjective obj = GetObjective(eLevelObjective.Cobwebs);
        if(obj == null)
            return;

        int amountAvailable = Main.Get<cGameBoard>().GetRemainingCobwebs();
        obj.SetRemaining(amountAvailable);
        
        if(obj.GetRemaining() == 0)
        {
            Main.Get<cFxManager>().TriggerEffect(eEffects.Objective_Tick, transform);
        }
    }

    public int IngredientCollected(cGem.eGemTypes ingredientType, int ingredientCount)
    {
        return ObjectiveCollected(GetObjectiveIngredientType(ingredientType), ingredientCount);
    }

    public int OrbsCollected(int orbCount)
    {
        return ObjectiveCollected(eLevelObjective.Orbs, orbCount);
    }

    /// <summary>
    /// Returns 0 and does nothing if the level has no goal of this type. On a boss level every
    /// registered boss takes one hit whatever count is, and 1 is returned. Otherwise the goal is
    /// reduced by count, and the tick effect plays only on the call that actually removes the last
    /// item.
    /// </summary>
    public int ObjectiveCollected(eLevelObjective type, int count = 1)
    {
        cObjective obj = GetObjective(type);
        if(obj == null)
            return 0;

        if (IsBossLevel() && m_Bosses != null)
        {
            for (int i = 0; i < m_Bosses.Count; ++i)
            {
                if (m_Bosses[i] != null)
                {
                    m_Bosses[i].Hit();
                }
            }
            return 1;
        }
        else {
            int amountRemoved = obj.DecRemaining(count);
            if (obj.GetRemaining() == 0 && amountRemoved > 0)
            {
                Main.Get<cFxManager>().TriggerEffect(eEffects.Objective_Tick, transform);
            }
            return amountRemoved;
        }
    }

    /// <summary>
    /// Visual only: sends the collected type and its source to every boss on a boss level, or to
    /// every registered cauldron otherwise.
    /// </summary>
    public void TriggerCauldronColourChange(eLevelObjective type, Transform sourceTransform)
    {

        if (IsBossLevel() && m_Bosses != null)
        {
            for (int i = 0; i < m_Bosses.Count; ++i)
            {
                if (m_Bosses[i] != null)
                {
                    m_Bosses[i].ObjectiveCollected(type, sourceTransform);
                }
            }
        }
        else
        {
            for (int i = 0; i < m_CauldronVisualList.Count; ++i)
            {
                if (m_CauldronVisualList[i] != null)
                {
                    m_CauldronVisualList[i].ObjectiveCollected(type, sourceTransform);
                }
            }
        }
    }

    /// <summary>
    /// Besides playing the visuals, starts the win delay and records the moves left for
    /// GetMovesRemainingAtEnd.
    /// </summary>
    public void TriggerCauldronWin()
    {
        for (int i = 0; i < m_CauldronVisualList.Count; ++i)
        {
            if (m_CauldronVisualList[i] != null)
            {
                m_CauldronVisualList[i].LevelWin();
            }
        }

        m_CauldronChanged = true;
        m_CauldronChangeTime = m_CauldronChangeWinDelay;
        m_MovesRemainingAtEnd = m_MovesRemaining;
    }

    /// <summary>
    /// Starts the lose delay that Update waits out before calling OnNoMoves.
    /// </summary>
    public void TriggerCauldronLose()
    {
        for (int i = 0; i < m_CauldronVisualList.Count; ++i)
        {
            if (m_CauldronVisualList[i] != null)
            {
                m_CauldronVisualList[i].LevelLose();
            }
        }

        m_CauldronChanged = true;
        m_CauldronChangeTime = m_CauldronChangeLoseDelay;
    }

    public void ResetCauldronVisual()
    {
        for (int i = 0; i < m_CauldronVisualList.Count; ++i)
        {
            if (m_CauldronVisualList[i] != null)
            {
                m_CauldronVisualList[i].ResetLevelProgress();
            }
        }

        m_CauldronChanged = false;
    }
    
    public void ImpCollected()
    {
        m_ImpCollected = true;
    }

    /// <summary>
    /// Predicts the end sooner than HasLevelFinished by counting pieces still in flight. On a boss
    /// level the in-flight count is compared with the total health of living bosses, so 3 pieces
    /// against bosses at 2 and 1 health gives true. Otherwise it is true when the dust-settled
    /// remaining total is zero.
    /// </summary>
    public bool HasLevelAlmostFinished()
    {
        if (m_MovesRemaining <= 0)
            return true;
        if (m_ImpCollected)
            return true;
        if (HasEverythingBeenCollected())
            return true;
        
        if (m_CollectedPiecesActive > 0)
        {
            if (IsBossLevel())
            {
                if (m_Bosses == null)
                    return true;

                int health = 0;
                for (int i = 0; i < m_Bosses.Count; ++i)
                {
                    if (m_Bosses[i] != null && m_Bosses[i].GetRemainingHealth() > 0)
                    {
                        health += m_Bosses[i].GetRemainingHealth();
                    }
                }
                if (m_CollectedPiecesActive >= health)
                    return true;
            }
            else
            {
                int objRemaining = GetTotalDustSettledObjectives();
                if (objRemaining == 0)
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Finished when moves run out, an imp is collected or every goal is met. It is never finished
    /// while a treasure chest goal is being collected or any collected piece is still in flight.
    /// </summary>
    public bool HasLevelFinished()
    {
        //Check for blocker
        cTreasureChestManager treasureChestManager = Main.Get<cGameBoard>().GetTreasureChestManager();
        if (treasureChestManager != null)
        {
            for (int i = 0; i < m_Objectives.Count; ++i)
            {
                if (m_Objectives[i] != null && m_Objectives[i].m_Type == eLevelObjective.TreasureChest)
                {
                    if(treasureChestManager.IsTreasureChestBeingCollected())
                        return false;
                }
            }
        }

        if (m_CollectedPiecesActive > 0)
        {
            return false;
        }
        
        if (m_MovesRemaining <= 0)
            return true;
        if (m_ImpCollected)
            return true;
        if (HasEverythingBeenCollected())
            return true;

        return false;
    }

    /// <summary>
    /// On a boss level this is done once the healthiest boss is at zero or below; an empty boss
    /// list gives 0 and so counts as done. Otherwise it is done when no non-null objective has
    /// anything remaining, which also holds for an empty list.
    /// </summary>
    public bool HasEverythingBeenCollected()
    {
        if (IsBossLevel())
        {
            if (m_Bosses == null)
                return false;

            int health = 0;
            for (int i = 0; i < m_Bosses.Count; ++i)
            {
                if (m_Bosses[i] != null)
                {
                    health = Mathf.Max(health, m_Bosses[i].GetRemainingHealth());
                }
            }
            return (health <= 0);
        }
        else
        {
            for (int i = 0; i < m_Objectives.Count; ++i)
            {
                if (m_Objectives[i] != null)
                {
                    if (m_Objectives[i].GetRemaining() > 0)
                    {
                        return false;
                    }
                }
            }
        }

        return true;
    }

    public int GetRemainingGem(cGem.eGemColour objective)
    {
        return GetRemainingObjective(GetObjectiveType(objective));
    }
    
    public int GetRemainingCobweb()
    {
        return GetRemainingObjective(eLevelObjective.Cobwebs);
    }

    public int GetRemainingIngredients(cGem.eGemTypes ingredient)
    {
        return GetRemainingObjective(GetObjectiveIngredientType(ingredient));
    }

    public int GetRemainingOrbs()
    {
        return GetRemainingObjective(eLevelObjective.Orbs);
    }
    
    /// <summary>
    /// Returns 0 for goal types the level does not use, so callers can ask about any type.
    /// </summary>
    public int GetRemainingObjective(eLevelObjective type)
    {
        cObjective objective = GetObjective(type);
        if (objective == null)
            return 0;
        return objective.GetRemaining();
    }

    /// <summary>
    /// Counts as collecting only if the goal exists with a starting count above zero.
    /// </summary>
    public bool AreWeCollectingThisObjective(eLevelObjective type)
    {
        cObjective objective = GetObjective(type);
        if (objective != null && objective.m_Count > 0)
            return true;

        return false;
    }

    public bool AreWeCollectingThisGemColour(cGem.eGemColour gemColour)
    {
        return AreWeCollectingThisObjective(GetObjectiveType(gemColour));
    }

    /// <summary>
    /// Only orbs and ingredients are goals by type; every other type returns false here and is
    /// judged by colour instead.
    /// </summary>
    public bool AreWeCollectingThisGemType(cGem.eGemTypes gemType)
    {
        if (gemType == cGem.eGemTypes.Orb)
        {
            return AreWeCollectingThisObjective(eLevelObjective.Orbs);
        }
        else if (gemType >= cGem.eGemTypes.Ingredient1 && gemType <= cGem.eGemTypes.Ingredient10)
        {
            return AreWeCollectingThisObjective(GetObjectiveIngredientType(gemType));
        }

        return false;
    }

    /// <summary>
    /// An empty bottle counts only if it will be filled; any other gem counts if either its colour
    /// or its type is a goal.
    /// </summary>
    public bool AreWeCollectingThisGem(cGem gem)
    {
        if (gem == null)
            return false;

        if (gem.m_Type == cGem.eGemTypes.EmptyBottle && !gem.WillBottleBeFilled())
            return false;

        if (AreWeCollectingThisGemColour(gem.m_GemColour))
        {
            return true;
        }
        if (AreWeCollectingThisGemType(gem.m_Type))
        {
            return true;
        }
        return false;
    }

    public int GetRemainingObjectiveForGemColour(cGem.eGemColour gemColour)
    {
       return GetRemainingObjective(GetObjectiveType(gemColour));
    }

    public int GetRemainingObjectiveForGemType(cGem.eGemTypes gemType)
    {
        if (gemType == cGem.eGemTypes.Orb)
        {
            return GetRemainingObjective(eLevelObjective.Orbs);
        }
        else if (gemType >= cGem.eGemTypes.Ingredient1 && gemType <= cGem.eGemTypes.Ingredient10)
        {
            return GetRemainingIngredients(gemType);
        }

         return 0;
    }

    /// <summary>
    /// Adds the colour goal and the type goal, so a gem that matches both reports the sum. Empty
    /// bottles report 0.
    /// </summary>
    public int GetRemainingObjectiveForGem(cGem gem)
    {
        if (gem.m_Type == cGem.eGemTypes.EmptyBottle)
            return 0;

        int totalRemaining = GetRemainingObjectiveForGemColour(gem.m_GemColour);

        totalRemaining += GetRemainingObjectiveForGemType(gem.m_Type);

        return totalRemaining;     
    }

    /// <summary>
    /// On a boss level, returns the first boss's collection point, or zero if that entry is null.
    /// Otherwise returns the tagged collection node's position shifted sideways by a random amount.
    /// The tag lookup is cached once found.
    /// </summary>
    public Vector3 GetLevelObjectivePosition()
    {
        if (IsBossLevel() && m_Bosses != null)
        {
            if (m_Bosses.Count > 0)
            {
                if (m_Bosses[0] != null)
                {
                    return m_Bosses[0].GetCollectionPosition();
                }
                return Vector3.zero;
            }
        }

        if (m_CollectionNode == null)
            m_CollectionNode = GameObject.FindGameObjectWithTag("CollectionPoint");

        Vector3 pos = Vector3.zero;
        if (m_CollectionNode != null)
            pos = m_CollectionNode.transform.position;

        //Get a new position just to test against previous positions
        bool posOk = true;
        float cauldronX = 0.0f;

        int maxTries = 100;

        // Tries up to 100 offsets in [-m_CauldronWidth, m_CauldronWidth], looking for one at least
        // 0.5 from both remembered offsets. With width 1 and previous offsets 0.2 and -0.6, a draw
        // of 0.5 is rejected (0.3 from 0.2) while 0.8 is kept. If every try fails, the last draw
        // is used anyway.
        do
        {
            cauldronX = UnityEngine.Random.Range(-m_CauldronWidth, m_CauldronWidth);
            posOk = true;

            for (int i = 0; i < m_PreviousObjectivePositions.Count; ++i)
            {
                if (Mathf.Abs(cauldronX - m_PreviousObjectivePositions[i]) < 0.5f)
                {
                    posOk = false;
                    break; //dont bother checking the rest of the list
                }
            }

            --maxTries;

        }while (!posOk && maxTries > 0);

        pos.x += cauldronX;

        //Add a previous position to the list
        if (m_PreviousObjectivePositions.Count < 2)
        {
            // The first two offsets are appended. After that, the slot at m_LastPositionIndex is
            // overwritten and the index alternates between 0 and 1, so the older offset is always
            // the one replaced.
            m_PreviousObjectivePositions.Add(cauldronX);
        }
        else
        {
            m_PreviousObjectivePositions[m_LastPositionIndex] = cauldronX;
            ++m_LastPositionIndex;
            if (m_LastPositionIndex >= 2)
                m_LastPositionIndex = 0;
        }

        return pos;
    }

    /// <summary>
    /// On a boss level, true within 0.5 of the last non-null boss's collection point raised by one
    /// unit. Otherwise it uses the collection node: any point above it is false, any point more
    /// than m_CauldronWidth below it is true, and in between the x must lie within m_CauldronWidth
    /// of the node. With the node at (0,5) and width 1: (0.5,4.5) is true, (2,4.5) is false and
    /// (2,3) is true.
    /// </summary>
    public bool IsAtLevelObjectivePosition(Vector3 testPos)
    {
        if (IsBossLevel())
        {
            Vector3 pos = Vector3.zero;
            for (int i = 0; i < m_Bosses.Count; ++i)
            {
                if (m_Bosses[i] != null)
                {
                    pos = m_Bosses[i].GetCollectionPosition();
                }
            }

            pos.y += 1.0f;  //Boss level cauldron is lower in height so increase collection point height

            if ((pos - testPos).magnitude < 0.5f)
                return true;

            return false;
        }
        else
        {

            Vector3 pos = Vector3.zero;
            if (m_CollectionNode != null)
                pos = m_CollectionNode.transform.position;

            if (pos.y < testPos.y)
                return false;
            else if (pos.y - m_CauldronWidth > testPos.y)
                return true; //if the test pos is below the level required just say its ok

            if (pos.x - m_CauldronWidth > testPos.x)
            {
                return false;
            }

            if (pos.x + m_CauldronWidth < testPos.x)
            {
                return false;
            }
        }
        return true;

    }

    public cLavaImpSpawnSettings GetLavaImpSettings()
    {
        return m_LavaImpSettings;
    }

    /// <summary>
    /// False when the level has no imp settings.
    /// </summary>
    public bool CanSpawnImp(bool initialSpawn)
    {
        if (m_ImpSettings != null)
        {
            if (m_ImpSettings.CanSpawnImp(initialSpawn))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Falls back to blue when the level has no imp settings.
    /// </summary>
    public cGem.eGemColour GetRandomImpColour()
    {
        if (m_ImpSettings != null)
        {
            return m_ImpSettings.GetRandomImpColour();
        }

        return cGem.eGemColour.Blue;
    }

    public int GetInitialImps()
    {
        if (m_ImpSettings != null)
            return m_ImpSettings.m_InitialOnBoard;

        return 0;
    }

    public bool IsBossLevel()
    {
        return (m_BossSettings != null);
    }

    public cBossSettings GetBossSettings()
    {
        return m_BossSettings;
    }

    /// <summary>
    /// Highest remaining health among the bosses rather than the sum; 0 when the list is null or
    /// empty.
    /// </summary>
    public int GetBossHealth()
    {
        if (m_Bosses == null)
            return 0;

        int health = 0;
        for (int i = 0; i < m_Bosses.Count; ++i)
        {
            health = Mathf.Max(health, m_Bosses[i].GetRemainingHealth());
        }
        return health;
    }

    /// <summary>
    /// Highest max health among the bosses; CalculateStarScore uses it as the level size on boss
    /// levels.
    /// </summary>
    public int GetBossMaxHealth()
    {
        if (m_Bosses == null)
            return 1;

        int health = 0;
        for (int i = 0; i < m_Bosses.Count; ++i)
        {
            health = Mathf.Max(health, m_Bosses[i].GetMaxHealth());
        }
        return health;
    }

    /// <summary>
    /// Duplicates are ignored, so a boss that registers twice is still hit only once per
    /// collection.
    /// </summary>
    public void RegisterBoss(cBoss boss)
    {
        if (m_Bosses == null)
            return;

        if (!m_Bosses.Contains(boss))
            m_Bosses.Add(boss);
    }

    public void UnregisterBoss(cBoss boss)
    {
        if (m_Bosses == null)
            return;

        if (m_Bosses.Contains(boss))
            m_Bosses.Remove(boss);
    }

    public void RegisterObjectiveVisual(GameObject objectiveVisual)
    {
        if (!m_ObjectiveVisualList.Contains(objectiveVisual))
            m_ObjectiveVisualList.Add(objectiveVisual);
    }

    public void UnregisterObjectiveVisual(GameObject objectiveVisual)
    {
        if (m_ObjectiveVisualList.Contains(objectiveVisual))
            m_ObjectiveVisualList.Remove(objectiveVisual);
    }

    /// <summary>
    /// Reactivates every registered objective visual that still exists; destroyed objects test
    /// false and are skipped.
    /// </summary>
    public void ResetObjectiveVisual()
    {
        for (int i = 0; i < m_ObjectiveVisualList.Count; ++i)
        {
            if (m_ObjectiveVisualList[i])
                m_ObjectiveVisualList[i].SetActive(true);
        }
    }

    public void RegisterCauldronVisual(cCauldronVisual cauldronVisual)
    {
        if (!m_CauldronVisualList.Contains(cauldronVisual))
            m_CauldronVisualList.Add(cauldronVisual);
    }

    public void UnRegisterCauldronVisual(cCauldronVisual cauldronVisual)
    {
        if (m_CauldronVisualList.Contains(cauldronVisual))
            m_CauldronVisualList.Remove(cauldronVisual);
    }

    /// <summary>
    /// Walks every eLevelObjective value below Count and sums what remains; types the level does
    /// not use add 0.
    /// </summary>
    public int GetTotalRemainingObjectives()
    {
        int objectivesRemaining = 0;
        
        for (int i = 0; i < (int)eLevelObjective.Count; ++i)
        {
            objectivesRemaining += GetRemainingObjective((eLevelObjective)i);
        }

        return objectivesRemaining;
    }

    public int GetMovesRemainingAtEnd()
    {
        return m_MovesRemainingAtEnd;
    }

    /// <summary>
    /// Adds the callback to each objective of that type.
    /// </summary>
    public void RegisterObjectiveListener(eLevelObjective objective, cObjective.OnNotifyDelegate callback)
    {
        for (int i = 0; i < m_Objectives.Count; ++i)
        {

            if (m_Objectives[i].m_Type == objective)
            {
                m_Objectives[i].RegisterListener(callback);
            }
        }
    }

    public void UnregisterObjectiveListener(eLevelObjective objective, cObjective.OnNotifyDelegate callback)
    {
        for (int i = 0; i < m_Objectives.Count; ++i)
        {
            if (m_Objectives[i].m_Type == objective)
            {
                m_Objectives[i].UnregisterListener(callback);
            }
        }
    }

    /// <summary>
    /// Thresholds scale with level size n (total starting goals, or boss max health) and the
    /// per-goal scores. The formulas are areaSum = (objective score + standard score) * n and r =
    /// min(1 + 80/n, 20), and the three stars need areaSum times 1, (r - 1) * 0.7 + 1, and r * 1.1.
    /// With scores 100 and 50 and n = 40, areaSum is 6000 and r is 3, giving thresholds 6000, 14400
    /// and 19800; that last value is also the max score.
    /// </summary>
    public void CalculateStarScore()
    {
        int [] levelScoreList = m_StarScore;

        int totalObjectivesWithin3Star = 0;
        if(IsBossLevel())
        {
            totalObjectivesWithin3Star = GetBossMaxHealth();
        }
        else
        {
            totalObjectivesWithin3Star = GetTotalObjectives();
        }

        float areaSum = Main.Get<cPuzzleManager>().ScoreManager.m_ObjectiveScore + Main.Get<cPuzzleManager>().ScoreManager.m_StandardScore;
        areaSum *= totalObjectivesWithin3Star;

        // Small levels get wider gaps between stars: n = 4 gives 21, which is capped at 20. With n
        // = 0 the float division is infinite, so r becomes 20 while areaSum is 0.
        float completeScoringRatio = Mathf.Min(1.0f + (80.0f / totalObjectivesWithin3Star), 20.0f);

        float [] completeScoringRatioArray = new float[] { 1.0f, (completeScoringRatio - 1.0f) * 0.7f + 1.0f, completeScoringRatio * 1.1f };

        //Calculate max score
        m_MaxScore = areaSum * completeScoringRatioArray[completeScoringRatioArray.Length - 1];

        //Calculate star scores
        for (int j = 0; j < levelScoreList.Length; ++j)
        {
            levelScoreList[j] = (int)(areaSum * completeScoringRatioArray[j]);
        }

        if(m_OverrideDefaultScore)
        {
            // With the override on and a three-star score set, two stars sit halfway between one
            // star and three: one star at 6000 and three stars at 30000 give 18000.
            if (m_ThreeStarScore != 0)
            {
                //use this to control the 2 star point before the default scoring ratios
                levelScoreList[1] = (int)((levelScoreList[0] + m_ThreeStarScore) * 0.5f);

                //set the third star points
                levelScoreList[2] = m_ThreeStarScore;
            }
        }

        m_StarScore = levelScoreList;
    }

    public float GetMaxScore()
    {
        return m_MaxScore;
    }

    /// <summary>
    /// Each activation must be matched by CollectedPieceDeactivated, or HasLevelFinished stays
    /// false.
    /// </summary>
    public void CollectedPieceActivated(eLevelObjective lvlObjective)
    {
        ++m_CollectedPiecesActive;

        cObjective obj = GetObjective(lvlObjective);
        if (obj != null)
        {
            obj.AddActiveCollecting();
        }
    }

    /// <summary>
    /// The level-wide count never drops below zero.
    /// </summary>
    public void CollectedPieceDeactivated(eLevelObjective lvlObjective)
    {
        m_CollectedPiecesActive = Mathf.Max(m_CollectedPiecesActive - 1, 0);

        cObjective obj = GetObjective(lvlObjective);
        if (obj != null)
        {
            obj.DecActiveCollecting();
        }
    }

    #region EDITOR FUNCTIONS

    /// <summary>
    /// Writes a levelsettings element. It holds an objectives node with star1 to star3,
    /// overridescore, threestar when overriding, moves and one child per objective, followed by the
    /// gem, ingredient, imp, lava imp and boss settings found on this object. As a side effect, the
    /// imp, lava imp and boss fields are refreshed from the components.
    /// </summary>
    public void LevelExport(XmlDocument xmlData, XmlNode rootNode)
	{
        XmlNode levelSettings = xmlData.CreateElement("levelsettings");

		//OBJECTIVES
		XmlNode objectivesNode = xmlData.CreateElement("objectives");
		for(int i = 0; i < m_StarScore.Length; ++i)
		{
			XmlAttribute xmlScoreSetting = xmlData.CreateAttribute("star" + (i + 1).ToString());

			xmlScoreSetting.Value = m_StarScore[i].ToString();

			objectivesNode.Attributes.Append(xmlScoreSetting);
		}

        // if we have override score need to give a 3 star score that doesnt depend on the number or complexity of the objectives

        XmlAttribute overrideScore = xmlData.CreateAttribute("overridescore");
        // bool.ToString writes "True" or "False", which bool.Parse in LevelImport reads back.
        overrideScore.Value = m_OverrideDefaultScore.ToString();

        objectivesNode.Attributes.Append(overrideScore);

        if (m_OverrideDefaultScore)
        {
            XmlAttribute thirdStarScore = xmlData.CreateAttribute("threestar");
            // The exported three-star value is the third computed threshold, which equals
            // m_ThreeStarScore once CalculateStarScore has applied an override.
            thirdStarScore.Value = m_StarScore[2].ToString();

            objectivesNode.Attributes.Append(thirdStarScore);
        }

		XmlAttribute xmlMoves = xmlData.CreateAttribute("moves");
		xmlMoves.Value = m_Moves.ToString();

		objectivesNode.Attributes.Append(xmlMoves);
		
        for(int i = 0; i < m_Objectives.Count; ++i)
		{
            if (m_Objectives[i] != null)
			    m_Objectives[i].LevelExport(xmlData, objectivesNode);
		}

        levelSettings.AppendChild(objectivesNode);

        //Gem Spawns
        cGemSpawnSettings gemSpawnSettings = GetComponent<cGemSpawnSettings>();
        if (gemSpawnSettings)
        {
            gemSpawnSettings.LevelExport(xmlData, levelSettings);
        }

        //Ingredient Spawns
        cIngredientSpawnSettings [] ingredientSpawnSettings = GetComponents<cIngredientSpawnSettings>();
        // The ingredientsettings element is written only when at least one ingredient component
        // exists.
        if (ingredientSpawnSettings.Length > 0)
        {
            XmlNode ingredientSettings = xmlData.CreateElement("ingredientsettings");

            for (int i = 0; i < ingredientSpawnSettings.Length; ++i)
            {
                ingredientSpawnSettings[i].LevelExport(xmlData, ingredientSettings);
            }

            levelSettings.AppendChild(ingredientSettings);
        }

        //Imp Spawns
        m_ImpSettings = GetComponent<cImpSpawnSettings>();
        if (m_ImpSettings)
        {
            XmlNode impSettings = xmlData.CreateElement("impsettings");

            m_ImpSettings.LevelExport(xmlData, impSettings);

            levelSettings.AppendChild(impSettings);
        }

        //LavaImp Spawns
        m_LavaImpSettings = GetComponent<cLavaImpSpawnSettings>();
        if (m_LavaImpSettings)
        {
            XmlNode lavaImpSettings = xmlData.CreateElement("lavaimpsettings");

            m_LavaImpSettings.LevelExport(xmlData, lavaImpSettings);

            levelSettings.AppendChild(lavaImpSettings);
        }

        m_BossSettings = GetComponent<cBossSettings>();
        if (m_BossSettings != null)
        {
            XmlNode bossSettings = xmlData.CreateElement("bosssettings");

            m_BossSettings.LevelExport(xmlData, bossSettings);

            levelSettings.AppendChild(bossSettings);
        }

        rootNode.AppendChild(levelSettings);
    }

	/// <summary>
	/// Reads settings from /root/levelsettings, always clearing the objective list even when there
	/// is no objectives node. Missing star attributes default to 1000, 2000 and 3000, and malformed
	/// values make int.Parse or bool.Parse throw. Spawn-setting components are destroyed with
	/// DestroyImmediate and recreated only for sections present in the XML, so each import replaces
	/// rather than merges.
	/// </summary>
	public void LevelImport(XmlDocument xmlData)
	{
		XmlNode objectivesNode = xmlData.DocumentElement.SelectSingleNode("/root/levelsettings/objectives");
		m_Objectives.Clear();

		if(objectivesNode != null)
		{
			for(int i = 0; i < m_StarScore.Length; ++i)
			{
				string score_i = "star" + (i + 1).ToString();

				if(objectivesNode.Attributes[score_i] != null)
				{
					m_StarScore[i] = int.Parse(objectivesNode.Attributes[score_i].InnerText);
				}
				else
				{
                    m_StarScore[i] = 1000 * (i + 1);
				}
			}

            //OVERRIDE SCORING

            m_OverrideDefaultScore = false;

            string overrideScore = "overridescore";
            if (objectivesNode.Attributes[overrideScore] != null)
            {
                m_OverrideDefaultScore = bool.Parse(objectivesNode.Attributes[overrideScore].InnerText);
            }
            
            m_ThreeStarScore = 0;
            string threeStars = "threestar";
            if (objectivesNode.Attributes[threeStars] != null)
            {
                m_ThreeStarScore = int.Parse(objectivesNode.Attributes[threeStars].InnerText);
            }

            if (objectivesNode.Attributes["moves"] != null)
			{
				m_Moves = int.Parse(objectivesNode.Attributes["moves"].InnerText);
			}

            // Pet boosts are added on top of the XML value, so m_Moves holds the boosted budget
            // from here on.
            m_Moves += Main.Get<cPetManager>().GetPetBoostValue(eBoosterType.PetExtraMoves);
            m_Moves += Main.Get<cPetManager>().GetPetBoostValue(eBoosterType.PetExtraMoveLucky);

			XmlNodeList xmlObjectiveList = objectivesNode.SelectNodes("objective");

			for(int i = 0; i < xmlObjectiveList.Count; ++i)
			{
				cObjective newObjective = new cObjective();
				newObjective.LevelImport(xmlObjectiveList[i]);

				m_Objectives.Add(newObjective);
			}
            
            //OLD DATA CONVERSION
            LoadOldData(objectivesNode, eLevelObjective.BlueGem, "blue");
            LoadOldData(objectivesNode, eLevelObjective.GreenGem, "green");
            LoadOldData(objectivesNode, eLevelObjective.OrangeGem, "orange");
            LoadOldData(objectivesNode, eLevelObjective.PurpleGem, "purple");
            LoadOldData(objectivesNode, eLevelObjective.RedGem, "red");
            LoadOldData(objectivesNode, eLevelObjective.YellowGem, "yellow");
            LoadOldData(objectivesNode, eLevelObjective.Cobwebs, "cobwebs");

            // Ingredient attributes are numbered from zero: Ingredient1 reads "ingredient0" and
            // Ingredient10 reads "ingredient9".
            for (int i = (int)cGem.eGemTypes.Ingredient1; i <= (int)cGem.eGemTypes.Ingredient10; ++i)
            {
                string tag = "ingredient" + (i - (int)cGem.eGemTypes.Ingredient1);
                LoadOldData(objectivesNode, GetObjectiveIngredientType((cGem.eGemTypes)i), tag);
            }
            LoadOldData(objectivesNode, eLevelObjective.Orbs, "orbs");
            LoadOldData(objectivesNode, eLevelObjective.TreasureChest, "TreasureChest");
        }

        //Gem Spawns
        cGemSpawnSettings gemSpawnSettings = GetComponent<cGemSpawnSettings>();
        if (gemSpawnSettings)
        {
            gemSpawnSettings.LevelImport(xmlData);
        }

        //Ingredient Spawns
        Component[] components = GetComponents(typeof(cIngredientSpawnSettings));

        // Existing ingredient settings are removed first so the XML's list is the only one; one
        // component is then added per ingredientsetting node.
        for(int i = 0; i < components.Length; ++i)
        {
            Component.DestroyImmediate(components[i]);
        }

        XmlNodeList xmlIngredientSpawnList = xmlData.DocumentElement.SelectNodes("/root/levelsettings/ingredientsettings/ingredientsetting");
        if (xmlIngredientSpawnList.Count > 0)
        {
            for (int i = 0; i < xmlIngredientSpawnList.Count; ++i)
            {
                cIngredientSpawnSettings ingredientSpawnSettings = gameObject.AddComponent<cIngredientSpawnSettings>();
                if (ingredientSpawnSettings)
                {
                    ingredientSpawnSettings.LevelImport(xmlIngredientSpawnList[i]);
                }
            }
        }

        //Imp Spawns
        components = GetComponents(typeof(cImpSpawnSettings));

        for (int i = 0; i < components.Length; ++i)
        {
            Component.DestroyImmediate(components[i]);
        }
        // Nulled so CanSpawnImp stays false unless the XML has an impsetting node.
        m_ImpSettings = null;

        XmlNode xmlImpSpawn = xmlData.DocumentElement.SelectSingleNode("/root/levelsettings/impsettings/impsetting");
        if (xmlImpSpawn != null)
        {
            cImpSpawnSettings impSpawnSettings = gameObject.AddComponent<cImpSpawnSettings>();
            if (impSpawnSettings)
            {
                m_ImpSettings = impSpawnSettings;
                impSpawnSettings.LevelImport(xmlData, xmlImpSpawn);
            }
        }

        //need to recreate a lavaimpsettings everytime we edit the level because if it exists
        //when we make one its all done already
        m_LavaImpSettings = GetComponent<cLavaImpSpawnSettings>();
        if (m_LavaImpSettings )
        {
            DestroyImmediate(m_LavaImpSettings);
        }
        m_LavaImpSettings = null;

        XmlNode xmlLavaImpSpawn = xmlData.DocumentElement.SelectSingleNode("/root/levelsettings/lavaimpsettings");
        if (xmlLavaImpSpawn != null)
        {
            cLavaImpSpawnSettings lavaImpSpawnSettings = gameObject.AddComponent<cLavaImpSpawnSettings>();
            if (lavaImpSpawnSettings)
            {
                m_LavaImpSettings = lavaImpSpawnSettings;
                lavaImpSpawnSettings.LevelImport(xmlData, xmlLavaImpSpawn);
            }
        }


        //Boss Spawns
        components = GetComponents(typeof(cBossSettings));

        for (int i = 0; i < components.Length; ++i)
        {
            Component.DestroyImmediate(components[i]);
        }
        // Clearing this makes the level a normal one unless a bosssetting node is found.
        m_BossSettings = null;

        XmlNode xmlBossSpawn = xmlData.DocumentElement.SelectSingleNode("/root/levelsettings/bosssettings/bosssetting");
        if (xmlBossSpawn != null)
        {
            cBossSettings bossSettings = gameObject.AddComponent<cBossSettings>();
            if (bossSettings)
            {
                m_BossSettings = bossSettings;
                bossSettings.LevelImport(xmlBossSpawn);
            }
        }
    }

    /// <summary>
    /// Reads a count attribute in the older attribute format. A missing attribute, or a count of
    /// zero or less, changes nothing. Otherwise the matching objective's count is overwritten or a
    /// new objective is appended, so the attribute wins over a same-type objective node read
    /// earlier.
    /// </summary>
    void LoadOldData(XmlNode objectivesNode, eLevelObjective objective, string tag)
    {
        if (objectivesNode.Attributes[tag] != null)
        {
            int itemCount = int.Parse(objectivesNode.Attributes[tag].InnerText);
            if (itemCount <= 0)
                return;

            cObjective newObjective = GetObjective(objective);
            cObjective justAdded = null;
            if (newObjective == null)
            {
                justAdded = new cObjective();
                newObjective = justAdded;
            }

            newObjective.m_Type = objective;
            newObjective.m_Count = itemCount;

            if (justAdded != null)
            {
                m_Objectives.Add(justAdded);
            }
        }
    }

    /// <summary>
    /// Returns the live list itself, so any change the caller makes affects boss tracking here.
    /// </summary>
    public List<cBoss> GetBossesList()
    {
        return m_Bosses;
    }
    #endregion
}
