using System.Collections.Generic;
using UnityEngine;

using ElneRex;

// Lava imp on a LavaImp gem: each turn it moves to a neighbouring tile; a match on or next to it stuns it,
// and once the stunned turns have run out it disappears. Its move runs (enabled) during eMoveState.LavaImpMoving.
public class cLavaImp : MonoBehaviour
{
	[HideInInspector]
	public bool			m_bMoveMade = true;

	private cGem		m_Gem;
	private int			m_TurnsStunned = 0;

	public void ImpSpawned(cGem gem)
	{
		m_Gem = gem;
		m_TurnsStunned = 0;
		m_bMoveMade = true;
		enabled = false;
	}

	public void PrepareToMakeMove()
	{
		m_bMoveMade = false;
	}

	public void ImpStunned()
	{
		if (IsImpStunned())
		{
			return;
		}
		m_TurnsStunned = Main.Get<cLevelObjective>().GetLavaImpSettings().m_MaxTurnsStunned;
	}

	public bool IsImpStunned()
	{
		return m_TurnsStunned > 0;
	}

	public int GetTurnsStunned()
	{
		return m_TurnsStunned;
	}

	public void Teleported(bool stunned, int turnsStunned)
	{
		m_TurnsStunned = stunned ? turnsStunned : 0;
	}

	public bool IsIdle()
	{
		return m_bMoveMade || !enabled;
	}

	void Update()
	{
		if (m_bMoveMade)
		{
			enabled = false;
			return;
		}

		m_bMoveMade = true;
		enabled = false;

		if (IsImpStunned())
		{
			if (--m_TurnsStunned == 0)
			{
				Disappear();
			}
			return;
		}

		// Awake, it moves onto a neighbouring tile; the gem there takes its place.
		cTile from = m_Gem.Tile;
		List<cTile> around = new List<cTile>();
		foreach (cTile tile in new cTile[] { from.GetTileUp(), from.GetTileDown(), from.GetTileLeft(), from.GetTileRight() })
		{
			if (tile != null && tile.GetGem() != null && tile.GetGem().CanBeMoved() && !tile.GetGem().IsANaughtyImp())
			{
				around.Add(tile);
			}
		}
		if (around.Count > 0)
		{
			cTile to = around[Random.Range(0, around.Count)];
			cGem other = to.GetGem();
			other.Tile = from;
			m_Gem.Tile = to;
			other.transform.position = other.GetTilePosition();
			m_Gem.transform.position = m_Gem.GetTilePosition();
			Main.Get<cGameBoard>().RefreshTileInfo();
			Main.Get<cPuzzleManager>().MoveManager.SetState(eMoveState.GemsFallingAndClearing);
		}
	}

	private void Disappear()
	{
		Main.Get<cLevelObjective>().GetLavaImpSettings().ImpDisappeard();

		cPuzzleManager puzzleManager = Main.Get<cPuzzleManager>();
		m_Gem.gameObject.SetActive(false);
		m_Gem.Tile = null;
		puzzleManager.GemManager.SetInactiveGem(m_Gem);
		Main.Get<cGameBoard>().RefreshTileInfo();
		Main.Get<cGameBoard>().SetAreAllGemsIdle();
		puzzleManager.MoveManager.SetState(eMoveState.GemsFallingAndClearing);
	}
}
