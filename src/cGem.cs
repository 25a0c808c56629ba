using UnityEngine;
using ElneRex;
using ElneRex.EasyUI;
using ElneRex.EasyUI.Effects;

/// <summary>
/// Contains all the logic for the gem which represents a single element on the board.
/// </summary>
[System.Serializable]
public class cGem : MonoBehaviour, ITouchListener
{
    /// <summary>
    /// Whether or not this gem has been initialised.
    /// </summary>
    bool m_Initialised = false;

    /// <summary>
    /// Whether or not the current swap is a valid (matching) move.
    /// </summary>
    bool m_ValidMove = false;

    /// <summary>
    /// The temporary tile that the gem is moving to or combining with. Unlike m_Tile, the gem doesn't hold a reference to it.
    /// </summary>
    [HideInInspector]
    public cTile m_TempTile = null;

    /// <summary>
    /// The tile that the gem is currently on. Setting this value will automatically update the gem's reference.
    /// </summary>
    [HideInInspector]
    public cTile m_Tile = null;

    /// <summary>
    /// Whether or not this gem is the one that is currently being swapped.
    /// </summary>
    [HideInInspector]
    public bool m_MainSwapGem = false;

    /// <summary>
    /// Non-null exactly while the gem is frozen. IsFrozen tests this field alone.
    /// </summary>
    cIce m_IceBlock = null;

    /// <summary>
    /// A delay timer before the gem can be matched next to again.
    /// </summary>
    float m_MatchedNextToDelay = 0.0f;

    /// <summary>
    /// The depth offset of the gem from the tile it sits on.
    /// </summary>
    public float m_TileOffset = -3.0f;

    /// <summary>
    /// The animator on the gem sprite.
    /// </summary>
    Animator m_Animator = null;

    /// <summary>
    /// The amount of time that needs to pass after the gem has been matched next to before it should trigger effects for pieces adjacent to it.
    /// </summary>
    public float m_MatchedNextToDuration = 0.5f;

    /// <summary>
    /// A cached reference to the puzzle manager.
    /// </summary>
    cPuzzleManager m_PuzzleManager = null;

    /// <summary>
    /// A cached reference to the game board.
    /// </summary>
    cGameBoard m_GameBoard = null;

    /// <summary>
    /// The game object that holds the mesh that replaces the standard gem mesh.
    /// </summary>
    GameObject m_AlternateMesh = null;

    [HideInInspector]
    /// <summary>
    /// Whether or not the idle match check has been performed for this gem.
    /// </summary>
    public bool m_IdleMatchChecked = false;

    /// <summary>
    /// The amount of time this gem has spent in the idle state.
    /// </summary>
    [HideInInspector]
    public float m_IdleTime = 0.0f;

    /// <summary>
    /// A timer used to decide when to check if this gem is stuck in the idle state (there are no available matches for all the pieces on the board).
    /// </summary>
    [HideInInspector]
    public float m_IdleMatchCheckTimer = 1.0f;

    /// <summary>
    /// The max fall speed.
    /// </summary>
    public float m_MaxFallSpeed = 10.0f;

    /// <summary>
    /// The acceleration amount a gem has when it is falling.
    /// </summary>
    public float m_Gravity = 5.0f;

    /// <summary>
    /// The amount of steps per frame a gem has when it is falling.
    /// </summary>
    public int m_PhysicsStepsPerFrame = 2;

    /// <summary>
    /// The speed of a falling gem when it is falling diagonally.
    /// </summary>
    public float m_FallingDiagonalSpeedModifier = 1.0f;

    [HideInInspector]
    /// <summary>
    /// The target distance when falling.
    /// </summary>
    public UnityEngine.Vector3 m_FallingTargetPosition;

    [HideInInspector]
    /// <summary>
    /// The current speed of the gem while falling.
    /// </summary>
    public float m_FallingSpeed = 0.0f;

    [HideInInspector]
    /// <summary>
    /// Whether or not this gem has reached its target position while falling.
    /// </summary>
    public bool m_ReachedFallingTarget = false;

    [HideInInspector]
    /// <summary>
    /// The initial screen position where this gem is when it was first touched, or from where it was swapped from.
    /// </summary>
    public UnityEngine.Vector2 m_TouchPosition;

    /// <summary>
    /// The position on the screen where the user exited the dead zone.
    /// </summary>
    [HideInInspector]
    public UnityEngine.Vector2 m_DeadzoneExitPosition;

    /// <summary>
    /// The pixel distance of the gem before it can be considered a swipe.
    /// </summary>
    public float m_SwipeDeadZone = 5.0f;

    /// <summary>
    /// The pixel distance the gem needs to be moved to swipe it over to another gem.
    /// </summary>
    public float m_SwipeSize = 20.0f;

    /// <summary>
    /// Whether or not the player has exited the dead zone while swipe-ing.
    /// </summary>
    [HideInInspector]
    public bool m_DeadZoneExited = false;

    /// <summary>
    /// Whether or not the swapping state has reaached the maximum allotted time and should bail.
    /// </summary>
    [HideInInspector]
    public bool m_SwappingGoodMove = false;

    /// <summary>
    /// The max amount of time the gem will stay in the swapping state before bailing.
    /// </summary>
    public float m_MaxTimeInSwapState = 0.1f;

    /// <summary>
    /// The current time so far this gem has spent in the swapping state. If this time gets too high the gem will bail.
    /// </summary>
    [HideInInspector]
    public float m_SwappingTimeInState = 0.0f;

    /// <summary>
    /// The start position of the swapping motion.
    /// </summary>
    [HideInInspector]
    public UnityEngine.Vector3 m_SwappingStartPos = new UnityEngine.Vector3(0.0f, 0.0f, 0.0f);

    /// <summary>
    /// The end position of the swapping motion.
    /// </summary>
    [HideInInspector]
    public UnityEngine.Vector3 m_SwappingEndPos = new UnityEngine.Vector3(0.0f, 0.0f, 0.0f);

    /// <summary>
    /// The mid position of the shuffle motion, using a 180 degree 2 way bezier spline.
    /// </summary>
    [HideInInspector]
    public UnityEngine.Vector3 m_ShuffleMidPosition = new UnityEngine.Vector3(0.0f, 0.0f, 0.0f);

    /// <summary>
    /// The end position of the shuffle motion, using a 180 degree 2 way bezier spline.
    /// </summary>
    [HideInInspector]
    public UnityEngine.Vector3 m_ShuffleEndPosition = new UnityEngine.Vector3(0.0f, 0.0f, 0.0f);

    /// <summary>
    /// The rotation the gem ends swapping on.
    /// </summary>
    [HideInInspector]
    public UnityEngine.Quaternion m_ShuffleRotation;

    /// <summary>
    /// The speed of the swapping motion between 2 gems.
    /// </summary>
    [HideInInspector]
    public float m_SwapSpeed = 1.0f;

    /// <summary>
    /// The speed of the swapping motion between 2 gems for the imps.
    /// </summary>
    public float m_ImpSwapSpeed = 1.5f;

    /// <summary>
    /// A transition time variable used when lerping between 2 start and end points.
    /// </summary>
    [HideInInspector]
    public float m_ShuffleTransitionTime = 0.0f;

    /// <summary>
    /// The max stagger time a gem can have when shuffling.
    /// </summary>
    public float m_ShuffleMaxStaggerTime = 0.01f;

    /// <summary>
    /// The stagger time of the the gem when it starts a shuffle.
    /// </summary>
    [HideInInspector]
    public float m_ShuffleStaggerTime = 0.0f;

    /// <summary>
    /// Whether or not the gem is entering or exiting the bowl. 
    /// If this is set to true, the gem will remain at the center through the hold wait time.
    /// </summary>
    [HideInInspector]
    public bool m_ShuffleEntering = true;

    /// <summary>
    /// The time in state when the gem will start exiting the shuffle state.
    /// </summary>
    public float m_ShuffleInTime = 1.2f;

    /// <summary>
    /// The time this gem will wait in only the to center phase.
    /// </summary>
    [HideInInspector]
    public float m_ShuffleWaitTime = 0.0f;

    /// <summary>
    /// The speed the gem will move on the way to the center.
    /// </summary>
    public float m_ShuffleInSpeed = 5.0f;

    /// <summary>
    /// The time when the gem will end the shuffle state.
    /// </summary>
    public float m_ShuffleOutTime = 0.1f;

    /// <summary>
    /// The maximum distance from centre the gems will shuffle to.
    /// </summary>
    [HideInInspector]
    public float m_ShuffleMaxDistanceFromCentre = 5.0f;

    /// <summary>
    /// The animation curve that determines how a gem will travel in a shuffle to the center.
    /// </summary>
    public AnimationCurve m_MoveStyle;

    /// <summary>
    /// The start position of the combining motion.
    /// </summary>
    [HideInInspector]
    public UnityEngine.Vector3 m_CombiningStartPos = new UnityEngine.Vector3(0.0f, 0.0f, 0.0f);

    /// <summary>
    /// The end position of the combining motion.
    /// </summary>
    [HideInInspector]
    public UnityEngine.Vector3 m_CombiningEndPos = new UnityEngine.Vector3(0.0f, 0.0f, 0.0f);

    /// <summary>
    /// The time when the combining move will start to slow down.
    /// </summary>
    [HideInInspector]
    public float m_CombiningMoveTimer = 0.0f;

    /// <summary>
    /// The total duration of the combining move. This is calculated on the fly depending on the distance between the gems.
    /// </summary>
    [HideInInspector]
    public float m_CombiningDuration = 0.0f;

    /// <summary>
    /// The time before a changing gem will start rotating back to zero.
    /// </summary>
    public float m_ChangingTransitionTime = 0.2f;

    /// <summary>
    /// The total rotation the gem will mover over while changing.
    /// </summary>
    [HideInInspector]
    public float m_ChangingRotation = -360.0f;

    /// <summary>
    /// The total rotation the gem will need to move to reach its start rotation.
    /// </summary>
    [HideInInspector]
    public float m_ChangingTargetRotation = 0.0f;

    /// <summary>
    /// A timer value used to judge how far the swap has gotten to.
    /// </summary>
    [HideInInspector]
    public float m_ChangingTimer = 0.0f;

    /// <summary>
    /// Whether or not the gem is changing due to a rainbow gem who'se type changed.
    /// </summary>
    [HideInInspector]
    public bool m_IsChangeFromRainbow = false;

    /// <summary>
    /// The gem that is replacing this gem after a match has been performed.
    /// </summary>
    [HideInInspector]
    public cGem m_CombineWithGem = null;

    /// <summary>
    /// Whether or not this is the main gem of the combination. When the main gem is finished combining, it will make the other gem finish too.
    /// </summary>
    [HideInInspector]
    public bool m_MainCombinePiece = false;

    /// <summary>
    /// The time until the auto collect count-down will begin when a gem is instantiated. 
    /// </summary>
    public float m_AutoCollectTimer = 0.0f;

    [HideInInspector]
    /// <summary>
    /// A timer that tracks the progress of the replacing transition.
    /// </summary>
    public float m_ReplacingTransitionTimer = 0.0f;

    /// <summary>
    /// The amount of time it will take for the gem to placed from its spawn location.
    /// </summary>
    public float m_ReplacingTransitionTime = 0.3f;

    /// <summary>
    /// The start position of this gem.
    /// </summary>
    [HideInInspector]
    public UnityEngine.Vector3 m_ReplacingStartPosition;

    /// <summary>
    /// The target position of this gem.
    /// </summary>
    [HideInInspector]
    public UnityEngine.Vector3 m_ReplacingEndPosition;

    /// <summary>
    /// The distance between the start and end position.
    /// </summary>
    [HideInInspector]
    public float m_ReplacingInitialDistance = 0.0f;

    /// <summary>
    /// An animation curve used to calculate how quickly the gem will move vertically from its spawn point.
    /// </summary>
    public AnimationCurve m_ReplacingVerticalCurve;

    /// <summary>
    /// The amount of time a gem will be matched and move towards its combine position.
    /// </summary>
    public float m_MatchedCombineTime = 0.2f;

    /// <summary>
    /// How fast the gem is moving towards the combine position.
    /// </summary>
    public AnimationCurve m_MatchedCombineCurve;

    [HideInInspector]
    /// <summary>
    /// A timer that controls how fast the matched gems will head towards their spawn spot.
    /// </summary>
    public float m_MatchedCombineTimer = 0.0f;

    [HideInInspector]
    /// <summary>
    /// How many pieces were matched that is used to calculate the combine type/colour.
    /// </summary>
    public int m_MatchCount = 0;

    [HideInInspector]
    /// <summary>
    /// The tile that was matched, and will spawn a gem after this gem has moved there.
    /// </summary>
    public cTile m_MatchedCombineTile = null;

    /// <summary>
    /// The position where the gem starts moving after has been matched.
    /// </summary>
    [HideInInspector]
    public UnityEngine.Vector3 m_MatchedStartPos = UnityEngine.Vector3.zero;

    /// <summary>
    /// A vector that points from the combine position to the center of the board.
    /// </summary>
    [HideInInspector]
    public UnityEngine.Vector3 m_CenterDirection = UnityEngine.Vector3.zero;

    /// <summary>
    /// Whether or not this gem was destroyed by a boost.
    /// </summary>
    [HideInInspector]
    public bool m_MatchDestroyedByBoost = false;

    /// <summary>
    /// Whether or not this gem can potentially match next to other gems, or should be ignored from matching at all.
    /// </summary>
    [HideInInspector]
    public bool m_BlockMatching = false;

    /// <summary>
    /// Whether or not to trigger horizontal chain reactions when matching pieces next to this.
    /// </summary>
    bool m_AllowMatchNextToHorizontal = true;

    /// <summary>
    /// Whether or not to trigger vertical chain reactions when matching pieces next to this.
    /// </summary>
    bool m_AllowMatchNextToVertical = true;

    /// <summary>
    /// Whether or not the player is allowed to drag this gem.
    /// </summary>
    bool m_AllowDrag = false;

    /// <summary>
    /// The settings panel to close when the player starts a move.
    /// </summary>
    [HideInInspector]
    public int m_SettingsScreenID = 0;

    /// <summary>
    /// The target tile when a spell slide is active.
    /// </summary>
    [HideInInspector]
    public cTile m_TargetTile;

    /// <summary>
    /// The source tile when a spell slide is active.
    /// </summary>
    public cTile m_SourceTile;

    /// <summary>
    /// The time that the gems have been doing a spell slide for.
    /// </summary>
    public float m_fSpellSlideTimer;

    /// <summary>
    /// Whether the gem has fully reached the target tile during a spell slide.
    /// </summary>
    public bool m_bSpellSlideReachedTile;

    /// <summary>
    /// Whether or not the gem is waiting for every gem to spell slide.
    /// </summary>
    public bool m_bWaitingForAllGemsToSpellSlide = false;

    /// <summary>
    /// The position where the gem should stay after the spell slide has completed.
    /// </summary>
    public Vector3 m_SpellSlideOutsideBoardPosition;

    /// <summary>
    /// If true, the gem is currently exiting the state and waiting for things to finish to finish the spell slide.
    /// </summary>
    public bool m_bExitSpellSlide = false;

    /// <summary>
    /// The gem that was copied to create this gem
    /// </summary>
    public cGem m_SpellSlideGemCopy = null;

    /// <summary>
    /// Whether or not this gem is displayed via the tutorial system or not.
    /// </summary>
    [HideInInspector]
    public cBaseManager.VisibilityState m_TutorialHighlight = cBaseManager.VisibilityState.Hide;

    /// <summary>
    /// The amount to offset the highlight.
    /// </summary>
    public float m_TutorialHighlightOffsetZ = 0.0f;

    /// <summary>
    /// Whether or not this gem has bee collected by the match manager.
    /// </summary>
    bool m_Collected = false;

    /// <summary>
    /// Whether or not this gem is in the state of teleporting.
    /// </summary>
    bool m_bTeleporting;

    /// <summary>
    /// The position of the teleporter for the falling state to use.
    /// </summary>
    public Vector3 m_TeleporterPosition;

    /// <summary>
    /// The position of the spawner for when this gem is put back onto the board.
    /// </summary>
    public Vector3 m_SpawnerPosition;

    /// <summary>
    /// Whether or not this gems position has been teleported this match cascade.
    /// Used to reset colour matches.
    /// </summary>
    public bool m_bWasTeleported;

    /// <summary>
    /// The Imp Script attached to the AlternateMesh for the Imp model
    /// </summary>
    cImp m_ImpReference;

    /// <summary>
    /// The Lava Imp Script attached to the AlternateMesh for the Lava Imp model
    /// </summary>
    public cLavaImp m_LavaImpReference;

    /// <summary>
    /// The colour of the glow around the gem.
    /// </summary>
    public Color m_GlowColour = Color.white;

    /// <summary>
    /// Whether or not the orb effects are currently enabled.
    /// </summary>
    public bool m_bOrbEffects = true;

    #region "ENUMS"

    /// <summary>
    /// Blue starts at 0 and None is −1, so None can't be used as an index. COUNT also counts Any.
    /// Unity saves these enums as integers, so reordering the values changes serialized colours.
    /// </summary>
    public enum eGemColour
    {
        None = -1,
        Blue = 0,
        Green,
        Orange,
        Purple,
        Red,
        Yellow,
        Any,

        COUNT,
    };

    /// <summary>
    /// IsAnIngredient and IsARuneStone test ranges (Ingredient1 to Ingredient10, RuneStone_Two to
    /// RuneStone_Three_Light_3). Those runs must stay contiguous and in order. New values belong
    /// before Count.
    /// </summary>
    public enum eGemTypes
    {
        Standard = 0,
        RowClear,
        ColumnClear,
        Bomb,
        ClearAllOfColour,
        DiagonalClear,
        RowBomb,
        ColumnBomb,
        DiagonalBomb,
        DoubleRow,
        DoubleColumn,
        DoubleDiagonal,
        DoubleBomb,
        DoubleClearColour,
        Ingredient1,
        Ingredient2,
        Ingredient3,
        Ingredient4,
        Ingredient5,
        Ingredient6,
        Ingredient7,
        Ingredient8,
        Ingredient9,
        Ingredient10,
        Orb,
        RuneStone_Cracked,
        RuneStone,
        NaughtyImp,
        EmptyBottle,
        RuneStone_Two,
        RuneStone_Two_Light_1,
        RuneStone_Two_Light_2,
        RuneStone_Three,
        RuneStone_Three_Light_1,
        RuneStone_Three_Light_2,
        RuneStone_Three_Light_3,
        LavaImp,
        Count,
    }

    #endregion

    #region "PROPERTIES"

    public eGemColour m_GemColour = eGemColour.Blue;
    public GameObject m_GemSprite = null;
    public GameObject m_GemShadow = null;
    public GameObject m_GemGlow = null;
    [HideInInspector]
    public eGemTypes m_Type = eGemTypes.Standard;

    public eGemStates m_State { get; set; }
    public eGemStates m_NextState { get; set; }

    public cTile Tile
    {
        get
        {
            return m_Tile;
        }

        set
        {
            // Only clear the old tile if it still points at this gem. Another gem may already have
            // been placed there, and clearing it blindly would orphan that gem. Reassigning the
            // same tile keeps its reference.
            if( m_Tile && m_Tile != value && m_Tile.GetGem() == this )
            {
                m_Tile.SetGem( null );
            }

            m_Tile = value;

            if( m_Tile )
            {
                m_Tile.SetGem( this );
            }

            // Runs on every assignment, including null, so orb effects follow the gem's tile.
            // TileChange itself does nothing for non-orbs or when the tile is null.
            TileChange();
        }
    }

    #endregion

    #region "PRIVATE"

    /// <summary>
    /// Gets the puzzle manager.
    /// </summary>
    /// <returns></returns>
    private cPuzzleManager GetPuzzleManager()
    {
        if( m_PuzzleManager != null )
        {
            return m_PuzzleManager;
        }

        m_PuzzleManager = Main.GetIfExists<cPuzzleManager>();

        return m_PuzzleManager;
    }

    #endregion

    #region "PUBLIC"

    /// <summary>
    /// Initialise this gem component.
    /// </summary>
    void Start()
    {
        Init();
    }


    /// <summary>
    /// Initialise this gem component.
    /// </summary>
    public void Init()
    {
        // Start and the colour overload both call this. The Inactive state is set only on the
        // first call for this component.
        if( m_Initialised == true )
        {
            return;
        }

        m_Initialised = true;

        SetState( eGemStates.Inactive );
    }


    /// <summary>
    /// Initialises this gem to a colour and board navigation.
    /// </summary>
    /// <param name="settings">The settings to initialise the object with.</param>
    public void Init( cGemSettings settings )
    {
        Init( settings.m_Colour, settings.m_GemType );
    }


    /// <summary>
    /// Initialise this gem to a colour and board navigation.
    /// </summary>
    /// <param name="colour">The colour of the gem.</param>
    /// <param name="type">The type of gem.</param>
    public void Init( eGemColour colour, eGemTypes type, bool wasTeleported = false )
    {
        Init();

        GetPuzzleManager();

        m_GameBoard = Main.Get<cGameBoard>();
        m_GemColour = colour;
        m_Collected = false;

        // Make sure that we unregister nasty imps moving with the move manager, when we are no longer a nasty imp
        if( m_Type == eGemTypes.NaughtyImp || m_Type == eGemTypes.LavaImp )
        {
            GetPuzzleManager().MoveManager.UnregisterListener( OnMoveMade, cBaseListenerManager.ePriority.NORMAL );
        }
        else if( m_Type == eGemTypes.Orb )
        {
            m_bOrbEffects = true;
        }

        m_Type = type;

        // Start every reused gem as already moved. Nothing moves until OnMoveMade arms it again.
        m_HasImpMoved = true;
        m_HasLavaImpMoved = true;

        m_HasSpellSlided = true;

        // Baseline for imp movement. UpdateImpMove steps the imp until m_ImpMoves equals the moves
        // remaining. Example: initialised with 20 moves left, after one player move 19 remain, so
        // the imp moves up once and the counter becomes 19.
        m_ImpMoves = Main.Get<cLevelObjective>().GetMovesRemaining();

        if( m_Type == eGemTypes.ClearAllOfColour )
        {
            m_GemColour = eGemColour.Any;
        }

        m_TempTile = null;
        m_CombineWithGem = null;

        // If the AI is active always allow matches
        if( GetPuzzleManager().AIActive )
        {
            m_MatchedNextToDelay = 0;
        }
        else
        {
            m_MatchedNextToDelay = m_MatchedNextToDuration;
        }

        ClearIceBlock( false );

        // Set all the move logic
        if( IsANaughtyImp() || IsALavaImp() )
        {
            GetPuzzleManager().MoveManager.RegisterGem( this );
            GetPuzzleManager().MoveManager.RegisterListener( OnMoveMade, cBaseListenerManager.ePriority.NORMAL );
        }

        m_bWasTeleported = wasTeleported;
        
        SetTutorialActive( cBaseManager.VisibilityState.Hide );

        // Setup the visual
        InitVisual();

        // Setup the collision
        InitCollision();

        m_AllowMatchNextToHorizontal = true;
        m_AllowMatchNextToVertical = true;
        m_MatchDestroyedByBoost = false;
        m_BlockMatching = false;

        m_bSpellSlideReachedTile = false;
    }


    /// <summary>
    /// Initiailses the visual for the gem (both 3d and 2d versions have effect here).
    /// </summary>
    private void InitVisual()
    {
        m_bTeleporting = false;
        CheckAnimator();

        cGemMaterial material = GetPuzzleManager().GemManager.GetGemMaterialForGem( m_GemColour, m_Type );

        // With no material for this colour and type pair, the previous visual, alternate mesh and
        // idle animation stay as they were.
        if( material == null )
        {
            return;
        }

        MeshRenderer renderer = m_GemSprite.GetComponent<MeshRenderer>();
        if( renderer )
        {
            if( renderer.material != material.m_Material )
            {
                renderer.material = material.m_Material;
            }

            // Assigning through .material works on this renderer's own material instance, so other
            // gems keep their textures.
            renderer.material.SetTexture( "_MainTex", material.m_Texture );
        }

        // Above the lowest quality level the shadow is turned off and its reference dropped. After
        // that this gem never shows a shadow again, even if the quality level is lowered later.
        if( m_GemShadow != null && QualitySettings.GetQualityLevel() > 0 )
        {
            m_GemShadow.gameObject.SetActive( false );
            m_GemShadow = null;
        }

        if( m_GemShadow )
        {
            if( material.m_ShadowMaterial )
            {
                MeshRenderer shadowRenderer = m_GemShadow.transform.GetComponent<MeshRenderer>();
                if( shadowRenderer )
                {
                    if( shadowRenderer.material != material.m_ShadowMaterial )
                    {
                        shadowRenderer.material = material.m_ShadowMaterial;
                    }

                    shadowRenderer.material.SetTexture( "_ShadowAlpha", material.m_ShadowAlpha );
                    shadowRenderer.material.SetColor( "_ShadowColour", material.m_ShadowColour );

                    m_GemShadow.SetActive( true );
                }
                else
                {
                    m_GemShadow.SetActive( false );
                }
            }
            else
            {
                m_GemShadow.SetActive( false );
            }
        }

        if( m_GemGlow )
        {
            MeshRenderer glowRenderer = m_GemGlow.transform.GetComponent<MeshRenderer>();
            if( glowRenderer )
            {
                glowRenderer.material.SetTexture( "_MainTex", material.m_GlowTexture );
                glowRenderer.material.SetColor( "_Colour", material.m_GlowColour );
                m_GlowColour = material.m_GlowColour;
            }

            // The glow is configured but always left hidden here. Something else has to turn it
            // on.
            m_GemGlow.SetActive( false );
        }

        // Remove alternate mesh and enable the normal one
        RemoveAlternateMesh();

        // An alternate mesh will hide the normal gem one
        if( material.m_AlternateMesh != null )
        {
            // Hide the regular gem mesh
            EnableMeshRenderers( false );
            // The alternate mesh sits under the sprite with an identity local transform, so it
            // inherits the sprite's placement and scale.
            m_AlternateMesh = (GameObject)Instantiate( material.m_AlternateMesh );
            m_AlternateMesh.transform.SetParent( m_GemSprite.transform );

            m_AlternateMesh.transform.localRotation = Quaternion.identity;
            m_AlternateMesh.transform.localPosition = Vector3.zero;
            m_AlternateMesh.transform.localScale = Vector3.one;

            if( m_AlternateMesh && IsANaughtyImp() )
            {
                m_ImpReference = m_AlternateMesh.GetComponent<cImp>();
            }
            
            if( m_AlternateMesh && IsALavaImp() )
            {
                m_LavaImpReference = m_AlternateMesh.GetComponent<cLavaImp>();
                // A lava imp's alternate mesh must carry cLavaImp. The reference is used without
                // checks elsewhere, for example in ClearGem and MatchedNextTo.
                m_LavaImpReference.ImpSpawned( this );
            }
        }
        else
        {
            EnableMeshRenderers( true );
        }

        // Set the gem to be masked
        SetScreenMaskSwitch( true );

        // Set scale and rotation
        float scale = ( material.m_Scale * GetPuzzleManager().GemManager.m_GemDefaultScale );
        transform.localScale = new Vector3( scale, scale, scale );
        transform.rotation = Quaternion.identity;

        // Play Idle animation
        PlayAnim( "Gem.Gem Idle" );

        // Trigger the spawn effect
        GetPuzzleManager().GemManager.TriggerSpawnEffect( gameObject );

        // Trigger the idle effect
        GetPuzzleManager().GemManager.TriggerIdleEffect( gameObject );

        // Update any tile-dependant visual effects
        TileChange();
    }


    /// <summary>
    /// Sets up the collider on this gem.
    /// </summary>
    private void InitCollision()
    {
        cGemMaterial material = GetPuzzleManager().GemManager.GetGemMaterialForGem( m_GemColour, m_Type );

        if( material == null )
        {
            return;
        }

        // Set collider size to its model size and scale
        BoxCollider collider = GetComponent<BoxCollider>();
        if( collider == null )
        {
            return;
        }

        // Divide out the gem's scale so the collider ends up MODEL_COLLIDER_SIZE in model units.
        // Example: default scale 0.5 and material scale 1 give a transform scale of 0.5 and a
        // local size of 1.6, which makes a world size of 0.8.
        collider.size = Vector3.one * MODEL_COLLIDER_SIZE * ( 1.0f / ( GetPuzzleManager().GemManager.m_GemDefaultScale * material.m_Scale ) );
    }


    public void SetScreenMaskSwitch(bool enable)
    {
        float value = GetScreenMaskValue();

        // GetScreenMaskValue currently returns 0, so both true and false write 0.
        if (!enable)
        {
            value = 0;
        }

        // The true argument includes inactive children, so hidden meshes also get the value.
        // Reading .materials gives each renderer its own material instances, in the way Unity
        // defines.
        MeshRenderer[] renderers = gameObject.GetComponentsInChildren<MeshRenderer>(true);

        for (int i = 0; i < renderers.Length; i++)
        {
            for (int j = 0; j < renderers[i].materials.Length; j++)
            {
                if (renderers[i].materials[j].HasProperty("_Screen_Mask_Switch"))
                {
                    renderers[i].materials[j].SetFloat("_Screen_Mask_Switch", value);
                }
            }
        }

        SkinnedMeshRenderer[] skinnedRenderers = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>(true);

        for (int i = 0; i < skinnedRenderers.Length; i++)
        {
            for (int j = 0; j < skinnedRenderers[i].materials.Length; j++)
            {
                if (skinnedRenderers[i].materials[j].HasProperty("_Screen_Mask_Switch"))
                {
                    skinnedRenderers[i].materials[j].SetFloat("_Screen_Mask_Switch", value);
                }
            }
        }
    }


    /// <summary>
    /// Removes the alternate mesh, including mesh renderer components.
    /// </summary>
    private void RemoveAlternateMesh()
    {
        // Destroy the previous alt mesh
        if( m_AlternateMesh != null )
        {
            Destroy( m_AlternateMesh );
            m_AlternateMesh = null;
        }
    }


    /// <summary>
    /// Enables and disables any mesh and skinned mesh renderers related to the spawn gem.
    /// </summary>
    /// <param name="enable"></param>
    private void EnableMeshRenderers( bool enable )
    {
        MeshRenderer[] meshRenderers = m_GemSprite.GetComponentsInChildren<MeshRenderer>(true);
        for( int i = 0; i < meshRenderers.Length; ++i )
        {
            if( meshRenderers[i] )
            {
                meshRenderers[i].enabled = enable;
            }
        }
    }


    /// <summary>
    /// Update function for the gem.
    /// </summary>
    public void GemUpdate()
    {
        // if this component is disabled, bail out, we are not to update
        if( !enabled )
        {
            return;
        }

        // Make sure the teleport timer stops once the gem is cleared
        if (!gameObject.activeSelf)
        {
            // An inactive object is pushed to COUNT and skips the imp updates. SetActivated(false)
            // does the same.
            SetState( eGemStates.COUNT );
            return;
        }

        // Update special ability specific functionality.
 
        UpdateLavaImpMove();
        UpdateImpMove();
    }


    /// <summary>
    /// Update function for the gem that is used post Unity's call to update.
    /// </summary>
    public void GemPostUpdate()
    {
        // if this component is disabled, bail out, we are not to update
        if( !enabled )
        {
            return;
        }

        // Keeps decreasing without a floor. Only its sign matters: MatchedNextTo acts once it
        // reaches zero or below.
        m_MatchedNextToDelay -= Time.deltaTime;
        UpdateAutoCollect();
    }


    /// <summary>
    /// Whether or not this gem is in the state of teleporting.
    /// </summary>
    /// <returns></returns>
    public bool IsTeleporting()
    {
        return m_bTeleporting;
    }


    /// <summary>
    /// Finishes teleporting.
    /// </summary>
    public void FinishTeleporting()
    {
        m_bTeleporting = false;

        // Teleporting ends with an extra auto-collect tick, so the timer can lose two deltaTime
        // steps in the frame this is called.
        UpdateAutoCollect();
    }

    /// <summary>
    /// Sets the material for special pieces with 2 layered materials
    /// </summary>
    /// <param name="bMasked">Should the piece be masked or not?</param>
    public void SetMaskOnSpecialPiece(bool bMasked)
    {
        // Right now the only pieces that can be masked are colour bombs
        if (m_Type == eGemTypes.ClearAllOfColour)
        {
            cRainbow rainbow = GetComponentInChildren<cRainbow>();
            // cRainbow is looked up in the children and used without a check. A colour clear gem
            // is expected to carry one.
            SkinnedMeshRenderer renderer = rainbow.m_MeshRenderer;
            if (renderer)
            {
                // This uses sharedMaterial, so the change reaches every renderer using that
                // material, not just this gem. The value is inverted: masked writes 0 and unmasked
                // writes 1.
                renderer.sharedMaterial.SetFloat("_Screen_Mask_Switch", bMasked ? 0 : 1);
            }
        }
    }

    public void ToggleOrbEffects( bool enabled)
    {
        if( m_Type == eGemTypes.Orb )
        {
            // Does nothing unless the gem is an orb and the requested state differs from the
            // current one.
            if(m_bOrbEffects != enabled)
            {
                if( m_GemSprite == null )
                {
                    return;
                }

                cVfxContainer[] vfxContainers = m_GemSprite.GetComponentsInChildren<cVfxContainer>( true );
                for( int i = 0, iCount = vfxContainers.Length; i < iCount; ++i )
                {
                    vfxContainers[i].gameObject.SetActive( enabled );
                    m_bOrbEffects = enabled;
                }
            }
        }
    }

    /// <summary>
    /// Sets the gems state to falling and prepares it to fall into the teleporter
    /// </summary>
    public bool SetStateFallingToTeleporter()
    {
        // Returns false without changing state when the gem can't fall. The teleport flag is only
        // set when falling actually starts.
        if( CanFall() == false)
        {
            return false;
        }

        m_bTeleporting = true;
        SetState( eGemStates.Falling );

        return true;
    }

    /// <summary>
    /// Sets this gems visibility state in the other and ice lists
    /// </summary>
    public void SetVisible(bool bVisible)
    {
        // Rainbows and imps don't change if they are visible of not
        if (m_Type == eGemTypes.ClearAllOfColour || m_Type == eGemTypes.NaughtyImp || m_Type == eGemTypes.LavaImp)
        {
            return;
        }

        // Orb effects can be disabled individually
        if( m_Type == eGemTypes.Orb )
        {
            ToggleOrbEffects( bVisible );
        }

        if( m_GemSprite )
        {
            // Assumes the sprite and shadow objects each carry a Renderer component.
            m_GemSprite.GetComponent<Renderer>().enabled = bVisible;
        }
        
        if( m_GemShadow )
        {
            m_GemShadow.GetComponent<Renderer>().enabled = bVisible;
        }

        m_bVisible = bVisible;
    }

    public bool IsVisible()
    {
        return m_bVisible;
    }

    /// <summary>
    /// Sets the gem into the falling state.
    /// </summary>
    /// <param name="targetTile">The tile this gem should move downwards to when there is a free empty tile underneath it.</param>
    /// <param name="changeState">If true, the state of this gem will change, if false, it will only update all the pointers on the gem.</param>
    public void SetStateFalling( cTile targetTile, bool changeState = true )
    {
        // A gem that a pending line clear will remove keeps its current tile and state. It is not
        // redirected.
        if( GetPuzzleManager().MatchManager.IsGemGoingToBeClearedByLineClears( this ) )
        {
            return;
        }

        cTile oldTile = m_Tile;

        // Always update tile so it can be told it is heading towards one
        Tile = targetTile;

        // Fast forward to empty tile that the gems can actually fall into
        if( m_GameBoard.HasInitialSpawnFinished() == true && CanFall() )
        {
            // Walk down one tile at a time while GetMoveToTile(true) offers a further tile. Each
            // step goes through the Tile setter, so each tile along the way is claimed and then
            // released. The gem ends on the last tile that accepts it. This only happens after the
            // initial spawn has finished and when CanFall allows it; otherwise the gem stays
            // assigned to targetTile.
            for( cTile moveTo = Tile.GetMoveToTile( true ); moveTo != null; moveTo = Tile.GetMoveToTile( true ) )
            {
                Tile = moveTo;
            }
        }

        SetState( eGemStates.Falling );

        // This will occur when a gem in the board is moved down
        if( oldTile && oldTile != targetTile && oldTile.m_Row < targetTile.m_Row )
        {
            cTile oldTileUp = oldTile.GetTileUp();

            if( oldTileUp && oldTileUp.GetGem() && oldTileUp.GetGem().CanBeMoved() && targetTile.GetTileUp() )
            {
                cTile freeTile = oldTileUp.GetTileDown();

                if( freeTile )
                {
                    // Slide down to the lowest empty tile in this column below the vacated tile.
                    // The IsEmpty test that follows guards the case where the vacated tile was
                    // already refilled.
                    while( freeTile.GetTileDown() && freeTile.GetTileDown().IsEmpty() )
                    {
                        freeTile = freeTile.GetTileDown();
                    }

                    if( freeTile.IsEmpty() )
                    {
                        oldTileUp.GetGem().SetStateFalling( freeTile );
                    }
                }
            }

            // Make sure to spawn back up a gem if there isn't one falling from the gem above
            // It's possible our falling logic didn't accept the move so the state will remain
            // idle. This will cause a second piece to spawn in the vacant spot
            if( oldTileUp && oldTileUp.IsEmpty() == true && oldTileUp.CanSpawnGems() )
            {
                oldTileUp.SpawnGem();
            }
        }
    }


    /// <summary>
    /// Sets the gem into the swapping state, moving it from its current tile to another.
    /// </summary>
    /// <param name="targetTile">The tile the gem should swap to.</param>
    /// <param name="speed">The speed of the swap.</param>
    public void SetStateSwap( cTile targetTile, bool matchingSwap, bool mainGem, float speed = 1.0f )
    {
        m_MainSwapGem = mainGem;
        m_TempTile = targetTile;
        m_ValidMove = matchingSwap;
        m_SwapSpeed = speed;

        SetState( eGemStates.Swapping );
    }


    /// <summary>
    /// Sets the gem to combine with another gem on the board after 2 pieces have been matched together.
    /// </summary>
    /// <param name="targetGem">The gem that this gem will combine with.</param>
    /// <param name="isMainPiece">Whether or not this gem is the main piece of the 2.</param>
    public void SetStateCombine( cGem targetGem, bool isMainPiece )
    {
        m_CombineWithGem = targetGem;
        m_MainCombinePiece = isMainPiece;

        // Both gems are linked whichever one is main, with opposite main flags.
        targetGem.m_CombineWithGem = this;
        targetGem.m_MainCombinePiece = !isMainPiece;

        // A wildcard colour on this gem is replaced by the partner's colour before anything else.
        if( m_GemColour == eGemColour.None || m_GemColour == eGemColour.Any )
        {
            m_GemColour = targetGem.m_GemColour;
        }

        // Only the main piece changes both states and registers the match. A call on the non-main
        // piece only sets the links.
        if( isMainPiece == true )
        {
            // Temporary tile is matched tile
            m_TempTile = targetGem.Tile;

            SetState( eGemStates.Combining );
            targetGem.SetState( eGemStates.Combining );

            cPuzzleManager puzzleManager = GetPuzzleManager();

            cMatch match = new cMatch();
            match.m_Gems.Add( this );
            match.m_Gems.Add( targetGem );

            // Both combining gems are registered together as one two-gem match.
            puzzleManager.MatchManager.AddMatch( puzzleManager.MatchManager.m_Matches, match, false );
        }
    }


    /// <summary>
    /// Sets the gem into a state to replace the gems in its position after a match has been processed.
    /// </summary>
    /// <param name="targetTile"></param>
    public void SetStateReplace( cTile targetTile )
    {
        m_TempTile = targetTile;
        SetState( eGemStates.Replacing );
    }


    /// <summary>
    /// Change the state of this gem into the matched state with the amount of gems in the match.
    /// </summary>
    /// <param name="matchCount">The number of gems that were matched.</param>
    public void SetStateMatched( int matchCount, cTile targetTile)
    {
        m_MatchedCombineTile = targetTile;
        m_MatchCount = matchCount;
        SetState( eGemStates.Matched );
    }


    /// <summary>
    /// Set the state of the gem.
    /// </summary>
    /// <param name="state">The new state</param>
    public void SetState( eGemStates newState )
    {
        // All state changes go through the gem state machine. This class never sets m_State
        // itself.
        GetPuzzleManager().GemMachine.SetState( this, newState );
    }




    /// <summary>
    /// The only way besides Init to turn neighbour triggering back on.
    /// </summary>
    public void SetAllowMatchNextTo( bool bHorizontal, bool bVertical )
    {
        m_AllowMatchNextToHorizontal = bHorizontal;
        m_AllowMatchNextToVertical = bVertical;
    }


    /// <summary>
    /// Returns true if the gem can be moved to another position by a swap.
    /// </summary>
    /// <returns>True if the move is valid</returns>
    public bool IsMoveValid()
    {
        return m_ValidMove;
    }


    /// <summary>
    /// Tests if the gem is in the given state.
    /// </summary>
    /// <param name="testState">The state to test.</param>
    /// <returns>True if the gem is in the state, false otherwise.</returns>
    public bool IsInState( eGemStates testState )
    {
        return ( m_State == testState );
    }


    /// <summary>
    /// Whether or not this piece can be moved by the player (swapping).
    /// </summary>
    /// <returns></returns>
    public bool CanBeMoved()
    {
        if( IsFrozen() == true )
        {
            return false;
        }

        if( IsARuneStone() == true )
        {
            return false;
        }

        if( IsALavaImp() == true )
        {
            return false;
        }

        // Only Idle, Pressed or Hint gems can be swapped, and never frozen gems, rune stones or
        // lava imps.
        if( m_State == eGemStates.Idle || m_State == eGemStates.Pressed || m_State == eGemStates.Hint )
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Whether or not this piece can be removed through a match.
    /// </summary>
    /// <returns></returns>
    public bool CanBeMatched()
    {
        // Auto-collecting gems, ingredients, orbs, rune stones, lava imps, colour clears and gems
        // without a tile never match.
        if( IsAutoCollectActive() == true )
        {
            return false;
        }

        if( IsAnIngredient() == true )
        {
            return false;
        }

        if( IsAnOrb() == true )
        {
            return false;
        }
        
        if( IsARuneStone() == true )
        {
            return false;
        }

        if( IsALavaImp() == true )
        {
            return false;
        }

        if( m_Type == eGemTypes.ClearAllOfColour || m_Type == eGemTypes.DoubleClearColour )
        {
            return false;
        }

        if( m_BlockMatching == true )
        {
            return false;
        }

        if( m_Tile == null )
        {
            return false;
        }

        cTile topTile = m_GameBoard.GetTopmostTile( m_Tile.m_Column );
        if( topTile != null )
        {
            // A gem more than one tile offset above the column's topmost tile is still entering
            // the board, so it is not matchable yet. Example: top tile y = 4, offset y = 1, gem y
            // = 5.5; 5.5 − 1 = 4.5 > 4, so this returns false.
            if( topTile.transform.position.y < transform.position.y - m_GameBoard.m_TileOffset.y )
            {
                return false;
            }
        }

        // Falling and swapping gems can still match. Combining, replacing and other transitional
        // states cannot.
        if( IsInState( eGemStates.Idle ) ||
            IsInState( eGemStates.Matched ) ||
            IsInState( eGemStates.Pressed ) ||
            IsInState( eGemStates.Hint ) ||
            IsInState( eGemStates.Swapping ) ||
            IsInState( eGemStates.Falling ) )
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Whether or not this gem can be bombed at its current state.
    /// </summary>
    /// <returns></returns>
    public bool CanBeBombed()
    {
        if (IsAnIngredient() == true)
        {
            return false;
        }

        // Can't collect without a tile
        if( m_Tile == null )
        {
            return false;
        }

        cTile topTile = m_GameBoard.GetTopmostTile( m_Tile.m_Column );
        if( topTile != null )
        {
            if( topTile.transform.position.y < transform.position.y - m_GameBoard.m_TileOffset.y )
            {
                return false;
            }
        }

        if( CanBeMatched() == true )
        {
            return true;
        }


        // A rune stone or orb that has been idle for less than half a second is not bombed yet.
        if( IsARuneStone() || IsAnOrb() )
        {
            // Trying to bomb a table gem being moved around by the player - stop
            if( m_State == eGemStates.Idle && m_IdleTime < 0.5f )
            {
                return false;
            }

            return true;
        }

        // Colour bombs can be bombed
        if( m_Type == eGemTypes.ClearAllOfColour )
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Whether or not this piece can be combined when 2 normal pieces are swapped.
    /// </summary>
    /// <returns></returns>
    public bool CanBeCombined()
    {
        if( IsAnIngredient() == true )
        {
            return false;
        }

        if( IsAnOrb() == true )
        {
            return false;
        }
        
        if( IsARuneStone() == true )
        {
            return false;
        }

        if( IsALavaImp() == true )
        {
            return false;
        }

        if( IsAnEmptyBottle() == true )
        {
            return false;
        }

        // Moving gems are definitely ok
        if( CanBeMoved() == true )
        {
            return true;
        }

        if( m_Tile == null )
        {
            return false;
        }

        cTile topTile = m_GameBoard.GetTopmostTile( m_Tile.m_Column );
        if( topTile != null )
        {
            if( topTile.transform.position.y < transform.position.y - m_GameBoard.m_TileOffset.y )
            {
                return false;
            }
        }

        return false;
    }


    /// <summary>
    /// Whether or not this gem has been idle for the required amount of time
    /// before a board cascade can run if possible.
    /// </summary>
    /// <returns></returns>
    public bool IsIdle()
    {
        if( !IsInState( eGemStates.Idle ) )
        {
            return false;
        }

        if( m_IdleMatchChecked == false )
        {
            return false;
        }

        if( m_IdleTime < IDLE_TIME )
        {
            return false;
        }

        return true;
    }


    /// <summary>
    /// Check to see if one gem will match another.
    /// </summary>
    /// <param name="testGem">The other gem to test.</param>
    /// <param name="forceAllowMatch">Whether or not to force the gem to allow a match.</param>
    /// <returns>True if they could match according to their gem logic, false otherwise.</returns>
    public bool DoesMatchGem( cGem testGem, bool forceAllowMatch )
    {
        if( !testGem || !testGem.gameObject.activeSelf || !gameObject.activeSelf )
        {
            return false;
        }

        // Colours must be equal. Any matches only Any, and None matches only None.
        if( m_GemColour != testGem.m_GemColour )
        {
            return false;
        }

        // forceAllowMatch only skips this gem's CanBeMatched. testGem is not checked for
        // matchability at all, only its colour and bottle state.
        if( CanBeMatched() == false && forceAllowMatch == false )
        {
            return false;
        }

        // An empty bottle matches only while it sits on a bottle filler tile of its own colour.
        if( IsAnEmptyBottle() == true && WillBottleBeFilled() == false )
        {
            return false;
        }

        if( testGem.IsAnEmptyBottle() == true && testGem.WillBottleBeFilled() == false )
        {
            return false;
        }

        return true;
    }


    /// <summary>
    /// Update the auto collect timer to collect a gem if possible.
    /// </summary>
    public void UpdateAutoCollect()
    {
        // A timer of exactly zero means auto collect is off. IsAutoCollectActive and this check
        // both require a positive value.
        if( m_AutoCollectTimer <= 0.0f )
        {
            return;
        }

        if( GetPuzzleManager().AIActive == true )
        {
            // The AI skips the countdown. Subtracting deltaTime next makes the timer non-positive,
            // so the collect is tried this very frame.
            m_AutoCollectTimer = 0;
        }

        m_AutoCollectTimer -= Time.deltaTime;
        if( m_AutoCollectTimer <= 0 )
        {
            // Only allow when gems are idle and nothing is falling
            if( m_GameBoard.AreAllGemsIdle() == true && GetPuzzleManager().MatchManager.AreAnyClearsActive() == false )
            {
                FinishAutoCollect();
            }
            else
            {
                // The board is busy, so re-arm for about one frame. The collect is retried on the
                // next update instead of being lost, and IsAutoCollectActive stays true meanwhile.
                m_AutoCollectTimer = Time.deltaTime;
            }
        }
    }


    /// <summary>
    /// Set the auto collect time for this gem.
    /// </summary>
    /// <param name="autoCollectTime">Set this to non-zero and the gem will auto collect once the time limit is reached.</param>
    public void SetAutoCollect( float autoCollectTime )
    {
        m_AutoCollectTimer = autoCollectTime;

        if( autoCollectTime > 0.0f )
        {
            PlayAnim( "Gem.Gem Auto Collect", 1.0f );
        }
    }


    /// <summary>
    /// Finishes an auto collect countdown via collecting this gem.
    /// </summary>
    public void FinishAutoCollect()
    {
        GetPuzzleManager().MatchManager.CollectSingleGem( this );
    }


    /// <summary>
    /// Tests whether or not the auto collect is active or not.
    /// </summary>
    /// <returns></returns>
    public bool IsAutoCollectActive()
    {
        return m_AutoCollectTimer > 0.0f;
    }


    /// <summary>
    /// The gem has been matched next to a clear at some point, if possible start clearing the gem.
    /// </summary>
    public void MatchedNextTo()
    {
        // A gem that is already matched or inactive, or still inside its spawn delay, ignores
        // neighbour triggers.
        if( IsInState( eGemStates.Matched ) == true || IsInState( eGemStates.Inactive ) == true || m_MatchedNextToDelay > 0.0f )
        {
            return;
        }

        if( IsFrozen() == true )
        {
            return;
        }

        // Orbs and rune stones are collected one at a time when a match happens beside them.
        // m_Collected then stops CanBeCleared from taking them a second time.
        if( IsAnOrb() || IsARuneStone() )
        {
            GetPuzzleManager().MatchManager.CollectSingleGem(this);
            m_Collected = true;
            return;
        }

        if( IsALavaImp() == true )
        {
            m_LavaImpReference.ImpStunned();
            return;
        }
    }


    /// <summary>
    /// Triggers any matches next to it if the gem is a special gem.
    /// </summary>
    public void TriggerMatchesNextTo()
    {
        if( Tile == null )
        {
            return;
        }

        // Make sure this gem is in a state where it can trigger matches next to it
        if( CanTriggerMatchesNextTo() == false )
        {
            return;
        }

        // Once a line gem clears a direction flag, it stays cleared until Init or
        // SetAllowMatchNextTo resets it.
        if( m_Type == eGemTypes.ColumnClear || m_Type == eGemTypes.DoubleColumn || m_Type == eGemTypes.ColumnBomb )
        {
            m_AllowMatchNextToVertical = false;
        }
        else if( m_Type == eGemTypes.RowClear || m_Type == eGemTypes.DoubleRow || m_Type == eGemTypes.ColumnBomb )
        {
            m_AllowMatchNextToHorizontal = false;
        }

        int row = Tile.m_Row;
        int column = Tile.m_Column;

        // row - 1 is the tile above and row + 1 the tile below, matching how SetStateFalling
        // treats rows.
        cTile tileAbove = m_GameBoard.GetTile( row - 1, column );
        if( tileAbove && m_AllowMatchNextToVertical )
        {
            tileAbove.MatchedNextTo();
        }

        cTile tileBelow = m_GameBoard.GetTile( row + 1, column );
        if( tileBelow && m_AllowMatchNextToVertical )
        {
            tileBelow.MatchedNextTo();
        }

        cTile tileLeft = m_GameBoard.GetTile( row, column - 1 );
        if( tileLeft && m_AllowMatchNextToHorizontal )
        {
            tileLeft.MatchedNextTo();
        }
        cTile tileRight = m_GameBoard.GetTile( row, column + 1 );
        if( tileRight && m_AllowMatchNextToHorizontal )
        {
            tileRight.MatchedNextTo();
        }
    }


    /// <summary>
    /// Tells us whether the gem is allowed to trigger the tiles above, below, left and right of it. 
    /// </summary>
    /// <returns></returns>
    public bool CanTriggerMatchesNextTo()
    {
        // Frozen gems, orbs, rune stones, bombs and colour clears never trigger their neighbours.
        if( IsFrozen() == true )
        {
            return false;
        }

        if( IsAnOrb() == true )
        {
            return false;
        }
        
        if( IsARuneStone() == true )
        {
            return false;
        }

        // As a bomb can only be collected by another clearing special gem colliding with it, it should not trigger anything
        if( m_Type == eGemTypes.Bomb || m_Type == eGemTypes.DoubleBomb || m_Type == eGemTypes.ColumnBomb || m_Type == eGemTypes.RowBomb || m_Type == eGemTypes.DiagonalBomb )
        {
            return false;
        }

        // Colour clears clear with them, so there's no need to trigger matches
        if( m_Type == eGemTypes.ClearAllOfColour )
        {
            return false;
        }

        return true;
    }


    /// <summary>
    /// Tests if this gem is an ingredient piece or not.
    /// </summary>
    /// <returns></returns>
    public bool IsAnIngredient()
    {
        if( m_Type >= eGemTypes.Ingredient1 && m_Type <= eGemTypes.Ingredient10 )
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Whether or not this gem is an Orb.
    /// </summary>
    /// <returns></returns>
    public bool IsAnOrb()
    {
        if( m_Type == eGemTypes.Orb )
        {
            return true;
        }

        return false;
    }
    
    
    /// <summary>
    /// Whether or not this gem is a Rune Stone.
    /// </summary>
    /// <returns></returns>
    public bool IsARuneStone()
    {
        if( m_Type == eGemTypes.RuneStone || m_Type == eGemTypes.RuneStone_Cracked ||
            ( m_Type >= eGemTypes.RuneStone_Two && m_Type <= eGemTypes.RuneStone_Three_Light_3 ) )
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Whether or not this gem is a nasty imp.
    /// </summary>
    /// <returns></returns>
    public bool IsANaughtyImp()
    {
        if( m_Type == eGemTypes.NaughtyImp )
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Whether this gem is a lava imp.
    /// </summary>
    /// <returns></returns>
    public bool IsALavaImp()
    {
        if( m_Type == eGemTypes.LavaImp )
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Tests if this gem is an empty bottle or not.
    /// </summary>
    /// <returns></returns>
    public bool IsAnEmptyBottle()
    {
        if( m_Type == eGemTypes.EmptyBottle )
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Tests whether or not this gem will be filled by a bottle filling tile.
    /// </summary>
    /// <returns></returns>
    public bool WillBottleBeFilled()
    {
        if( IsAnEmptyBottle() == false )
        {
            return false;
        }

        // Bottles will be put in the last row, so don't test too early
        if( Tile == null )
        {
            return false;
        }

        if( Tile.m_BottleFillerSettings == null )
        {
            return false;
        }

        if( Tile.m_BottleFillerSettings.m_BottleFiller == false )
        {
            return false;
        }

        if( Tile.m_BottleFillerSettings.m_FillColour != m_GemColour )
        {
            return false;
        }

        return true;
    }


    /// <summary>
    /// Sets this object to inactive
    /// </summary>
    public void SetActivated( bool state )
    {
        gameObject.SetActive( state );

        if( state == false )
        {
            // m_Tile is written directly, not through the Tile setter. The tile keeps whatever gem
            // reference it had.
            SetState(eGemStates.COUNT);
            m_Tile = null;
        }
    }


    /// <summary>
    /// Gets the position of the tile this gem is over, or 0,0,0 if not on a tile.
    /// </summary>
    /// <returns></returns>
    public UnityEngine.Vector3 GetTilePosition()
    {
        if( Tile == null )
        {
            return UnityEngine.Vector3.zero;
        }

        // m_TileOffset is subtracted. With the default of −3, a tile at z = 0 puts the gem at z =
        // 3. A tutorial highlight then adds m_TutorialHighlightOffsetZ on top.
        UnityEngine.Vector3 tilePostion = Tile.transform.position;

        // Set the puzzle gem behind the tile so we can put smoke etc in front of it
        tilePostion.z -= m_TileOffset;

        if( m_TutorialHighlight == cBaseManager.VisibilityState.Show )
        {
            tilePostion.z += m_TutorialHighlightOffsetZ;
        }

        return tilePostion;
    }


    /// <summary>
    /// Gets the position of the temporary tile this gem is moving to.
    /// </summary>
    /// <returns></returns>
    public UnityEngine.Vector3 GetTempTilePosition()
    {
        // Requires m_TempTile to be set. There is no null fallback here, unlike GetTilePosition.
        UnityEngine.Vector3 tilePosition = m_TempTile.transform.position;

        // Set the puzzle gem behind the tile so we can put smoke etc in front of it
        tilePosition.z -= m_TileOffset;

        if( m_TutorialHighlight == cBaseManager.VisibilityState.Show )
        {
            tilePosition.z += m_TutorialHighlightOffsetZ;
        }

        return tilePosition;
    }


    /// <summary>
    /// True if this gem is able to fall into the tile below.
    /// </summary>
    /// <returns></returns>
    public bool CanFall()
    {
        if( IsFrozen() == true )
        {
            return false;
        }

        if( IsARuneStone() == true )
        {
            return false;
        }

        if( IsALavaImp() == true )
        {
            return false;
        }

        // Global board activities freeze all falling: colour clears, clear-all, any combining gem,
        // and row or column boosters.
        if( GetPuzzleManager().MatchManager.IsClearingColour() == true )
        {
            return false;
        }

        if( GetPuzzleManager().MatchManager.IsClearingAll() == true )
        {
            return false;
        }

        if( GetPuzzleManager().GemMachine.AreAnyGemsInState( eGemStates.Combining ) == true )
        {
            return false;
        }

        cBoosterManager boosterManager = Main.Get<cBoosterManager>();
        if( boosterManager.IsRowClearActive() == true )
        {
            return false;
        }

        if( boosterManager.IsColumnClearActive() == true )
        {
            return false;
        }

        return true;
    }


    /// <summary>
    /// True if this gem is able to spell slide onto the spell slide spawner
    /// </summary>
    /// <returns></returns>
    public bool CanSpellSlide()
    {
        if( Tile && Tile.IsSpellSlide() )
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True if this gem can be cleared by a match or not.
    /// </summary>
    /// <returns></returns>
    public bool CanBeCleared( bool calledFromBoost = false)
    {
        // Do not collect while auto collect countdowns are active
        if( IsAutoCollectActive() == true )
        {
            return false;
        }

        if( IsInState( eGemStates.Matched ) == true )
        {
            return false;
        }

        if( IsInState( eGemStates.Inactive ) == true )
        {
            return false;
        }

        // Ingredients are never taken by a match. A boost may take one only while it is frozen, to
        // break the ice on it.
        if( calledFromBoost == false )
        {
            // Do not collect any ingredients when being collected by a match
            if( IsAnIngredient() == true )
            {
                return false;
            }
        }
        else
        {
            // Allow ingredient pieces being cleared via boosts if frozen (they still have an ice piece on them)
            if( IsFrozen() && IsAnIngredient() )
            {
                return true;
            }

            if( IsAnIngredient() == true )
            {
                return false;
            }
        }


        // A gem collected individually (next to a match) is not cleared again by a match or boost.
        if( m_Collected == true )
        {
            return false;
        }

        if( m_Tile == null )
        {
            return false;
        }

        cTile topTile = m_GameBoard.GetTopmostTile( m_Tile.m_Column );
        if( topTile != null )
        {
            // Same rule as CanBeMatched: gems still above the board can't be cleared.
            if( topTile.transform.position.y < transform.position.y - m_GameBoard.m_TileOffset.y )
            {
                return false;
            }
        }

        return true;
    }


    /// <summary>
    /// Performs the special ability of a special gem.
    /// </summary>
    public void PerformSpecialAbility( cMatchManager matchManager = null, cTile tile = null )
    {
        if( !matchManager )
        {
            matchManager = GetPuzzleManager().MatchManager;
            if( !matchManager )
            {
                return;
            }
        }

        // A tile passed in wins. Otherwise the temp tile wins over the current tile. With neither,
        // nothing happens.
        if( !tile )
        {
            tile = Tile;

            // If a temp tile is available, use it instead
            if( m_TempTile )
            {
                tile = m_TempTile;
            }

            if( !tile )
            {
                return;
            }
        }

        switch( m_Type )
        {
            case eGemTypes.RowClear:
                matchManager.PerformClearRowAtTile( tile );
                break;

            case eGemTypes.ColumnClear:
                matchManager.PerformClearColumnAtTile( tile );
                break;

            case eGemTypes.Bomb:
                {
                    if( tile != null )
                    {
                        matchManager.PerformBombAtTile( tile, m_GemColour );
                    }
                }
                break;

            case eGemTypes.DiagonalClear:
                matchManager.PerformClearDiagonalAtTile( tile );
                break;

            // Clears three rows: this tile's row and the rows of the tiles directly above and
            // below.
            case eGemTypes.RowBomb:
                matchManager.PerformClearRowAtTile( tile );
                matchManager.PerformClearRowAtTile( m_GameBoard.GetTile( tile.m_Row - 1, tile.m_Column ) );
                matchManager.PerformClearRowAtTile( m_GameBoard.GetTile( tile.m_Row + 1, tile.m_Column ) );
                break;

            // Clears three columns: this tile's column and the columns of its left and right
            // neighbours.
            case eGemTypes.ColumnBomb:
                matchManager.PerformClearColumnAtTile( tile );
                matchManager.PerformClearColumnAtTile( m_GameBoard.GetTile( tile.m_Row, tile.m_Column - 1 ) );
                matchManager.PerformClearColumnAtTile( m_GameBoard.GetTile( tile.m_Row, tile.m_Column + 1 ) );
                break;

            // Clears the diagonals through this tile and through the tiles directly above and
            // below it.
            case eGemTypes.DiagonalBomb:
                matchManager.PerformClearDiagonalAtTile( tile );
                matchManager.PerformClearDiagonalAtTile( m_GameBoard.GetTile( tile.m_Row - 1, tile.m_Column ) );
                matchManager.PerformClearDiagonalAtTile( m_GameBoard.GetTile( tile.m_Row + 1, tile.m_Column ) );
                break;

            case eGemTypes.LavaImp:
                m_LavaImpReference.ImpStunned();
                break;
        }
    }


    /// <summary>
    /// Clears this gem and calls cascading clears if available.
    /// </summary>
    public void ClearGem()
    {
        // A frozen gem is never cleared here. The ice has to be removed first through
        // ClearIceBlock.
        if( IsFrozen() == true )
        {
            return;
        }

        // Lava Imps don't clear when matching - they just get stunned.
        if (IsALavaImp())
        {
            m_LavaImpReference.ImpStunned();
            return;
        }

        if (IsANaughtyImp())
        {
            GetPuzzleManager().MoveManager.UnregisterObject(this);
        }

        bool doubledClear = false;

        // A gem that is swapping or combining acts where it is heading, so the temp tile wins over
        // the current tile.
        cTile targetTile = this.Tile;
        if( m_TempTile )
        {
            targetTile = m_TempTile;
        }

        if( targetTile == null )
        {
            return;
        }

        bool triggerFx = true;

        GameObject newGem = null;

        cMatchManager matchManager = GetPuzzleManager().MatchManager;

        // Perform the special ability of this gem
        PerformSpecialAbility( matchManager, targetTile );

        switch( m_Type )
        {
            case eGemTypes.ClearAllOfColour:
                {
                    // A colour clear with no real colour of its own (Any or None) takes its
                    // partner's colour. The partner is then destroyed.
                    eGemColour colour = m_GemColour;

                    // If we have a normal combine piece, use that colour and remove it.
                    if( m_CombineWithGem != null )
                    {
                        // Use the other pieces colour if any pieces are used.
                        if( colour == eGemColour.Any || colour == eGemColour.None )
                        {
                            colour = m_CombineWithGem.m_GemColour;
                        }

                        Main.Get<cPuzzleManager>().GemManager.ClearGem( m_CombineWithGem, cGemManager.eClearGem.Destroy );
                    }


                    // Reset to the wildcard colour after the real colour has been captured in the
                    // local variable.
                    m_GemColour = eGemColour.Any;

                    // The partner's type is read after the partner was passed to ClearGem.
                    // m_CombineWithGem is not reset here, so this still reads that object.
                    eGemTypes gemType = eGemTypes.Standard;
                    if( m_CombineWithGem != null )
                    {
                        gemType = m_CombineWithGem.m_Type;
                    }

                    // This performs a matching of the attached colour piece as well
                    matchManager.PerformClearColour( transform, colour, gemType, this );
                }
                break;

            case eGemTypes.DoubleRow:
                newGem = GetPuzzleManager().GemManager.GetGem( m_GemColour, eGemTypes.RowClear, true );
                doubledClear = true;
                break;

            case eGemTypes.DoubleColumn:
                newGem = GetPuzzleManager().GemManager.GetGem( m_GemColour, eGemTypes.ColumnClear, true );
                doubledClear = true;
                break;

            case eGemTypes.DoubleDiagonal:
                newGem = GetPuzzleManager().GemManager.GetGem( m_GemColour, eGemTypes.DiagonalClear, true );
                doubledClear = true;
                break;

            case eGemTypes.DoubleBomb:
                newGem = GetPuzzleManager().GemManager.GetGem( m_GemColour, eGemTypes.Bomb, true );
                doubledClear = true;
                break;

            case eGemTypes.DoubleClearColour:
                // This is handled differently from the single rainbow, because the matches needs to be continued even though the other rainbow gem is destroyed
                if( m_MainCombinePiece == true )
                {
                    // Only the main piece of a double colour clear starts the clear-all. The other
                    // piece does nothing in this switch.
                    matchManager.PerformClearAll( transform, this );
                }
                break;

            // The last stage of each rune stone chain becomes an orb. The chains are: RuneStone to
            // Cracked to Orb; Two to Light_1 to Light_2 to Orb; Three to Light_1 to Light_2 to
            // Light_3 to Orb. Every earlier stage swaps in the next stage. Tile info is refreshed
            // only at the final step.
            case eGemTypes.RuneStone_Cracked:
            case eGemTypes.RuneStone_Two_Light_2:
            case eGemTypes.RuneStone_Three_Light_3:
                // Rune stone stages skip sand and chest collection on their tile.
                triggerFx = false;
                newGem = GetPuzzleManager().GemManager.GetGem( eGemColour.Blue, eGemTypes.Orb, true );
                m_GameBoard.RefreshTileInfo();
                break;

            case eGemTypes.RuneStone:
                triggerFx = false;
                newGem = GetPuzzleManager().GemManager.GetGem( eGemColour.Blue, eGemTypes.RuneStone_Cracked, true );
                break;

            case eGemTypes.RuneStone_Two:
                triggerFx = false;
                newGem = GetPuzzleManager().GemManager.GetGem( eGemColour.Blue, eGemTypes.RuneStone_Two_Light_1, true );
                break;

            case eGemTypes.RuneStone_Two_Light_1:
                triggerFx = false;
                newGem = GetPuzzleManager().GemManager.GetGem( eGemColour.Blue, eGemTypes.RuneStone_Two_Light_2, true );
                break;

            case eGemTypes.RuneStone_Three:
                triggerFx = false;
                newGem = GetPuzzleManager().GemManager.GetGem( eGemColour.Blue, eGemTypes.RuneStone_Three_Light_1, true );
                break;

            case eGemTypes.RuneStone_Three_Light_1:
                triggerFx = false;
                newGem = GetPuzzleManager().GemManager.GetGem( eGemColour.Blue, eGemTypes.RuneStone_Three_Light_2, true );
                break;
            
            case eGemTypes.RuneStone_Three_Light_2:
                triggerFx = false;
                newGem = GetPuzzleManager().GemManager.GetGem( eGemColour.Blue, eGemTypes.RuneStone_Three_Light_3, true );
                break;
        } // End Switch

        // Orbs don't play the effects we do when a normal tile is destroyed
        if( m_Type == eGemTypes.Orb )
        {
            triggerFx = false;
        }

        // If we are clearing an item off of a tile, trigger that
        if( triggerFx )
        {
			if( targetTile.IsSandTile() && targetTile.m_SandTile != null )
			{
				bool tileCleared = targetTile.m_SandTile.TryCollectTile();

				// Was sand tile cleared? Trigger an effect on it
				if( tileCleared )
				{
					Main.Get<cFxManager>().TriggerEffect( eEffects.SandDestroyed, targetTile.transform );
				}
			}

            if( targetTile.IsTreasureChestOnTile() == true )
            {
                targetTile.TryCollectingChest();
            }
        }

        // Spawn a new gem on a match if we need to
        if( newGem )
        {
            cGem spawnedGem = newGem.GetComponent<cGem>();
            if( spawnedGem )
            {
                m_GameBoard.SpawnSpecificGemOnTile( targetTile, spawnedGem, true );

                // Put the newly spawned gem into auto-collect, into another match can be
                // made if gems are being matched realistically.
                if( doubledClear == true )
                {
                    // The single version of the doubled special is spawned in auto collect. After
                    // MATCH_AGAIN_TIME (2 seconds) it collects itself if the board is idle, giving
                    // the second clear.
                    spawnedGem.SetAutoCollect( MATCH_AGAIN_TIME );
                }
            }
        }

        // Release all attached particles to this game object
        Main.Get<cFxManager>().ReleaseAllParticlesOnObject( gameObject );
    }


    /// <summary>
    /// Whether or not this piece is frozen (has an ice piece on top).
    /// </summary>
    /// <returns></returns>
    public bool IsFrozen()
    {
        return ( m_IceBlock != null );
    }


    /// <summary>
    /// Create an ice block on this gem.
    /// </summary>
    public void SetIceBlock()
    {
        if( IsFrozen() == true )
        {
            return;
        }

        GameObject iceBlockObject = (GameObject)Instantiate( GetPuzzleManager().GemManager.m_IceTemplate.gameObject );
        m_IceBlock = iceBlockObject.GetComponent<cIce>();

        // Keep local scale before 
        Vector3 localScale = iceBlockObject.transform.localScale;

        // Parenting to the gem's parent first applies the prefab's local scale in that space.
        // Reparenting to the gem then keeps the world transform, in the way Unity's parent setter
        // does. So the ice is not scaled by the gem's own scale.
        iceBlockObject.transform.parent = transform.parent;
        iceBlockObject.transform.localScale = localScale;

        iceBlockObject.transform.parent = transform;

        Vector3 pos = transform.position;
        // The ice sits one unit lower on z than the gem.
        pos.z -= 1;
        iceBlockObject.transform.position = pos;

        // A frozen gem is put back to Idle. CanBeMoved, CanFall and CanTriggerMatchesNextTo all
        // refuse it while m_IceBlock is set.
        SetState( eGemStates.Idle );
    }


    /// <summary>
    /// Clears any ice blocks that might be on top of this gem so it can start idling and matching.
    /// </summary>
    public void ClearIceBlock( bool allowCollect = true )
    {
        if( IsFrozen() == false )
        {
            return;
        }

        // With allowCollect false (as Init uses for pooled gems), the ice disappears without score
        // or effects.
        if( allowCollect == true )
        {
            GetPuzzleManager().ScoreManager.AddScoreForIce();
            GetPuzzleManager().GemManager.TriggerCollectedIceAtGem( this );

            Main.Get<cFxManager>().TriggerEffect( eEffects.Ice_Destroyed, transform );
        }

        if( m_IceBlock != null )
        {
            Destroy( m_IceBlock.gameObject );
        }

        m_IceBlock = null;
        // Clearing ice forces the gem to Idle, even when it wasn't frozen before. A non-frozen gem
        // returns early above.
        SetState( eGemStates.Idle );
    }


    /// <summary>
    /// A move has been made.
    /// </summary>
    public void OnMoveMade()
    {
        // Imps only arm themselves while a move is actually being performed. Other move states
        // ignore the callback.
        if( GetPuzzleManager().MoveManager.IsInState( eMoveState.MoveBeingPerformed ) == true )
        {
           SetImpReadyToMove();
           SetLavaImpReadyToMove();
        }
    }


    /// <summary>
    /// Ready a Lava Imp to make a move
    /// </summary>
    public void SetLavaImpReadyToMove()
    {
        if (IsALavaImp() == false)
        {
            return;
        }

        m_LavaImpReference.PrepareToMakeMove();
        m_HasLavaImpMoved = false;
    }

    /// <summary>
    /// Readies an imp to make a move
    /// </summary>
    public void SetImpReadyToMove()
    {
        if( IsANaughtyImp() == false )
        {
            return;
        }

        m_HasImpMoved = false;
    }

    /// <summary>
    /// A move is finished.
    /// </summary>
    public void OnMoveFinished()
    {
    }


    /// <summary>
    /// Tests if this gem is on a spell slide
    /// </summary>
    bool IsOnSpellSlide()
    {
        if (Tile && Tile.IsSpellSlide())
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Marks the spell slide of this gem as completed
    /// </summary>
    public void SetSpellSlideCompleted()
    {
        m_HasSpellSlided = true;
    }

    /// <summary>
    /// Whether or not this gem is waiting for the spell slide to run.
    /// </summary>
    /// <returns></returns>
    public bool IsWaitingForSpellSlide()
    {
        if( m_HasSpellSlided == false )
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Sets this gem to ready to spell slide.
    /// </summary>
    public void SetReadyToSpellSlide()
    {
        // Only gems on a spell slide tile are reset and sent into the spell slide state. Others
        // keep their completed flag.
        if (IsOnSpellSlide())
        { 
            // Reset the boolean indicating we have moved
            m_HasSpellSlided = false;

            SetState(eGemStates.MovingOnSpellSlide);
        }
    }


    /// <summary>
    /// Updates the Lava Imps Moves
    /// </summary>
    void UpdateLavaImpMove()
    {
        // This Imp has already moved
        if( m_HasLavaImpMoved == true )
        {
            return;
        }

        cMoveManager moveManager = GetPuzzleManager().MoveManager;

        if( moveManager.IsInState( eMoveState.LavaImpMoving ) == false )
        {
            return;
        }

        // An imp that is mid-swap waits until the swap ends before stepping again.
        if( IsInState( eGemStates.Swapping ) == true )
        {
            return;
        }

        // The lava imp script is enabled to run its move and stays on until it reports
        // m_bMoveMade. This gem then counts as moved.
        if( m_LavaImpReference.enabled == false && m_LavaImpReference.m_bMoveMade == false )
        {
            m_LavaImpReference.enabled = true;
        }

        m_HasLavaImpMoved = m_LavaImpReference.m_bMoveMade;
    }


    /// <summary>
    /// Whether or not the lava imp is ready to confirm the move is complete.
    /// </summary>
    /// <returns></returns>
    bool IsLavaImpIdle()
    {
        if( IsALavaImp() == true && m_LavaImpReference )
        {
            return m_LavaImpReference.IsIdle();
        }

        return true;
    }


    /// <summary>
    /// Updates the Naughty Imps moves
    /// </summary>
    void UpdateImpMove()
    {
        // This imp has already moved
        if( m_HasImpMoved == true )
        {
            return;
        }

        cMoveManager moveManager = GetPuzzleManager().MoveManager;

        if( moveManager.IsInState( eMoveState.ImpsMoving ) == false )
        {
            return;
        }

        if( IsInState( eGemStates.Swapping ) == true )
        {
            return;
        }

        cLevelObjective levelObjective = Main.Get<cLevelObjective>();

        // Collect the Naughty imp on the tile and not trigger the booster
        if( Tile.m_ImpSettings.m_ImpCollector )
        {
            levelObjective.ImpCollected();
            GetPuzzleManager().GemManager.ClearGem( this, cGemManager.eClearGem.Destroy );
            return;
        }

        int movesRemaining = levelObjective.GetMovesRemaining();

        // Moves at most one step per call. Fewer moves left than m_ImpMoves means the player has
        // spent moves, so the imp climbs. More moves left (moves added) makes it go down.
        if( m_ImpMoves < movesRemaining )
        {
            // Not caught up with the moves, move the imp down
            MoveImpDown();
        }
        if( m_ImpMoves > movesRemaining )
        {
            // Over moved the imp, move it back up
            MoveImpUp();
        }

        if( m_ImpMoves == movesRemaining )
        {
            // The imp has caught up with the moves
            m_HasImpMoved = true;

            // The imp that catches up marks all gems idle and advances the move manager to falling
            // and clearing.
            Main.Get<cGameBoard>().SetAreAllGemsIdle();

            moveManager.SetState( eMoveState.GemsFallingAndClearing );
        }
    }


    /// <summary>
    /// Makes the imp move up the board
    /// </summary>
    void MoveImpUp()
    {
        cTile targetTile = Tile.GetTileUp();

        MoveImp( targetTile );
        // The counter changes even if MoveImp found no gem to swap with, so the count advances
        // without the imp moving.
        m_ImpMoves--;
    }


    /// <summary>
    /// Makes the imp move down the board
    /// </summary>
    void MoveImpDown()
    {
        cTile targetTile = Tile.GetTileDown();

        MoveImp( targetTile );
        m_ImpMoves++;
    }


    /// <summary>
    /// Makes the imp move to the target tile.
    /// </summary>
    /// <param name="targetTile">The tile to swap with.</param>
    void MoveImp( cTile targetTile )
    {
        cTile tempTile = targetTile;

        // Chance to move left or right too based on fruit falling around
        if( tempTile == null || tempTile.GetGem() == null || Mathf.Abs( tempTile.m_Row - Tile.m_Row ) > 1 )
        {
            // Picks a side at random, and the other side is tried once if the first is unusable.
            bool left = UnityEngine.Random.Range( 0, 2 ) == 0;
            if( left )
            {
                tempTile = Tile.GetTileLeft();
            }
            else
            {
                tempTile = Tile.GetTileRight();
            }

            // Unable to move there try the other side
            if( tempTile == null || tempTile.GetGem() == null || tempTile.GetGem().IsANaughtyImp() )
            {
                if( left )
                {
                    tempTile = Tile.GetTileRight();
                }
                else
                {
                    tempTile = Tile.GetTileLeft();
                }
            }
        }

        // An imp never swaps with another naughty imp or with an empty tile.
        if( tempTile && tempTile.GetGem() && tempTile.GetGem().IsANaughtyImp() == false )
        {
            // Swap the Imp
            GetPuzzleManager().GemManager.ForceSwapGems( this, tempTile.GetGem(), m_ImpSwapSpeed );
        }
    }


    /// <summary>
    /// Whether or not the imp has acknowledged the move and is waiting to moved.
    /// </summary>
    /// <returns></returns>
    public bool IsImpWaitingToMove()
    {
        if( m_HasImpMoved == false )
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Whether or not this gem is a naughty imp and is currently moving.
    /// </summary>
    /// <returns></returns>
    public bool IsImpMoving()
    {
        if( IsANaughtyImp() == true && m_ImpReference )
        {
            return m_ImpReference.IsMoving();
        }

        return false;
    }


    /// <summary>
    /// Whether or not the lava imp is still waiting to move or is moving.
    /// </summary>
    /// <returns></returns>
    public bool IsLavaImpWaitingOrMoving()
    {
        if( IsALavaImp() == false )
        {
            return false;
        }

        return !m_HasLavaImpMoved;
    }

    /// <summary>
    /// Test if an animation we think is playing is actually playing to prevent issues with states, 
    /// may be better just to move to scripted animations
    /// </summary>
    /// <param name="animName">The animation to test</param>
    /// <returns></returns>
    public bool IsInAnimPlaying( string animName )
    {
        // With the AI active, animations are skipped, and any animation is reported as playing so
        // state checks don't stall.
        if( GetPuzzleManager().AIActive == true )
        {
            return true;
        }

        CheckAnimator();
        if( m_Animator != null && m_Animator.enabled == true )
        {
            if( m_Animator.GetCurrentAnimatorStateInfo( 0 ).IsName( animName ) )
            {
                return true;
            }
        }

        return false;
    }


    /// <summary>
    /// Plays the animator on this object if available.
    /// </summary>
    /// <param name="animName">The animation to play.</param>
    /// <param name="speed">The speed to play the animation at.</param>
    public void PlayAnim( string animName, float speed = 1.0f )
    {
        if( GetPuzzleManager().AIActive == true )
        {
            return;
        }

        CheckAnimator();

        if( m_Animator == null )
        {
            return;
        }

        m_Animator.enabled = true;

        // Restarts the state on layer 0 from normalized time 0, even if it is already playing.
        m_Animator.Play( animName, 0, 0 );
        m_Animator.speed = speed;
    }

    /// <summary>
    /// Sets the gem animation speed
    /// </summary>
    /// <param name="speed">The Animation speed we want to play the animation at</param>
    public void SetAnimSpeed(float speed)
    {
        if( GetPuzzleManager().AIActive == true )
        {
            return;
        }

        CheckAnimator();
        
        if (m_Animator == null)
        {
            return;
        }

        m_Animator.speed = speed;
    }


    /// <summary>
    /// Check the animator exists.
    /// </summary>
    void CheckAnimator()
    {
        if( m_Animator )
        {
            return;
        }

        // Prefers the animator on the sprite, then falls back to any animator in the children. The
        // result is cached once found.
        if( m_GemSprite != null )
        {
            m_Animator = m_GemSprite.GetComponent<Animator>();
        }

        if( m_Animator == null )
        {
            m_Animator = GetComponentInChildren<Animator>();
        }
    }


    /// <summary>
    /// Starts monitoring the gem drag from the beginning of the touch.
    /// </summary>
    /// <param name="position">The position in screen space.</param>
    public void TouchBegan( Vector2 position )
    {
        m_AllowDrag = true;
    
        switch( m_State )
        {
            // Tapping the selected gem deselects it and asks the match manager to recheck possible
            // matches.
            case eGemStates.Pressed:
                // Deselect gem
                GetPuzzleManager().GemManager.SelectedGem = null;

                // Hide possible matches
                GetPuzzleManager().MatchManager.SetCheckForPossibleMatches();
                SetState( eGemStates.Idle );
                break;

            case eGemStates.Idle:
                OnGemClicked();
                break;

            case eGemStates.Hint:
                OnGemClicked();
                GetPuzzleManager().MatchManager.ClearHint();
                break;
        }
    }


    /// <summary>
    /// Test the new touch position for a swap.
    /// </summary>
    /// <param name="position">The position in screen space.</param>
    public void TouchMovedIn( Vector2 position )
    {
        TouchMovedUpdate( position );
    }


    /// <summary>
    /// Test the new touch position for a swap.
    /// </summary>
    /// <param name="position">The position in screen space.</param>
    public void TouchMovedOut( Vector2 position )
    {
        TouchMovedUpdate( position );
    }


    /// <summary>
    /// Test the new touch position for a swap.
    /// </summary>
    /// <param name="position">The position in screen space.</param>
    public void TouchMovedUpdate( Vector2 position )
    {
        UpdateDrag( position );
    }


    /// <summary>
    /// Update the dragging of the gem by detecting swipes.
    /// </summary>
    /// <param name="position"></param>
    void UpdateDrag( Vector2 position )
    {
        if( m_AllowDrag == false )
        {
            return;
        }

        // Drags are only read while the gem is Pressed, Idle or Hint.
        if( IsInState( eGemStates.Pressed ) == false && IsInState( eGemStates.Idle ) == false && IsInState( eGemStates.Hint ) == false )
        {
            return;
        }

        cBoosterManager boosterManager = Main.Get<cBoosterManager>();
        if( boosterManager.IsAnInGameBoostSelected() == true )
        {
            return;
        }

        cGemManager gemManager = GetPuzzleManager().GemManager;
        // When moves are blocked, the selection is dropped instead of swapping.
        if( GetPuzzleManager().MoveManager.CanMove() == false && gemManager.SelectedGem == this )
        {
            gemManager.SelectedGem = null;
            return;
        }

        // Whether or not we exit the dead zone.
        if( m_DeadZoneExited == false )
        {
            // Each axis is tested separately against m_SwipeDeadZone (5 pixels by default).
            // Diagonal drags therefore leave the dead zone later than their length suggests.
            UnityEngine.Vector2 deltaTouchPos = new UnityEngine.Vector2( position.x - m_TouchPosition.x, position.y - m_TouchPosition.y );

            // The touch position has exited the dead zone on x or y
            if( Mathf.Abs( deltaTouchPos.x ) > m_SwipeDeadZone || Mathf.Abs( deltaTouchPos.y ) > m_SwipeDeadZone )
            {
                m_DeadzoneExitPosition = position;
                m_DeadZoneExited = true;
            }
        }


        if( m_DeadZoneExited == true )
        {
            // The distance is measured from the touch start, not from where the dead zone was
            // left.
            TestSwipeDistance( m_TouchPosition, position );
        }
    }


    /// <summary>
    /// Tests to see if the gem has been swiped a long enough distance for it to count as a swipe input.
    /// </summary>
    /// <param name="initialPosition">The initial screen position of the touch.</param>
    /// <param name="currentPosition">The current screen position of the touch.</param>
    public void TestSwipeDistance( UnityEngine.Vector2 initialPosition, UnityEngine.Vector2 currentPosition )
    {
        UnityEngine.Vector2 deltaTouchPos = new UnityEngine.Vector2( currentPosition.x - initialPosition.x, currentPosition.y - initialPosition.y );
        cTile moveToTile = null;
        // The threshold is swipe size plus dead zone: 20 + 5 = 25 pixels by default. Example: a
        // drag of (30, 10) has magnitude 31.6, is x-dominant, and so means right.
        if( deltaTouchPos.magnitude > m_SwipeSize + m_SwipeDeadZone )
        {
            // Make the swipe size flexible enough so it doesnt have to reach the full width of the gem
            // before being able to swap
            if( Mathf.Abs( deltaTouchPos.x ) > Mathf.Abs( deltaTouchPos.y ) )
            {
                if( deltaTouchPos.x < 0.0f && Tile.CanMoveLeft() == true )
                {
                    moveToTile = Tile.GetTileLeft();
                }
                else if( deltaTouchPos.x > 0.0f && Tile.CanMoveRight() == true )
                {
                    moveToTile = Tile.GetTileRight();
                }
            }
            else
            {
                // Screen y grows upwards, so a negative y delta asks for the tile below.
                if( deltaTouchPos.y < 0.0f && Tile.CanMoveDown() == true )
                {
                    moveToTile = Tile.GetTileDown();
                }
                else if( deltaTouchPos.y > 0.0f && Tile.CanMoveUp() == true )
                {
                    moveToTile = Tile.GetTileUp();
                }
            }

            // Dragging stops once the threshold is crossed, even if no neighbour accepted the
            // move. One swipe makes at most one swap attempt.
            m_AllowDrag = false;
        }

        if( moveToTile != null )
        {
            GetPuzzleManager().GemManager.SwapGems( this, moveToTile.GetGem() );
        }
    }


    /// <summary>
    /// Tests the final touch position for a swap.
    /// </summary>
    /// <param name="position">The position in screen space.</param>
    public void TouchEnded( Vector2 position )
    {
        TouchMovedUpdate( position );
    }


    /// <summary>
    /// Cancels monitoring the drag of the gem.
    /// </summary>
    /// <param name="position">The position in screen space.</param>
    public void TouchCancelled( Vector2 position )
    {
        if( m_AllowDrag == false )
        {
            return;
        }

        // Runs the same dead-zone and swipe test as UpdateDrag, but without the in-game boost
        // check.
        if( IsInState( eGemStates.Pressed ) == false && IsInState( eGemStates.Idle ) == false && IsInState( eGemStates.Hint ) == false )
        {
            return;
        }

        cGemManager gemManager = GetPuzzleManager().GemManager;
        if( GetPuzzleManager().MoveManager.CanMove() == false && gemManager.SelectedGem == this )
        {
            gemManager.SelectedGem = null;
            return;
        }

        // Whether or not we exit the dead zone.
        if( m_DeadZoneExited == false )
        {
            UnityEngine.Vector2 deltaTouchPos = new UnityEngine.Vector2( position.x - m_TouchPosition.x, position.y - m_TouchPosition.y );

            // The touch position has exited the dead zone on x or y
            if( Mathf.Abs( deltaTouchPos.x ) > m_SwipeDeadZone || Mathf.Abs( deltaTouchPos.y ) > m_SwipeDeadZone )
            {
                m_DeadzoneExitPosition = position;
                m_DeadZoneExited = true;
            }
        }


        if( m_DeadZoneExited == true )
        {
            TestSwipeDistance( m_TouchPosition, position );
        }
    }


    /// <summary>
    /// Called when it is believed that the gem has been clicked.
    /// </summary>
    public void OnGemClicked()
    {
        cMoveManager moveManager = GetPuzzleManager().MoveManager;
        if( moveManager.CanMove() == false )
        {
            return;
        }

        cGemManager gemManager = GetPuzzleManager().GemManager;
        // The settings panel is hidden before the state check, so any tap that passes the move
        // check closes it.
        Main.Get<cElementManager>().SetVisibility<cElementContainer>( m_SettingsScreenID, cBaseManager.VisibilityState.Hide );

        if( IsInState( eGemStates.Idle ) == false && IsInState( eGemStates.Hint ) == false )
        {
            return;
        }

        cBoosterManager boosterManager = Main.Get<cBoosterManager>();
        cGem selectedGem = gemManager.SelectedGem;

        // With a boost selected, this gem becomes the target and dragging stops, whatever the
        // gem's state.
        if( boosterManager.IsAnInGameBoostSelected() == true )
        {
            // Override gem if hint is active, boosters should not rely on a selected gem existing
            selectedGem = this;
            gemManager.SelectedGem = this;

            // Activate booster
            if( boosterManager.CanActivateInGameBoost() == true )
            {
                boosterManager.ActivateInGameBoost();
            }
            else
            {
                // We could not swap, so clear the gem so the code after knows not to swap
                selectedGem = null;
            }

            m_AllowDrag = false;

            return;
        }
            
        // While a boost is running, taps can't select or swap.
        if( boosterManager.AreAnyBoostsActive() )
        {
            m_AllowDrag = false;

            return;
        }

        // If this gem is to be moved (swappedNormally) then perform actions
        if( CanBeMoved() == false )
        {
            return;
        }

        // Select gem
        if( selectedGem == null )
        {
            // The dead zone is reset on selection so the next drag starts a fresh swipe test.
            SetState( eGemStates.Pressed );
            m_DeadZoneExited = false;
        }
        else
        {
            // A second tap on an adjacent gem swaps. A tap on a gem that isn't adjacent moves the
            // selection to it.
            if (selectedGem.Tile && selectedGem.Tile.CanSwap(Tile))
            {
                gemManager.SwapGems(selectedGem, this);
            }
            else
            {
                // Gem isnt adjacent so select this one instead
                SetState(eGemStates.Pressed);
                m_DeadZoneExited = false;
            }

        }
    }


    /// <summary>
    /// Gets the value used for the screen mask switch on the gem materials.
    /// </summary>
    float GetScreenMaskValue()
    {
        return 0;
    }


    /// <summary>
    /// Sets this gem to become a tutorial gem that is diplayed on screem.
    /// </summary>
    /// <param name="visibility">The visibility state.</param>
    public void SetTutorialActive( cBaseManager.VisibilityState visibility )
    {
        // Being a tutorial gem, we need to check possible matches to make sure we track tutorial tiles swapping.
        if( visibility == cBaseManager.VisibilityState.Show )
        {
            // Showing a tutorial gem forces a possible-match recheck so tutorial swaps are
            // tracked.
            m_TutorialHighlight = cBaseManager.VisibilityState.Show;
            GetPuzzleManager().MatchManager.SetCheckForPossibleMatches();
        }

        if( visibility == cBaseManager.VisibilityState.Hide )
        {
            m_TutorialHighlight = cBaseManager.VisibilityState.Hide;
        }

        if( visibility == cBaseManager.VisibilityState.Toggle )
        {
            if( m_TutorialHighlight == cBaseManager.VisibilityState.Show )
            {
                m_TutorialHighlight = cBaseManager.VisibilityState.Hide;
            }
            else
            {
                m_TutorialHighlight = cBaseManager.VisibilityState.Show;
            }
        }

        // Update position to be in the right position.
        transform.position = GetTilePosition();
    }
    
    
    /// <summary>
    /// Updates the effects for this gem when a tile changes.
    /// </summary>
    void TileChange()
    {
        if( m_Type != eGemTypes.Orb )
        {
            return;
        }

        if( Tile == null )
        {
            return;
        }

        cFxManager fxManager = Main.Get<cFxManager>();
        fxManager.ReleaseAllParticlesOnObject( gameObject );

        // An orb on a cobweb tile uses OrbIdle, and elsewhere OrbIdleNoFlower. The old particles
        // are released first so the two never stack.
        if( Tile.HasCobweb() )
        {
            fxManager.TriggerEffect( eEffects.OrbIdle, transform );
        }
        else
        {
            fxManager.TriggerEffect( eEffects.OrbIdleNoFlower, transform );
        }
    }


    /// <summary>
    /// Enables or disables the animator.
    /// </summary>
    /// <param name="enable"></param>
    public void EnableAnimator( bool enable )
    {
        CheckAnimator();

        if( m_Animator == null )
        {
            return;
        }

        m_Animator.enabled = enable;
    }


    /// <summary>
    /// Tests whether or not this gem can be replaced with a mirror gem.
    /// </summary>
    /// <returns></returns>
    public bool CanMirrorReplaceGem()
    {
        // Only plain standard gems that sit on a tile, are not frozen and are not lava imps can be
        // mirror-replaced.
        if( m_Type != eGemTypes.Standard )
        {
            return false;
        }

        if( Tile == null )
        {
            return false;
        }

        if( IsFrozen() == true )
        {
            return false;
        }

        if( IsALavaImp() == true )
        {
            return false;
        }

        return true;
    }
    #endregion

    #region INTERNAL_STATE

    /// <summary>
    /// The size of the collider relative to the gem model.
    /// </summary>
    const float MODEL_COLLIDER_SIZE = 0.8f;

    /// <summary>
    /// The time a gem needs to be idle before it counts as idle.
    /// </summary>
    const float IDLE_TIME = 0.2f;

    /// <summary>
    /// The auto collect time for a gem spawned by a doubled clear.
    /// </summary>
    const float MATCH_AGAIN_TIME = 2.0f;

    /// <summary>
    /// Whether or not the imp already has moved within this move cascade.
    /// </summary>
    bool m_HasImpMoved = false;

    /// <summary>
    /// Whether or not the lava imp has already moved within this move cascade.
    /// </summary>
    bool m_HasLavaImpMoved = false;

    /// <summary>
    /// Whether or not spell slide has reached everywhere it needs to go.
    /// </summary>
    bool m_HasSpellSlided = false;

    /// <summary>
    /// Whether or not this gem is visible.
    /// </summary>
    bool m_bVisible = true;

    /// <summary>
    /// The current position in movement
    /// </summary>
    int m_ImpMoves;

    #endregion
}
