using UnityEngine;
using System.Collections.Generic;

public class cVine : MonoBehaviour {

    GameObject m_VineObject;

    cTile m_MainTile;
    cTile m_OtherTile;

    cVineManager.eVineOrientation m_Orientation = cVineManager.eVineOrientation.Vertical;
    cVineManager.eVineLevels m_Level = cVineManager.eVineLevels.Green;

    List<cVineLeaf> m_Leaves = new List<cVineLeaf>();

    // Called once per frame
    private void Update()
    {
        if (m_MainTile == null || m_OtherTile == null)
            return;

        // Midpoint of the two tiles, moved 5 units toward negative z. For example, tiles at
        // (0,0,0) and (1,0,0) give (0.5,0,-5).
        Vector3 position = (m_MainTile.transform.position + m_OtherTile.transform.position) / 2;
        position.z -= 5;
        transform.position = position;
    }

    // Place the vine between two tiles
    public void SpawnVine(cTile mainTile, cTile otherTile)
    {
        m_MainTile = mainTile;
        m_OtherTile = otherTile;

        // Check orientation
        if (Mathf.Abs(mainTile.transform.position.y - otherTile.transform.position.y) > Mathf.Abs(mainTile.transform.position.x - otherTile.transform.position.x))
            m_Orientation = cVineManager.eVineOrientation.Horizontal;
        else
            m_Orientation = cVineManager.eVineOrientation.Vertical;

        // Set Position
        Vector3 position = (m_MainTile.transform.position + m_OtherTile.transform.position) / 2;
        // This has no z offset; Update adds the -5 on the next frame. Leaves are parented before
        // SetMesh rotates this transform, so they turn with the vine.
        transform.position = position;

        // Spawn Leaves
        SpawnLeaves();

        // Set visuals
        SetMesh();
    }

    // Run a check on if a match will clear the vine
    public bool DoesMatchClearVine( cMatch match )
    {
        if (match == null)
            return false;

        // check gems
        bool foundGem = false;
        for( int i=0; i<match.m_Gems.Count; i++ )
        {
            cGem gem = match.m_Gems[i];

            if( gem.Tile == m_MainTile ||
                gem.Tile == m_OtherTile )
            {
                // One gem on a vine tile is not enough; a second gem on either tile clears the
                // vine.
                if (!foundGem)
                    foundGem = true;
                else
                    return true;
            }
        }

        // Check bombs if needed
        if (match.m_IsBombMatch && match.m_BombTile)
        {
            // Both vine tiles must lie within the 3x3 area around the bomb tile.
            if( Mathf.Abs(m_MainTile.m_Row - match.m_BombTile.m_Row) <= 1 &&
                Mathf.Abs(m_MainTile.m_Column - match.m_BombTile.m_Column) <= 1 &&
                Mathf.Abs(m_OtherTile.m_Row - match.m_BombTile.m_Row) <= 1 &&
                Mathf.Abs(m_OtherTile.m_Column - match.m_BombTile.m_Column) <= 1 )
            {

                return true;
            }
        }

        return false;
    }

	// Check if the swap points match the start points
	public void CheckMatch( int rowA, int columnA, int rowB, int columnB )
    {
        // Tile order does not matter; the swap may list either tile first.
        if( m_MainTile.m_Row == rowA && m_MainTile.m_Column == columnA 
            && m_OtherTile.m_Row == rowB && m_OtherTile.m_Column == columnB)
        {
            // We have matched the our tiles, downgrade the vine
            MatchedOver();
            return;
        }
        else if (m_MainTile.m_Row == rowB && m_MainTile.m_Column == columnB 
            && m_OtherTile.m_Row == rowA && m_OtherTile.m_Column == columnA)
        {
            // We have matched the our tiles, downgrade the vine
            MatchedOver();
            return;
        }
    }

    // Upgrade vine, clear if max lvl
    public void MatchedOver()
    {
        // Green drops to Brown, loses its leaves and gets a new mesh. Brown removes the vine. Any
        // other level only rebuilds the mesh.
        switch( m_Level )
        {
            case cVineManager.eVineLevels.Green:
                {
                    m_Level = cVineManager.eVineLevels.Brown;
                    ClearLeaves();
                    break;
                }

            case cVineManager.eVineLevels.Brown:
                {
                    // Clear Vine Up
                    ClearVine();
                    // Return here so SetMesh never builds a mesh on a vine being destroyed.
                    return;
                }
        }

        SetMesh();
    }

    // Clear the vine contained in this object.
    public void ClearVine()
    {
        // Delete our current vine
        Destroy(gameObject);

        // Get the board
        cGameBoard gameBoard = ElneRex.Main.GetIfExists<cGameBoard>();
        // Destroy is deferred until the end of the frame, so this object still exists while
        // RefreshTileInfo runs.
        gameBoard.RefreshTileInfo();
    }

    // Check if the two tiles relate to this vine
    public bool IsPresent( cTile mainTile, cTile otherTile )
    {
        // The check ignores argument order.
        if ((mainTile == m_MainTile || mainTile == m_OtherTile) && 
            (otherTile == m_MainTile || otherTile == m_OtherTile))
            return true;

        return false;
    }

    #region Visuals

    // Update the mesh on this vine
    public void SetMesh()
    {
        // Check template first
        if (m_VineObject != null)
        {
            // Remove the old mesh first so the vine keeps only one mesh child.
            Destroy(m_VineObject);
            m_VineObject = null;
        }

        // grab the new template
        m_VineObject = (GameObject)Instantiate(ElneRex.Main.Get<cPuzzleManager>().VineManager.GetVineMesh(m_Level));
        m_VineObject.transform.parent = transform;

        float scale = ElneRex.Main.Get<cPuzzleManager>().VineManager.GetVineScale(m_Level);
        m_VineObject.transform.localPosition = Vector3.zero;
        m_VineObject.transform.localRotation = Quaternion.identity;

        m_VineObject.transform.localScale = new Vector3(scale, scale, scale);

        // Rotate the vine itself, not the mesh child, so the leaves turn with it.
        switch ( m_Orientation )
        {
            case cVineManager.eVineOrientation.Horizontal:
                {
                    transform.localRotation = Quaternion.identity;
                    break;
                }

            case cVineManager.eVineOrientation.Vertical:
                {
                    transform.localRotation = Quaternion.Euler(0, 0, 90);
                    break;
                }
                
        }
    }

	// Use the vine manager to control how many leaves this vine will have
    public void SpawnLeaves()
    {
        int leafCount = ElneRex.Main.Get<cPuzzleManager>().VineManager.GetLeafCount();

        for (int i=0; i<leafCount; i++)
            SpawnLeaf();
    }

    // Spawn one leaf on the vine
    private void SpawnLeaf()
    {
        cVineLeaf leafTemplate = ElneRex.Main.Get<cPuzzleManager>().VineManager.GetVineLeafTemplate();
        if (leafTemplate == null)
            return;

        Vector3 leafPosition = Vector3.zero;
        Quaternion leafRotation = Quaternion.identity;

        // Set a decent spawn position
        int retryCount = 10;
        // If no clear spot turns up, this leaf is skipped. The vine can then end with fewer than
        // GetLeafCount leaves.
        do
        {
            // Grab data values
            float leafZRot = ElneRex.Main.Get<cPuzzleManager>().VineManager.GetVineLeafRotation();
            float zValue = 0.03f;
            // A coin flip mirrors the leaf to the other side: the angle becomes 180 - r (30
            // becomes 150) and the y offset flips sign.
            if ( Random.Range( 0, 2) == 0 )
            {
                leafZRot = 180 - leafZRot;
                zValue = -zValue;
            }

            // Generate X
            leafPosition = new Vector3(Random.Range(-0.4f, 0.4f), zValue, -1);

            // Generate rotation
            leafRotation = Quaternion.Euler(0, 0, leafZRot);

            // Make sure we haven't retried too many times
            retryCount--;
            // The tenth candidate is dropped before it is tested, so at most nine positions are
            // tried.
            if (retryCount <= 0)
                return;
        }
        while (!IsLeafASafeDistance(leafPosition));

        // Spawn the actual leaf
        cVineLeaf leaf = (cVineLeaf)Instantiate(leafTemplate);
        leaf.transform.parent = transform;
        leaf.SpawnLeaf(leafPosition, leafRotation);
        m_Leaves.Add(leaf);
    }

    private bool IsLeafASafeDistance( Vector3 leafPos )
    {
        for( int i=0; i<m_Leaves.Count; i++ )
        {
            // Destroyed leaves compare as null and are skipped. Leaves must be at least 0.1 local
            // units apart.
            if(  m_Leaves[i] && Vector3.Distance(m_Leaves[i].transform.localPosition, leafPos) < 0.1f)
            {
                return false;
            }
        }

        return true;
    }

    // Clear the current leaves (usually when upgrading)
    private void ClearLeaves()
    {
        for (int i = 0; i < m_Leaves.Count; i++)
            m_Leaves[i].ClearLeaf();
        // Cleared leaves fade out on their own; dropping them from the list stops new leaves from
        // spacing against them.
        m_Leaves.Clear();
    }
    #endregion
}
