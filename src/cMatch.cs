using UnityEngine;
using System.Collections.Generic;

//This class is used to store all match information when calculating what the board should do when it finds a match of 3 or more
public class cMatch
{
	public List<cGem> m_Gems = new List<cGem>();
    
    /// <summary>
    /// m_LastMoved is left out of every test list and swaps type and colour with m_SwapGem during
    /// each query.
    /// </summary>
    public cGem m_LastMoved = null;
    public cTile m_SpawnTile = null;
    public cGem m_SwapGem = null;										//This is the gem that is being moved whilst the match code is being run - important for figuring out specials
	public cGem.eGemTypes m_GemType;									//The type of gem in this match. Don't really need this for dud matches but eh. 
	public cGem.eGemColour m_Colour = cGem.eGemColour.Any;				//The colour of gem in this match - chuck a different gem anywhere and it takes the colour of the other gems in the match
	public eMatchType m_Type = eMatchType.None;							//Whether this match is HORIZONTAL or VERTICAL
    public List<cSpecials> m_Specials = new List<cSpecials>();

    private List<cGem> m_GemsToTest = new List<cGem>();
	public bool m_Vertical = false;										//Whether this match is going to be destroyed vertically or horizontally

	public int m_CurrentGem = 0;										//The currently destroying gem in this match
	public int m_FinishedGems = 0;										//The number of gems that the match has destroyed

	public float m_GemClearDelay = 0f;                    				//The delay the match waits between removing 2 gems in the match
	public float m_GemClearTimer = 0f;									//The time between destroying 2 gems in the match
	public float m_DeactivateTimer = 0f;								//The time the match waits after destroying all the gems before the match itself is destroyed
	public float m_Timer = 0.01f;                            			//If the match has just been created then it doesn't start running this match code until a set time passes, this is that timer
	
	public bool m_VinesChecked = false;									//Whether we've checked any vines this match is touching
	public bool m_IsBombMatch = false;									//This match is a bomb - but not a prize match
	public cTile m_BombTile = null;										//The tile the special gem is on
	public int m_GemsCleared = 0;										//The amount of gems cleared from this match
	public int m_MatchScore = 0;										//The amount of score this match will give us
	public int m_ObjectivesCollected = 0;								//The amount of objectives this match will retrieve
	public Vector3 m_MatchMidPos = Vector3.zero;						//The middle of the current match - this is required to move the match whilst its created
	public Vector3 m_MatchLastMovedPos = Vector3.zero;					//The middle of the match prior to the last move

	//Used for the next bit of code
	//Just a temporary thing to make sure we don't check the same gem twice for objectives
	public bool[,] m_TileTested = new bool[9, 9];
	/// <summary>
	/// Run this before each query, after CreateGemTestList. Otherwise tiles marked by an earlier
	/// query are skipped and report no objective. The array is fixed at 9 by 9, so every row and
	/// column marked must lie in 0 to 8.
	/// </summary>
	private void ClearTileTested()
	{
		for(int i = 0; i < 9; i++)
		{
			for(int j = 0; j < 9; j++)
			{
				m_TileTested[i, j] = false;
			}
		}
	}
	
	//Checks to see if any of the gems in this match will retrieve an objective
	//Must run this before the match is entered
	public bool WillThisMatchGetObjective(eLevelObjective objective)
	{
		bool result = false;
		
		SwitchGemsForTest();
		CreateGemTestList();
		ClearTileTested();
		
		// Exactly two gems, one of them ClearAllOfColour, is handled as a rainbow swapped with
		// another gem. Every board gem of the other gem's colour is tested, and that colour is
		// read while swapped. If this finds nothing, each listed gem is still tested on its own,
		// and tiles the rainbow pass marked stay skipped.
		if(m_GemsToTest.Count == 2)
		{
			if(m_GemsToTest[0].m_Type == cGem.eGemTypes.ClearAllOfColour)
			{
				if(WillRainbowGetObjective(objective, m_GemsToTest[1].m_GemColour) == true)
				{
					result = true;
				}
			}
			else if(m_GemsToTest[1].m_Type == cGem.eGemTypes.ClearAllOfColour)
			{
				if(WillRainbowGetObjective(objective, m_GemsToTest[0].m_GemColour) == true)
				{
					result = true;
				}
			}
		}
		
		if(result == false)
		{
			for(int i = 0; i < m_GemsToTest.Count; i++)
			{
				if(WillThisGemGetObjective(objective, m_GemsToTest[i]))
				{
					result = true;
					break;
				}
			}
		}
		
		SwitchGemsForTest();
		return result;
	}
	
	//Gets the number of objectives in this match - needs to be run BEFORE the gems have been collected into the match
	public int GetObjectivesInThisMatch(eLevelObjective objective)
	{
		SwitchGemsForTest();
		CreateGemTestList();
		ClearTileTested();
		
		int objectives = 0;
		
		if(m_GemsToTest.Count == 2)
		{
			if(m_GemsToTest[0].m_Type == cGem.eGemTypes.ClearAllOfColour)
			{
				objectives += GetObjectivesFromRainbow(objective, m_GemsToTest[1].m_GemColour);
			}
			else if(m_GemsToTest[1].m_Type == cGem.eGemTypes.ClearAllOfColour)
			{
				objectives += GetObjectivesFromRainbow(objective, m_GemsToTest[0].m_GemColour);
			}
		}
		
		// Per-gem counting runs only if the rainbow pass counted nothing. Tiles that pass marked
		// stay skipped, so no tile is counted twice.
		if(objectives == 0)
		{
			for(int i = 0; i < m_GemsToTest.Count; i++)
			{	
				objectives += GetObjectivesFromThisGem(objective, m_GemsToTest[i]);
			}
		}
		
		SwitchGemsForTest();
		return objectives;
	}
	
	//Testing whether this particular gem will retrieve an objective
	private bool WillThisGemGetObjective(eLevelObjective objective, cGem gem)
	{
		if(gem == null || gem.Tile == null)
		{
			return false;
		}
		
		// Each tile is marked before its gem and any special on it are tested. Specials reach
		// other gems through this method. The mark stops two specials in range of each other from
		// calling back and forth forever. It also stops a gem reached by two paths from being
		// counted twice.
		if(m_TileTested[gem.Tile.m_Row, gem.Tile.m_Column] == true)
		{
			return false;
		}
		
		m_TileTested[gem.Tile.m_Row, gem.Tile.m_Column] = true;
		
		bool result = false;
		
		switch (objective)
		{
		  case eLevelObjective.BlueGem:
			result = (gem.m_GemColour == cGem.eGemColour.Blue);
			break;
		  case eLevelObjective.GreenGem:
				result = (gem.m_GemColour == cGem.eGemColour.Green);
			break;
		  case eLevelObjective.OrangeGem:
				result = (gem.m_GemColour == cGem.eGemColour.Orange);
			break;
		  case eLevelObjective.PurpleGem:
				result = (gem.m_GemColour == cGem.eGemColour.Purple);
			break;
		  case eLevelObjective.RedGem:
				result = (gem.m_GemColour == cGem.eGemColour.Red);
			break;
		  case eLevelObjective.YellowGem:
				result = (gem.m_GemColour == cGem.eGemColour.Yellow);
			break;
		  case eLevelObjective.Cobwebs:
				result = IsThisTileOverACobweb(gem.Tile);
			break;
		  case eLevelObjective.Ice:
				result = IsThisGemFrozen(gem);
			break;
		  case eLevelObjective.Orbs:
				result = IsThisGemNextToAnOrb(gem);
			break;
		  case eLevelObjective.Ingredient1:
		  case eLevelObjective.Ingredient2:
		  case eLevelObjective.Ingredient3:
		  case eLevelObjective.Ingredient4:
		  case eLevelObjective.Ingredient5:
		  case eLevelObjective.Ingredient6:
		  case eLevelObjective.Ingredient7:
		  case eLevelObjective.Ingredient8:
		  case eLevelObjective.Ingredient9:
		  case eLevelObjective.Ingredient10:
				result = WillGemHelpIngredient(objective, gem);
			break;
		  case eLevelObjective.TreasureChest:
				result = gem.Tile.IsTreasureChestOnTile();
			break;
		  default:
			  break;
		}
		
		if(result == false)
		{
			// A gem that is itself an objective is enough. Its special's reach is tested only when
			// it is not.
			result = WillThisGemSpecialGetObjective(objective, gem);
		}
		
		return result;
	}
	
	//Gets an actual number of objectives the gem will collect
	private int GetObjectivesFromThisGem(eLevelObjective objective, cGem gem)
	{
		if(gem == null || gem.Tile == null)
		{
			return 0;
		}
		
		if(m_TileTested[gem.Tile.m_Row, gem.Tile.m_Column] == true)
		{
			return 0;
		}
		
		m_TileTested[gem.Tile.m_Row, gem.Tile.m_Column] = true;
		
		int objectives = 0;
		
		switch (objective)
		{
		  case eLevelObjective.BlueGem:
				if(gem.m_GemColour == cGem.eGemColour.Blue)
				{
					objectives++;
				}
			break;
		  case eLevelObjective.GreenGem:
				if(gem.m_GemColour == cGem.eGemColour.Green)
				{
					objectives++;
				}
			break;
		  case eLevelObjective.OrangeGem:
				if(gem.m_GemColour == cGem.eGemColour.Orange)
				{
					objectives++;
				}
			break;
		  case eLevelObjective.PurpleGem:
				if(gem.m_GemColour == cGem.eGemColour.Purple)
				{
					objectives++;
				}
			break;
		  case eLevelObjective.RedGem:
				if(gem.m_GemColour == cGem.eGemColour.Red)
				{
					objectives++;
				}
			break;
		  case eLevelObjective.YellowGem:
				if(gem.m_GemColour == cGem.eGemColour.Yellow)
				{
					objectives++;
				}
			break;
		  case eLevelObjective.Cobwebs:
				if(IsThisTileOverACobweb(gem.Tile))
				{
					objectives++;
				}
			break;
		  case eLevelObjective.Ice:
				if(IsThisGemFrozen(gem))
				{
					objectives++;
				}
			break;
		  case eLevelObjective.Orbs:
				if(IsThisGemNextToAnOrb(gem))
				{
					objectives++;
				}
			break;
		  case eLevelObjective.Ingredient1:
		  case eLevelObjective.Ingredient2:
		  case eLevelObjective.Ingredient3:
		  case eLevelObjective.Ingredient4:
		  case eLevelObjective.Ingredient5:
		  case eLevelObjective.Ingredient6:
		  case eLevelObjective.Ingredient7:
		  case eLevelObjective.Ingredient8:
		  case eLevelObjective.Ingredient9:
		  case eLevelObjective.Ingredient10:
				if(WillGemHelpIngredient(objective, gem))
				{
					objectives++;
				}
			break;
		  case eLevelObjective.TreasureChest:
				if(gem.Tile.IsTreasureChestOnTile())
				{
					objectives++;
				}
			break;
		  default:
			  break;
		}
		
		// Unlike the yes/no test, the special's reach is always added on top of the gem's own
		// count.
		objectives += GetObjectivesForSpecialGem(objective, gem);
		
		return objectives;
	}
	
	//Testing whether this particular special gem will retrieve an objective
	private bool WillThisGemSpecialGetObjective(eLevelObjective objective, cGem gem)
	{
		if(gem == null)
		{
			return false;
		}
		
		switch(gem.m_Type)
		{
			case cGem.eGemTypes.Bomb:		case cGem.eGemTypes.DoubleBomb:
				return WillBombGetObjective(objective, gem);
			case cGem.eGemTypes.RowClear:	case cGem.eGemTypes.DoubleRow:
				return WillRowClearGetObjective(objective, gem);
			case cGem.eGemTypes.ColumnClear:	case cGem.eGemTypes.DoubleColumn:
				return WillColumnClearGetObjective(objective, gem);
			case cGem.eGemTypes.DiagonalClear:	case cGem.eGemTypes.DoubleDiagonal:
				return WillDiagonalClearGetObjective(objective, gem);
		}
		
		return false;
	}
	
	//Gets an actual number of objectives the special gem will collect
	private int GetObjectivesForSpecialGem(eLevelObjective objective, cGem gem)
	{
		if(gem == null)
		{
			return 0;
		}
		
		int objectives = 0;
		
		switch(gem.m_Type)
		{
			case cGem.eGemTypes.Bomb:		case cGem.eGemTypes.DoubleBomb:
				objectives += GetObjectivesFromBomb(objective, gem);
				break;
			case cGem.eGemTypes.RowClear:	case cGem.eGemTypes.DoubleRow:
				objectives += GetObjectivesFromRowClear(objective, gem);
				break;
			case cGem.eGemTypes.ColumnClear:	case cGem.eGemTypes.DoubleColumn:
				objectives += GetObjectivesFromColumnClear(objective, gem);
				break;
			case cGem.eGemTypes.DiagonalClear:	case cGem.eGemTypes.DoubleDiagonal:
				objectives += GetObjectivesFromDiagonalClear(objective, gem);
				break;
		}
		
		return objectives;
	}
	
	//Does it contribute to an objective?
	private bool AreWeCollectingThisGem(cGem gem)
	{
		if(gem == null)
		{
			return false;
		}
		
		return ElneRex.Main.Get<cLevelObjective>().AreWeCollectingThisGem(gem);
	}
	
	//Is there a cobweb here?
	private bool IsThisTileOverACobweb(cTile tile)
	{
		if(tile == null)
		{
			return false;
		}
		
		return tile.HasCobweb();
	}
	
	//Is there frost on this gem?
	private bool IsThisGemFrozen(cGem gem)
	{
		if(gem == null)
		{
			return false;
		}
		
		return gem.IsFrozen();
	}
	
	//Is there an orb next to this gem?
	private bool IsThisGemNextToAnOrb(cGem gem)
	{
		if(gem == null)
		{
			return false;
		}
		
		// Only the four side neighbours are checked, and a rune stone counts the same as an orb.
		// gem.Tile is not checked for null here.
		int row = gem.Tile.m_Row;
		int column = gem.Tile.m_Column;
		
		cTile tile = ElneRex.Main.Get<cGameBoard>().GetTile(row-1, column);
		if(tile && tile.GetGem())
		{
			if(tile.GetGem().IsAnOrb() || tile.GetGem().IsARuneStone())
			{
				return true;
			}
		}
		
		tile = ElneRex.Main.Get<cGameBoard>().GetTile(row+1, column);
		if(tile && tile.GetGem())
		{
			if(tile.GetGem().IsAnOrb() || tile.GetGem().IsARuneStone())
			{
				return true;
			}
		}
		
		tile = ElneRex.Main.Get<cGameBoard>().GetTile(row, column-1);
		if(tile && tile.GetGem())
		{
			if(tile.GetGem().IsAnOrb() || tile.GetGem().IsARuneStone())
			{
				return true;
			}
		}
		
		tile = ElneRex.Main.Get<cGameBoard>().GetTile(row, column+1);
		if(tile && tile.GetGem())
		{
			if(tile.GetGem().IsAnOrb() || tile.GetGem().IsARuneStone())
			{
				return true;
			}
		}

		return false;
	}
	
	//Is this gem next to a cauldron?
	private bool IsThisGemNextToACauldron(cGem gem)
	{
		if(gem == null)
		{
			return false;
		}
		
		int row = gem.Tile.m_Row;
		int column = gem.Tile.m_Column;
		
		cTile tile = ElneRex.Main.Get<cGameBoard>().GetTile(row-1, column);
		if(tile && tile.HasACauldron())
		{
			return true;
		}
		
		tile = ElneRex.Main.Get<cGameBoard>().GetTile(row+1, column);
		if(tile && tile.HasACauldron())
		{
			return true;
		}
		
		tile = ElneRex.Main.Get<cGameBoard>().GetTile(row, column-1);
		if(tile && tile.HasACauldron())
		{
			return true;
		}
		
		tile = ElneRex.Main.Get<cGameBoard>().GetTile(row, column+1);
		if(tile && tile.HasACauldron())
		{
			return true;
		}
		
		return false;
	}
	
	//Return how many levels this gem is going to fill the cauldron by
	private int GetCauldronLevelsForGem(cGem gem)
	{
		if(gem == null)
		{
			return 0;
		}
		
		int levels = 0;
		
		int row = gem.Tile.m_Row;
		int column = gem.Tile.m_Column;
		
		// Sums the level of each of the up to four side-by-side cauldrons.
		cTile tile = ElneRex.Main.Get<cGameBoard>().GetTile(row-1, column);
		if(tile && tile.HasACauldron())
		{
			levels += tile.GetCauldronLevel();
		}
		
		tile = ElneRex.Main.Get<cGameBoard>().GetTile(row+1, column);
		if(tile && tile.HasACauldron())
		{
			levels += tile.GetCauldronLevel();
		}
		
		tile = ElneRex.Main.Get<cGameBoard>().GetTile(row, column-1);
		if(tile && tile.HasACauldron())
		{
			levels += tile.GetCauldronLevel();
		}
		
		tile = ElneRex.Main.Get<cGameBoard>().GetTile(row, column+1);
		if(tile && tile.HasACauldron())
		{
			levels += tile.GetCauldronLevel();
		}
		
		return levels;
	}
	
	//Return how many levels this gem is going to fill thoes cauldrons
	private int GetCauldronLevelsForGem(cGem gem, cGem.eGemColour colour)
	{
		if(gem == null)
		{
			return 0;
		}
		
		int levels = 0;
		
		int row = gem.Tile.m_Row;
		int column = gem.Tile.m_Column;
		
		// Works as the overload above, but only counts cauldrons whose m_MagicMirrorSettings
		// colour equals the given colour.
		cTile tile = ElneRex.Main.Get<cGameBoard>().GetTile(row-1, column);
		if(tile && tile.HasACauldron() && (tile.m_MagicMirrorSettings.m_GemColour == colour))
		{
			levels += tile.GetCauldronLevel();
		}
		
		tile = ElneRex.Main.Get<cGameBoard>().GetTile(row+1, column);
		if(tile && tile.HasACauldron() && (tile.m_MagicMirrorSettings.m_GemColour == colour))
		{
			levels += tile.GetCauldronLevel();
		}
		
		tile = ElneRex.Main.Get<cGameBoard>().GetTile(row, column-1);
		if(tile && tile.HasACauldron() && (tile.m_MagicMirrorSettings.m_GemColour == colour))
		{
			levels += tile.GetCauldronLevel();
		}
		
		tile = ElneRex.Main.Get<cGameBoard>().GetTile(row, column+1);
		if(tile && tile.HasACauldron() && (tile.m_MagicMirrorSettings.m_GemColour == colour))
		{
			levels += tile.GetCauldronLevel();
		}
		
		return levels;
	}
	
	//Gets if clearing this gem will help retrieve an ingredient above it
	private bool WillGemHelpIngredient(eLevelObjective ingredient, cGem gem)
	{
		// The objective value is shifted by a net +7 to give the gem type it is compared with. For
		// example, an objective of value 8 is compared with gem type 15. This holds only while
		// Ingredient1 to Ingredient10 and the ingredient gem types are consecutive and in the same
		// order in their enums.
		int toCheck = (int)ingredient;
		toCheck -= 7;
		
		//Convert the objective into the matching ingredient gem type
		toCheck += 14;
		
		int row = gem.Tile.m_Row;
		int column = gem.Tile.m_Column;
		
		// The scan starts on the tile above the gem (row - 1). It stops at the first position with
		// no tile, so a gap in the column ends the search. gem.Tile is not checked for null here;
		// the calling test has already checked it.
		cTile tile = ElneRex.Main.Get<cGameBoard>().GetTile(row-1, column);
		while(tile)
		{
			if(tile && tile.GetGem() && (int)tile.GetGem().m_Type == toCheck)
			{
				return true;
			}
			
			if(tile)
				tile = ElneRex.Main.Get<cGameBoard>().GetTile(tile.m_Row-1, tile.m_Column);
		}
		
		return false;
	}

	//Does this gem fill a bottle that is above it?
	private bool WillGemHelpFillABottle(cGem gem)
	{
		cGem emptyGem = GetEmptyBottleAboveThisGem(gem);
		
		if(emptyGem == null)
		{
			return false;
		}
		
		if(IsThereAFillerTileBelowThisGem(gem, emptyGem.m_GemColour) == true)
		{
			return true;
		}
		
		return false;
	}

	//Looks upwards for an empty bottle
	private cGem GetEmptyBottleAboveThisGem(cGem gem)
	{
		if(gem == null || gem.Tile == null)
		{
			return null;
		}
		
		int row = gem.Tile.m_Row;
		int column = gem.Tile.m_Column;
		
		// The search starts on the gem's own tile, so a gem that is itself an empty bottle counts.
		// It then moves up (row - 1) until a position has no tile.
		cTile tile = ElneRex.Main.Get<cGameBoard>().GetTile(row, column);
		while(tile)
		{
			if(tile && tile.GetGem() && (tile.GetGem().m_Type == cGem.eGemTypes.EmptyBottle))
			{
				return tile.GetGem();
			}
			
			if(tile)
				tile = ElneRex.Main.Get<cGameBoard>().GetTile(tile.m_Row-1, tile.m_Column);
		}
		
		return null;
	}
	
	//Looks downwards for a bottle filler
	private bool IsThereAFillerTileBelowThisGem(cGem gem, cGem.eGemColour colour)
	{
		int row = gem.Tile.m_Row;
		int column = gem.Tile.m_Column;
		
		// Starts on the gem's own tile and walks down (row + 1) until a position has no tile. Only
		// fillers of the bottle's colour count.
		cTile tile = ElneRex.Main.Get<cGameBoard>().GetTile(row, column);
		while(tile)
		{
			if(tile && tile.m_BottleFillerSettings.m_BottleFiller && (tile.m_BottleFillerSettings.m_FillColour == colour))
			{
				return true;
			}
			
			if(tile)
				tile = ElneRex.Main.Get<cGameBoard>().GetTile(tile.m_Row+1, tile.m_Column);
		}
		
		return false;
	}
	
	//Check if the bomb will get an objective
	private bool WillBombGetObjective(eLevelObjective objective, cGem gem)
	{
		if(gem == null)
		{
			return false;
		}
		
		// Covers the 3 by 3 square around the bomb and leaves out the bomb itself. Positions off
		// the board give no tile and are skipped.
		for(int i = gem.Tile.m_Row - 1; i <= gem.Tile.m_Row + 1; i++)
		{
			for(int j = gem.Tile.m_Column - 1; j <= gem.Tile.m_Column + 1; j++)
			{
				cTile tile = ElneRex.Main.Get<cGameBoard>().GetTile(i, j);
				if(tile)
				{
					cGem other = tile.GetGem();
					if(other && other != gem)
					{
						if(WillThisGemGetObjective(objective, other) == true)
						{
							return true;
						}
					}
				}
			}
		}
		
		return false;
	}
	
	//Gets the number of objectives from the bomb
	private int GetObjectivesFromBomb(eLevelObjective objective, cGem gem)
	{
		if(gem == null)
		{
			return 0;
		}
		
		int objectives = 0;
		
		for(int i = gem.Tile.m_Row - 1; i <= gem.Tile.m_Row + 1; i++)
		{
			for(int j = gem.Tile.m_Column - 1; j <= gem.Tile.m_Column + 1; j++)
			{
				cTile tile = ElneRex.Main.Get<cGameBoard>().GetTile(i, j);
				if(tile)
				{
					cGem other = tile.GetGem();
					if(other && other != gem)
					{
						objectives += GetObjectivesFromThisGem(objective, other);
					}
				}
			}
		}
		
		return objectives;
	}
	
	//Check if a rainbow gem will get an objective
	private bool WillRainbowGetObjective(eLevelObjective objective, cGem.eGemColour colour)
	{
		cGameBoard gameBoard = ElneRex.Main.Get<cGameBoard>();
		
		if(gameBoard == null)
		{
			return false;
		}
		
		for(int i = 0; i < gameBoard.m_Rows; i++)
		{
			for(int j = 0; j < gameBoard.m_Columns; j++)
			{
				cTile tile = gameBoard.GetTile(i, j);
				if(tile)
				{
					cGem other = tile.GetGem();
					if(other && (other.m_GemColour == colour))
					{
						if(WillThisGemGetObjective(objective, other) == true)
						{
							return true;
						}
					}
				}
			}
		}
		
		return false;
	}
	
	//Gets the number of objectives from the rainbow
	private int GetObjectivesFromRainbow(eLevelObjective objective, cGem.eGemColour colour)
	{
		cGameBoard gameBoard = ElneRex.Main.Get<cGameBoard>();
		
		if(gameBoard == null)
		{
			return 0;
		}
		
		int objectives = 0;
		
		for(int i = 0; i < gameBoard.m_Rows; i++)
		{
			for(int j = 0; j < gameBoard.m_Columns; j++)
			{
				cTile tile = gameBoard.GetTile(i, j);
				if(tile)
				{
					cGem other = tile.GetGem();
					if(other && (other.m_GemColour == colour))
					{
						objectives += GetObjectivesFromThisGem(objective, other);
					}
				}
			}
		}
		
		return objectives;
	}
	
	//Check if the row clear will get an objective
	private bool WillRowClearGetObjective(eLevelObjective objective, cGem gem)
	{
		if(gem == null)
		{
			return false;
		}
		
		// A row clear walks along the row, one column step at a time in each direction.
		if(WillLineClearGetObjective(objective, gem, 0, -1) == true || WillLineClearGetObjective(objective, gem, 0, 1) == true)
		{
			return true;
		}
		
		return false;
	}
	
	//Gets the number of objectives from the row clear
	private int GetObjectivesFromRowClear(eLevelObjective objective, cGem gem)
	{
		if(gem == null)
		{
			return 0;
		}
		
		int objectives = 0;
		
		objectives += GetObjectivesFromLineClear(objective, gem, 0, -1);
		objectives += GetObjectivesFromLineClear(objective, gem, 0, 1);
		
		return objectives;
	}
	
	//Check if the column clear will get an objective
	private bool WillColumnClearGetObjective(eLevelObjective objective, cGem gem)
	{
		if(gem == null)
		{
			return false;
		}
		
		// A column clear walks along the column, one row step at a time in each direction.
		if(WillLineClearGetObjective(objective, gem, -1, 0) == true || WillLineClearGetObjective(objective, gem, 1, 0) == true)
		{
			return true;
		}
		
		return false;
	}
	
	//Gets the number of objectives from the column clear
	private int GetObjectivesFromColumnClear(eLevelObjective objective, cGem gem)
	{
		if(gem == null)
		{
			return 0;
		}
		
		int objectives = 0;
		
		objectives += GetObjectivesFromLineClear(objective, gem, -1, 0);
		objectives += GetObjectivesFromLineClear(objective, gem, 1, 0);
		
		return objectives;
	}
	
	//Check if the diagonal clear will get an objective
	private bool WillDiagonalClearGetObjective(eLevelObjective objective, cGem gem)
	{
		if(gem == null)
		{
			return false;
		}
		
		// A diagonal clear walks all four diagonal directions from the gem.
		if(	WillLineClearGetObjective(objective, gem, -1, -1) == true || 
			WillLineClearGetObjective(objective, gem, -1, 1) == true || 
			WillLineClearGetObjective(objective, gem, 1, -1) == true || 
			WillLineClearGetObjective(objective, gem, 1, 1) == true)
		{
			return true;
		}
		
		return false;
	}
	
	//Gets the number of objectives from the diagonal clear
	private int GetObjectivesFromDiagonalClear(eLevelObjective objective, cGem gem)
	{
		if(gem == null)
		{
			return 0;
		}
		
		int objectives = 0;
		
		objectives += GetObjectivesFromLineClear(objective, gem, -1, -1);
		objectives += GetObjectivesFromLineClear(objective, gem, -1, 1);
		objectives += GetObjectivesFromLineClear(objective, gem, 1, -1);
		objectives += GetObjectivesFromLineClear(objective, gem, 1, 1);
		
		return objectives;
	}
	
	//Check if a row/column/diagonal clear will get an objective
	private bool WillLineClearGetObjective(eLevelObjective objective, cGem gem, int rowIncrease, int columnIncrease)
	{
		if(gem == null || gem.Tile == null)
		{
			return false;
		}
		
		// Starts one step away from the gem, so the special's own tile is not tested again. The
		// walk ends by returning at the first position with no tile, so a hole in the line stops
		// it early.
		int row = gem.Tile.m_Row + rowIncrease;
		int column = gem.Tile.m_Column + columnIncrease;
		cTile tile = null;
		
		do
		{
			tile = ElneRex.Main.Get<cGameBoard>().GetTile(row, column);
			
			if(tile == null)
			{
				return false;
			}
			
			if(WillThisGemGetObjective(objective, tile.GetGem()))
			{
				return true;
			}
			
			row = row + rowIncrease;
			column = column + columnIncrease;
		}
		while(tile != null);
		
		return false;
	}
	
	//Gets the number of objectives for a row/column/diagonal clear
	private int GetObjectivesFromLineClear(eLevelObjective objective, cGem gem, int rowIncrease, int columnIncrease)
	{
		if(gem == null || gem.Tile == null)
		{
			return 0;
		}
		
		int objectives = 0;
		
		int row = gem.Tile.m_Row + rowIncrease;
		int column = gem.Tile.m_Column + columnIncrease;
		cTile tile = null;
		
		do
		{
			tile = ElneRex.Main.Get<cGameBoard>().GetTile(row, column);
			
			if(tile == null)
			{
				return objectives;
			}
			
			objectives += GetObjectivesFromThisGem(objective, tile.GetGem());
			row = row + rowIncrease;
			column = column + columnIncrease;
		}
		while(tile != null);
		
		return objectives;
	}
	
	//Will this match clear vines?
	public bool WillThisMatchClearVines()
	{
		SwitchGemsForTest();
		// The vine manager is given this match while the two gems are swapped, so it sees the
		// types and colours as they will be after the move.
		bool result = ElneRex.Main.Get<cPuzzleManager>().VineManager.DoesMatchClearVine(this);
		SwitchGemsForTest();
		return result;
	}
	
	//Will this match clear any imps?
	public bool WillThisMatchClearImps()
	{
		SwitchGemsForTest();
		CreateGemTestList();
		ClearTileTested();

		bool result = false;
		
		for(int i = 0; i < m_GemsToTest.Count; i++)
		{
			if(m_GemsToTest[i] && m_GemsToTest[i].IsANaughtyImp())
			{
				result = true;
				break;
			}
		}
		
		SwitchGemsForTest();

		return result;
	}
	
	//Does this match have any specials in it?
	public bool DoesMatchHaveSpecials()
	{
		SwitchGemsForTest();
		CreateGemTestList();
		ClearTileTested();

		bool result = false;
		
		for(int i = 0; i < m_GemsToTest.Count; i++)
		{
			if(m_GemsToTest[i])
			{
				if(	m_GemsToTest[i].m_Type == cGem.eGemTypes.Bomb ||
					m_GemsToTest[i].m_Type == cGem.eGemTypes.RowClear || 
					m_GemsToTest[i].m_Type == cGem.eGemTypes.ColumnClear || 
					m_GemsToTest[i].m_Type == cGem.eGemTypes.DiagonalClear || 
					m_GemsToTest[i].m_Type == cGem.eGemTypes.ClearAllOfColour
				)
				{
					result = true;
					break;
				}
			}
		}
		
		SwitchGemsForTest();

		return result;
	}
	
	//Checks to see if any gem in this match is going to fill a bottle
	public bool WillMatchHelpFillBottle()
	{
		SwitchGemsForTest();
		CreateGemTestList();
		ClearTileTested();

		bool result = false;
		
		for(int i = 0; i < m_GemsToTest.Count; i++)
		{
			if(WillGemHelpFillABottle(m_GemsToTest[i]) == true)
			{
				result = true;
				break;
			}
		}
		
		//See if the swap gem fills a bottle
		if(result == false)
		{
			// Type and colour are still swapped at this point. So this tests m_LastMoved's type
			// and colour against m_SwapGem's tile. m_SwapGem must be non-null on this path.
			cTile swapGemTile = m_SwapGem.Tile;
			
			if(m_SwapGem.m_Type == cGem.eGemTypes.EmptyBottle && 
				swapGemTile.m_BottleFillerSettings.m_BottleFiller && 
				swapGemTile.m_BottleFillerSettings.m_FillColour == m_SwapGem.m_GemColour)
			{
				result = true;
			}
		}
		
		SwitchGemsForTest();

		return result;
	}
	
	//Does the match fill a cauldron?
	public int GetCauldronLevelsForMatch()
	{
		SwitchGemsForTest();
		CreateGemTestList();
		ClearTileTested();

		int levels = 0;
		
		for(int i = 0; i < m_GemsToTest.Count; i++)
		{
			// A cauldron beside two gems in the match is added once per gem. For example, two gems
			// beside a level 2 cauldron give 4.
			levels += GetCauldronLevelsForGem(m_GemsToTest[i]);
		}
		
		SwitchGemsForTest();

		return levels;
	}
	
	//Does the match fill cauldrons?
	public int GetCauldronLevelsForMatch(cGem.eGemColour colour)
	{
		SwitchGemsForTest();
		CreateGemTestList();
		ClearTileTested();

		int levels = 0;
		
		for(int i = 0; i < m_GemsToTest.Count; i++)
		{
			levels += GetCauldronLevelsForGem(m_GemsToTest[i], colour);
		}
		
		SwitchGemsForTest();

		return levels;
	}
	
	//Gets the distance from this match to the nearest objective
	public float GetDistanceToObjectives()
	{
		SwitchGemsForTest();
		CreateGemTestList();
		ClearTileTested();
		
		List<cGem> allObjectives = new List<cGem>();
		List<cTile> allNonGemObjectives = new List<cTile>();
		
		cGameBoard gameBoard = ElneRex.Main.Get<cGameBoard>();
		cLevelObjective levelObjective = ElneRex.Main.Get<cLevelObjective>();
		
		//Collect all the objectives up
		for(int i = 0; i < gameBoard.m_Rows; i++)
		{
			for(int j = 0; j < gameBoard.m_Columns; j++)
			{
				cTile tile = gameBoard.GetTile(i, j);
				
				if(tile == null)
					continue;
				
				if(levelObjective.AreWeCollectingThisGem(tile.GetGem()))
				{
					allObjectives.Add(tile.GetGem());
				}

				if(tile.HasCobweb() || tile.HasACauldron())
				{
					allNonGemObjectives.Add(tile);
				}
			}
		}
		
		// 100000000 stands for no target found. A match gem that is itself a target gives 0 and
		// ends the search. Distances are world-space gaps between transform positions, not tile
		// steps.
		float distance = 100000000.0f;
		
		for(int i = 0; i < m_GemsToTest.Count; i++)
		{
			if(levelObjective.AreWeCollectingThisGem(m_GemsToTest[i]))
			{
				distance = 0.0f;
				break;
			}
			
			for(int j = 0; j < allObjectives.Count; j++)
			{
				float testDist = (m_GemsToTest[i].transform.position - allObjectives[j].transform.position).magnitude;
				distance = Mathf.Min(distance, testDist);
			}
			
			for(int j = 0; j < allNonGemObjectives.Count; j++)
			{
				float testDist = (m_GemsToTest[i].transform.position - allNonGemObjectives[j].transform.position).magnitude;
				distance = Mathf.Min(distance, testDist);
			}
		}
		
		SwitchGemsForTest();
		return distance;
	}
	
	//Gets the distance from this match to the nearest lava imp
	public float GetDistanceToLavaImps()
	{
		SwitchGemsForTest();
		CreateGemTestList();
		ClearTileTested();
		
		List<cGem> allObjectives = new List<cGem>();
		
		cGameBoard gameBoard = ElneRex.Main.Get<cGameBoard>();
		
		//Collect all the objectives up
		for(int i = 0; i < gameBoard.m_Rows; i++)
		{
			for(int j = 0; j < gameBoard.m_Columns; j++)
			{
				cTile tile = gameBoard.GetTile(i, j);
				
				if(tile == null)
					continue;
				
				if(tile.GetGem())
				{
					if(tile.GetGem().IsALavaImp())
					{
						allObjectives.Add(tile.GetGem());
					}
				}
			}
		}
		
		float distance = 100000000.0f;
		
		for(int i = 0; i < m_GemsToTest.Count; i++)
		{
			if(m_GemsToTest[i].IsALavaImp())
			{
				distance = 0.0f;
				break;
			}
			
			for(int j = 0; j < allObjectives.Count; j++)
			{
				float testDist = (m_GemsToTest[i].transform.position - allObjectives[j].transform.position).magnitude;
				distance = Mathf.Min(distance, testDist);
			}
		}
		
		SwitchGemsForTest();
		return distance;
	}

	//Gets the distance from this match to the nearest rune stone
	public float GetDistanceToRuneStones()
	{
		SwitchGemsForTest();
		CreateGemTestList();
		ClearTileTested();
		
		List<cGem> allRuneStones = new List<cGem>();
		
		cGameBoard gameBoard = ElneRex.Main.Get<cGameBoard>();
		
		//Collect all the objectives up
		for(int i = 0; i < gameBoard.m_Rows; i++)
		{
			for(int j = 0; j < gameBoard.m_Columns; j++)
			{
				cTile tile = gameBoard.GetTile(i, j);
				
				if(tile == null)
					continue;
				
				if(tile.GetGem())
				{
					if(tile.GetGem().IsARuneStone())
					{
						allRuneStones.Add(tile.GetGem());
					}
				}
			}
		}
		
		float distance = 100000000.0f;
		
		for(int i = 0; i < m_GemsToTest.Count; i++)
		{
			if(m_GemsToTest[i].IsARuneStone())
			{
				distance = 0.0f;
				break;
			}
			
			for(int j = 0; j < allRuneStones.Count; j++)
			{
				float testDist = (m_GemsToTest[i].transform.position - allRuneStones[j].transform.position).magnitude;
				distance = Mathf.Min(distance, testDist);
			}
		}
		
		SwitchGemsForTest();
		return distance;
	}
	
	//Gets the distance from this match to the nearest ice
	public float GetDistanceToIce()
	{
		SwitchGemsForTest();
		CreateGemTestList();
		ClearTileTested();
		
		List<cGem> allGems = new List<cGem>();
		
		cGameBoard gameBoard = ElneRex.Main.Get<cGameBoard>();
		
		//Collect all the objectives up
		for(int i = 0; i < gameBoard.m_Rows; i++)
		{
			for(int j = 0; j < gameBoard.m_Columns; j++)
			{
				cTile tile = gameBoard.GetTile(i, j);
				
				if(tile == null)
					continue;
				
				if(tile.GetGem())
				{
					if(tile.GetGem().IsFrozen())
					{
						allGems.Add(tile.GetGem());
					}
				}
			}
		}
		
		float distance = 100000000.0f;
		
		for(int i = 0; i < m_GemsToTest.Count; i++)
		{
			if(m_GemsToTest[i].IsFrozen())
			{
				distance = 0.0f;
				break;
			}
			
			for(int j = 0; j < allGems.Count; j++)
			{
				float testDist = (m_GemsToTest[i].transform.position - allGems[j].transform.position).magnitude;
				distance = Mathf.Min(distance, testDist);
			}
		}
		
		SwitchGemsForTest();
		return distance;
	}
	
	//Gets the distance from this match to the nearest cauldron
	public float GetDistanceToCauldrons()
	{
		SwitchGemsForTest();
		CreateGemTestList();
		ClearTileTested();
		
		List<cTile> allTiles = new List<cTile>();
		
		cGameBoard gameBoard = ElneRex.Main.Get<cGameBoard>();
		
		//Collect all the objectives up
		for(int i = 0; i < gameBoard.m_Rows; i++)
		{
			for(int j = 0; j < gameBoard.m_Columns; j++)
			{
				cTile tile = gameBoard.GetTile(i, j);
				
				if(tile == null)
					continue;
				
				if(tile.HasACauldron())
				{
					allTiles.Add(tile);
				}
			}
		}
		
		// There is no early 0 here. The smallest distance to any cauldron tile is returned, or
		// 100000000 when there are no cauldrons.
		float distance = 100000000.0f;
		
		for(int i = 0; i < m_GemsToTest.Count; i++)
		{
			for(int j = 0; j < allTiles.Count; j++)
			{
				float testDist = (m_GemsToTest[i].transform.position - allTiles[j].transform.position).magnitude;
				distance = Mathf.Min(distance, testDist);
			}
		}
		
		SwitchGemsForTest();
		return distance;
	}
	
	//Gets the distance from this match to the nearest cobweb
	public float GetDistanceToCobwebs()
	{
		SwitchGemsForTest();
		CreateGemTestList();
		ClearTileTested();
		
		List<cTile> allTiles = new List<cTile>();
		
		cGameBoard gameBoard = ElneRex.Main.Get<cGameBoard>();
		
		//Collect all the objectives up
		for(int i = 0; i < gameBoard.m_Rows; i++)
		{
			for(int j = 0; j < gameBoard.m_Columns; j++)
			{
				cTile tile = gameBoard.GetTile(i, j);
				
				if(tile == null)
					continue;
				
				if(tile.HasCobweb())
				{
					allTiles.Add(tile);
				}
			}
		}
		
		float distance = 100000000.0f;
		
		for(int i = 0; i < m_GemsToTest.Count; i++)
		{
			for(int j = 0; j < allTiles.Count; j++)
			{
				float testDist = (m_GemsToTest[i].transform.position - allTiles[j].transform.position).magnitude;
				distance = Mathf.Min(distance, testDist);
			}
		}
		
		SwitchGemsForTest();
		return distance;
	}
	
	//Gets the distance from this match to the nearest vines
	public float GetDistanceToVines()
	{
		SwitchGemsForTest();
		CreateGemTestList();
		ClearTileTested();
		
		List<cVine> vines = new List<cVine>();
		
		//Collect up vines
		cVineManager vineManager = ElneRex.Main.Get<cPuzzleManager>().VineManager;
		
		if(vineManager == null)
		{
			// Undo the swap before this early return so the gems are left as they were.
			SwitchGemsForTest();
			return 100000000.0f;
		}
		
		// Vines are found only as cVine components on the vine manager's direct children.
		for(int i = 0; i < vineManager.transform.childCount; i++)
		{
			cVine vine = vineManager.transform.GetChild(i).GetComponent<cVine>();
			if(vine)
			{
				vines.Add(vine);
			}
		}
		
		//Get the distance to the nearest vine
		float distance = 100000000.0f;
		for(int i = 0; i < m_GemsToTest.Count; i++)
		{
			for(int j = 0; j < vines.Count; j++)
			{
				float testDist = (m_GemsToTest[i].transform.position - vines[j].transform.position).magnitude;
				distance = Mathf.Min(distance, testDist);
			}
		}
		
		SwitchGemsForTest();
		return distance;
	}
	
	//Is there an ingredient in this match?
	public bool MatchContainsIngredient()
	{	
		// Only the swap gem is checked, not the rest of m_Gems.
		if(m_SwapGem && m_SwapGem.IsAnIngredient())
		{
			return true;
		}
		
		return false;
	}
	
	//Is the ingredient moving in the correct way?
	public bool IsIngredientInCorrectColumn()
	{
		//Get the ingredient
		cGem ingredient = null;
		
		// m_SwapGem must be non-null here.
		if(m_SwapGem.IsAnIngredient())
		{
			ingredient = m_SwapGem;
		}
		
		//Find out if the ingredient is heading in the right direction
		bool isInCorrectCol = false;
		
		if(ingredient)
		{
			int column = ingredient.Tile.m_Column;
		
			//Loop downwards through the column to see if theres an exit
			cGameBoard gameBoard = ElneRex.Main.Get<cGameBoard>();
			
			int rowRequired = 0;
			
			// Row numbers grow downward here. The scan runs from the ingredient's row toward the
			// bottom and stops at the first collect tile or teleporter entrance.
			for(int i = ingredient.Tile.m_Row; i < gameBoard.m_Rows; i++)
			{
				cTile tile = gameBoard.GetTile(i, column);
				if(tile)
				{
					if(tile.m_CollectTile || tile.m_Teleport == cTeleporterTile.eTeleporter.ENTRANCE)
					{
						isInCorrectCol = true;
						rowRequired = i;
						break;
					}
				}
			}
			
			if(isInCorrectCol == true)
			{
				//Loop through the correct column to see if any obstructions are in the way
				for(int i = ingredient.Tile.m_Row; i <= rowRequired; i++)
				{
					cTile tile = gameBoard.GetTile(i, column);
					if(tile)
					{
						if(tile.IsABlankTile() || tile.IsEmpty())
						{
							isInCorrectCol = false;
						}
					}
				}
			}
		}
		else
		{
			// A swap gem that is not an ingredient is never treated as heading the wrong way.
			isInCorrectCol = true;
		}
		
		return isInCorrectCol;
	}

	//Is this match below the highest row that has an ingredient in it?
	public bool IsBelowHighestIngredient()
	{
		// -1 means there is no ingredient on the board, which gives false. Otherwise this is true
		// when any match gem sits on a row with a larger number than the first ingredient row
		// found from row 0.
		int row = GetHighestIngredientRow();
		
		if(row == -1)
		{
			return false;
		}
		
		for(int i = 0; i < m_Gems.Count; i++)
		{
			cTile tile = m_Gems[i].Tile;
			
			if(tile && tile.m_Row > row)
			{
				return true;
			}
		}
		
		return false;
	}

	//Is this match below the highest row that has an imp in it?
	public bool IsBelowHighestImp()
	{
		// Same rule as IsBelowHighestIngredient, applied to naughty imps.
		int row = GetHighestImpRow();

		if(row == -1)
		{
			return false;
		}
		
		for(int i = 0; i < m_Gems.Count; i++)
		{
			cTile tile = m_Gems[i].Tile;
			
			if(tile && tile.m_Row > row)
			{
				return true;
			}
		}

		return false;
	}

	//Is this match below the lowest row that has an ingredient in it?
	public bool IsBelowLowestIngredient()
	{
		// Same comparison as IsBelowHighestIngredient, but against the largest row number holding
		// an ingredient.
		int row = GetLowestIngredientRow();
		
		if(row == -1)
		{
			return false;
		}
		
		for(int i = 0; i < m_Gems.Count; i++)
		{
			cTile tile = m_Gems[i].Tile;
			
			if(tile && tile.m_Row > row)
			{
				return true;
			}
		}
		
		return false;
	}
	
	//Gets the highest row there is an ingredient in
	private int GetHighestIngredientRow()
	{
		cGameBoard gameBoard = ElneRex.Main.Get<cGameBoard>();
		
		// Scans from row 0, so this returns the smallest row number holding an ingredient, or -1
		// when there is none.
		for(int i = 0; i < gameBoard.m_Rows; i++)
		{
			for(int j = 0; j < gameBoard.m_Columns; j++)
			{
				cTile tile = gameBoard.GetTile(i, j);
				
				if(tile && tile.GetGem() && tile.GetGem().IsAnIngredient())
				{
					return i;
				}
			}
		}
		
		return -1;
	}

	//Gets the highest row there is an imp in
	private int GetHighestImpRow()
	{
		cGameBoard gameBoard = ElneRex.Main.Get<cGameBoard>();

		for(int i = 0; i < gameBoard.m_Rows; i++)
		{
			for(int j = 0; j < gameBoard.m_Columns; j++)
			{
				cTile tile = gameBoard.GetTile(i, j);

				if(tile && tile.GetGem() && tile.GetGem().IsANaughtyImp())
				{
					return i;
				}
			}
		}

		return -1;
	}

	//Gets the lowest row there is an ingredient in
	private int GetLowestIngredientRow()
	{
		cGameBoard gameBoard = ElneRex.Main.Get<cGameBoard>();
		
		// Scans from the last row upward, so this returns the largest row number holding an
		// ingredient, or -1 when there is none.
		for(int i = gameBoard.m_Rows - 1; i >= 0; i--)
		{
			for(int j = 0; j < gameBoard.m_Columns; j++)
			{
				cTile tile = gameBoard.GetTile(i, j);
				
				if(tile && tile.GetGem() && tile.GetGem().IsAnIngredient())
				{
					return i;
				}
			}
		}
		
		return -1;
	}
	
	//Switches the memory of the last moved and swap gem - this allows us to check for homing and objectives before we physically do anything
	private void SwitchGemsForTest()
	{		
		// Swapping type and colour between m_LastMoved and m_SwapGem lets each query see the board
		// as it will be after the move, without moving anything. The swap undoes itself, so every
		// public query calls it once before and once after. Any early return in between must call
		// it too, or the two gems keep each other's type and colour. When either gem is null
		// nothing is swapped.
		if(m_LastMoved == null || m_SwapGem == null)
		{
			return;
		}
		
		cGem.eGemTypes tempType = m_LastMoved.m_Type;
		cGem.eGemColour tempCol = m_LastMoved.m_GemColour;
		
		m_LastMoved.m_Type = m_SwapGem.m_Type;
		m_LastMoved.m_GemColour = m_SwapGem.m_GemColour;
		
		m_SwapGem.m_Type = tempType;
		m_SwapGem.m_GemColour = tempCol;
	}
	
	//Creates the list of the actual gems to test from the gems in this match - replaces the old one with the new one
	private List<cGem> CreateGemTestList()
	{
		// The test list is m_Gems with m_LastMoved taken out and m_SwapGem added once. While
		// swapped, m_SwapGem carries m_LastMoved's type and colour, so the list holds the gems as
		// they will stand after the move.
		m_GemsToTest.Clear();
		
		m_GemsToTest.AddRange(m_Gems);
		
		if(m_GemsToTest.Contains(m_LastMoved))
		{
			m_GemsToTest.Remove(m_LastMoved);
		}

		if(!m_GemsToTest.Contains(m_SwapGem))
		{
			m_GemsToTest.Add(m_SwapGem);
		}

		return m_GemsToTest;
	}
}
