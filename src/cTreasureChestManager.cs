/*
 * Places treasure chests over tiles registered with AddChestTile and tracks their collection.
 * SetupChests reads each tile's list of possible chests, takes each chest number once, and places
 * the chests in descending type order. For each chest it picks an orientation and an anchor at
 * random among positions whose whole rectangle lies on free tiles tagged with that number, then
 * marks those tiles used so later chests cannot overlap. TryCollectChest uncovers one chest part
 * per call and opens a chest once all its parts are uncovered. ResetGame and RemoveChests reset
 * this state between games.
 */
using UnityEngine;
using System.Collections.Generic;
using ElneRex;

public class cTreasureChestManager : MonoBehaviour
{
	/// <summary> Use the GameBoard.m_TreasureChestTemplate. </summary>
	public List<cTreasureChest> m_ChestsList = new List<cTreasureChest>();
	/// <summary>
	/// Tiles collected through AddChestTile; SetupChests reads only these, and RemoveChests empties
	/// the list.
	/// </summary>
	public List<cTile> m_TilesList = new List<cTile>();

	public void ResetGame()
	{
		// Chests stay in place; only their opened and uncovered flags go back to false.
		for( int i = 0; i < m_ChestsList.Count; i++ )
		{
			m_ChestsList[i].m_bOpened = false;
			m_ChestsList[i].Reset();
			
			for( int j = 0; j < m_ChestsList[i].m_bPartUncovered.Count; j++ )
			{
				m_ChestsList[i].m_bPartUncovered[j] = false;
			}
		}
	}

	public void RemoveChests()
	{
		for( int i = 0; i < m_ChestsList.Count; ++i )
		{
			m_ChestsList[i].gameObject.SetActive(true);
			m_ChestsList[i].DestroyChest();
		}
		// Both lists are emptied, so tiles must be added again before the next SetupChests.
		m_ChestsList.Clear();
		m_TilesList.Clear();
	}

	public void AddChestTile( cTile tile )
	{
		m_TilesList.Add( tile );
	}

	public void SetupChests()
	{
		List<int> chestNumbers = new List<int>();
		List<cTile.cPossibleTreasureChest> PossibleChests = new List<cTile.cPossibleTreasureChest>();
		Dictionary<Vector2, bool> canChestBePlacedOnTile = new Dictionary<Vector2, bool>();		// Use this to make sure a given tile has not been used

		// Get the chest numbers here, in size order
		for( int i = 0; i < m_TilesList.Count; i++ )
		{
			List<cTile.cPossibleTreasureChest> thisTilesChests = m_TilesList[i].m_TreasureChestSetup;
			// Every registered tile starts free; Dictionary.Add throws if two registered tiles
			// share the same column and row.
			canChestBePlacedOnTile.Add( new Vector2( m_TilesList[i].m_Column, m_TilesList[i].m_Row ), true );

			for( int j = 0; j < thisTilesChests.Count; j++ )
			{
				// Only the first entry seen for a chest number is used, so its type and
				// orientation decide that chest even if other tiles list it differently.
				if( !chestNumbers.Contains( thisTilesChests[j].m_ChestNumber ) )
				{
					chestNumbers.Add( thisTilesChests[j].m_ChestNumber );

					// Insert these in size order
					bool chestInserted = false;
					for( int k = 0; k < PossibleChests.Count; k++ )
					{
						cTreasureChest.eType currentChestType = thisTilesChests[j].m_ChestType;
						cTreasureChest.eType tempChestType = PossibleChests[k].m_ChestType;

						// Inserting before the first entry of equal or larger type keeps
						// PossibleChests ascending by eType, so with types A and C listed, a B
						// with A < B ≤ C goes just before C.
						if( currentChestType <= tempChestType )
						{
							PossibleChests.Insert( k, thisTilesChests[j] );
							chestInserted = true;
							break;
						}
					}

					if( !chestInserted)
					{
						PossibleChests.Add( thisTilesChests[j] );
					}
				}
			}
		}
		
		// Go through the chests in descending size order, put them down in the appropriate orientation
		for( int i = PossibleChests.Count - 1; i >= 0; i-- )
		{
			// First, get possible positions
			List<cTile> currentChestTiles = GetPossbileTilesForChest( PossibleChests[i].m_ChestNumber, canChestBePlacedOnTile );
			// Candidates are tiles tagged with this chest number and not yet covered by an earlier
			// chest; the grid keyed by (column, row) lets position tests look them up.
			Dictionary<Vector2, cTile> possibleTilesGrid = GetPossibleTilesPositionReferences( currentChestTiles );

			cTreasureChest.eType newChestType = PossibleChests[i].m_ChestType;
			cTreasureChest.eOrientation newChestOrientation = PossibleChests[i].m_ChestOrientation;

			List<Vector2> possibleHorizontalPositions = new List<Vector2>();
			List<Vector2> possibleVertialPositions = new List<Vector2>();
			// A RANDOM orientation tests both directions; a fixed one tests only its own.
			if( newChestOrientation == cTreasureChest.eOrientation.RANDOM ||
				newChestOrientation == cTreasureChest.eOrientation.HORIZONTAL )
			{
				GetPossibleChestPositions( possibleHorizontalPositions, currentChestTiles, possibleTilesGrid, newChestType, cTreasureChest.eOrientation.HORIZONTAL );
			}
			if( newChestOrientation == cTreasureChest.eOrientation.RANDOM ||
				newChestOrientation == cTreasureChest.eOrientation.VERTICAL )
			{
				GetPossibleChestPositions( possibleVertialPositions, currentChestTiles, possibleTilesGrid, newChestType, cTreasureChest.eOrientation.VERTICAL );
			}

			// A chest whose full rectangle fits nowhere is skipped and never created.
			if( possibleVertialPositions.Count == 0 &&
				possibleHorizontalPositions.Count == 0 )
			{
				continue;
			}

			// Get the direction and index
			if( newChestOrientation == cTreasureChest.eOrientation.RANDOM )
			{
				// We'll set it to one of the two random orientations based on what is available here
				List<cTreasureChest.eOrientation> availableOrientations = new List<cTreasureChest.eOrientation>();
				// Each available position adds one entry, so the orientation is weighted by its
				// number of positions; 3 horizontal and 1 vertical give horizontal a 3 in 4
				// chance.
				for( int j = 0; j < possibleHorizontalPositions.Count; j++ )
				{
					availableOrientations.Add( cTreasureChest.eOrientation.HORIZONTAL );
				}
				for( int j = 0; j < possibleVertialPositions.Count; j++ )
				{
					availableOrientations.Add( cTreasureChest.eOrientation.VERTICAL );
				}

				if( availableOrientations.Count > 0 )
				{
					int chosenOrientation = Random.Range( 0, availableOrientations.Count );
					newChestOrientation = availableOrientations[chosenOrientation];
				}
			}
			
			// Need to keep the available positions positions
			int newChestPositionIndex = -1;
			Vector2 position = new Vector2();
			// The integer Random.Range excludes its upper bound, and the chosen orientation's list
			// is not empty here, so the index is a valid entry.
			if( newChestOrientation == cTreasureChest.eOrientation.HORIZONTAL )
			{
				newChestPositionIndex = Random.Range( 0, possibleHorizontalPositions.Count );
				position = possibleHorizontalPositions[newChestPositionIndex];
			}
			else if( newChestOrientation == cTreasureChest.eOrientation.VERTICAL )
			{
				newChestPositionIndex = Random.Range( 0, possibleVertialPositions.Count );
				position = possibleVertialPositions[newChestPositionIndex];
			}
			
			// We're just trying to place the positions
			if( newChestPositionIndex < 0 )
			{
				// The index stays -1 only when the orientation is neither HORIZONTAL nor VERTICAL,
				// and then no chest is made.
				continue;
			}
			
			// Now we have the position, get all of the tiles
			List<cTile> chestTiles = GetTilesContainingTreasureChest( position, newChestType, newChestOrientation, possibleTilesGrid );
			// Chest fields are set before the tiles are attached so each tile's SetupChest
			// receives the chest's number and type.
			cTreasureChest newChest = (Instantiate(ElneRex.Main.Get<cGameBoard>().m_TreasureChestTemplate) as GameObject).GetComponent<cTreasureChest>();
			newChest.m_ChestNumber = PossibleChests[i].m_ChestNumber;
			newChest.m_Orientation = newChestOrientation;
			newChest.m_Type = newChestType;

			int newChestTilesCount = chestTiles.Count;
			for( int j = 0; j < newChestTilesCount; j++ )
			{
				cTile tile = chestTiles[j];
				newChest.m_ChestTiles.Add( tile );
				// m_bPartUncovered runs parallel to m_ChestTiles, one false flag per covered tile,
				// and TryCollectChest indexes both together.
				newChest.m_bPartUncovered.Add( false );

				tile.SetupChest( newChest.m_ChestNumber, newChest.m_Type );
			}

			m_ChestsList.Add( newChest );

			// Now set tiles to not available
			for( int j = 0; j < newChestTilesCount; j++ )
			{
				// Removing the covered positions keeps later, smaller chests off this one, since
				// GetPossbileTilesForChest only takes tiles still in the dictionary.
				Vector2 tilePosition = new Vector2( chestTiles[j].m_Column, chestTiles[j].m_Row );
				if( canChestBePlacedOnTile.ContainsKey( tilePosition ) )
				{
					canChestBePlacedOnTile.Remove( tilePosition );
				}
			}
		}

		for( int i = 0; i < m_ChestsList.Count; i++ )
		{
			m_ChestsList[i].SetInstancePositionScaleRotation();
		}
	}

	/// <summary>
	/// The position is the chest's lowest column and row and the rectangle extends toward higher
	/// ones, so a horizontal size4x2 at (2, 3) covers columns 2 to 5 of rows 3 and 4.
	/// </summary>
	private List<cTile> GetTilesContainingTreasureChest( Vector2 position, cTreasureChest.eType chestType, cTreasureChest.eOrientation chestOrientation, Dictionary<Vector2, cTile> tilePositionReferences )
	{
		List<cTile> outputTiles = new List<cTile>();

		// Set the extensions
		int xMax = 1;
		int yMax = 1;
		SetMaxXYForChestType( chestType, chestOrientation, ref xMax, ref yMax );

		// Now go through and get the actual tiles
		for( int y = 0; y < yMax; y++ )
		{
			for( int x = 0; x < xMax; x++ )
			{
				cTile tile = null;
				// Positions missing from the grid are skipped, but callers pass anchors already
				// checked by CanPlaceChest, so the full rectangle comes back.
				if( tilePositionReferences.TryGetValue( position + new Vector2( x, y ), out tile ) )
				{
					outputTiles.Add( tile );
				}
			}
		}
		return outputTiles;
	}

	private bool CanPlaceChest( Vector2 testPosition, Dictionary<Vector2, cTile> tilePositionReference, cTreasureChest.eType type, cTreasureChest.eOrientation orientation )
	{
		bool inRange = true;
		int xMax = 1;
		int yMax = 1;
		// An unknown type makes the result false from the start, and since the loops can only
		// clear it, it stays false.
		inRange = SetMaxXYForChestType( type, orientation, ref xMax, ref yMax );

		// Now check that we're in range
		for( int y = 0; y < yMax; y++ )
		{
			for( int x = 0; x < xMax; x++ )
			{
				// Every cell of the rectangle must be a candidate tile; the break leaves only the
				// inner loop, but one missing cell already fixes the result as false.
				if( !tilePositionReference.ContainsKey( testPosition + new Vector2( x, y ) ) )
				{
					inRange = false;
					break;
				}
			}
		}
		return inRange;
	}

	/// <summary>
	/// Only the dimensions for the type are written; any orientation other than HORIZONTAL takes
	/// the vertical shape, and for size2x1 the other axis keeps the caller's 1.
	/// </summary>
	private bool SetMaxXYForChestType( cTreasureChest.eType type, cTreasureChest.eOrientation orientation, ref int xMax, ref int yMax )
	{
		bool typeFound = true;

		switch( type )
		{
			case cTreasureChest.eType.size2x1:
			{
				if( orientation == cTreasureChest.eOrientation.HORIZONTAL )
				{
					xMax = 2;
				}
				else
				{
					yMax = 2;
				}
				break;
			}
			case cTreasureChest.eType.size4x2:
			{
				if( orientation == cTreasureChest.eOrientation.HORIZONTAL )
				{
					xMax = 4;
					yMax = 2;
				}
				else
				{
					xMax = 2;
					yMax = 4;
				}
				break;
			}
			case cTreasureChest.eType.size6x3:
			{
				if( orientation == cTreasureChest.eOrientation.HORIZONTAL )
				{
					xMax = 6;
					yMax = 3;
				}
				else
				{
					xMax = 3;
					yMax = 6;
				}
				break;
			}
			default:
			{
				typeFound = false;
				Debug.LogError( "Trying to place chest with no type specified!" );
				break;
			}
		}

		return typeFound;
	}

	private void GetPossibleChestPositions( List<Vector2> possiblePositions, List<cTile> areaTiles, Dictionary<Vector2, cTile> tilePositionReference, cTreasureChest.eType type, cTreasureChest.eOrientation orientation )
	{
		for( int i = 0; i < areaTiles.Count; i++ )
		{
			Vector2 testPosition = new Vector2( areaTiles[i].m_Column, areaTiles[i].m_Row );
			if( CanPlaceChest( testPosition, tilePositionReference, type: type, orientation: orientation ) )
			{
				possiblePositions.Add( testPosition );
			}
		}
	}

	private Dictionary<Vector2, cTile> GetPossibleTilesPositionReferences( List<cTile> currentChestTiles )
	{
		Dictionary<Vector2, cTile> tilePositionReference = new Dictionary<Vector2, cTile>();
		for( int i = 0; i < currentChestTiles.Count; i++ )
		{
			tilePositionReference.Add( new Vector2( currentChestTiles[i].m_Column, currentChestTiles[i].m_Row ), currentChestTiles[i] );
		}
		return tilePositionReference;
	}

	private List<cTile> GetPossbileTilesForChest( int chestNumber, Dictionary<Vector2, bool> canChestBePlacedOnTile )
	{
		// First, get the tiles which can contain the chest in the first place
		List<cTile> currentChestTiles = new List<cTile>();
		for( int i = 0; i < m_TilesList.Count; i++ )
		{
			List<cTile.cPossibleTreasureChest> possibleTreasureChests = m_TilesList[i].m_TreasureChestSetup;

			for( int j = 0; j < possibleTreasureChests.Count; j++ )
			{
				// A tile qualifies when any of its setup entries names this chest number and its
				// position is still free.
				if( possibleTreasureChests[j].m_ChestNumber == chestNumber
				&& canChestBePlacedOnTile.ContainsKey( new Vector2( m_TilesList[i].m_Column, m_TilesList[i].m_Row ) ) )
				{
					currentChestTiles.Add( m_TilesList[i] );
				}
			}
		}
		return currentChestTiles;
	}
	
	public bool TryCollectChest( cTile tile )
	{
		cTreasureChest chest = null;
		int chestIndex = -1;
		// Looks through unopened chests in list order and uncovers the first matching part not yet
		// uncovered; the loop stops once one is found.
		for( int i = 0; i < m_ChestsList.Count && chestIndex == -1; i++ )
		{
			if( !m_ChestsList[i].m_bOpened )
			{
				chest = m_ChestsList[i];
				for( int j = 0; j < chest.m_ChestTiles.Count; j++ )
				{
					if( chest.m_ChestTiles[j] == tile && !chest.m_bPartUncovered[j] )
					{
						chest.m_bPartUncovered[j] = true;
						chestIndex = i;
						break;
					}
				}
			}
		}

		bool openChest = true;
		// chest still holds the last chest examined when nothing matched, so chestIndex decides
		// whether a part was uncovered.
		if( chestIndex >= 0 && chest != null )
		{
			for( int i = 0; i < chest.m_ChestTiles.Count; i++ )
			{
				if( !chest.m_bPartUncovered[i] )
				{
					openChest = false;
					break;
				}
			}
						
			// True only on the call that uncovers a chest's last part; earlier parts and unmatched
			// tiles return false.
			if( openChest )
			{
				chest.OpenChest();
			}
		}
		else
		{
			openChest = false;
		}

		return openChest;
	}

	public int GetRemainingTreasureChests()
	{
		int count = 0;
		for( int i = 0; i < m_ChestsList.Count; i++ )
		{
			if( !m_ChestsList[i].m_bOpened )
			{
				count++;
			}
		}
		return count;
	}

	public void RevealTreasure()
	{
		for( int i = 0; i < m_ChestsList.Count; i++ )
		{
			m_ChestsList[i].HighlightTreasure( i );
		}
	}

	public bool IsTreasureChestBeingCollected()
	{
		for( int i = 0; i < m_ChestsList.Count; i++ )
		{
			if( m_ChestsList[i].IsAnimating() )
			{
				return true;
			}
		}
		
		return false;
	}

}
