/*
 * Pools and drives the puzzle board's gem objects: it hands out reusable cGem instances from a
 * main pool that grows on demand, plus fixed pools of collected-gem, collected-ice and
 * thrown-blocker visuals, and keeps a running count of active gems in total and per type. Spawning
 * runs from GetRandomGemSettings, GetIngredientToSpawn or GetSpecialGemForMatch into GetGem, which
 * takes an inactive pooled gem, initialises it and registers it in GemSpawned; SetInactiveGem is
 * the matching release that decrements the counters. Several of these methods write the chosen
 * type into a shared m_GemSettings entry before handing that entry to GetGem, so an entry's
 * m_GemType only holds until the next spawn of that colour. Swaps, shuffles, clears and teleports
 * change tile references and then put the move manager into the falling-and-clearing state, while
 * the AreAny... queries scan the pools so other managers can wait until animations settle.
 */
using UnityEngine;
using System.Collections.Generic;

using ElneRex;
using ElneRex.EasyEvent;
using ElneRex.EasyUI;
using ElneRex.EasyUI.Effects;

[System.Serializable]
public class cGemManager : cPuzzleBehaviour
{
    /// <summary>
    /// Upper bound on the main gem pool. GetFirstInactiveFromMainPool adds one new gem per call
    /// while the list holds fewer than this many, and once it holds 150 it logs an error and
    /// returns null instead of growing further.
    /// </summary>
    private const int m_MainPoolSize = 150;
    public Transform m_MainPool;
    /// <summary>
    /// Parent transform whose children are the collected-gem visuals; GetFreeCollectedGem takes
    /// inactive children from it and AreAnyCollectedObjectivesActive treats any active child as a
    /// collection still in flight.
    /// </summary>
    public Transform m_CollectedPool;
    public Transform m_CollectedIcePool;
    /// <summary>
    /// Parent of the thrown-blocker visuals; Init fills it with five, and TriggerThrownBlockerAtGem
    /// drops the throw when all of them are active.
    /// </summary>
    public Transform m_ThrownBlockerPool;
    public Transform m_IngredientPool;
    /// <summary>
    /// Running total of spawned gems: GemSpawned raises it only when counters are requested,
    /// SetInactiveGem lowers it, and ResetProgress sets it to zero. CheckActiveGemTypeCount
    /// compares the per-type counts against it.
    /// </summary>
    private int m_ActiveGems = 0;

    /// <summary>
    /// Every cGem the manager has created for the board. Gems are never removed; a gem counts as
    /// free while its GameObject is inactive, and most queries below skip inactive entries.
    /// </summary>
    public List<cGem> m_MainGemPool = new List<cGem>();

    /// <summary>
    /// Read only through AllowAllMoves by other code.
    /// </summary>
    public bool m_AllowAllMoves = false;
    public float m_SpecialClearDelay = 1.0f;
    public AnimationCurve m_LineClearGemGlow = new AnimationCurve();

    private bool m_Initialised = false;
    /// <summary>
    /// Counts down every frame in OnUpdate with no floor; CanSpitOutShuffleGem reloads it.
    /// </summary>
    private float m_ShuffleTimer = 0.0f;
    /// <summary>
    /// Stagger for collection animations: ResetCollectTimer adds m_CollectDelay after each launch
    /// and OnUpdate counts it down, so launches in quick succession get rising delays.
    /// </summary>
    private float m_CollectTimer = 0.0f;
    private float m_CollectDelay = 0.1f;

    [SerializeField]
    private List<int> m_ActiveTypeGemCount = new List<int>();

    /// <summary>
    /// Prefab cloned into the main pool; the collected, ice and blocker templates below feed their
    /// own pools in Init.
    /// </summary>
    public cGem m_GemTemplate;
    public cCollectedGem m_CollectedGemTemplate;
    public cIce m_IceTemplate;
    public cCollectedIce m_CollectedIceTemplate;
    public cThrownBlocker m_ThrownBlockerTemplate;

    public cClearColourEffectNode m_ClearColourEffectNodeTemplate;
    public cTeleporterTile m_TeleporterTopTemplate;
    public cTeleporterTile m_TeleporterBottomTemplate;

    public float m_GemDefaultScale = 0.625f;

    /// <summary>
    /// Per-colour settings indexed by the colour enum cast to int. Entries are shared: spawn code
    /// overwrites an entry's m_GemType and then passes the same object to GetGem.
    /// </summary>
    public List<cGemSettings> m_GemSettings = new List<cGemSettings>();

    public cGemMaterial m_ClearAllOfColour;
    public cGemMaterial m_Orb; 

    [Header("RuneStone 1 Light")]
    public cGemMaterial m_RuneStoneCracked;
    public cGemMaterial m_RuneStone;

    [Header("RuneStone 2 Lights")]
    public cGemMaterial m_RuneStoneTwo;
    public cGemMaterial m_RuneStoneTwo_Light_1;
    public cGemMaterial m_RuneStoneTwo_Light_2;

    [Header("RuneStone 3 Lights")]
    public cGemMaterial m_RuneStoneThree;
    public cGemMaterial m_RuneStoneThree_Light_1;
    public cGemMaterial m_RuneStoneThree_Light_2;
    public cGemMaterial m_RuneStoneThree_Light_3;

    [Header("Specials")]
    public cGem.eGemTypes m_FourInARowHorizontalSpecial;
    public cGem.eGemTypes m_FourInARowVerticalSpecial;
    public cGem.eGemTypes m_FiveInARowSpecial;
    public cGem.eGemTypes m_SquareSpecial;
    public cGem.eGemTypes m_LShapeSpecial;
    public cGem.eGemTypes m_TShapeSpecial;

    [Header("Lava Imp")]
    public cGemMaterial m_LavaImp;

    /// <summary>
    /// Ingredient materials in order; GetGemMaterialForGem maps Ingredient1 to index 0, Ingredient2
    /// to index 1 and so on, so the list needs an entry for each ingredient type in use.
    /// </summary>
    public List<cGemMaterial> m_Ingredients = new List<cGemMaterial>();

    [Header("Effects")]
    [Tooltip("This sound effect is played when the gem is collected from the board. Useful for playing sounds when a mushroom hits the bottom etc.")]
    public eIngredientCollectedSFX m_Ingredient1CollectSFX = eIngredientCollectedSFX.None;
    [Tooltip("This sound effect is played when the gem is collected from the board. Useful for playing sounds when a mushroom hits the bottom etc.")]
    public eIngredientCollectedSFX m_Ingredient2CollectSFX = eIngredientCollectedSFX.None;
    [Tooltip("This sound effect is played when the gem is collected from the board. Useful for playing sounds when a mushroom hits the bottom etc.")]
    public eIngredientCollectedSFX m_Ingredient3CollectSFX = eIngredientCollectedSFX.None;
    [Tooltip("This sound effect is played when the gem is collected from the board. Useful for playing sounds when a mushroom hits the bottom etc.")]
    public eIngredientCollectedSFX m_Ingredient4CollectSFX = eIngredientCollectedSFX.None;
    [Tooltip("This sound effect is played when the gem is collected from the board. Useful for playing sounds when a mushroom hits the bottom etc.")]
    public eIngredientCollectedSFX m_Ingredient5CollectSFX = eIngredientCollectedSFX.None;
    [Tooltip("This sound effect is played when the gem is collected from the board. Useful for playing sounds when a mushroom hits the bottom etc.")]
    public eIngredientCollectedSFX m_Ingredient6CollectSFX = eIngredientCollectedSFX.None;
    [Tooltip("This sound effect is played when the gem is collected from the board. Useful for playing sounds when a mushroom hits the bottom etc.")]
    public eIngredientCollectedSFX m_Ingredient7CollectSFX = eIngredientCollectedSFX.None;
    [Tooltip("This sound effect is played when the gem is collected from the board. Useful for playing sounds when a mushroom hits the bottom etc.")]
    public eIngredientCollectedSFX m_Ingredient8CollectSFX = eIngredientCollectedSFX.None;
    [Tooltip("This sound effect is played when the gem is collected from the board. Useful for playing sounds when a mushroom hits the bottom etc.")]
    public eIngredientCollectedSFX m_Ingredient9CollectSFX = eIngredientCollectedSFX.None;
    [Tooltip("This sound effect is played when the gem is collected from the board. Useful for playing sounds when a mushroom hits the bottom etc.")]
    public eIngredientCollectedSFX m_Ingredient10CollectSFX = eIngredientCollectedSFX.None;

    #region GetAndSets

    /// <summary>
    /// Currently selected gem; written only through the SelectedGem setter so the previous
    /// selection is reset to Idle first.
    /// </summary>
    private cGem m_SelectedGem = null;

    /// <summary>
    /// Listener components are added to this GameObject on first registration, so both stay null
    /// until something subscribes.
    /// </summary>
    private cBaseListener m_ShuffleListener = null;
    private cBaseListener m_LifelineListener = null;

    public enum eClearGem
    {
        Collect,
        Destroy
    }

    /// <summary>
    /// Current number of pooled main gems, not the maximum; the maximum is m_MainPoolSize.
    /// </summary>
    private int m_GemPoolSize
    {
        get { return m_MainGemPool.Count; }
    }
    public cGem SelectedGem
    {
        // Assigning any value, including null or the same gem, first returns the old selection to
        // Idle and then clears the match hint, so deselection also removes the hint.
        set
        {
            if (m_SelectedGem)
            {
                m_SelectedGem.SetState(eGemStates.Idle);
            }
            m_SelectedGem = value;
            GetPuzzleManager().MatchManager.ClearHint();
        }
        get { return m_SelectedGem; }
    }

    #endregion

    #region Unity_Functions

    private void Start()
    {
        // Init is guarded by m_Initialised, so calls from here and from ResetProgress create the
        // pools only once.
        Init();
    }
    #endregion

    #region Init

    // Use this for initialization
    private void Init()
    {
        // Early return makes repeated calls harmless; without it each call would add another set
        // of pooled objects and more type-count entries.
        if (m_Initialised)
        {
            return;
        }

        m_Initialised = true;

        m_MainGemPool.Clear();
        // Reserves list space for the maximum pool size so later on-demand growth in
        // GetFirstInactiveFromMainPool does not reallocate.
        m_MainGemPool.Capacity = m_MainPoolSize;
        for (int i = 0; i < m_GemPoolSize; ++i)
        {
            GameObject newObject = CreateNewGem(i, m_GemTemplate.gameObject, m_MainPool);
            cGem gem = newObject.GetComponent<cGem>();
            gem.Init();
            m_MainGemPool.Add(gem);
        }

        // Collected gems and collected ice get twenty each and thrown blockers five; these pools
        // never grow, and the Get... Free methods return null once every child is active.
        for (int i = 0; i < 20; ++i)
        {
            GameObject newGem = CreateNewGem(i, m_CollectedGemTemplate.gameObject, m_CollectedPool);
            newGem.GetComponent<cCollectedGem>().Init();
        }
        for (int i = 0; i < 20; ++i)
        {
            GameObject newIce = CreateNewGem(i, m_CollectedIceTemplate.gameObject, m_CollectedIcePool);
            newIce.GetComponent<cCollectedIce>().Init();
        }
        for (int i = 0; i < 5; ++i)
        {
            GameObject newObject = CreateNewGem(i, m_ThrownBlockerTemplate.gameObject, m_ThrownBlockerPool);
            newObject.GetComponent<cThrownBlocker>().Init();
        }

        // add gem type count entry for each enum type
        for (int i = 0; i < (int)cGem.eGemTypes.Count; ++i)
        {
            m_ActiveTypeGemCount.Add(0);
        }

        // Sets every per-type count to zero after the entries are appended above.
        ZeroActiveGemsOfTypeCount();

    }
    #endregion

    #region Update

    /// <summary>
    /// Clones a template, appends the id to its name to tell pool members apart, and parents it
    /// under the given pool transform; the caller is responsible for calling Init on the component.
    /// </summary>
    private GameObject CreateNewGem(int id, GameObject template, Transform pool)
    {
        GameObject newObject = (GameObject)GameObject.Instantiate(template);
        newObject.name += id;
        newObject.transform.parent = pool;
        return newObject;
    }

    // Update is called once per frame
    public override void OnUpdate()
    {
        // reset shuffle timer
        m_ShuffleTimer -= Time.deltaTime;

        // The collect timer only counts down while positive, so it stops at or just below zero.
        // Example: timer 0.05 with a 0.1 second frame ends at -0.05 and stays there until
        // ResetCollectTimer adds to it. The shuffle timer above has no such stop.
        if(m_CollectTimer > 0)
        {
            m_CollectTimer -= Time.deltaTime;
        }
    }
    #endregion

    #region Functions

    public bool AllowAllMoves()
    {
        return m_AllowAllMoves;
    }

    /// <summary>
    /// Returns a random GameObject based on the available gems.  This includes specials.
    /// </summary>
    /// <param name="availableGems"></param>
    /// <returns></returns>
    public GameObject GetRandomGem(List<cSpawnSetting> availableGems)
    {
        return GetGem(GetRandomGemSettings(availableGems));
    }

    /// <summary>
    /// Returns a random Gem Setting based on the available gems.  This includes specials.
    /// </summary>
    /// <param name="availableGems"></param>
    /// <returns></returns>
    public cGemSettings GetRandomGemSettings(List<cSpawnSetting> availableGems)
    {
        // Read once so the same answer drives both the orb pruning below and the Standard override
        // after the pick.
        bool bIsLevelFinished = Main.Get<cLevelObjective>().HasLevelFinished();
        
        if (bIsLevelFinished)
        {
            // This clears the caller's own list, not a copy, so after a finished level with only
            // an orb left the spawn settings pick from an empty list.
            if (availableGems.Count == 1 && availableGems[0].m_Type == cGem.eGemTypes.Orb)
            {
                // level objective is complete and at this point there's nothing else left to spawn
                // apart from an orb which the game will auto collect
                availableGems.Clear();
            }
        }
        // The spawn settings component on the level objective chooses which entry to spawn; a null
        // result falls through to return null.
        cSpawnSetting gemSpawn = Main.Get<cLevelObjective>().GetComponent<cGemSpawnSettings>().GetRandomGem(availableGems);

        if (gemSpawn != null)
        {
            // A colour of -1 or Any maps to the first settings entry. Example: a spawn setting
            // with colour Any and type Bomb uses m_GemSettings[0] and that entry's colour.
            int colourIndex = (int)gemSpawn.m_Colour;
            if (colourIndex == -1 || (int)gemSpawn.m_Colour == (int)cGem.eGemColour.Any)
            {
                colourIndex = 0;
            }
            // Writes into the shared entry, so the returned object carries this type until the
            // next spawn of this colour overwrites it.
            m_GemSettings[colourIndex].m_GemType = gemSpawn.m_Type;

            // Once the level is finished every spawn becomes a Standard gem, whatever type was
            // picked.
            if(bIsLevelFinished)
            {
                m_GemSettings[colourIndex].m_GemType = cGem.eGemTypes.Standard;
            }
            return m_GemSettings[colourIndex];
        }

        
        // Null reaches GetGem(cGemSettings), which logs an error and returns null.
        return null;
    }

    // Not efficient, but only used on start up
    private cGem GetFirstInactive(Transform pool)
    {
        Debug.Log("Don't Use this - it's inefficient");

        return null;
    }

    private cGem GetFirstInactiveFromMainPool()
    {
        // Linear scan for the first inactive pooled gem; reuse comes before growth, so the pool
        // only grows when every existing gem is active.
        int count = m_MainGemPool.Count;

        for (int i = 0; i < count; ++i)
        {
            if (!m_MainGemPool[i].gameObject.activeSelf)
            {
                return m_MainGemPool[i];
            }
        }

        // no free, but do we need to expand the pool?
        if (count < m_MainPoolSize)
        {
            // Grows the pool by one gem, named with the current pool size, and hands it straight
            // out already initialised.
            GameObject newObject = CreateNewGem(m_GemPoolSize, m_GemTemplate.gameObject, m_MainPool);
            cGem gem = newObject.GetComponent<cGem>();
            gem.Init();
            m_MainGemPool.Add(gem);
            return gem;
        }

        // should never happen, if the capacity is correct!
        Debug.LogError("Exceeded max capacity of Gem Pool - need to adapt capacity or resize!");

        // Reached only with 150 active gems; GetGem passes the null on to its caller.
        return null;
    }

    /// <summary>
    /// returns a gems game object
    /// </summary>
    /// <returns></returns>
    public GameObject GetGem( cGem.eGemColour colour, cGem.eGemTypes type, bool incrementCounters = true )
    {
        // Spawning takes a pooled gem, initialises it with colour and type, then registers it.
        // When incrementCounters is false the gem is initialised with the inverted flag and the
        // active counters are left untouched, which the spell-slide and teleport copies rely on.
        cGem gem = GetFirstInactiveFromMainPool();
        if (gem == null)
        {
            return null;
        }
        gem.Init(colour, type, !incrementCounters );
        GemSpawned( gem, incrementCounters );
        return gem.gameObject;
    }

    // overload
    public GameObject GetGem( cGemSettings gemSettings )
    {
        if(gemSettings == null)
        {
            Debug.LogError("Gem Settings are null");
            return null;
        }

        // Uses whatever m_GemType the shared settings entry holds at call time, so callers set it
        // just before calling.
        return GetGem(gemSettings.m_Colour, gemSettings.m_GemType);
    }

    public void GemSpawned(cGem newGem, bool incrementCounters = true)
    {
        // Counters are raised only for counted spawns, then CheckActiveGemTypeCount rebuilds the
        // per-type counts if their sum has drifted from the total.
        if (incrementCounters)
        {
            m_ActiveGems++;
            m_ActiveTypeGemCount[(int)newGem.m_Type]++;
            CheckActiveGemTypeCount();
        }

        // Clear-all-of-colour gems, orbs and rune stones are forced colourless after Init, so
        // colour-based counts and GetRandomActiveColour skip them.
        if (newGem.m_Type == cGem.eGemTypes.ClearAllOfColour || newGem.IsAnOrb() || newGem.IsARuneStone())
        {
            // force these to be colourless gems
            newGem.m_GemColour = cGem.eGemColour.None;
        }

        // Every type between Ingredient1 and Ingredient10 in enum order is treated as an
        // ingredient and made colourless.
        if (newGem.m_Type >= cGem.eGemTypes.Ingredient1 && newGem.m_Type <= cGem.eGemTypes.Ingredient10)
        {
            newGem.m_GemColour = cGem.eGemColour.None;
        }

        // Activated before the state is set, so the gem is live when it enters Idle.
        newGem.SetActivated(true);
        newGem.SetState(eGemStates.Idle);
        
    }

    /// <summary>
    /// returns a specific ingredient gems game object
    /// </summary>
    /// <returns></returns>
    public GameObject GetIngredientToSpawn(bool intialSpawn)
    {
        // The spawn settings choose the ingredient; the colour mapping and the shared-entry write
        // match GetRandomGemSettings, without the level-finished handling.
        cSpawnSetting gemSpawn = Main.Get<cLevelObjective>().GetComponent<cGemSpawnSettings>().GetIngredientToSpawn(intialSpawn);
        if (gemSpawn != null)
        {
            int colourIndex = (int)gemSpawn.m_Colour;
            if (colourIndex == -1 || (int)gemSpawn.m_Colour == (int)cGem.eGemColour.Any)
            {
                colourIndex = 0;
            }
            m_GemSettings[colourIndex].m_GemType = gemSpawn.m_Type;
            return GetGem(m_GemSettings[colourIndex]);
        }

        return null;
    }

    /// <summary>
    /// Deactivates the gem. Physically, and logically. Updates all neccessary booleans.
    /// </summary>
    /// <param name="inactiveGem"></param>
    public void SetInactiveGem(cGem inactiveGem, bool bWasCollected = true)
    {
        // Release counterpart of GemSpawned. It decrements both counters unconditionally, so
        // releasing a gem that was never counted (the uncounted copies from GetGem) or releasing
        // twice pushes the counts down; CheckActiveGemTypeCount then ignores negative entries in
        // its sum.
        m_ActiveGems--;
        m_ActiveTypeGemCount[(int)inactiveGem.m_Type]--;
        if(bWasCollected)
        {
            // Only collected gems are reported to the spawn settings; passing false releases the
            // gem without that report.
            Main.Get<cLevelObjective>().GetComponent<cGemSpawnSettings>().CollectedType(inactiveGem.m_Type);
        }
        CheckActiveGemTypeCount();
        // The gem is left in the COUNT state; deactivating its GameObject is up to the caller, as
        // ClearGem's Destroy path does before calling here.
        inactiveGem.SetState( eGemStates.COUNT );
    }
    #endregion

    #region Swapping

    public void SwapGems(cGem gemA, cGem gemB)
    {
        // Player swap flow: reject when moves are blocked, when either gem is missing or
        // immovable, when the tiles are not neighbours, or when vines forbid it; then try a
        // special-gem combine, and otherwise test whether the swap makes a match before animating.
        if(!GetPuzzleManager().MoveManager.CanMove())
        {
            return;
        }

        if (gemA == null || gemB == null || !gemA.CanBeMoved() || !gemB.CanBeMoved())
        {
            return;// null gems, or gems that shouldn't be moved
        }

        // get how far away
        if (Mathf.Abs(gemA.Tile.m_Row - gemB.Tile.m_Row) > 1
            || Mathf.Abs(gemA.Tile.m_Column - gemB.Tile.m_Column) > 1)
        {
            // Tiles more than one row or one column apart end the swap and only request a fresh
            // possible-match check. Tiles within one row and one column pass, diagonal neighbours
            // included.
            GetPuzzleManager().MatchManager.SetCheckForPossibleMatches();
            return;
        }
        if(!GetPuzzleManager().VineManager.CanSwapGems(gemA, gemB))
        {
            return;
        }

        // Any hint on screen is cleared before the swap is acted on.
        GetPuzzleManager().MatchManager.ClearHint();

        // When CanCombineGems is true one of the two branches below always returns, because
        // together they cover the same cases as the end of CanCombineGems.
        if (CanCombineGems(gemA, gemB))
        {
            // if the player is clearing the colour manually, and this gem is selected, trigger the clear as the min gem
            if (gemA.m_Type == cGem.eGemTypes.ClearAllOfColour || gemB.m_Type == cGem.eGemTypes.ClearAllOfColour)
            {
                // The selected gem records the other gem's tile as its temporary tile; when gemA
                // is not the selection, gemB records gemA's tile instead.
                if (gemA == m_SelectedGem)
                {
                    gemA.m_TempTile = gemB.Tile;
                }
                else
                {
                    gemB.m_TempTile = gemA.Tile;
                }
                gemA.SetStateCombine(gemB, true);

                // A combine counts as a move, and a possible-match check is requested for the
                // board afterwards.
                GetPuzzleManager().MoveManager.MoveMade();
                GetPuzzleManager().MatchManager.SetCheckForPossibleMatches();
                return;
            }
            else if(gemA.m_Type != cGem.eGemTypes.Standard && gemB.m_Type != cGem.eGemTypes.Standard && !gemA.IsANaughtyImp() && !gemB.IsANaughtyImp())
            {
                // otherwise just combine them
                if (gemA == m_SelectedGem)
                {
                    gemA.m_TempTile = gemB.Tile;
                }
                else
                {
                    gemB.m_TempTile = gemA.Tile;
                }
                gemA.SetStateCombine(gemB, true);

                GetPuzzleManager().MoveManager.MoveMade();
                GetPuzzleManager().MatchManager.SetCheckForPossibleMatches();
                return;
            }
        }

        // check to see if this would be a valid move and change the state.
        // swap the gem colours first, then check
        cGem.eGemColour gemAColour = gemA.m_GemColour;
        // Trial swap: colour and type are exchanged in place, CheckMatch is run on each gem
        // without acting on the result, and the original values are restored before any tile
        // changes. Only colour and type move, so the match check sees the swapped board while the
        // gems still sit on their old tiles.
        cGem.eGemTypes gemAType = gemA.m_Type;

        gemA.m_GemColour = gemB.m_GemColour;
        gemA.m_Type = gemB.m_Type;

        gemB.m_GemColour = gemAColour;
        gemB.m_Type = gemAType;


        bool isValid = true;
        // Both flags false means this is a query only; gemB is checked only if gemA forms no
        // match.
        isValid = GetPuzzleManager().MatchManager.CheckMatch(gemA, false, false) > 0;
        if (!isValid)
        {
            isValid = GetPuzzleManager().MatchManager.CheckMatch(gemB, false, false) > 0;
        }

        // Restores the originals; gemA still holds gemB's values here, so gemB gets its own back
        // first and gemA is restored from the saved copies.
        gemB.m_GemColour = gemA.m_GemColour;
        gemB.m_Type = gemA.m_Type;

        gemA.m_GemColour = gemAColour;
        gemA.m_Type = gemAType;

        // Captures gemA's tile before anything moves so gemB can be sent there.
        cTile centerTile = gemA.Tile;
        // Clearing the selection resets the previously selected gem to Idle and clears the hint
        // before the swap animation begins.
        SelectedGem = null;
        // Both gems get the swap state with the validity result; the third argument marks gemA as
        // the leading gem.
        gemA.SetStateSwap(gemB.Tile, isValid, true);
        gemB.SetStateSwap(centerTile, isValid, false);

        // verify move
        if (isValid)
        {
            // swap tiles
            centerTile = gemA.Tile;
            // Tile references are exchanged only for a valid move, and the transforms are snapped
            // to the new tile positions straight away.
            gemA.Tile = gemB.Tile;
            gemB.Tile = centerTile;
            // set gem position
            gemA.transform.position = gemA.GetTilePosition();
            gemB.transform.position = gemB.GetTilePosition();

            // only allow it is the move succeeds
            GetPuzzleManager().MatchManager.MoveMade(gemA, gemB);
            GetPuzzleManager().MoveManager.MoveMade();
            // Matches are rechecked with the acting flag set, once from each gem, now that both
            // sit on their new tiles.
            GetPuzzleManager().MatchManager.CheckMatch(gemA, true, false);
            GetPuzzleManager().MatchManager.CheckMatch(gemB, true, false);

            // are there any tutorial gems, reset them all
            DisableTutorialGems();
        }
        else
        {
            // board max freefall timer
            ElneRex.Main.Get<cGameBoard>().SetAreAllGemsIdle();
            // An invalid swap leaves the tiles unchanged and puts the board into the
            // falling-and-clearing state, so the swap animation plays out through the usual settle
            // cycle.
            GetPuzzleManager().MoveManager.SetState(eMoveState.GemsFallingAndClearing);
        }
        // Every path that reaches the swap animation requests a new possible-match check.
        GetPuzzleManager().MatchManager.SetCheckForPossibleMatches();
    }

    /// <summary>
    /// This checks to see if two gems can combine to create a special.
    /// </summary>
    /// <param name="gemA"></param>
    /// <param name="gemB"></param>
    /// <returns></returns>
    public bool CanCombineGems(cGem gemA, cGem gemB)
    {
        //both gems need to not be locked for combining
        bool bCanCombine = gemA.CanBeCombined() && gemB.CanBeCombined();

        // if not - return false
        if(!bCanCombine)
        {
            // Either gem being unable to combine rules out a combine before the vine and tutorial
            // checks run.
            return false;
        }

        // check that the move will allow it!
        if (! GetPuzzleManager().VineManager.CanMoveBetweenTiles(gemA.Tile, gemB.Tile))
        {
            // Vines between the two tiles block a combine even when both gems could combine.
            return false;
        }

        // is this move valid for a tutorial?
        bool bTutorialOnly = false;
        // Tutorial rule: if either gem is highlighted, both must be highlighted, so during a
        // tutorial only the scripted pair can combine.
        if(gemA.m_TutorialHighlight == cBaseManager.VisibilityState.Show || gemB.m_TutorialHighlight == cBaseManager.VisibilityState.Show)
        {
            bTutorialOnly = true;
        }

        if(bTutorialOnly)
        {
            // is one of these the only active tutorial move?
            if(gemA.m_TutorialHighlight != cBaseManager.VisibilityState.Show || gemB.m_TutorialHighlight != cBaseManager.VisibilityState.Show)
            {
                // not valid!
                return false;
            }
        }

        // if so - check what special it creats

        // standard
        if (gemA.m_Type == cGem.eGemTypes.ClearAllOfColour)
        {
            // A clear-all-of-colour gem combines with any partner that passed the checks above,
            // including a Standard gem.
            return true;
        }
        if (gemB.m_Type == cGem.eGemTypes.ClearAllOfColour)
        {
            return true;
        }
        // NOTE: if naughty imp, cannot combine gems
        if(gemA.m_Type != cGem.eGemTypes.Standard && gemB.m_Type != cGem.eGemTypes.Standard && !gemA.IsANaughtyImp() && !gemB.IsANaughtyImp())
        {
            // Otherwise both gems must be specials and neither may be a Naughty Imp. Example:
            // RowClear with Bomb gives true, Standard with Bomb gives false.
            return true;
        }

        return false;
    }

    /// <summary>
    /// Visually move the gems and set the tile references.
    /// </summary>
    /// <param name="gemA"></param>
    /// <param name="gemB"></param>
    public void ForceSwapGems(cGem gemA, cGem gemB, float speed = 1.0f)
    {
        // Scripted swap: no move-manager, vine, combine or match-validity checks, and the swap is
        // always treated as valid. It shares the same neighbour test as SwapGems but returns
        // silently when it fails.
        if (gemA == null || gemB == null || !gemA.CanBeMoved() || !gemB.CanBeMoved())
        {
            return;// null gems, or gems that shouldn't be moved
        }
        // get how far away
        if (Mathf.Abs(gemA.Tile.m_Row - gemB.Tile.m_Row) > 1
            || Mathf.Abs(gemA.Tile.m_Column - gemB.Tile.m_Column) > 1)
        {
            return;
        }

        cTile centerTile = gemA.Tile;
        SelectedGem = null;
        // The speed factor is passed to both swap animations.
        gemA.SetStateSwap(gemB.Tile, true, true, speed);
        gemB.SetStateSwap(centerTile, true, false, speed);

        // swap tiles
        centerTile = gemA.Tile;
        // Tiles are exchanged and transforms snapped immediately, as in a valid player swap.
        gemA.Tile = gemB.Tile;
        gemB.Tile = centerTile;
        // set gem position
        gemA.transform.position = gemA.GetTilePosition();
        gemB.transform.position = gemB.GetTilePosition();

        // only allow it is the move succeeds
        GetPuzzleManager().MatchManager.MoveMade(gemA, gemB);

    }
    #endregion

    #region Matches

    public GameObject GetSpecialGemForMatch(cMatch match)
    {
        cGemSettings specialGem = null;
        if((int)match.m_Colour >= m_GemSettings.Count || (int)match.m_Colour <= -1)
        {
            // illegal move
            return null;
        }
        // The range check above rejects colours outside the settings list, which covers None when
        // its value is -1. The entry is shared, so the type written below replaces any earlier
        // one.
        specialGem = m_GemSettings[(int)match.m_Colour];

        // Three of a kind and None give no special. A match type not listed keeps whatever
        // m_GemType the shared entry held before, and that type is spawned.
        switch (match.m_Type)
        {
            case eMatchType.ThreeOfAKind:
                return null;
            case eMatchType.Square:
                specialGem.m_GemType = m_SquareSpecial;
                break;
            case eMatchType.FourOfAKind:
                // A four-in-a-row picks the vertical or horizontal special from the match
                // direction.
                if (match.m_Vertical)
                {
                    specialGem.m_GemType = m_FourInARowVerticalSpecial;
                }
                else
                {
                    specialGem.m_GemType = m_FourInARowHorizontalSpecial;
                }
                break;
            case eMatchType.LShape:
                specialGem.m_GemType = m_LShapeSpecial;
                break;
            case eMatchType.TShape:
                specialGem.m_GemType = m_TShapeSpecial;
                break;
            case eMatchType.FiveOfAKind:
                specialGem.m_GemType = m_FiveInARowSpecial;
                break;
            case eMatchType.None:
                return null;
        }

        // Spawns through the settings overload, so the new special is counted in GemSpawned.
        return GetGem(m_GemSettings[(int)match.m_Colour]);
    }
    #endregion

    #region Shuffle

    public void TriggerShuffle()
    {
        // The AI manager is told about the shuffle before the board checks below, so it is
        // informed even when the shuffle is skipped.
        if(GetPuzzleManager().AIActive)
        {
            GetPuzzleManager().AIManager.Shuffle();
        }

        // shuffle the board - preferably check for gems that have a min of 3 below them - will need to restart to avoid indexOutOfEx
        // if a special is in the way, just return
        int count = m_MainGemPool.Count;
        // Any active clear-all-of-colour gem cancels the whole shuffle, before any gem moves, so
        // no effect, state change or listener notification happens in that case.
        for (int i = 0; i < count; ++i)
        {
            cGem gem = m_MainGemPool[i];

            // do not shuffle if one of the gems is a gem change gem!
            if (gem && gem.gameObject.activeSelf && gem.m_Type == cGem.eGemTypes.ClearAllOfColour)
            {
                return;
            }
        }


        // Distinct tiles currently held by gems that may be shuffled; they are dealt back out to
        // those same gems, so frozen gems, imps, ingredients, orbs and rune stones keep their
        // places.
        List<cTile> tileAccess = new List<cTile>();

        int numberOfGemsToMove = 0;
        for (int i = 0; i < count; ++i)
        {
            cGem gem = m_MainGemPool[i];
            if (CanShuffleGem(gem) )
            {
                numberOfGemsToMove++;
                if (!tileAccess.Contains(gem.Tile))
                {
                    tileAccess.Add(gem.Tile);
                }
            }
        }

        // Retries until no tile forms a match, or for up to 1000 attempts; after the last attempt
        // the final arrangement is kept even if it still has matches.
        int shuffleAttempts = 0;
        int matchCount = 0;
        do
        {
            shuffleAttempts++;
            // Each attempt deals from a fresh copy, removing each tile once it is given out, so no
            // two shufflable gems receive the same tile in one pass.
            List<cTile> tileAccessCopy = new List<cTile>(tileAccess);
            for (int i = 0; i < count; ++i)
            {
                cGem gem = m_MainGemPool[i];
                if (CanShuffleGem(gem) )
                {
                    // find random tile and remove
                    int tileId = GetPuzzleManager().GetPuzzleRandom(0, tileAccessCopy.Count);
                    // An index into the remaining copy comes from the puzzle's own random source;
                    // the chosen tile is assigned and removed so the copy shrinks by one per gem.
                    gem.Tile = tileAccessCopy[tileId];
                    tileAccessCopy.RemoveAt(tileId);
                    // The Shuffling state animates the gem to its newly assigned tile.
                    gem.SetState(eGemStates.Shuffling);
                }
            }

            matchCount = 0;
            // Checks each shuffled tile's gem without acting on the result and stops at the first
            // match, which forces another attempt.
            for (int i = tileAccess.Count - 1; i >= 0; --i)
            {
                matchCount = GetPuzzleManager().MatchManager.CheckMatch(tileAccess[i].GetGem(), false, true);
                if (matchCount > 0)
                {
                    break;
                }
            }
        }
        while (matchCount > 0 && shuffleAttempts < 1000);


        // After the loop the effect plays, the board enters falling-and-clearing, a possible-match
        // check is requested, and shuffle listeners are notified.
        Main.Get<cFxManager>().TriggerEffect(eEffects.Shuffle, Main.Get<cGameBoard>().transform);
        Main.Get<cGameBoard>().SetAreAllGemsIdle();
        GetPuzzleManager().MoveManager.SetState(eMoveState.GemsFallingAndClearing);
        GetPuzzleManager().MatchManager.SetCheckForPossibleMatches();
        NotifyShuffle();
    }

    public bool CanShuffleGem(cGem gem)
    {
        // A gem takes part in a shuffle only if it exists, is active, sits on a tile, and is not
        // an ingredient, orb, rune stone, frozen or a Naughty Imp.
        if (gem == null)
        {
            return false;
        }
        if (!gem.gameObject.activeSelf)
        {
            return false;
        }
        if (gem.Tile == null)
        {
            return false;
        }
        if (gem.IsAnIngredient())
        {
            return false;
        }
        if (gem.IsAnOrb())
        {
            return false;
        }
        if (gem.IsARuneStone())
        {
            return false;
        }
        if (gem.IsFrozen())
        {
            return false;
        }
        if (gem.IsANaughtyImp())
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Determine if enough time has passed to trigger another shuffle.
    /// </summary>
    /// <returns></returns>
    public bool CanSpitOutShuffleGem(float nextDelay)
    {
        // Gate for repeated shuffles: returns true once the timer has run out and reloads it with
        // nextDelay. Example: with nextDelay 2 a call returns true, then calls return false for
        // about two seconds of updates.
        if (m_ShuffleTimer <= 0.0f)
        {
            m_ShuffleTimer = nextDelay;

            return true;
        }
        return false;
    }
    #endregion

    #region Special_Gem_Trigger
    public bool ClearGem(int Row, int Column, eClearGem collectGem = eClearGem.Collect)
    {
        // Looks up the tile at the coordinates and delegates to the gem overload; false when there
        // is no tile or the tile has no gem.
        cTile gemTile = Main.Get<cGameBoard>().GetTile(Row, Column);
        if (gemTile)
        {
            cGem gem = gemTile.GetGem();
            if (gem)
            {
                return ClearGem(gem, collectGem);
            }
        }
        return false;
    }
    public bool ClearGem(cGem gem, eClearGem collectGem = eClearGem.Collect)
    {
        // Gems that refuse CanBeCleared(false) are left alone and the method returns false without
        // changing board state.
        if (gem && gem.CanBeCleared(false))
        {
            // Lava imps handle their own clearing and bypass the match and destroy paths.
            if (gem.IsALavaImp())
            {
                gem.ClearGem();
                return true;
            }

            // Particles attached to the gem are released before it is matched or destroyed.
            Main.Get<cFxManager>().ReleaseAllParticlesOnObject(gem.gameObject);


            // activate the special?
            if (collectGem == eClearGem.Collect)
            {
                // Collect wraps the gem in a one-gem match carrying its colour and type and queues
                // it with the match manager, so the normal match handling performs the clear,
                // including any special it triggers.
                cMatch match = new cMatch();
                match.m_Gems.Add(gem);
                match.m_Colour = gem.m_GemColour;
                match.m_GemType = gem.m_Type;
                GetPuzzleManager().MatchManager.AddMatch(GetPuzzleManager().MatchManager.m_Matches, match, false);

                Main.Get<cGameBoard>().SetAreAllGemsIdle();
                GetPuzzleManager().MoveManager.SetState(eMoveState.GemsFallingAndClearing);
                return true;
            }
            else if (collectGem == eClearGem.Destroy)
            {
                // destroy in place
                Main.Get<cFxManager>().TriggerEffect(eEffects.PieceDestroyed, gem.transform);
                // Destroy removes the gem in place: effect, deactivate, detach from its tile, and
                // release through SetInactiveGem with the default collected flag, which still
                // reports the type to the spawn settings.
                gem.gameObject.SetActive(false);
                gem.Tile = null;
                GetPuzzleManager().GemManager.SetInactiveGem(gem);
            }


            // Only the Destroy path reaches here; it updates board state like Collect but returns
            // false, so true means a lava imp clear or a queued collect.
            Main.Get<cGameBoard>().SetAreAllGemsIdle();
            GetPuzzleManager().MoveManager.SetState(eMoveState.GemsFallingAndClearing);
        }
        return false;
    }

    public cGem CreateGemCopyForSpellSlide( cGem gem, cTile targetTile )
    {
        // Builds a second, uncounted gem of the same colour and type on the target tile; both
        // original and copy are masked while the copy slides in.
        gem.SetMaskOnSpecialPiece(true);

        cGem gemSource = GetGem(gem.m_GemColour, gem.m_Type, false).GetComponent<cGem>();
        cGameBoard gameBoard = Main.Get<cGameBoard>();
        gameBoard.SpawnGemForSpellSlide(targetTile, gemSource);

        // The copy inherits an active auto-collect timer so it keeps the original's countdown.
        if (gem.IsAutoCollectActive())
        {
            gemSource.SetAutoCollect(gem.m_AutoCollectTimer);
        }


        gemSource.SetMaskOnSpecialPiece(true);

        return gemSource;
    }
    #endregion

    #region Teleporter
    public bool TeleportGem(cTile sourceTile, cTile targetTile)
    {
        // Teleport only starts if the gem accepts the falling-to-teleporter state; otherwise
        // nothing changes and false lets the caller retry later.
        cGem gem = sourceTile.GetGem();
        if( !gem.SetStateFallingToTeleporter() )
        {
            // not ready to fall down the tele yet, cnacel
            return false;
        }
        // Records where the original falls from before the copy is made.
        gem.m_TeleporterPosition = gem.GetTilePosition();
        gem.SetMaskOnSpecialPiece(true);

        // get a blank copy
        cGem gemSource = GetGem(gem.m_GemColour, gem.m_Type, false).GetComponent<cGem>();
        cGameBoard gameBoard = Main.Get<cGameBoard>();
        // The uncounted copy is placed at the target tile; the original's own tile is emptied
        // below, so the counters still reflect one gem.
        gameBoard.SpawnGemInTeleport(targetTile, gemSource);

        // teleporter gems cannot be matched to make specials, but they
        // can be matched

        // if the original gem uses auto collect, the teleport needs it
        if (gem.IsAutoCollectActive())
        {
            gemSource.SetAutoCollect(gem.m_AutoCollectTimer);
        }


        gemSource.SetMaskOnSpecialPiece(true);
        // The copy's teleporter position is the target tile, the original's is its source tile;
        // both are masked during the transition.
        gemSource.m_TeleporterPosition = targetTile.transform.position;
        // Emptying the source tile lets gems above it fall, which the falling-and-clearing state
        // set next picks up.
        sourceTile.ClearGem();

        // mark the level as falling and clearing
        GetPuzzleManager().MoveManager.SetState(eMoveState.GemsFallingAndClearing);

        // fx
        cFxManager fxManager = Main.Get<cFxManager>();
        fxManager.TriggerEffect(eEffects.TeleporterTrigger, sourceTile.transform);
        fxManager.TriggerEffect(eEffects.TeleporterTrigger, targetTile.transform);

        Main.Get<cAudioManager>().PlaySound((int)(cAudioManager.eSFX.Gem_Teleport));

        return true;
    }

    #endregion

    #region Gem Change
    public void ChangeAllGemsOfColour( cGem.eGemColour colour, cGem.eGemTypes type )
    {
        // Changing to Standard is ignored. Each call adds a new cGemChange component to this
        // GameObject, so several changes can run at once.
        if( type == cGem.eGemTypes.Standard )
        {
            return;
        }

        cGemChange gemChange = gameObject.AddComponent<cGemChange>();
        gemChange.StartGemChange( colour, type );
    }
    public void StartGemChange( int count, List<cGem.eGemTypes> types, float delay = 0.0f )
    {
        // The random variant passes the delay by name; it also runs on its own new component.
        cGemChange gemChange = gameObject.AddComponent<cGemChange>();
        gemChange.StartRandomGemChange( count, types, delay: delay );
    }
    public bool AreAnyGemsChanging()
    {
        // Any cGemChange component on this object counts as a change in progress, as does any
        // active gem in the Changing state.
        if( gameObject.GetComponents<cGemChange>().Length > 0 )
        {
            return true;
        }

        int count = m_MainGemPool.Count;
        for( int i = 0; i < count; ++i )
        {
            cGem gem = m_MainGemPool[i];
            if( gem && gem.gameObject.activeSelf )
            {
                if( gem.IsInState( eGemStates.Changing ) )
                {
                    return true;
                }
            }
        }

        return false;
    }
    #endregion

    #region Teleporter

    public bool AreAnyTilesReadyToTeleport()
    {
        // Same component test as AreAnyGemsChanging, so a running gem change also reports
        // teleporting as in progress.
        if (gameObject.GetComponents<cGemChange>().Length > 0)
        {
            return true;
        }

        int count = m_MainGemPool.Count;
        for (int i = 0; i < count; ++i)
        {
            cGem gem = m_MainGemPool[i];
            // A gem counts only if it is active, movable and on a tile that reports it is going to
            // teleport.
            if (gem && gem.gameObject.activeSelf && gem.CanBeMoved() && gem.Tile && gem.Tile.IsGoingToTeleport())
            {
                return true;
            }
        }

        return false;
    }

    public bool AreAnyGemsAutoCollecting()
    {
        // Also true while a gem change component exists, before any gem is checked for
        // auto-collect.
        if (gameObject.GetComponents<cGemChange>().Length > 0)
        {
            return true;
        }

        int count = m_MainGemPool.Count;
        for (int i = 0; i < count; ++i)
        {
            cGem gem = m_MainGemPool[i];
            if (gem && gem.gameObject.activeSelf && gem.IsAutoCollectActive())
            {
                return true;
            }
        }

        return false;
    }

    #endregion

    #region Thrown Blocker
    public bool AreAnyBlockersBeingThrown()
    {
        // Scans the thrown-blocker pool directly; any active child counts as a blocker in flight.
        int count = m_ThrownBlockerPool.childCount;
        for (int i = 0; i < count; ++i)
        {
            cThrownBlocker blocker = m_ThrownBlockerPool.GetChild(i).GetComponent<cThrownBlocker>();
            if (blocker && blocker.gameObject.activeSelf)
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region Naughty Imp

    public bool AreAnyImpsWaitingToMove()
    {
        int count = m_MainGemPool.Count;

        for (int i = 0; i < count; ++i)
        {
            cGem gem = m_MainGemPool[i];
            if (gem && gem.gameObject.activeSelf)
            {
                // True while any active gem reports an imp waiting to move or moving.
                if (gem.IsImpWaitingToMove() || gem.IsImpMoving())
                {
                    return true;
                }
            }
        }

        return false;
    }
    #endregion

    #region LavaImp

    public bool IsLavaImpWaitingOrMoving()
    {
        // are any imps waiting to move
        int count = m_MainGemPool.Count;
        for (int i = 0; i < count; ++i)
        {
            cGem gem = m_MainGemPool[i];
            if (gem && gem.gameObject.activeSelf)
            {
                // Same scan as the Naughty Imp check, asking each active gem about lava-imp
                // movement.
                if (gem.IsLavaImpWaitingOrMoving())
                {
                    return true;
                }
            }
        }

        return false;
    }
    #endregion

    #region Spell Slide
    public bool AreAnyGemsWaitingToSpellSlide()
    {
        int count = m_MainGemPool.Count;

        for( int i = 0; i < count; ++i )
        {
            cGem gem = m_MainGemPool[i];
            if( gem && gem.gameObject.activeSelf )
            {
                // True while any active gem is still waiting for the spell slide.
                if( gem.IsWaitingForSpellSlide() )
                {
                    return true;
                }
            }
        }

        return false;
    }
    public bool HaveAllGemsReachedSpellSlideTarget()
    {
        int count = m_MainGemPool.Count;
        for (int i = 0; i < count; ++i)
        {
            cGem gem = m_MainGemPool[i];
            if (gem && gem.gameObject.activeSelf)
            {
                // False while any active gem has reached its tile, is not waiting for the others
                // and is still in the MovingOnSpellSlide state; true otherwise, including when no
                // gems are active.
                if (gem.m_bSpellSlideReachedTile && !gem.m_bWaitingForAllGemsToSpellSlide &&  gem.IsInState(eGemStates.MovingOnSpellSlide))
                {
                    return false;
                }
            }
        }

        return true;
    }
    #endregion

    #region Collect Objectives
    public bool AreAnyCollectedObjectivesActive()
    {
        // Both collected pools are checked for active children before asking the cobweb manager,
        // so any flying gem, ice or cobweb keeps this true.
        int count = m_CollectedPool.childCount;
        for( int i = 0; i < count; ++i )
        {
            GameObject collectedGem = m_CollectedPool.GetChild( i ).gameObject;
            if( collectedGem != null && collectedGem.activeSelf )
            {
                return true;
            }
        }
        count = m_CollectedIcePool.childCount;
        for( int i = 0; i < count; ++i )
        {
            GameObject collectedIce = m_CollectedIcePool.GetChild( i ).gameObject;
            if( collectedIce != null && collectedIce.activeSelf )
            {
                return true;
            }
        }

        // if none above were active, check cobwebs
        return GetPuzzleManager().CobwebManager.AreAnyCollectedCobwebsActive();
    }
    #endregion

    #region Special Helper
    // IsSwapActive - passed into gems for movement function
    /// <summary>
    /// Are ANY gems active with the swapping state
    /// </summary>
    /// <returns></returns>
    public bool IsSwapActive()
    {
        // Other code can use this to tell whether a swap animation is still running anywhere on
        // the board.
        int count = m_MainGemPool.Count;

        for (int i = 0; i < count; ++i)
        {
            cGem gem = m_MainGemPool[i];
            if (gem != null && gem.gameObject.activeSelf)
            {
                if (gem.IsInState(eGemStates.Swapping))
                {
                    return true;
                }
            }
        }

        return false;
    }
    #endregion

    #region Textures

    // pass in gem colour and anything that wants a specific gem will call here
    public cGemMaterial GetGemMaterialForGem(cGem.eGemColour gemColour, cGem.eGemTypes gemType)
    {
        // Picks the material for a colour and type. Coloured specials share one material per
        // family (row, column, diagonal, bomb), and colourless types map to a single field.
        switch (gemType)
        {
            case cGem.eGemTypes.Standard:
                {
                    // Colour-indexed cases index m_GemSettings by the colour value, so the colour
                    // must be within the settings list.
                    return m_GemSettings[(int)gemColour].m_Standard;
                }
            case cGem.eGemTypes.RowClear:
            case cGem.eGemTypes.RowBomb:
            case cGem.eGemTypes.DoubleRow:
                {
                    return m_GemSettings[(int)gemColour].m_RowClear;
                }
            case cGem.eGemTypes.ColumnClear:
            case cGem.eGemTypes.ColumnBomb:
            case cGem.eGemTypes.DoubleColumn:
                {
                    return m_GemSettings[(int)gemColour].m_ColumnClear;
                }
            case cGem.eGemTypes.DiagonalClear:
            case cGem.eGemTypes.DiagonalBomb:
            case cGem.eGemTypes.DoubleDiagonal:
                {
                    return m_GemSettings[(int)gemColour].m_DiagonalClear;
                }
            case cGem.eGemTypes.Bomb:
            case cGem.eGemTypes.DoubleBomb:
            {
                return m_GemSettings[(int)gemColour].m_Bomb;
            }
            case cGem.eGemTypes.ClearAllOfColour:
            case cGem.eGemTypes.DoubleClearColour:
                {
                    // Single and double clear-colour gems share one colourless material.
                    return m_ClearAllOfColour;
                }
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
                {
                    // Example: Ingredient3 minus Ingredient1 gives index 2, the third ingredient
                    // material.
                    return m_Ingredients[(int)gemType - (int)(cGem.eGemTypes.Ingredient1)];
                }
            case cGem.eGemTypes.Orb:
                {
                    return m_Orb;
                }
            case cGem.eGemTypes.RuneStone_Cracked:
                {
                    return m_RuneStoneCracked;
                }
            case cGem.eGemTypes.RuneStone:
                {
                    return m_RuneStone;
                }
            case cGem.eGemTypes.RuneStone_Two:
                {
                    return m_RuneStoneTwo;
                }
            case cGem.eGemTypes.RuneStone_Two_Light_1:
                {
                    return m_RuneStoneTwo_Light_1;
                }
            case cGem.eGemTypes.RuneStone_Two_Light_2:
                {
                    return m_RuneStoneTwo_Light_2;
                }
            case cGem.eGemTypes.RuneStone_Three:
                {
                    return m_RuneStoneThree;
                }
            case cGem.eGemTypes.RuneStone_Three_Light_1:
                {
                    return m_RuneStoneThree_Light_1;
                }
            case cGem.eGemTypes.RuneStone_Three_Light_2:
                {
                    return m_RuneStoneThree_Light_2;
                }
            case cGem.eGemTypes.RuneStone_Three_Light_3:
                {
                    return m_RuneStoneThree_Light_3;
                }
            case cGem.eGemTypes.NaughtyImp:
                {
                    // Naughty imps take their material from their colour's settings entry, unlike
                    // the colourless lava imp.
                    return m_GemSettings[(int)gemColour].m_Imp;
                }
            case cGem.eGemTypes.LavaImp:
                {
                    return m_LavaImp;
                }
            case cGem.eGemTypes.EmptyBottle:
            {
                return m_GemSettings[(int)gemColour].m_EmptyBottle;
            }
            
            // Types with no case, including the Count marker, give null; callers here test for
            // null before using a material.
            default:
                break;
        };

        return null;
    }

    #endregion

    #region CollectionGems
    public cCollectedGem GetFreeCollectedGem()
    {
        // First inactive child wins; null when all twenty are in use, which callers treat as
        // credit the objective without an animation.
        int count = m_CollectedPool.childCount;

        for (int i = 0; i < count; ++i)
        {
            if (!m_CollectedPool.GetChild(i).gameObject.activeSelf)
            {
                return m_CollectedPool.GetChild(i).GetComponent<cCollectedGem>();
            }
        }

        return null;
    }

    public cCollectedIce GetFreeCollectedIce()
    {
        // Same first-inactive search over the collected-ice pool.
        int count = m_CollectedIcePool.childCount;

        for (int i = 0; i < count; ++i)
        {
            if (!m_CollectedIcePool.GetChild(i).gameObject.activeSelf)
            {
                return m_CollectedIcePool.GetChild(i).GetComponent<cCollectedIce>();
            }
        }

        return null;
    }

    public cThrownBlocker GetFreeThrownBlocker()
    {
        // Same first-inactive search over the thrown-blocker pool.
        int count = m_ThrownBlockerPool.childCount;

        for (int i = 0; i < count; ++i)
        {
            if (!m_ThrownBlockerPool.GetChild(i).gameObject.activeSelf)
            {
                return m_ThrownBlockerPool.GetChild(i).GetComponent<cThrownBlocker>();
            }
        }

        return null;
    }

    public void TriggerCollectedGemAtGem(cGem gem)
    {
        // Starts the fly-to-objective visual for a gem, or credits the objective directly when no
        // visual is free.
        if( gem == null )
        {
            return;
        }

        cCollectedBase freeGem = null;

        // Empty bottles are turned into Standard on the gem itself, so the material and objective
        // lookups below treat them as ordinary coloured gems.
        if(gem.m_Type == cGem.eGemTypes.EmptyBottle)
        {
            gem.m_Type = cGem.eGemTypes.Standard;
        }

        cGemMaterial gemMaterial = GetGemMaterialForGem(gem.m_GemColour, gem.m_Type);
        // A material with its own collected template gets a fresh instance, parented to this
        // manager rather than a pool; if that instance reports the gem as already collected it is
        // destroyed instead of initialised.
        if (gemMaterial != null && gemMaterial.m_CollectedTemplate != null)
        {
            GameObject newObject = (GameObject)GameObject.Instantiate(gemMaterial.m_CollectedTemplate.gameObject);
            newObject.transform.parent = transform;
            freeGem = newObject.GetComponent<cCollectedCrackedGem>();

            if(freeGem.HasObjectBeenCollected(gem.gameObject))
            {
                // don't spawn another one
                Destroy(newObject.gameObject);
            }
            else
            {
                freeGem.Init();
            }
        }
        // Without a template instance the shared collected-gem pool is used.
        if (freeGem == null)
        {
            // differentiate between cracked and normal gems, assume always normal currently
            freeGem = GetFreeCollectedGem();
        }

        // Ingredients map through the level objective, orbs map to Orbs, and every other type maps
        // from the gem's colour.
        eLevelObjective objectiveType = eLevelObjective.BlueGem;
        switch (gem.m_Type)
        {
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
                {
                    objectiveType = Main.Get<cLevelObjective>().GetObjectiveIngredientType(gem.m_Type);
                    break;
                }
            case cGem.eGemTypes.Orb:
                {
                    objectiveType = eLevelObjective.Orbs;
                    break;
                }
            default:
                {
                    objectiveType = Main.Get<cLevelObjective>().GetObjectiveType(gem.m_GemColour);
                    break;
                }
        }

        if (freeGem)
        {
            // The current collect timer is the launch delay, then the timer grows by
            // m_CollectDelay. Example: three gems in one frame starting at 0 get delays 0, 0.1 and
            // 0.2 with the default delay.
            freeGem.TriggerCollected(objectiveType, gem.gameObject, GetCollectDelay(), gem.m_CenterDirection);
            ResetCollectTimer();
        }
        else
        {
            // With no visual available the objective is credited at once with a count of one.
            Main.Get<cLevelObjective>().ObjectiveCollected(objectiveType, 1);
        }
    }

    public void TriggerCollectedIceAtGem(cGem gem)
    {
        if (gem == null)
        {
            return;
        }
        // Ice follows the same pattern: animate from the pool if possible, otherwise credit one
        // Ice objective immediately.
        cCollectedIce freeIce = GetFreeCollectedIce();
        if (freeIce == null)
        {
            Main.Get<cLevelObjective>().ObjectiveCollected(eLevelObjective.Ice, 1);
            return;
        }

        freeIce.TriggerCollected(eLevelObjective.Ice, gem.gameObject, GetCollectDelay(), gem.m_CenterDirection);
        ResetCollectTimer();
    }

    public void TriggerThrownBlockerAtGem(GameObject startObject, cGem endGem, eBossBlockers type)
    {
        if (startObject == null || endGem == null)
        {
            return;
        }
        // When all thrown blockers are in use the throw is skipped, with nothing queued and no
        // fallback.
        cThrownBlocker freeBlocker = GetFreeThrownBlocker();
        if (freeBlocker == null)
        {
            return;
        }

        freeBlocker.TriggerThrownBlocker(startObject, endGem, type);
    }
    #endregion


    #region Objective and Matching Helpers

    public bool CanSpawnGemColour( cGem.eGemColour colour )
    {
        // Delegates to the spawn settings on the level objective.
        return Main.Get<cLevelObjective>().GetComponent< cGemSpawnSettings >().CanSpawnGemColour( colour );
    }

    public int GetActiveFrozenGemCount()
    {
        // Counts active frozen gems by scanning the pool each call rather than keeping a counter.
        int activeGemFrozenCount = 0;
        int count = m_MainGemPool.Count;
        for (int i = 0; i < count; ++i)
        {
            cGem gem = m_MainGemPool[i];
            if (gem && gem.gameObject.activeSelf)
            {
                if (gem.IsFrozen())
                {
                    activeGemFrozenCount++;
                }
            }
        }
        return activeGemFrozenCount;
    }

    public int GetActiveGemsOfType(cGem.eGemTypes type)
    {
        // Counter lookup, cheaper than a scan but only as accurate as GemSpawned and
        // SetInactiveGem keep it; uncounted copies are not included.
        return m_ActiveTypeGemCount[(int)type];
    }
    /// <summary>
    /// Appends active gems of the type to the caller's list without clearing it first.
    /// </summary>
    public void GetActiveGemsOfType(ref List<cGem> gems, cGem.eGemTypes type)
    {
        int count = m_MainGemPool.Count;
        for ( int i = 0; i < count; ++i )
        {
            cGem gem = m_MainGemPool[i];
            if( gem && gem.gameObject.activeSelf )
            {
                if( gem.m_Type == type )
                {
                    gems.Add( gem );
                }
            }
        }
    }

    /// <summary>
    /// Counts by scanning, so uncounted spawned copies are included here.
    /// </summary>
    public int GetActiveGemsOfColour(cGem.eGemColour colour)
    {
        int activeGems = 0;

        int count = m_MainGemPool.Count;
        for (int i = 0; i < count; ++i)
        {
            cGem gem = m_MainGemPool[i];
            if (gem && gem.gameObject.activeSelf && gem.m_GemColour == colour)
            {
                activeGems++;
            }
        }

        return activeGems;
    }

    public void ZeroActiveGemsOfTypeCount()
    {
        // Only the first Count entries are reset, matching the number Init appends.
        for (int i = 0; i < (int)cGem.eGemTypes.Count; ++i)
        {
            m_ActiveTypeGemCount[i] = 0;
        }
    }

    public void CheckActiveGemTypeCount()
    {
        // Sums the per-type counts, skipping negative entries. Example: counts 3, 2 and -1 sum to
        // 5; if m_ActiveGems is also 5 nothing is rebuilt.
        int count = 0;
        for (int i = 0; i < (int)cGem.eGemTypes.Count; ++i)
        {
            if (m_ActiveTypeGemCount[i] >= 0)
            {
                count += m_ActiveTypeGemCount[i];
            }
        }

        if (count == m_ActiveGems)
        {
            return;
        }

        // reset the count to be sure
        ZeroActiveGemsOfTypeCount();

        // On a mismatch the per-type counts are rebuilt from the active pool gems; m_ActiveGems
        // itself is not recomputed, so the next check compares against the same total.
        count = m_MainGemPool.Count;
        for (int i = 0; i < count; ++i)
        {
            cGem gem = m_MainGemPool[i];
            if (gem && gem.gameObject.activeSelf)
            {
                ++m_ActiveTypeGemCount[(int)gem.m_Type];
            }
        }
    }

    #endregion

    // reset functions
    public void ResetProgress()
    {
        // Ensures the pools exist, then deactivates every active main gem directly rather than
        // through SetInactiveGem, so no collection is reported; the counters are zeroed afterwards
        // instead of decremented.
        Init();
        if (m_MainPool != null && m_MainGemPool != null)
        {
            int count = m_MainGemPool.Count;
            for (int i = 0; i < count; ++i)
            {
                cGem gem = m_MainGemPool[i];
                if(gem && gem.gameObject.activeSelf)
                {
                    gem.SetActivated(false);
                }
            }
        }
        m_ActiveGems = 0;

        ZeroActiveGemsOfTypeCount();
    }

    #region VFX

    public void TriggerMatchedEvents(cGem gem)
    {
        // Plays the matched effect for a gem's type. Clear specials use their line's colour themed
        // clear effect, single bombs along a line use the bomb variant, and anything unlisted,
        // including DoubleBomb, uses the material's collected or removed effect.
        switch(gem.m_Type)
        {
            case cGem.eGemTypes.RowClear:
            case cGem.eGemTypes.DoubleRow:
                {
                    TriggerRowClearEffect(gem.m_GemColour, gem.transform);
                    break;
                }
            case cGem.eGemTypes.RowBomb:
                {
                    TriggerRowBombEffect(gem.m_GemColour, gem.transform);
                    break;
                }
            case cGem.eGemTypes.ColumnClear:
            case cGem.eGemTypes.DoubleColumn:
                {
                    TriggerColumnClearEffect(gem.m_GemColour, gem.transform);
                    break;
                }
            case cGem.eGemTypes.ColumnBomb:
                {
                    TriggerColumnBombEffect(gem.m_GemColour, gem.transform);
                    break;
                }
            case cGem.eGemTypes.DiagonalClear:
            case cGem.eGemTypes.DoubleDiagonal:
                {
                    TriggerDiagonalClearEffect(gem.m_GemColour, gem.transform);
                    break;
                }
            case cGem.eGemTypes.DiagonalBomb:
                {
                    TriggerDiagonalBombEffect(gem.m_GemColour, gem.transform);
                    break;
                }
            case cGem.eGemTypes.Bomb:
                {
                    TriggerBombEffect( gem.m_GemColour, gem.transform );
                    break;
                }
            case cGem.eGemTypes.ClearAllOfColour:
            case cGem.eGemTypes.DoubleClearColour:
                {
                    // Clear-colour gems play an effect only when destroyed by a boost; in a normal
                    // match they play none here.
                    if(gem.m_MatchDestroyedByBoost)
                    {
                        Main.Get<cFxManager>().TriggerEffect( eEffects.RainbowDestroyed, gem.transform );
                    }
                    
                    break;
                }
            default:
                {
                    // Default effect choice depends on whether the level still needs this gem, via
                    // GetCollectEffectForGem.
                    Main.Get<cFxManager>().TriggerEffect( GetCollectEffectForGem( gem ), gem.transform );
                    break;
                }
        }
        
    }

    private void TriggerRowClearEffect(cGem.eGemColour colour, Transform targetTransform)
    {
        // Colour to themed row-clear effect; None and Any, and any colour without a case, play
        // nothing. The other effect helpers below follow the same colour mapping with their own
        // effects.
        switch(colour)
        {
            case cGem.eGemColour.None:
            case cGem.eGemColour.Any:
                {
                    break;
                }
            case cGem.eGemColour.Blue:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.SphereRowClear, targetTransform);
                    break;
                }
            case cGem.eGemColour.Green:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.CloverRowClear, targetTransform);
                    break;
                }
            case cGem.eGemColour.Orange:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.FireRowClear, targetTransform);
                    break;
                }
            case cGem.eGemColour.Purple:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.MoonRowClear, targetTransform);
                    break;
                }
            case cGem.eGemColour.Red:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.HeartRowClear, targetTransform);
                    break;
                }
            case cGem.eGemColour.Yellow:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.StarRowClear, targetTransform);
                    break;
                }
            default:
                {
                    break;
                }
        }
        
    }

    private void TriggerDiagonalClearEffect(cGem.eGemColour colour, Transform targetTransform)
    {
        switch (colour)
        {
            case cGem.eGemColour.None:
            case cGem.eGemColour.Any:
                {
                    break;
                }
            case cGem.eGemColour.Blue:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.SphereDiagonalClear, targetTransform);
                    break;
                }
            case cGem.eGemColour.Green:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.CloverDiagonalClear, targetTransform);
                    break;
                }
            case cGem.eGemColour.Orange:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.FireDiagonalClear, targetTransform);
                    break;
                }
            case cGem.eGemColour.Purple:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.MoonDiagonalClear, targetTransform);
                    break;
                }
            case cGem.eGemColour.Red:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.HeartDiagonalClear, targetTransform);
                    break;
                }
            case cGem.eGemColour.Yellow:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.StarDiagonalClear, targetTransform);
                    break;
                }
            default:
                {
                    break;
                }
        }

    }

    private void TriggerColumnClearEffect(cGem.eGemColour colour, Transform targetTransform)
    {
        switch (colour)
        {
            case cGem.eGemColour.None:
            case cGem.eGemColour.Any:
                {
                    break;
                }
            case cGem.eGemColour.Blue:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.SphereColumnClear, targetTransform);
                    break;
                }
            case cGem.eGemColour.Green:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.CloverColumnClear, targetTransform);
                    break;
                }
            case cGem.eGemColour.Orange:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.FireColumnClear, targetTransform);
                    break;
                }
            case cGem.eGemColour.Purple:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.MoonColumnClear, targetTransform);
                    break;
                }
            case cGem.eGemColour.Red:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.HeartColumnClear, targetTransform);
                    break;
                }
            case cGem.eGemColour.Yellow:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.StarColumnClear, targetTransform);
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// Row-bomb variant of the colour mapping.
    /// </summary>
    private void TriggerRowBombEffect(cGem.eGemColour colour, Transform targetTransform)
    {
        switch (colour)
        {
            case cGem.eGemColour.None:
            case cGem.eGemColour.Any:
                {
                    break;
                }
            case cGem.eGemColour.Blue:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.SphereRowBomb, targetTransform);
                    break;
                }
            case cGem.eGemColour.Green:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.CloverRowBomb, targetTransform);
                    break;
                }
            case cGem.eGemColour.Orange:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.FireRowBomb, targetTransform);
                    break;
                }
            case cGem.eGemColour.Purple:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.MoonRowBomb, targetTransform);
                    break;
                }
            case cGem.eGemColour.Red:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.HeartRowBomb, targetTransform);
                    break;
                }
            case cGem.eGemColour.Yellow:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.StarRowBomb, targetTransform);
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    private void TriggerDiagonalBombEffect(cGem.eGemColour colour, Transform targetTransform)
    {
        switch (colour)
        {
            case cGem.eGemColour.None:
            case cGem.eGemColour.Any:
                {
                    break;
                }
            case cGem.eGemColour.Blue:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.SphereDiagonalBomb, targetTransform);
                    break;
                }
            case cGem.eGemColour.Green:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.CloverDiagonalBomb, targetTransform);
                    break;
                }
            case cGem.eGemColour.Orange:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.FireDiagonalBomb, targetTransform);
                    break;
                }
            case cGem.eGemColour.Purple:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.MoonDiagonalBomb, targetTransform);
                    break;
                }
            case cGem.eGemColour.Red:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.HeartDiagonalBomb, targetTransform);
                    break;
                }
            case cGem.eGemColour.Yellow:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.StarDiagonalBomb, targetTransform);
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    private void TriggerColumnBombEffect(cGem.eGemColour colour, Transform targetTransform)
    {
        switch (colour)
        {
            case cGem.eGemColour.None:
            case cGem.eGemColour.Any:
                {
                    break;
                }
            case cGem.eGemColour.Blue:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.SphereColumnBomb, targetTransform);
                    break;
                }
            case cGem.eGemColour.Green:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.CloverColumnBomb, targetTransform);
                    break;
                }
            case cGem.eGemColour.Orange:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.FireColumnBomb, targetTransform);
                    break;
                }
            case cGem.eGemColour.Purple:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.MoonColumnBomb, targetTransform);
                    break;
                }
            case cGem.eGemColour.Red:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.HeartColumnBomb, targetTransform);
                    break;
                }
            case cGem.eGemColour.Yellow:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.StarColumnBomb, targetTransform);
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// Bomb collect effect, used for single Bomb gems.
    /// </summary>
    private void TriggerBombEffect(cGem.eGemColour colour, Transform targetTransform)
    {
        switch (colour)
        {
            case cGem.eGemColour.None:
            case cGem.eGemColour.Any:
                {
                    break;
                }
            case cGem.eGemColour.Blue:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.SphereBombCollected, targetTransform);
                    break;
                }
            case cGem.eGemColour.Green:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.CloverBombCollected, targetTransform);
                    break;
                }
            case cGem.eGemColour.Orange:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.FireBombCollected, targetTransform);
                    break;
                }
            case cGem.eGemColour.Purple:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.MoonBombCollected, targetTransform);
                    break;
                }
            case cGem.eGemColour.Red:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.HeartBombCollected, targetTransform);
                    break;
                }
            case cGem.eGemColour.Yellow:
                {
                    Main.Get<cFxManager>().TriggerEffect(eEffects.StarBombCollected, targetTransform);
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// Spawn effect for bombs, used by TriggerSpawnEffect.
    /// </summary>
    private void TriggerBombSpawnEffects(cGem.eGemColour colour, Transform targetTransform)
    {
        switch( colour )
        {
            case cGem.eGemColour.None:
            case cGem.eGemColour.Any:
                {
                    break;
                }
            case cGem.eGemColour.Blue:
                {
                    Main.Get<cFxManager>().TriggerEffect( eEffects.SphereBombSpawn, targetTransform );
                    break;
                }
            case cGem.eGemColour.Green:
                {
                    Main.Get<cFxManager>().TriggerEffect( eEffects.CloverBombSpawn, targetTransform );
                    break;
                }
            case cGem.eGemColour.Orange:
                {
                    Main.Get<cFxManager>().TriggerEffect( eEffects.FireBombSpawn, targetTransform );
                    break;
                }
            case cGem.eGemColour.Purple:
                {
                    Main.Get<cFxManager>().TriggerEffect( eEffects.MoonBombSpawn, targetTransform );
                    break;
                }
            case cGem.eGemColour.Red:
                {
                    Main.Get<cFxManager>().TriggerEffect( eEffects.HeartBombSpawn, targetTransform );
                    break;
                }
            case cGem.eGemColour.Yellow:
                {
                    Main.Get<cFxManager>().TriggerEffect( eEffects.StarBombSpawn, targetTransform );
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// Idle effect for bombs, used by TriggerIdleEffect.
    /// </summary>
    private void TriggerBombIdleEffects(cGem.eGemColour colour, Transform targetTransform)
    {
        switch( colour )
        {
            case cGem.eGemColour.None:
            case cGem.eGemColour.Any:
                {
                    break;
                }
            case cGem.eGemColour.Blue:
                {
                    Main.Get<cFxManager>().TriggerEffect( eEffects.SphereBombIdle, targetTransform );
                    break;
                }
            case cGem.eGemColour.Green:
                {
                    Main.Get<cFxManager>().TriggerEffect( eEffects.CloverBombIdle, targetTransform );
                    break;
                }
            case cGem.eGemColour.Orange:
                {
                    Main.Get<cFxManager>().TriggerEffect( eEffects.FireBombIdle, targetTransform );
                    break;
                }
            case cGem.eGemColour.Purple:
                {
                    Main.Get<cFxManager>().TriggerEffect( eEffects.MoonBombIdle, targetTransform );
                    break;
                }
            case cGem.eGemColour.Red:
                {
                    Main.Get<cFxManager>().TriggerEffect( eEffects.HeartBombIdle, targetTransform );
                    break;
                }
            case cGem.eGemColour.Yellow:
                {
                    Main.Get<cFxManager>().TriggerEffect( eEffects.StarBombIdle, targetTransform );
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    public void TriggerSpawnEffect( GameObject gemObject )
    {
        // No spawn effects play until the board's initial spawn has finished, so the starting
        // layout appears without them.
        if( !Main.Get<cGameBoard>().HasInitialSpawnFinished() )
        {
            return;
        }

        cGem gem = gemObject.GetComponent< cGem >();

        // Only single row, column and diagonal clears, bombs and clear-colour gems have spawn
        // effects; bomb effects vary by colour, the others do not.
        switch( gem.m_Type )
        {
            case cGem.eGemTypes.RowClear:
                {

                    Main.Get<cFxManager>().TriggerEffect( eEffects.RowClearSpawn, gem.transform );
                    break;
                }
            case cGem.eGemTypes.ColumnClear:
                {
                    Main.Get<cFxManager>().TriggerEffect( eEffects.ColumnClearSpawn, gem.transform );
                    break;
                }
            case cGem.eGemTypes.DiagonalClear:
                {
                    Main.Get<cFxManager>().TriggerEffect( eEffects.DiagonalClearSpawn, gem.transform );
                    break;
                }
            case cGem.eGemTypes.Bomb:
                {
                    TriggerBombSpawnEffects( gem.m_GemColour, gem.transform );
                    break;
                }
            case cGem.eGemTypes.ClearAllOfColour:
                {
                    Main.Get<cFxManager>().TriggerEffect( eEffects.RainbowSpawn, gem.transform );
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    public void TriggerIdleEffect( GameObject gemObject )
    {
        cGem gem = gemObject.GetComponent< cGem >();
        switch( gem.m_Type )
        {
            case cGem.eGemTypes.Bomb:
                {
                    TriggerBombIdleEffects( gem.m_GemColour, gem.transform );
                    break;
                }
            case cGem.eGemTypes.ClearAllOfColour:
                {
                    // The rainbow idle effect is attached to a bone found by a fixed child path in
                    // the gem's hierarchy, so it depends on that hierarchy being present under the
                    // gem.
                    Transform pivot = gem.transform.Find( "Gem Sprite/Rainbow(Clone)/Rainbow_Snitch/bottle_bone" );
                    Main.Get<cFxManager>().TriggerEffect( eEffects.RainbowIdle, pivot );
                    break;
                }
                case cGem.eGemTypes.Orb:
                    {
                        // Orbs play their idle effect on the gem's own transform.
                        Main.Get<cFxManager>().TriggerEffect(eEffects.OrbIdleNoFlower, gem.transform);
                        break;
                    }
            default:
                {
                    break;
                }
        }
    }

    public eEffects GetCollectEffectForGem( cGem gem )
    {
        cGemMaterial gemMaterial = GetGemMaterialForGem(gem.m_GemColour, gem.m_Type);
        // A gem still needed by an objective gets its material's collected effect; otherwise it
        // gets the removed effect. The material comes from GetGemMaterialForGem, so the type must
        // have a case there.
        if (Main.Get<cLevelObjective>().GetRemainingObjectiveForGem(gem) > 0)
        {
            return gemMaterial.m_CollectedEffect;
        }
        else
        {
            return gemMaterial.m_RemovedEffect;
        }
    }

    #endregion

    public void SetAllGemsReadyToSlide()
    {
        // Every active gem is switched into spell-slide readiness in one pass, with no filtering
        // by type.
        int count = m_MainGemPool.Count;
        for (int i = 0; i < count; ++i)
        {
            cGem gem = m_MainGemPool[i];
            if (gem != null && gem.gameObject.activeSelf)
            {
                gem.SetReadyToSpellSlide();
            }
        }
    }

    public void SetAllImpsReadyToMove()
    {
        // Only imps are touched, each with its own kind of ready-to-move call; other gems are
        // skipped.
        int count = m_MainGemPool.Count;
        for (int i = 0; i < count; ++i)
        {
            cGem gem = m_MainGemPool[i];
            if (gem != null && gem.gameObject.activeSelf)
            {
                if(gem.IsANaughtyImp())
                {
                    gem.SetImpReadyToMove();
                }
                else if (gem.IsALavaImp())
                {
                    gem.SetLavaImpReadyToMove();
                }
            }
        }
    }

    public float GetSpecialClearDelay()
    {
        return m_SpecialClearDelay;
    }

    public float GetCollectDelay()
    {
        // The current stagger value, read as the next collection's launch delay.
        return m_CollectTimer;
    }

    public void ResetCollectTimer()
    {
        // Adds rather than sets, so each launch pushes the following one later until OnUpdate
        // counts the timer down.
        m_CollectTimer += m_CollectDelay;
    }

    #region Tutorial
    public void GetTutorialGems(ref List<cGem> tutorialGems)
    {
        // Appends highlighted active gems to the caller's list without clearing it.
        int count = m_MainGemPool.Count;

        for (int i = 0; i < count; ++i)
        {
            cGem gem = m_MainGemPool[i];
            if (gem != null && gem.gameObject.activeSelf)
            {
                if (gem.m_TutorialHighlight == cBaseManager.VisibilityState.Show)
                {
                    tutorialGems.Add(gem);
                }
            }
        }
    }
    public void DisableTutorialGems()
    {
        // Called after a valid player swap so any tutorial highlight ends once a move succeeds.
        int count = m_MainGemPool.Count;

        for (int i = 0; i < count; ++i)
        {
            cGem gem = m_MainGemPool[i];
            if (gem && gem.gameObject.activeSelf)
            {
                if (gem.m_TutorialHighlight == cBaseManager.VisibilityState.Show)
                {
                    gem.SetTutorialActive(cBaseManager.VisibilityState.Hide);
                }
            }
        }
    }
    #endregion
    public cGem.eGemColour GetRandomActiveColour()
    {
        // Collects the distinct colours of active gems, excluding None and Any, and picks one with
        // UnityEngine.Random, whose integer range excludes the upper bound. With no coloured gems
        // on the board it returns Blue.
        List<cGem.eGemColour> activeColours = new List<cGem.eGemColour>();

        cGem.eGemColour colour = cGem.eGemColour.Blue;

        int count = m_MainGemPool.Count;
        for (int i = 0; i < count; ++i)
        {
            cGem gem = m_MainGemPool[i];
            if (gem && gem.gameObject.activeSelf)
            {
                if (gem.m_GemColour != cGem.eGemColour.None && 
                    gem.m_GemColour != cGem.eGemColour.Any && 
                    !activeColours.Contains(gem.m_GemColour))
                {
                    activeColours.Add(gem.m_GemColour);
                }
            }
        }

        if(activeColours.Count > 0)
        {
            colour = activeColours[UnityEngine.Random.Range(0, activeColours.Count)];
        }

        return colour;
    }

    #region Observer
    public void RegisterShuffleListener(cBaseListener.CallbackListenerDelegate listener)
    {
        // The shuffle listener component is added on first registration, so subscribers can
        // register at any time.
        if(m_ShuffleListener == null)
        {
            m_ShuffleListener = gameObject.AddComponent<cBaseListener>();
        }

        m_ShuffleListener.RegisterListener(listener);
    }
    public void UnregisterShuffleListener(cBaseListener.CallbackListenerDelegate listener)
    {
        // Unregistering before anyone registered is a no-op.
        if(m_ShuffleListener == null)
        {
            return;
        }

        m_ShuffleListener.UnregisterListener(listener);
    }
    private void NotifyShuffle()
    {
        // Notifying with no registered listeners does nothing; TriggerShuffle calls this at its
        // end.
        if (m_ShuffleListener == null)
        {
            return;
        }
        m_ShuffleListener.NotifyListeners();
    }
    public void RegisterLifeLinePurchasedListener(cBaseListener.CallbackListenerDelegate listener)
    {
        // Separate listener component for lifeline purchases, also added lazily; it sits on the
        // same GameObject as the shuffle listener but keeps its own subscribers.
        if (m_LifelineListener == null)
        {
            m_LifelineListener = gameObject.AddComponent<cBaseListener>();
        }

        m_LifelineListener.RegisterListener(listener);
    }
    public void UnregisterLifelinePurchasedListener(cBaseListener.CallbackListenerDelegate listener)
    {
        if (m_LifelineListener == null)
        {
            return;
        }

        m_LifelineListener.UnregisterListener(listener);
    }
    public void NotifyLifelinePurchasedListener()
    {
        if (m_LifelineListener == null)
        {
            return;
        }
        m_LifelineListener.NotifyListeners();
    }
    #endregion

    public void PlayIngredientCollectedSFX(cGem.eGemTypes gemType)
    {
        // Maps each ingredient type to its configured sound; all other types leave the id at -1.
        int sfxID = -1;
        switch (gemType)
        {
            case cGem.eGemTypes.Ingredient1:
                sfxID = (int)this.m_Ingredient1CollectSFX;
                break;
            case cGem.eGemTypes.Ingredient2:
                sfxID = (int)this.m_Ingredient2CollectSFX;
                break;
            case cGem.eGemTypes.Ingredient3:
                sfxID = (int)this.m_Ingredient3CollectSFX;
                break;
            case cGem.eGemTypes.Ingredient4:
                sfxID = (int)this.m_Ingredient4CollectSFX;
                break;
            case cGem.eGemTypes.Ingredient5:
                sfxID = (int)this.m_Ingredient5CollectSFX;
                break;
            case cGem.eGemTypes.Ingredient6:
                sfxID = (int)this.m_Ingredient6CollectSFX;
                break;
            case cGem.eGemTypes.Ingredient7:
                sfxID = (int)this.m_Ingredient7CollectSFX;
                break;
            case cGem.eGemTypes.Ingredient8:
                sfxID = (int)this.m_Ingredient8CollectSFX;
                break;
            case cGem.eGemTypes.Ingredient9:
                sfxID = (int)this.m_Ingredient9CollectSFX;
                break;
            case cGem.eGemTypes.Ingredient10:
                sfxID = (int)this.m_Ingredient10CollectSFX;
                break;
            default:
                break;
        }

        // A sound plays only when the id is zero or above, so non-ingredient types play nothing,
        // as does any configured value that casts below zero.
        if (sfxID >= 0)
        {
            Main.Get<cAudioManager>().PlaySound(sfxID);
        }
    }
}
