/*
 * Runs the puzzle level's reset cycle. The first context change into this component's context
 * queues a reset, and Update carries it out once a cGameBoard exists. The reset re-imports the
 * level, resets each puzzle subsystem and the shared board, objective and booster managers in a
 * fixed order, and then notifies listeners. The class also gives access to the visual root and a
 * seedable random generator for puzzle logic.
 */
using UnityEngine;
using System;
using ElneRex;

/* Component that manages the game state */
public class cPuzzleManager : cBaseListenerManager {
	public cGemManager GemManager;
	public cGemMachine GemMachine;
	public cMatchManager MatchManager;
	public cCobwebManager CobwebManager;
    public cVineManager VineManager;
    public cGameTextManager GameTextManager;
    public cScoreManager ScoreManager;
    public cMoveManager MoveManager;
    public cBossManager BossManager;
	public cAIManager AIManager = null;
	public int m_LastPlayedLevel;
    [HideInInspector] public bool AIActive = false;
    [HideInInspector] public RectTransform m_PlayableAreaPortrait;
    [HideInInspector] public RectTransform m_PlayableAreaLandscape;

    public RectTransform m_PuzzlePlacement;
    System.Random m_PuzzleRandom=null;
    /// <summary>
    /// Only the first ContextChanged transition after Reset or OnInitialise starts a level reset;
    /// later transitions are ignored until this flag is cleared.
    /// </summary>
    public bool m_FirstReset = false;
    private bool m_QueueResetLevelProgress = false;
    /// <summary>
    /// Holds the argument of the latest ResetLevelProgress call until the deferred reset runs, so a
    /// second call before then overwrites the first.
    /// </summary>
    private bool m_IncreaseLevelAttempts = false;

    ////------------------------------------------------------------------------------
    public void Reset()
    {
        m_FirstReset = false;
    }

    protected override void OnInitialise() {
		base.OnInitialise();
        Main.Get<cContextManager>().RegisterListener(OnContextChanged, cBaseListenerManager.ePriority.LOW);
        m_FirstReset = false;
    }

    protected override void OnDeinitialise() {
        base.OnDeinitialise();
        cContextManager contextManager = Main.GetIfExists<cContextManager>();
        // GetIfExists is used because the context manager may already be gone during teardown.
        if (contextManager!=null) { //scene might be changing
            contextManager.UnregisterListener(OnContextChanged, cBaseListenerManager.ePriority.LOW);
        }

    }

    void Update() {

        if (!m_QueueResetLevelProgress) { //Mini-optimisation
            return;
        }
        TryResetLevelProgress();
    }

    private void OnContextChanged() {
        if (Main.Get<cContextManager>().m_State != cContextManager.eState.ContextChanged) {
            return; //Not the transition state
        }
        // The automatic reset passes false, so entering the context does not count as a level
        // attempt.
        if (!m_FirstReset) {

            m_FirstReset = true;
            ResetLevelProgress(false);
        }
    }

    public void ResetLevelProgress(bool increaseLevelAttempts = true) {
        // Returns without queueing anything when this component's context is not the active one.
        if (!GetComponent<cContextMap>().IsMyContext()) {
            return; //A bit of protection to ensure the board always resets
        }

        // Only queues the reset; Update performs it on a later frame.
        m_QueueResetLevelProgress = true;
        m_IncreaseLevelAttempts = increaseLevelAttempts;
    }

    private void TryResetLevelProgress() {

        // The reset stays queued and is retried every frame until a game board exists.
        if (Main.GetIfExists<cGameBoard>() == null) {
            return;
        }

        // The flag is cleared before the resets run, so a ResetLevelProgress call made by a
        // listener queues a fresh reset.
        m_QueueResetLevelProgress = false;
        AIManager.ResetProgress();

        if (AIActive == false) {
            Main.Get<ElneRex.EasyUI.cScreenOrientationHandler>().ForceNotifyListeners();
        }
        
        
        //Game State
        Main.Get<cLevelManager>().ImportLevel();
        // The level is imported before any subsystem resets.
        Main.Get<cLevelObjective>().GetComponent<cGemSpawnSettings>().Initialise();
        //Game State - puzzle object resets
        MatchManager.ResetProgress();
        GemManager.ResetProgress();
        GemMachine.ResetProgress();
        GameTextManager.ResetProgress();
        ScoreManager.ResetProgress();
        VineManager.ResetProgress();
        MoveManager.ResetProgress();
        Main.Get<cBoosterManager>().ResetProgress();
        Main.Get<cGameBoard>().ResetProgress();
        // Passes the queued flag, so attempts increase only for explicit resets and not for the
        // first automatic one.
        Main.Get<cLevelObjective>().ResetProgress(m_IncreaseLevelAttempts);
        BossManager.ResetProgress();
        //Puzzle UI
        m_LastPlayedLevel = Main.Get<cLevelManager>().m_LevelToLoad;
        // The visual root can be null, so the pre-level objectives are shown only when one exists.
        cPuzzleVisualRoot visualRoot = GetVisualRoot();
        if (visualRoot != null) {
            visualRoot.m_PreLevelObjectives.gameObject.SetActive(true);
        }

        // Listeners are notified only after every subsystem has been reset.
        NotifyListeners();

        // Sends an analytics event only for levels up to 10; for level 3 it sends "lvl3 - start".
        if (m_LastPlayedLevel <= 10) {
            Main.Get<cAnalyticsManager>().FTUEFlow("lvl" + m_LastPlayedLevel + " - start");
        }

    }

    public cPopupScorePool GetPopupScorePool() {
        // Assumes the visual root is a cPuzzleVisualRoot; otherwise the cast yields null and the
        // field access fails.
        return (m_VisualRoot as cPuzzleVisualRoot).m_PopupScorePool;
    }

    public Transform GetPopupTextVisualRoot() {
        return (m_VisualRoot as  cPuzzleVisualRoot).m_PopupTextVisualRoot;
    }

    public cPuzzleVisualRoot GetVisualRoot() {
        return m_VisualRoot as cPuzzleVisualRoot;
    }

    public void RegisterPuzzlePlacement(RectTransform source) {
        m_PuzzlePlacement = source;


    }

    public RectTransform GetPuzzlePlacement() {
        return m_PuzzlePlacement;

    }

    public void SetPuzzlePlacementScale(Vector3 localScale) {
    }

    public void SetRandomSeed(int seed ) {
        m_PuzzleRandom = null; //reset
        // Reseeding with the same value makes the later GetPuzzleRandom calls repeat the same
        // sequence.
        m_PuzzleRandom = new System.Random(seed);
    }
    public int GetPuzzleRandom(int from, int to) {
        if (m_PuzzleRandom==null){
            // With no seed set, the generator is seeded lazily from the current tick count cast to
            // int.
            SetRandomSeed((int) System.DateTime.Now.Ticks);
        }
        // The lower bound is inclusive and the upper bound exclusive, so (0, 6) returns 0 to 5.
        return m_PuzzleRandom.Next(from, to);



    }
}
