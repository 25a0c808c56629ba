using ElneRex;
using ElneRex.EasyUI.Effects;

using UnityEngine;

/// <summary>
/// This class is responsible for managing the cVines built up throughout a level.
/// </summary>
public class cVineManager : cBaseManager
{



	/// <summary>
	/// Values index m_VineMesh, so that list needs one entry per level in this order; Count gives
	/// the number of levels.
	/// </summary>
	public enum eVineLevels
	{
		Brown = 0,
		Green = 1,

		Count
	}

	/// <summary>
	/// Values index m_VineLeafMesh, so that list needs one entry per leaf size in this order.
	/// </summary>
	public enum eVineLeaves
	{
		Small = 0,
		Large = 1,

		Count
	}

	public enum eVineOrientation
	{
		Horizontal = 0,
		Vertical = 1,
	}

	public enum eVinePosition
	{
		Top = 0,
		Bottom = 1,
		Left = 2,
		Right = 3,
	}



	public cVine							m_VineTemplate					= null;			///< The vine prefab we will create when we spawn a vine.
	public cVineLeaf						m_VineLeafTemplate				= null;				///< The vine leaf prefab we will create when we spawn a vine leaf.



	public System.Collections.Generic.List<cVineVisualSetting>	m_VineMesh		= new System.Collections.Generic.List<cVineVisualSetting>();			///< All the vine meshes.
	public System.Collections.Generic.List<cVineLeafVisualSetting>	m_VineLeafMesh = new System.Collections.Generic.List<cVineLeafVisualSetting>();					///< All the vine leaf meshes.
	public float							m_MinLeafRotation				= 0;					///< The smallest rotation a leaf should ever spawn with.
	public float							m_MaxLeafRotation				= 0;					///< The biggest rotation a leaf should ever spawn with.
	public int								m_MinLeavesPerVine				= 2;				///< The min amount of leaves per cVine.
	public int								m_MaxLeavesPerVine				= 3;				///< The max amount of leaves per cVine.



	/// <summary>
	/// Spawn a vine at the indecated tile.
	/// This will check if a vine already exists at the location. If it does nothing is spawned.
	/// If no vine exists a new one will be created.
	/// </summary>
	public void							SpawnVine						( cTile tile, eVinePosition position )
	{
		if ( tile == null )
		{
			return;
		}


		cTile neighbour = null;
		// Top and Bottom step the row by one, Left and Right step the column. The vine then lies
		// between the tile and this neighbour.
		switch ( position )
		{
			case eVinePosition.Top:
				{
					neighbour = Main.Get<cGameBoard>().GetTile( tile.m_Row - 1, tile.m_Column );
					break;
				}
			case eVinePosition.Bottom:
				{
					neighbour = Main.Get<cGameBoard>().GetTile( tile.m_Row + 1, tile.m_Column );
					break;
				}
			case eVinePosition.Left:
				{
					neighbour = Main.Get<cGameBoard>().GetTile( tile.m_Row, tile.m_Column - 1 );
					break;
				}
			case eVinePosition.Right:
				{
					neighbour = Main.Get<cGameBoard>().GetTile( tile.m_Row, tile.m_Column + 1 );
					break;
				}
		}

		// If the board gives no tile on that side, nothing is spawned.
		if ( neighbour == null )
		{
			return;
		}


		// A vine between the same two tiles means a duplicate, so the spawn is skipped.
		for ( int n = 0; n < transform.childCount; n++ )
		{
			cVine vine = transform.GetChild( n ).GetComponent<cVine>();

			if ( vine && vine.IsPresent( tile, neighbour ) )
			{
				return;
			}
		}




		GameObject go = (GameObject)Instantiate( m_VineTemplate.gameObject );
		// Every lookup in this manager walks its own children, so a vine not parented here would
		// never block moves or be cleared.
		go.transform.parent = gameObject.transform;

		cVine vine_script = go.GetComponent<cVine>();
		vine_script.SpawnVine( tile, neighbour );
	}



	/// <summary>
	/// Reset all progress.
	/// </summary>
	public void							ResetProgress					()
	{
	  ClearAllVines ();
	}

  public void            ClearAllVines()
  {
    for( int n = 0; n < transform.childCount; n++ )
    {
      cVine vine = transform.GetChild( n ).GetComponent<cVine>();

      if( vine )
      {
        vine.ClearVine();
      }
    }
  }


	/// <summary>
	/// Get the mesh for the given vine level.
	/// </summary>
	public GameObject						GetVineMesh						( eVineLevels level )
	{
		return m_VineMesh[(int)level].m_Mesh;
	}



	/// <summary>
	/// Get the parent scale for the given vine level.
	/// </summary>
	public float							GetVineScale					( eVineLevels level )
	{
		return m_VineMesh[(int)level].m_Scale;
	}



	/// <summary>
	/// Get the amount of leaves a vine should have.
	/// </summary>
	public int								GetLeafCount					()
	{
		return UnityEngine.Random.Range( m_MinLeavesPerVine, m_MaxLeavesPerVine );
	}



	/// <summary>
	/// Get the mesh for the given vine leaf.
	/// </summary>
	public GameObject						GetVineLeafMesh					( eVineLeaves leaf )
	{
		return m_VineLeafMesh[(int)leaf].m_Mesh;
	}



	/// <summary>
	/// Get the scale for the given vine leaf.
	/// </summary>
	public float							GetVineLeafScale				( eVineLeaves leaf )
	{
		// The float overload of Random.Range includes both ends, so the scale can equal either
		// bound.
		return UnityEngine.Random.Range( m_VineLeafMesh[(int)leaf].m_MinScale, m_VineLeafMesh[(int)leaf].m_MaxScale );
	}



	/// <summary>
	/// Get the rotation for a vine leaf.
	/// </summary>
	public float							GetVineLeafRotation				()
	{
		// Both bounds can be returned, so equal values give a fixed rotation.
		return UnityEngine.Random.Range( m_MinLeafRotation, m_MaxLeafRotation );
	}



	/// <summary>
	/// Called when a match occurs.
	/// If this match clears any portion of a vine then that section of vine is cleared up.
	/// </summary>
	public void								OnMatch							( cMatch match )
	{
		// Every vine is checked, not just the first, and each cleared vine plays its own effect at
		// the manager's transform.
		for ( int n = 0; n < transform.childCount; n++ )
		{
			cVine vine = transform.GetChild( n ).GetComponent< cVine >();

			if ( vine && vine.DoesMatchClearVine( match ) )
			{
				vine.MatchedOver();
				Main.Get<cFxManager>().TriggerEffect( eEffects.Vine_Cleared, transform );
			}
		}
	}



	/// <summary>
	/// Check if this match will clear up any section of a cVine.
	/// </summary>
	public bool								DoesMatchClearVine				( cMatch match )
	{
		// This stops at the first vine that matches and changes nothing, unlike OnMatch.
		for ( int n = 0; n < transform.childCount; n++ )
		{
			cVine vine = transform.GetChild( n ).GetComponent< cVine >();

			if ( vine && vine.DoesMatchClearVine( match ) )
			{
				return true;
			}
		}

		return false;
	}



	/// <summary>
	/// Check if a swap is occuring that will destroy a vine.
	/// </summary>
	public void								CheckVines						( int rowA, int columnA, int rowB, int columnB )
	{
		for ( int n = 0; n < transform.childCount; n++ )
		{
			cVine vine = transform.GetChild( n ).GetComponent< cVine >();

			if ( vine )
			{
				vine.CheckMatch( rowA, columnA, rowB, columnB );
			}
		}
	}



	/// <summary>
	/// Check if one gem can swap with another gem.
	/// </summary>
	public bool								CanSwapGems						( cGem gemA, cGem gemB )
	{
		return CanMoveBetweenTiles( gemA.Tile, gemB.Tile );
	}



	/// <summary>
	/// Check if a vine blocks movement between two tiles.
	/// </summary>
	public bool								CanMoveBetweenTiles				( cTile tileA, cTile tileB )
	{
		// Any one vine lying between the two tiles is enough to block the move.
		for ( int n = 0; n < transform.childCount; n++ )
		{
			cVine vine = transform.GetChild( n ).GetComponent< cVine >();

			if ( vine && vine.IsPresent( tileA, tileB ) )
			{
				return false;
			}
		}

		return true;
	}




	/// <summary>
	/// Get the vine leaf.
	/// </summary>
	public cVineLeaf						GetVineLeafTemplate				()
	{
		return m_VineLeafTemplate;
	}
}
