/*
 * Owns the grid of tiles for a match-three puzzle level and drives its setup and per-frame tile
 * updates. Tiles live as children of m_Tiles in row-major order, and GetTile finds a cell by index
 * row*m_Columns+column, so the editor grid builder, XML import and every board scan rely on that
 * ordering. ResetProgress clears the board and lowers m_InitialSpawnComplete, and the next Update
 * then runs DoInitialSpawn. That method places fixed gems, ingredients and imps, rolls random gems
 * until no match remains, sets up sand treasure chests and pet bonuses, and after an asset
 * clean-up and a half-second wait hands the board to the move manager. After a move,
 * OnMoveFinished may replace gems with imps, and SpawnGemOnTile refills emptied spawner tiles.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

using ElneRex;
using System.Xml;

/// <summary>
/// Lookups of the puzzle manager, level objective, tutorial and pet managers go through Main, and
/// the puzzle manager is cached after the first successful lookup.
/// </summary>
public class cGameBoard: cBaseManager
{
    public cTile 				m_TilePrefab;
	public cCobweb				m_CobwebTemplate;
	public cMagicMirror			m_MagicMirrorTemplate;
	public cTeleporterTile		m_TeleporterTopTemplate;
	public cTeleporterTile		m_TeleporterBottomTemplate;
	[Header("Sand Tiles")]
	public GameObject			m_SandTileTemplate;
	public GameObject			m_TreasureChestTemplate;
	[Header("Spell Slides")]
	public GameObject			m_SpellSlideStraightCW;
	public GameObject			m_SpellSlideCornerCW;
	public GameObject			m_SpellSlideStraightCCW;
	public GameObject			m_SpellSlideCornerCCW;
	
	[HideInInspector]
	public cBottleFiller		m_BottleFillerTemplate;

    /// <summary>
    /// Spacing between neighbouring tile centres in board units, with x for columns and y for rows.
    /// GetTilePosition, EditorUpdateGrid and the spawn height above a tile are all derived from it.
    /// </summary>
    public Vector2 				m_TileOffset = new Vector2(1.0f, 1.0f);
    [HideInInspector]
    public int 					m_Rows = 5;
    [HideInInspector]
    public int 					m_Columns = 5;

    private cTile 				m_TempTile;
    /// <summary>
    /// Starts true so no spawn runs until ResetProgress lowers it. Update then runs DoInitialSpawn
    /// once, which raises it again.
    /// </summary>
    private bool 				m_InitialSpawnComplete = true;
	/// <summary>
	/// Set once the shuffled colour table in m_GemColours has been built. ResetProgress clears
	/// both, so each new spawn rolls a fresh table.
	/// </summary>
	private bool				m_GemColoursSet = false;
	/// <summary>
	/// Seconds of Update time since the initial spawn finished. HasInitialSpawnFinished waits for
	/// this to pass half a second.
	/// </summary>
	private float				m_TimeSinceInitialSpawnFinished = 0.0f;
		
    [SerializeField]
	private List<cGem.eGemColour>	m_GemColours = new List<cGem.eGemColour>();

    public GameObject 				m_Tiles;
    private Vector3 				m_MidPoint = new Vector3();
 	private List<cTile> 			m_TileList = new List<cTile>();
 	/// <summary>
 	/// One entry per column, holding the tile with the smallest row index that LevelImport found in
 	/// that column, or null if it found none.
 	/// </summary>
 	private List<cTile>				m_ColumnTopTiles = new List<cTile>();
 	
 	/// <summary>
 	/// Count of orbs owed to the board. Each SpawnGemOnTile call on an empty tile spends one before
 	/// trying any other gem source.
 	/// </summary>
 	private int						m_ReplenishOrbs = 0;
    
    /// <summary>
    /// Cached by SetAreAllGemsIdle during Update. AreAllGemsIdle returns this stored value, so it
    /// only changes on the next Update.
    /// </summary>
    private bool 					m_AreAllGemsIdle;

	/// <summary>
	/// Seed loaded from and saved to the level XML. Zero means ResetProgress leaves the puzzle
	/// manager's seed unchanged.
	/// </summary>
	public	int						m_RandomSeed = 0;
	
	[HideInInspector]
	public List<cMagicMirrorMaterialSettings>	m_MagicMirrorSettings = new List<cMagicMirrorMaterialSettings>();

    private cPuzzleManager 			m_PuzzleManager;

	/// <summary>
	/// Raised when the initial spawn finishes during a tutorial, so that pet bonuses and the
	/// treasure chest reveal wait for SpawnPetSpecialsPostTutorial.
	/// </summary>
	private	bool					m_PetPerkBlockedDueToTutorial = false;
	private	bool					m_bPendingTreasureChestTutorial = false;

	/// <summary>
	/// Added as a component only when a board with sand tiles spawns, so it stays null on levels
	/// without sand.
	/// </summary>
	private	cTreasureChestManager	m_SandChestManager;
	
	/// <summary>
	/// Returns the cached puzzle manager, looking it up through Main when nothing is cached. A
	/// failed lookup returns null and is retried on the next call.
	/// </summary>
	private cPuzzleManager GetPuzzleManager()
	{
		if(m_PuzzleManager != null)
		{
			return m_PuzzleManager;
		}
		
		m_PuzzleManager = Main.GetIfExists<cPuzzleManager>();
			
		return m_PuzzleManager;
	}
	
	/// <summary>
	/// On teardown, clears the gem manager's progress if a puzzle manager is still registered.
	/// </summary>
	protected override void OnDeinitialise()
	{
		cPuzzleManager inPuzzleManager = Main.GetIfExists<cPuzzleManager>();
		
		if(inPuzzleManager)
		{
			inPuzzleManager.GemManager.ResetProgress();
		}
	}
	
	/// <summary>
	/// Computes the mid point from the tiles as they currently stand, so the tile children must
	/// already exist; also primes the puzzle manager cache.
	/// </summary>
	protected override void OnInitialise()
	{
		m_MidPoint = GetActiveBoardMidPoint();
		
		GetPuzzleManager();
	}

    //=========================================
    // Tiles
    //=========================================
    public void RegisterTile(cTile tile)
    {
        if (m_TileList.Contains(tile))
        {
            return;
        }
        m_TileList.Add(tile);
    }
    /// <summary>
    /// Removing a tile that is not in the list does nothing.
    /// </summary>
    public void UnregisterTile(cTile tile)
    {
        if (m_TileList.Contains(tile) == false)
        {
            return;
        }
        m_TileList.Remove(tile);
    }
    /// <summary>
    /// Calls UpdateTile on each registered tile, but not while the move manager is waiting for the
    /// player's move.
    /// </summary>
    private void UpdateTiles()
    {
		if(GetPuzzleManager().MoveManager.IsInState(eMoveState.WaitingForMove))
		{
			return;
		}
		
        for (int i = 0; i < m_TileList.Count; ++i)
        {
            m_TileList[i].UpdateTile();
        }
    }
	
	/// <summary>
	/// True when at least one registered tile is empty and allowed to spawn gems. Only registered
	/// tiles are checked, not the whole grid.
	/// </summary>
	public bool CanAnyTilesSpawn()
	{
		for (int i = 0; i < m_TileList.Count; ++i)
        {
			if(m_TileList[i].IsEmpty() && m_TileList[i].CanSpawnGems())
			{
				return true;
			}
        }
		return false;
	}
	
	/// <summary>
	/// Returns the top tile per column as recorded by LevelImport. Gives null for a column outside
	/// that list or for a column with no imported tile.
	/// </summary>
	public cTile GetTopmostTile(int nColumn)
	{
		if(nColumn >= 0 && nColumn < m_ColumnTopTiles.Count)
		{
			return m_ColumnTopTiles[nColumn];
		}
		return null;
	}
	
    //=========================================
    // Update
    //=========================================
    public void Update()
    {
		if(!AreAllGemsIdle())
		{
			SetClearAllMoveToTiles();
		}
		
        // While a reset is pending, the frame is spent on the initial spawn instead of on tile
        // updates.
        if (m_InitialSpawnComplete)
        {
			m_TimeSinceInitialSpawnFinished += Time.deltaTime;
			
			SetAreAllGemsIdle();
		
            UpdateTiles();
        }
        else
        {
			// Force this now as the update on the PuzzleManager 
			// currently happens after the GameBoard.
			DoInitialSpawn();
        }
    }

    //=========================================
    // Initial Spawn
    //=========================================
    private void DoInitialSpawn()
	{
		if (m_InitialSpawnComplete)
        {
            return;
        }
		// ResetProgress empties every tile and lowers the spawn flag again. The flag is raised
		// only near the end of this method.
		GetPuzzleManager().GemManager.ResetProgress();
        ResetProgress();
		
		cDepthTextureCreator depthCreator = GetComponent<cDepthTextureCreator>();
		if(depthCreator)
		{
			depthCreator.CreateDepthTexture();
		}
		
		cTileBorder tileBorder = GetComponent<cTileBorder>();
		if(tileBorder)
		{
			tileBorder.GenerateBorder(this);
		}
		
		cBottleFillerArea bottlefillerArea = GetComponent<cBottleFillerArea>();
		if(bottlefillerArea)
		{
			bottlefillerArea.GenerateArea(this);
		}

		bool hasSandTile = false;

		// emptyTiles holds spawner tiles that have no spawnable gem list and are neither blank nor
		// blockers; these are the ingredient candidates. naughtyImpTiles holds imp spawners, and
		// spawnableGems holds every tile that did not take a fixed gem.
		List<cTile> spawnableGems = new List<cTile>();
		List<cTile> emptyTiles = new List<cTile>();
		List<cTile> naughtyImpTiles = new List<cTile>();
			
		for (int row = 0; row < m_Rows; ++row)
        {
            for (int column = 0; column < m_Columns; ++column)
            {
                cTile tile = GetTile(row, column);
	
				if(tile.m_bSandTile)
				{
					hasSandTile = true;
				}
				
                // Skip spawning fixed gems. These need to be saved out as something else to be spawned in-game.
                if ( (tile.m_InitialGem >= cTile.eStartingGem.ORB && tile.m_InitialGem <= cTile.eStartingGem.RUNE_STONE_TRIPLE)
					||  tile.m_InitialGem == cTile.eStartingGem.COLOUR_CLEAR
					|| (tile.m_InitialGem >= cTile.eStartingGem.INGREDIENT_1 && tile.m_InitialGem <= cTile.eStartingGem.INGREDIENT_10) )
                {
                    // Starting gems in the orb to triple rune stone range, colour clears and the
                    // ingredient range spawn as placed. The continue keeps these tiles out of all
                    // three lists.
                    tile.DoInitialSpawn();
                    continue;
                }
				
				if(tile.m_SpawnerTile && tile.m_SpawnableGems.Count == 0 && !tile.IsABlankTile() && !tile.IsABlockerTile())
				{
					emptyTiles.Add(tile);
				}
				if(tile.m_ImpSettings.m_ImpSpawner)
				{
					naughtyImpTiles.Add(tile);
				}
				
				// Every other tile, including any also queued for ingredients or imps, is rolled
				// randomly unless a later step removes it.
				spawnableGems.Add(tile);
            }
        }

		cLevelObjective levelObjective = Main.Get<cLevelObjective>();

		//
		// Spawn Initial Ingredients.
		//
		for(int e = (int)cGem.eGemTypes.Ingredient1; e < (int)cGem.eGemTypes.Ingredient10; ++e)
		{
			// The count per ingredient type is the level's initial amount minus those already
			// active, so ingredients placed by the fixed pass count toward it. For example, an
			// initial amount of 3 with 1 fixed ingredient already on the board places 2 more.
			int numIngredientsOfType = levelObjective.GetComponent<cGemSpawnSettings>().GetInitialIngredientsOfType((cGem.eGemTypes)e);
			numIngredientsOfType -= GetPuzzleManager().GemManager.GetActiveGemsOfType((cGem.eGemTypes)e);

			// Stops early when emptyTiles runs out. Each chosen tile is removed from both lists,
			// so no tile receives two ingredients and none is rerolled later.
			for(int i = 0; i < numIngredientsOfType && emptyTiles.Count > 0; ++i)
			{
				cTile ingredientTile = emptyTiles[GetPuzzleManager().GetPuzzleRandom(0, emptyTiles.Count)];
				if(!ingredientTile)
				{
					continue;
				}

				cGem ingredient = GetPuzzleManager().GemManager.GetGem(cGem.eGemColour.None, (cGem.eGemTypes)e, true).GetComponent<cGem>();
				SpawnSpecificGemOnTile(ingredientTile, ingredient);

				emptyTiles.Remove(ingredientTile);
				spawnableGems.Remove(ingredientTile);
			}
		}

		//
		// Spawn Initial Imps.
		//
		int numImps = levelObjective.GetInitialImps();
		// Imps follow the same rule: the objective's initial imp count less the imps already
		// active, placed on random imp spawner tiles and removed from both lists.
		numImps -= GetPuzzleManager().GemManager.GetActiveGemsOfType(cGem.eGemTypes.NaughtyImp);

		for(int i = 0; i < numImps && naughtyImpTiles.Count > 0; ++i)
		{
			cTile naughtyImpTile = naughtyImpTiles[GetPuzzleManager().GetPuzzleRandom(0, naughtyImpTiles.Count)];
			if(!naughtyImpTile)
			{
				continue;
			}
			
			if(naughtyImpTile.m_InitialGem == cTile.eStartingGem.ORB)
			{
				SetOrbToReplenish();
			}

			cGem naughtyImp = GetPuzzleManager().GemManager.GetGem(levelObjective.GetRandomImpColour(), cGem.eGemTypes.NaughtyImp, true).GetComponent<cGem>();
			SpawnSpecificGemOnTile(naughtyImpTile, naughtyImp);

			naughtyImpTiles.Remove(naughtyImpTile);
			spawnableGems.Remove(naughtyImpTile);
		}


		//
		// Spawn Random Gems In Empty Spawn Positions
		//
		int extraCount = 0;
		int matchGems = 0;
		do
		{
			++extraCount;

			// Reset Gem Colours.
			GetPuzzleManager().GemManager.ZeroActiveGemsOfTypeCount();
			// Randomly Spawn Gems.
			GetPuzzleManager().GemManager.CheckActiveGemTypeCount();
			// Each pass rolls every tile in spawnableGems again, walking the list from its end.
			for (int i = spawnableGems.Count-1; i >= 0; --i)
			{
				spawnableGems[i].DoInitialSpawn();
			}

			// Find if any matches exist.
			for (int i = spawnableGems.Count-1; i >= 0; --i)
			{
				cGem gem = spawnableGems[i].GetGem();
				// Empty tiles, orbs and rune stones are not tested for matches.
				if (gem == null || gem.IsAnOrb() || gem.IsARuneStone())
				{
					continue;
				}
				
				// A positive result means this gem completes a match, and one is enough to reject
				// the whole pass.
				matchGems = GetPuzzleManager().MatchManager.CheckMatch(gem, false, true);
				
				if(matchGems > 0)
				{
					break;
				}
			}
		} while (matchGems > 0 && extraCount < 1000);
		
		
		// A chest manager kept from an earlier spawn drops its chests. Otherwise a manager is
		// added only when this board has sand.
		if(m_SandChestManager != null)
		{
			m_SandChestManager.RemoveChests();
		}
		else if(hasSandTile)
		{
			m_SandChestManager = this.gameObject.AddComponent<cTreasureChestManager>();
		}

		for(int i = 0; i < m_Rows; ++i)
		{
			for(int j = 0; j < m_Columns; ++j)
			{
				cTile inTile = GetTile(i, j);
				
				if(!inTile)
				{
					continue;
				}

				// Tiles that list possible chests from the level file are handed to the chest
				// manager before SetupChests runs.
				if(hasSandTile && inTile.m_TreasureChestSetup.Count > 0)
				{
					m_SandChestManager.AddChestTile(inTile);
				}

				// Ice tiles encase whatever gem the spawn left on them.
				if(inTile.m_Ice && inTile.GetGem())
				{
					inTile.GetGem().SetIceBlock();
				}
			}
		}
		
		if(hasSandTile && m_SandChestManager)
		{
			m_SandChestManager.SetupChests();
			
			// The treasure chest objective starts at the number of chests the manager reports
			// after setup.
			int remaining = GetRemainingTreasureChests();
			Main.Get<cLevelObjective>().GetObjective(eLevelObjective.TreasureChest).SetRemaining(remaining);
		}
		
		// During a tutorial, the pet bonuses and the chest reveal are held back;
		// SpawnPetSpecialsPostTutorial runs them later.
		if(Main.Get<cTutorialManager>().IsAnyTutorialActive() == false)
		{
			m_PetPerkBlockedDueToTutorial = false;
			SpawnPetSpecials();
		}
		else
		{
			m_PetPerkBlockedDueToTutorial = true;
			m_bPendingTreasureChestTutorial = true;
		}

		m_InitialSpawnComplete = true;
		m_TimeSinceInitialSpawnFinished = 0.0f;
		
		// Under-blocker flags are rebuilt only after all gems are placed.
		RefreshTileInfo();
		
		// Hand-off to the move manager waits for this coroutine, so play does not start until
		// asset unloading and the half-second wait are done.
		StartCoroutine(MagicalCleanUp());
    }
	
	/// <summary>
	/// Final step of the initial spawn, run from MagicalCleanUp. It asks for a possible-match check
	/// and puts the move manager into the falling and clearing state; outside tutorials, each
	/// active boss also breathes fire and the chest reveal is tried.
	/// </summary>
	private void DoPostCleanUpUnitialSpawn()
	{
		GetPuzzleManager().MatchManager.SetCheckForPossibleMatches();
		
		GetPuzzleManager().MoveManager.SetState(eMoveState.GemsFallingAndClearing);
		
		if(Main.Get<cTutorialManager>().IsAnyTutorialActive() == false)
		{
			List<cBoss> bossesList = Main.Get<cLevelObjective>().GetBossesList();
			for(int i=0; i<bossesList.Count; ++i)
			{
				if(bossesList[i].gameObject.activeSelf)
				{
					bossesList[i].BreatheFire();
				}
			}
			
			TryHighlightTreasureChest();
		}	
	}
	
	/// <summary>
	/// Unloads unused assets and forces a garbage collection right after the board is built. It
	/// then waits half a second of scaled time before the post-spawn step.
	/// </summary>
	IEnumerator MagicalCleanUp()
	{
		yield return Resources.UnloadUnusedAssets();
		System.GC.Collect();
		yield return new WaitForSeconds(0.5f);
		
		DoPostCleanUpUnitialSpawn();
	}
	
	/// <summary>
	/// Runs whatever DoInitialSpawn held back for a tutorial. Each flag is lowered before its
	/// action runs, so a second call does nothing.
	/// </summary>
	public void SpawnPetSpecialsPostTutorial()
	{
		if(m_PetPerkBlockedDueToTutorial)
		{
			m_PetPerkBlockedDueToTutorial = false;
			SpawnPetSpecials();
		}
		
		if(m_bPendingTreasureChestTutorial)
		{
			m_bPendingTreasureChestTutorial = false;
			TryHighlightTreasureChest();
		}
	}
	
	/// <summary>
	/// Reveals the chest contents when a chest manager exists and the pet reveal boost is positive.
	/// </summary>
	private void TryHighlightTreasureChest()
	{
		if(m_SandChestManager != null)
		{
			int petBoost = Main.Get<cPetManager>().GetPetBoostValue( eBoosterType.PetRevealTreasure );
			if(petBoost > 0)
			{
				m_SandChestManager.RevealTreasure();
			}
		}
	}
	
	/// <summary>
	/// The rainbow boost takes priority: when it is positive, that many gems change to colour
	/// clears and no other special is added. Only when it is exactly zero is the specials boost
	/// read and passed to StartGemChange together with the column, row, diagonal and bomb types.
	/// </summary>
	private void SpawnPetSpecials()
	{
		int petBoost = Main.Get<cPetManager>().GetPetBoostValue( eBoosterType.PetExtraRainbowPiece );
		if(petBoost > 0)
		{
			List<cGem.eGemTypes> gemChanges = new List<cGem.eGemTypes>(1);
			gemChanges.Add(cGem.eGemTypes.ClearAllOfColour);
			GetPuzzleManager().GemManager.StartGemChange(petBoost, gemChanges, 0.0f);
		}

		if(petBoost == 0)
		{
			petBoost = Main.Get<cPetManager>().GetPetBoostValue( eBoosterType.PetSpecialsOnBoard );
			List<cGem.eGemTypes> gemChanges = new List<cGem.eGemTypes>(4);
			gemChanges.Add(cGem.eGemTypes.ColumnClear);
			gemChanges.Add(cGem.eGemTypes.RowClear);
			gemChanges.Add(cGem.eGemTypes.DiagonalClear);
			gemChanges.Add(cGem.eGemTypes.Bomb);
			GetPuzzleManager().GemManager.StartGemChange(petBoost, gemChanges, 0.0f);
		}
	}

	/// <summary>
	/// True only once the spawn is complete and more than half a second of Update time has passed
	/// since, the same length as the wait in MagicalCleanUp.
	/// </summary>
	public bool HasInitialSpawnFinished()
	{
		return (m_InitialSpawnComplete && m_TimeSinceInitialSpawnFinished > 0.5f);
	}
	
	//=========================================
    // Tile Reference
    //=========================================
    public cTile GetTile(int x, int y)
    {
        if(x < 0 || x >= m_Rows || y < 0 || y >= m_Columns)
		{
			return null; 
		}
		
		cTile tile = m_Tiles.transform.GetChild(x*m_Columns + y).GetComponent<cTile>();
		
        return tile;
    }

    //=========================================
    // SPAWN POINTS
    //=========================================
	// Get the screen position of a Tile Row / Column index.
    public Vector3 GetTilePosition(int row, int column)
    {
        Vector2 offset = new Vector2(-m_TileOffset.x * (m_Columns/2), m_TileOffset.y * (m_Rows/2));
        if (m_Columns % 2 == 0)
        {
            offset.x += m_TileOffset.x * 0.5f;
        }
        if (m_Rows % 2 == 0)
        {
            offset.y -= m_TileOffset.y * 0.5f;
        }
        offset.x += column * m_TileOffset.x;
        offset.y -= row * m_TileOffset.y;

        return offset;
    }
    /// <summary>
    /// Refills one empty tile, choosing its gem in this order: an owed orb, then an ingredient when
    /// the tile has no spawnable gem list of its own, then a random gem from availableGems. The gem
    /// starts three quarters of a tile above the tile, falling and hidden, with its spawner
    /// position set to the tile.
    /// </summary>
    public void SpawnGemOnTile(cTile spawnTile, List<cSpawnSetting> availableGems)
    {
		if(!spawnTile.CanSpawnGems())
		{
			return;
		}
		
        Vector2 tilePos = spawnTile.transform.position;
        tilePos.y += m_TileOffset.y*0.75f;

        if (spawnTile && spawnTile.IsEmpty())
        {
            GameObject gem = null;
			if(m_ReplenishOrbs > 0)
			{
				gem = GetPuzzleManager().GemManager.GetGem(cGem.eGemColour.None, cGem.eGemTypes.Orb, true);
				m_ReplenishOrbs--;
			}
            if (gem == null && spawnTile.m_SpawnableGems.Count <= 0)
			{
				gem = GetPuzzleManager().GemManager.GetIngredientToSpawn(false);
			}
            if (gem == null)
            {
                gem = GetPuzzleManager().GemManager.GetRandomGem(availableGems);
            }

            // Nothing is spawned when every source comes back empty.
            if (gem == null)
            {
                return;
            }

            gem.transform.position = tilePos;
            cGem gemScript = gem.GetComponent<cGem>();

            spawnTile.SetGem(gemScript);
            gemScript.SetStateFalling(spawnTile, true);
			gemScript.m_SpawnerPosition = spawnTile.transform.position;
            gem.SetActive(true);
			gemScript.SetVisible(false);
        }
    }
	
	/// <summary>
	/// Only moves the gem onto the tile and activates it; the tile is not given the gem here.
	/// </summary>
	public void SpawnGemForSpellSlide(cTile spawnTile, cGem spawnGem)
	{
        GameObject gem = spawnGem.gameObject;
        
		gem.transform.position = spawnTile.transform.position;
        gem.SetActive(true);
	}
	
	/// <summary>
	/// Places the gem half a unit above the exit tile, assigns it to that tile and sets it falling
	/// onto it.
	/// </summary>
	public void SpawnGemInTeleport(cTile spawnTile, cGem spawnGem)
	{
        GameObject gem = spawnGem.gameObject;
		Vector3 position = spawnTile.transform.position;
        
		gem.transform.position = position + new Vector3(0.0f, 0.5f, 0.0f);

		spawnTile.SetGem(spawnGem);
		spawnGem.SetStateFalling(spawnTile, true);
        gem.SetActive(true);
	}
	
    /// <summary>
    /// Puts the gem exactly on the tile, assigns it and starts it in the falling state. Unlike
    /// SpawnGemOnTile, it does not check whether the tile is empty.
    /// </summary>
    public void SpawnSpecificGemOnTile(cTile spawnTile, cGem spawnGem, bool allowSpawnOnFullTile = false)
	{
		GameObject gem = spawnGem.gameObject;
		Vector3 position = spawnTile.transform.position;
        gem.transform.position = position;

        spawnTile.SetGem(spawnGem);
        spawnGem.SetStateFalling(spawnTile, true);
		gem.SetActive(true);
    }
	
	/// <summary>
	/// A zero or negative delay spawns the gem at once. Otherwise the tile keeps the gem for the
	/// delay, and this method only moves the gem onto the tile without activating it.
	/// </summary>
	public void SpawnSpecificGemOnTileWithDelay(cTile spawnTile, cGem spawnGem, float spawnDelay)
	{
		if(spawnTile == null)
		{
			return;
		}
		
		if(spawnDelay <= 0.0f)
		{
			SpawnSpecificGemOnTile(spawnTile, spawnGem);
			return;
		}
		
		spawnTile.SetSpawnWithDelay(spawnGem, spawnDelay);
		GameObject gem = spawnGem.gameObject;
		Vector3 position = spawnTile.transform.position;
		gem.transform.position = position;
	}

    /// <summary>
    /// Creates the gem that a tile's starting gem setting asks for and places it. SPECIFIC kinds
    /// use the given colour as it is. RANDOM kinds and colour clears pass it through
    /// GetGemColourFromStartingType, so all tiles naming the same placeholder colour get the same
    /// real colour for this level.
    /// </summary>
    public void SpawnSpecificGemOnTile(cTile spawnTile, cTile.eStartingGem startingGem, cGem.eGemColour gemType)
    {
		switch(startingGem)
		{
		case cTile.eStartingGem.ANY_GEM:
			{
				GameObject randomGem = GetPuzzleManager().GemManager.GetRandomGem(null);

				if (randomGem != null)
				{
					SpawnSpecificGemOnTile(spawnTile, randomGem.GetComponent<cGem>());
				}
			}
			break;
		case cTile.eStartingGem.SPECIFIC_GEM:
			{
				cGem newGem = GetPuzzleManager().GemManager.GetGem(gemType, cGem.eGemTypes.Standard, true).GetComponent<cGem>();
				SpawnSpecificGemOnTile(spawnTile, newGem);
			}
			break;
		case cTile.eStartingGem.SPECIFIC_BOMB:
			{
				cGem newGem = GetPuzzleManager().GemManager.GetGem(gemType, cGem.eGemTypes.Bomb, true).GetComponent<cGem>();
				SpawnSpecificGemOnTile(spawnTile, newGem);
			}
			break;
		case cTile.eStartingGem.SPECIFIC_ROW_CLEAR:
			{
				cGem newGem = GetPuzzleManager().GemManager.GetGem(gemType, cGem.eGemTypes.RowClear, true).GetComponent<cGem>();
				SpawnSpecificGemOnTile(spawnTile, newGem);
			}
			break;
		case cTile.eStartingGem.SPECIFIC_COLUMN_CLEAR:
			{
				cGem newGem = GetPuzzleManager().GemManager.GetGem(gemType, cGem.eGemTypes.ColumnClear, true).GetComponent<cGem>();
				SpawnSpecificGemOnTile(spawnTile, newGem);
			}
			break;
		case cTile.eStartingGem.SPECIFIC_DIAGONAL_CLEAR:
			{
				cGem newGem = GetPuzzleManager().GemManager.GetGem(gemType, cGem.eGemTypes.DiagonalClear, true).GetComponent<cGem>();
				SpawnSpecificGemOnTile(spawnTile, newGem);
			}
			break;
		case cTile.eStartingGem.RANDOM_GEM:
			{
		    	cGem.eGemColour type = GetGemColourFromStartingType(gemType);
				cGem newGem = GetPuzzleManager().GemManager.GetGem(type, cGem.eGemTypes.Standard, true).GetComponent<cGem>();
				SpawnSpecificGemOnTile(spawnTile, newGem);
			}
			break;
		case cTile.eStartingGem.RANDOM_BOMB:
			{
		    	cGem.eGemColour type = GetGemColourFromStartingType(gemType);
				cGem newGem = GetPuzzleManager().GemManager.GetGem(type, cGem.eGemTypes.Bomb, true).GetComponent<cGem>();
				SpawnSpecificGemOnTile(spawnTile, newGem);
			}
			break;
		case cTile.eStartingGem.RANDOM_ROW_CLEAR:
			{
		    	cGem.eGemColour type = GetGemColourFromStartingType(gemType);
				cGem newGem = GetPuzzleManager().GemManager.GetGem(type, cGem.eGemTypes.RowClear, true).GetComponent<cGem>();
				SpawnSpecificGemOnTile(spawnTile, newGem);
			}
			break;
		case cTile.eStartingGem.RANDOM_COLUMN_CLEAR:
			{
		    	cGem.eGemColour type = GetGemColourFromStartingType(gemType);
				cGem newGem = GetPuzzleManager().GemManager.GetGem(type, cGem.eGemTypes.ColumnClear, true).GetComponent<cGem>();
				SpawnSpecificGemOnTile(spawnTile, newGem);
			}
			break;
		case cTile.eStartingGem.RANDOM_DIAGONAL_CLEAR:
			{
		    	cGem.eGemColour type = GetGemColourFromStartingType(gemType);
				cGem newGem = GetPuzzleManager().GemManager.GetGem(type, cGem.eGemTypes.DiagonalClear, true).GetComponent<cGem>();
				SpawnSpecificGemOnTile(spawnTile, newGem);
			}
			break;
		case cTile.eStartingGem.COLOUR_CLEAR:
			{
		    	cGem.eGemColour type = GetGemColourFromStartingType(gemType);
				cGem newGem = GetPuzzleManager().GemManager.GetGem(type, cGem.eGemTypes.ClearAllOfColour, true).GetComponent<cGem>();
				SpawnSpecificGemOnTile(spawnTile, newGem);
			}
			break;
		case cTile.eStartingGem.INGREDIENT_1:
		case cTile.eStartingGem.INGREDIENT_2:
		case cTile.eStartingGem.INGREDIENT_3:
		case cTile.eStartingGem.INGREDIENT_4:
		case cTile.eStartingGem.INGREDIENT_5:
		case cTile.eStartingGem.INGREDIENT_6:
		case cTile.eStartingGem.INGREDIENT_7:
		case cTile.eStartingGem.INGREDIENT_8:
		case cTile.eStartingGem.INGREDIENT_9:
		case cTile.eStartingGem.INGREDIENT_10:
        	{
	            // Relies on the ingredient values of both enums being in the same order.
	            // INGREDIENT_3 is two past INGREDIENT_1, so it maps to Ingredient1 plus two.
	            cGem.eGemTypes type = cGem.eGemTypes.Ingredient1 + (startingGem - cTile.eStartingGem.INGREDIENT_1);
				GameObject newGemObj = GetPuzzleManager().GemManager.GetGem(cGem.eGemColour.None, type, true);
				cGem newGem = newGemObj.GetComponent<cGem>();
				SpawnSpecificGemOnTile(spawnTile, newGem);
			}
        break;
		// Orbs and rune stones are requested with the colour Blue.
		case cTile.eStartingGem.ORB:
			{
				cGem newGem = GetPuzzleManager().GemManager.GetGem(cGem.eGemColour.Blue, cGem.eGemTypes.Orb, true).GetComponent<cGem>();
				SpawnSpecificGemOnTile(spawnTile, newGem);
			}
			break;

		case cTile.eStartingGem.RUNE_STONE:
			{
				cGem newGem = GetPuzzleManager().GemManager.GetGem(cGem.eGemColour.Blue, cGem.eGemTypes.RuneStone, true).GetComponent<cGem>();
				SpawnSpecificGemOnTile(spawnTile, newGem);
			}
			break;
		case cTile.eStartingGem.RUNE_STONE_DOUBLE:
			{
				cGem newGem = GetPuzzleManager().GemManager.GetGem(cGem.eGemColour.Blue, cGem.eGemTypes.RuneStone_Two, true).GetComponent<cGem>();
				SpawnSpecificGemOnTile(spawnTile, newGem);
			}
			break;
		case cTile.eStartingGem.RUNE_STONE_TRIPLE:
			{
				cGem newGem = GetPuzzleManager().GemManager.GetGem(cGem.eGemColour.Blue, cGem.eGemTypes.RuneStone_Three, true).GetComponent<cGem>();
				SpawnSpecificGemOnTile(spawnTile, newGem);
			}
			break;
		case cTile.eStartingGem.EMPTY_BOTTLE:
			{
				cGem.eGemColour colour = GetGemColourFromStartingType(gemType);
				cGem newGem = GetPuzzleManager().GemManager.GetGem(gemType, cGem.eGemTypes.EmptyBottle, true).GetComponent<cGem>();
				SpawnSpecificGemOnTile(spawnTile, newGem);
			}
			break;
		}
    }

    /// <summary>
    /// On the first call since ResetProgress, shuffles every colour with a positive spawn chance
    /// into m_GemColours using the puzzle random source. Values from Blue to Yellow are then used,
    /// by their integer value, as an index into that table, and other values are returned
    /// unchanged. For example, if Blue, Orange and Yellow shuffle to Yellow, Blue, Orange, a colour
    /// whose integer value is 1 maps to Blue.
    /// </summary>
    public cGem.eGemColour GetGemColourFromStartingType(cGem.eGemColour gemType)
    {
		if(m_GemColoursSet == false)
		{
			m_GemColoursSet = true;
			
			List<cGem.eGemColour> colours = new List<cGem.eGemColour>();
			cGemSpawnSettings spawnSettings = Main.Get<cLevelObjective>().GetComponent<cGemSpawnSettings>();

			for (int i = 0; i < spawnSettings.m_SpawnSettings.Count; ++i)
			{
				if (spawnSettings.m_SpawnSettings[i].m_SpawnChance > 0)
				{
					colours.Add(spawnSettings.m_SpawnSettings[i].m_Colour);
				}
			}

			do
			{
				int inRnd = 0;
				// Each draw removes the picked colour, so the table holds each allowed colour
				// exactly once.
				inRnd = GetPuzzleManager().GetPuzzleRandom(0, colours.Count);

				m_GemColours.Add(colours[inRnd]);
				colours.Remove(colours[inRnd]);
			}while(colours.Count > 0);
		}

		if(gemType >= cGem.eGemColour.Blue && gemType <= cGem.eGemColour.Yellow)
		{
			return m_GemColours[(int)gemType];
		}
        return gemType;
    }
	
    public bool AreAllGemsIdle()
    {
        return m_AreAllGemsIdle;
    }
    
    /// <summary>
    /// Clears the move-to target of every tile in the grid, reusing m_TempTile as scratch.
    /// </summary>
    private void SetClearAllMoveToTiles()
    {
        for (int row = 0; row < m_Rows; ++row)
        {
            for (int column = 0; column < m_Columns; ++column)
            {
                m_TempTile = GetTile(row, column);
                if (m_TempTile == null)
                {
                    continue;
                }
                m_TempTile.ClearMoveToTile();
            }
        }
    }
    
	/// <summary>
	/// Reads the idle state from the gem machine. While gems are still moving, the move manager is
	/// forced into falling and clearing, unless a lava imp or a spell slide gem is still pending.
	/// </summary>
	public void SetAreAllGemsIdle()
    {
        m_AreAllGemsIdle = GetPuzzleManager().GemMachine.AreAllGemsIdle();
		
		if(!m_AreAllGemsIdle)
		{
			if(!GetPuzzleManager().GemManager.IsLavaImpWaitingOrMoving() && !GetPuzzleManager().GemManager.AreAnyGemsWaitingToSpellSlide())
			{
				GetPuzzleManager().MoveManager.SetState(eMoveState.GemsFallingAndClearing);
			}
		}
    }
	
	/// <summary>
	/// Averages the positions of tiles that are neither blank nor blockers and also stores the
	/// result in m_MidPoint. The -0.5 z shift is added once per counted tile, so after the division
	/// it moves the average half a unit toward negative z: two tiles at z 0 sum to -1, and dividing
	/// by 2 gives -0.5.
	/// </summary>
	public Vector3 GetActiveBoardMidPoint()
	{
		int tileCount = 0;

		m_MidPoint = Vector3.zero;
		
		for (int row = 0; row < m_Rows; ++row)
        {
            for (int column = 0; column < m_Columns; ++column)
            {
                cTile tile = GetTile(row, column);
                
                if(!tile.IsABlankTile() && !tile.IsABlockerTile())
                {
                	m_MidPoint += tile.transform.position;
					m_MidPoint.z -= 0.5f;
                	tileCount++;
                }
            }
        }
		
		m_MidPoint /= tileCount;
		
		return m_MidPoint;
	}
	
	/// <summary>
	/// Counts tiles whose layout type is one of the three cobweb types. GetRemainingCobwebs instead
	/// asks each tile whether it still has a cobweb.
	/// </summary>
	public int GetCobwebTiles()
	{
		int numCobwebs = 0;
		
		for (int row = 0; row < m_Rows; ++row)
        {
            for (int column = 0; column < m_Columns; ++column)
            {
                cTile tile = GetTile(row, column);
                
                if(tile.m_Type == cTile.eTileType.TILE_COBWEB_1 ||
                	tile.m_Type == cTile.eTileType.TILE_COBWEB_2 ||
                	tile.m_Type == cTile.eTileType.TILE_COBWEB_3)
                {
					numCobwebs++;
                }
            }
        }
		
		return numCobwebs;
	}
	
    /// <summary>
    /// Destroys all existing tiles and builds a fresh grid from m_TilePrefab, creating the Tiles
    /// container under this object if it is missing. Tiles are created row by row, so the child
    /// order matches the index GetTile computes.
    /// </summary>
    public void EditorUpdateGrid()
    {
		// Remove any old ones.
		cTile[] cTiles = transform.GetComponentsInChildren<cTile>(true);
		for(int i=0; i<cTiles.Length; ++i)
		{
			cTiles[i].DestroyParent();
		}
		
        // Uses the same centring as GetTilePosition, applied here as local positions.
        Vector2 offset = new Vector2(-m_TileOffset.x * (m_Columns/2), m_TileOffset.y * (m_Rows/2));
        if (m_Columns % 2 == 0)
        {
            offset.x += m_TileOffset.x * 0.5f; 
		}
        if (m_Rows % 2 == 0)
        {
            offset.y -= m_TileOffset.y * 0.5f;
		}
        
        for (int row = 0; row < m_Rows; ++row)
        {
            for (int column = 0; column < m_Columns; ++column)
            {
                if (m_Tiles == null)
                {
                    m_Tiles = new GameObject("Tiles");
                    m_Tiles.transform.SetParent(transform);
                    m_Tiles.transform.localPosition = Vector3.zero;
                    m_Tiles.transform.localScale = Vector3.one;
                }

                GameObject tile = GameObject.Instantiate(m_TilePrefab.gameObject); 
				tile.transform.SetParent(m_Tiles.transform);

                Vector3 localPosition = offset;
                localPosition.x += m_TileOffset.x * (float)(column);
                localPosition.y += -m_TileOffset.y * (float)(row);
				// Each column sits 0.01 further along z than the column to its left.
				localPosition.z += (float)(column) * 0.01f;
                tile.transform.localPosition = localPosition;
                tile.transform.localScale = Vector3.one;
                tile.name = string.Format("Tile_Row_{0}_Column_{1}", row, column);
                
                cTile tileScript = tile.GetComponent<cTile>();
                // Tells the tile its own row and column.
                tileScript.SetBoard(row, column);
                
                tile.SetActive(true);
            }
        }
    }
    
    /// <summary>
    /// Writes a gameboard element holding a settings element with rows, columns and randomseed
    /// attributes, followed by one export per tile in child order. The seed is appended after the
    /// tiles but still goes onto the settings element.
    /// </summary>
    public void LevelExport(XmlDocument xmlData, XmlNode rootNode)
    {
        XmlNode boardNode = xmlData.CreateElement("gameboard");

        XmlNode sizeNode = xmlData.CreateElement("settings");
        XmlAttribute rowsAttribute = xmlData.CreateAttribute("rows");
        rowsAttribute.Value = m_Rows.ToString();
        sizeNode.Attributes.Append(rowsAttribute);

        XmlAttribute columnsAttribute = xmlData.CreateAttribute("columns");
        columnsAttribute.Value = m_Columns.ToString();
        sizeNode.Attributes.Append(columnsAttribute);
        boardNode.AppendChild(sizeNode);
		
        for (int i = 0; i < m_Tiles.transform.childCount; ++i)
        {
            cTile tile = m_Tiles.transform.GetChild(i).GetComponent<cTile>();
            if (tile)
            {
                tile.LevelExport(xmlData, boardNode);
            }
        }
		
        XmlAttribute seedAttribute = xmlData.CreateAttribute("randomseed");
        seedAttribute.Value = m_RandomSeed.ToString();
        sizeNode.Attributes.Append(seedAttribute);

        rootNode.AppendChild(boardNode);
	    }
    
    /// <summary>
    /// Rebuilds the board from XML. It reads the size, rebuilds the grid, imports tile nodes in
    /// document order, records each column's top tile, adds treasure chest setups and finally reads
    /// the seed. A missing rows or columns attribute keeps the current size.
    /// </summary>
    public void LevelImport(XmlDocument xmlData)
    {
        XmlNode settingsNode = xmlData.DocumentElement.SelectSingleNode("/root/gameboard/settings");
        if(settingsNode.Attributes["rows"] != null)
        {
            m_Rows = int.Parse(settingsNode.Attributes["rows"].InnerText);
        }

        if(settingsNode.Attributes["columns"] != null)
        {
            m_Columns = int.Parse(settingsNode.Attributes["columns"].InnerText);
		    }

        EditorUpdateGrid();
				
        // One slot per column, filled below.
        m_ColumnTopTiles.Clear();
        for(int i=0; i<m_Columns; ++i)
        {
        	m_ColumnTopTiles.Add(null);
        }
		
				XmlNodeList tileNodes = xmlData.DocumentElement.SelectNodes("/root/gameboard/tile");
				// Tile nodes and tile children are paired by position, up to the smaller of the
				// two counts. On a 5 by 5 grid with 20 tile nodes, for example, the last 5 tiles
				// are not imported.
				int tilesMax = Mathf.Min(m_Tiles.transform.childCount, tileNodes.Count);
				for(int i = 0; i < tilesMax; ++i)
        {
            cTile tile = m_Tiles.transform.GetChild(i).GetComponent<cTile>();
            if (tile)
            {
						    tile.LevelImport(tileNodes[i]);
            
            	// Keeps the tile with the smallest row seen so far in its column; columns outside
            	// the board are ignored.
            	int column = tile.m_Column;
            	if(column >= 0 && column < m_Columns)
            	{
            		if(m_ColumnTopTiles[column] == null)
            		{
            			m_ColumnTopTiles[column] = tile;
		            }
	            	else
	            	{
	            		if(m_ColumnTopTiles[column].m_Row > tile.m_Row)
	            		{
	            			m_ColumnTopTiles[column] = tile;
	            		}
	            	}
            	}
            }
        }
            
		XmlNodeList chestNodes = xmlData.DocumentElement.SelectNodes("/root/gameboard/treasureChest");
		int numChests = chestNodes.Count;
		for(int i=0; i < numChests; ++i)
		{
			int rowNum = -1;
			int columnNum = -1;
			if(chestNodes[i].Attributes["row"] != null)
			{
				rowNum = int.Parse(chestNodes[i].Attributes["row"].InnerText);
			}
			if(chestNodes[i].Attributes["column"] != null)
			{
				columnNum = int.Parse(chestNodes[i].Attributes["column"].InnerText);
			}
			
			// A chest needs both a row and a column, a number of zero or more and a type other
			// than NONE; its orientation defaults to RANDOM. Entries that fail these checks, or
			// that name a cell outside the grid, are dropped.
			if(rowNum > -1 && columnNum > -1)
			{
				int chestNumber = -1;
				cTreasureChest.eType chestType = cTreasureChest.eType.NONE;
				cTreasureChest.eOrientation chestOrientation = cTreasureChest.eOrientation.RANDOM;
				if(chestNodes[i].Attributes["number"] != null)
				{
					chestNumber = int.Parse(chestNodes[i].Attributes["number"].InnerText);
				}
				if(chestNodes[i].Attributes["type"] != null)
				{
					chestType = (cTreasureChest.eType)(int.Parse(chestNodes[i].Attributes["type"].InnerText));
				}
				if(chestNodes[i].Attributes["orientation"] != null)
				{
					chestOrientation = (cTreasureChest.eOrientation)(int.Parse(chestNodes[i].Attributes["orientation"].InnerText));
				}
				
				if(chestNumber >= 0 && chestType != cTreasureChest.eType.NONE)
				{
					cTile setTile = GetTile(rowNum, columnNum);
					if(setTile != null)
					{
						cTile.cPossibleTreasureChest newChest = new cTile.cPossibleTreasureChest();
						newChest.m_ChestNumber = chestNumber;
						newChest.m_ChestOrientation = chestOrientation;
						newChest.m_ChestType = chestType;
						setTile.m_TreasureChestSetup.Add(newChest);
					}
				}
			}
		}
		
		// A missing seed attribute sets the seed back to zero.
		m_RandomSeed = 0;
		if(settingsNode.Attributes["randomseed"] != null)
		{
			m_RandomSeed = int.Parse(settingsNode.Attributes["randomseed"].InnerText);
		}
    }
    /// <summary>
    /// Reseeds the puzzle random source when a seed is set, lowers the spawn flag so the next
    /// Update rebuilds the board, drops the colour table and empties every tile. A chest manager,
    /// if there is one, is reset too.
    /// </summary>
    public void ResetProgress()
    {
		if(m_RandomSeed != 0)
		{
			GetPuzzleManager().SetRandomSeed(m_RandomSeed);
		}
        m_InitialSpawnComplete = false;
		m_GemColoursSet = false;
        m_GemColours.Clear();
        for (int i = 0; i < m_Tiles.transform.childCount; ++i)
        {
            cTile tile = m_Tiles.transform.GetChild(i).GetComponent<cTile>();
            if (tile)
            {
                // Remove any gems from the tile.
                tile.ResetProgress();
                tile.ClearGem();
            }
        }
		
		if(m_SandChestManager)
		{
			m_SandChestManager.ResetGame();
		}
	}
	
	/// <summary>
	/// Passes the tile to the chest manager. Returns false when there is no manager or when it
	/// collects nothing.
	/// </summary>
	public bool TryCollectingChest(cTile tile)
	{
		if(m_SandChestManager && m_SandChestManager.TryCollectChest(tile))
		{
			Debug.LogWarning("Chest collected!");
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// After each move, a lava imp may first replace an orange gem. Then, if the objective allows
	/// it, a naughty imp replaces the gem on one random imp spawner tile; tiles already holding a
	/// naughty imp are skipped, and an orb removed this way is owed back through SetOrbToReplenish.
	/// </summary>
	public void OnMoveFinished()
	{
		cLevelObjective levelObjective = Main.Get<cLevelObjective>();

		if(levelObjective)
		{
			cLavaImpSpawnSettings impSpawnSettings = levelObjective.GetLavaImpSettings();

			if(impSpawnSettings && impSpawnSettings.CanSpawnImp())
			{
				SpawnLavaImp(impSpawnSettings);
			}
		}

		if(!levelObjective.CanSpawnImp(false))
		{
			return;
		}
		
		List<cTile> replaceTiles = new List<cTile>();

		for(int row = 0; row < m_Rows; ++row)
		{
			for(int column = 0; column < m_Columns; ++column)
			{
				cTile tile = GetTile(row, column);

				if(tile && tile.m_ImpSettings.m_ImpSpawner && tile.GetGem() && !tile.GetGem().IsANaughtyImp())
				{
					replaceTiles.Add(tile);
				}
			}
		}
		if(replaceTiles.Count <= 0)
		{
			return;
		}

		cTile spawnTile = replaceTiles[GetPuzzleManager().GetPuzzleRandom(0, replaceTiles.Count)];
		if(spawnTile == null)
		{
			return;
		}
	
		if(spawnTile.GetGem())
		{
			if(spawnTile.GetGem().IsAnOrb())
			{
				SetOrbToReplenish();
			}
			// The old gem is destroyed before the imp takes the tile.
			GetPuzzleManager().GemManager.ClearGem(spawnTile.m_Row, spawnTile.m_Column, cGemManager.eClearGem.Destroy);
		}
		
		cGem.eGemColour randomColour = levelObjective.GetRandomImpColour();
		GameObject naughtyImpObj = GetPuzzleManager().GemManager.GetGem(randomColour, cGem.eGemTypes.NaughtyImp, true);
		if(naughtyImpObj == null)
		{
			return;
		}
		
		cGem impGem = naughtyImpObj.GetComponent<cGem>();
		if(impGem == null)
		{
			return;
		}
		
		Main.Get<cGameBoard>().SpawnSpecificGemOnTile(spawnTile, impGem);
	}
	
	/// <summary>
	/// Picks a random orange gem that is not frozen and replaces it with a lava imp, recording the
	/// spawn on the settings first. The pick uses UnityEngine.Random, not GetPuzzleRandom.
	/// </summary>
	private void SpawnLavaImp(cLavaImpSpawnSettings lavaImpSettings)
	{
		List<cTile> replaceTiles = new List<cTile>();

		for(int row = 0; row < m_Rows; ++row)
		{
			for(int column = 0; column < m_Columns; ++column)
			{
				cTile tile = GetTile(row, column);

				if(tile && tile.GetGem() && tile.GetGem().m_GemColour == cGem.eGemColour.Orange && !tile.GetGem().IsFrozen())
				{
					replaceTiles.Add(tile);
				}
			}
		}
		if(replaceTiles.Count == 0)
		{
			return;
		}

		lavaImpSettings.ImpSpawned();

		int choice = UnityEngine.Random.Range(0, replaceTiles.Count);
		cTile chosenTile = replaceTiles[choice];
		
		GetPuzzleManager().GemManager.ClearGem(chosenTile.m_Row, chosenTile.m_Column, cGemManager.eClearGem.Destroy);
		
		GameObject lavaImpObj = GetPuzzleManager().GemManager.GetGem(cGem.eGemColour.None, cGem.eGemTypes.LavaImp, true);
		cGem impGem = lavaImpObj.GetComponent<cGem>();
		
		Main.Get<cGameBoard>().SpawnSpecificGemOnTile(chosenTile, impGem);
	}
	
	/// <summary>
	/// Each call adds one orb to the count that SpawnGemOnTile spends.
	/// </summary>
	public void SetOrbToReplenish()
	{
		m_ReplenishOrbs++;
	}
	
	/// <summary>
	/// Recomputes under-blocker flags in two passes, clearing every tile before setting any, so no
	/// tile is set while another tile still carries its old flag.
	/// </summary>
	public void RefreshTileInfo()
	{
		// Reset all tiles.
		for(int row=0; row<m_Rows; ++row)
		{
			for(int column=0; column<m_Columns; ++column)
			{
				cTile inTile = GetTile(row, column);
				
				if(!inTile)
				{
					continue;
				}
				
				inTile.ClearIsUnderABlocker();
			}
		}
		
		// Now set tile state.
		for(int row=0; row<m_Rows; ++row)
		{
			for(int column=0; column<m_Columns; ++column)
			{
				cTile inTile = GetTile(row, column);
				
				if(!inTile)
				{
					continue;
				}
				
				inTile.SetIsUnderABlocker();
			}
		}
	}
	
	/// <summary>
	/// Returns the first exit tile with this teleport number, scanning rows from top to bottom and
	/// each row from left to right. Returns null when there is none.
	/// </summary>
	public cTile GetTeleportExitTile(int teleportNumber)
	{
		for(int row=0; row<m_Rows; ++row)
		{
			for(int column=0; column<m_Columns; ++column)
			{
				cTile tile = GetTile(row, column);
				if(tile && 
					tile.m_Teleport == cTeleporterTile.eTeleporter.EXIT &&
					tile.m_TeleportNumber == teleportNumber)
				{
					return tile;
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// Uses the same scan to find the entrance tile.
	/// </summary>
	public cTile GetTeleportEntranceTile(int teleportNumber)
	{
		for(int row=0; row<m_Rows; ++row)
		{
			for(int column=0; column<m_Columns; ++column)
			{
				cTile tile = GetTile(row, column);
				if(tile && 
					tile.m_Teleport == cTeleporterTile.eTeleporter.ENTRANCE &&
					tile.m_TeleportNumber == teleportNumber)
				{
					return tile;
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// Returns the first tile, in the same scan order, that is a spell slide entrance with this
	/// number.
	/// </summary>
	public cTile GetSpellSlideEntranceTile(int spellSlideNumber, cTile.eSpellSlideDirection direction)
	{
		for(int row=0; row<m_Rows; ++row)
		{
			for(int column=0; column<m_Columns; ++column)
			{
				cTile tile = GetTile(row, column);
				if(tile && 
					tile.m_bSpellSlideEntrance &&
					tile.m_SpellSlideNumber == spellSlideNumber)
				{
					return tile;
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// Returns true as soon as any tile reports a pending collection.
	/// </summary>
	public bool AreAnyCollectorTilesWaiting()
	{
		for(int row=0; row<m_Rows; ++row)
		{
			for(int column=0; column<m_Columns; ++column)
			{
				cTile tile = GetTile(row, column);
				if(tile && tile.IsGoingToCollect())
				{
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Returns true as soon as any tile reports a pending fill.
	/// </summary>
	public bool AreAnyFillerTilesWaiting()
	{
		for(int row=0; row<m_Rows; ++row)
		{
			for(int column=0; column<m_Columns; ++column)
			{
				cTile tile = GetTile(row, column);
				if(tile && tile.IsGoingToFill())
				{
					return true;
				}
			}
		}
		return false;
	}
	
	public int GetRemainingCobwebs()
	{
		int cobwebCount = 0;
		
		for(int row=0; row<m_Rows; ++row)
		{
			for(int column=0; column<m_Columns; ++column)
			{
				cTile tile = GetTile(row, column);
				if(tile && tile.HasCobweb())
				{
					cobwebCount++;
				}
			}
		}

		return cobwebCount;
	}
	
	/// <summary>
	/// Requires the chest manager, which exists only on boards that have spawned with sand tiles.
	/// </summary>
	public int GetRemainingTreasureChests()
	{
		return m_SandChestManager.GetRemainingTreasureChests();
	}
	
	/// <summary>
	/// Null on boards that have never spawned with sand.
	/// </summary>
	public cTreasureChestManager GetTreasureChestManager()
	{
		return m_SandChestManager;
	}
}
