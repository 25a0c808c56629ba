/*
 * Animates a boost that sweeps one column from the highest-index row down to row 0, clearing each
 * gem as the effect passes it. ActivateBoost records the start tile and snapshots the column's
 * gems in row order, using null for missing tiles or gems that cannot be cleared. It also measures
 * the row spacing and shows the object. Each Update advances time along the move curve, moves and
 * scales the object, and clears every row the sweep has passed. The object hides itself once the
 * curve's last key time is reached.
 */
using UnityEngine;
using System.Collections.Generic;

using ElneRex;
using ElneRex.EasyUI.Effects;

public class cColumnClearBoost : MonoBehaviour
{
	private Vector3				m_StartPos				= Vector3.zero;
	public	float				m_ZOffset				= -5f;

	public	AnimationCurve		m_MoveCurve;
	public	AnimationCurve		m_ScaleCurveX;
	public	AnimationCurve		m_ScaleCurveY;

	private float				m_ActiveTime			= 0;
	private float				m_CurveLength			= 0;
	private float				m_TileOffset			= 0;
	private float				m_DistanceFromStart		= 0;
	
	private cVineManager		m_VineManager;

	private int					m_Row;
	private int					m_Column;

	private List<cGem>			m_Gems					= new List<cGem>();

	public void ActivateBoost(int column)
	{
		// The sweep starts at the last row index.
		m_Row				= ElneRex.Main.Get<cGameBoard>().m_Rows - 1;
		m_Column			= column;
		// The sweep lasts until the time of the curve's last key; UpdateTimer clamps time there.
		m_CurveLength		= m_MoveCurve.keys[m_MoveCurve.keys.Length - 1].time;
		m_ActiveTime		= 0;

		cTile tile			= ElneRex.Main.Get<cGameBoard>().GetTile(m_Row, m_Column);
		m_StartPos			= tile.transform.position;
		m_StartPos.z		+= m_ZOffset;

		SetupGems();

		// The signed y distance between the start row and the next row down. ClearGems compares
		// the swept distance against multiples of this value.
		m_TileOffset		= ElneRex.Main.Get<cGameBoard>().GetTile(m_Row - 1, m_Column).transform.position.y - m_StartPos.y;

		UpdatePosition();

		gameObject.SetActive(true);

		ElneRex.Main.Get<cFxManager>().TriggerEffect(eEffects.Boost_FireworkTrigger, transform);
		m_VineManager = ElneRex.Main.Get<cPuzzleManager>().VineManager;
	}

	void Update()
	{
		UpdateTimer();
		UpdatePosition();
		UpdateScale();

		ClearGems();
	}

	private void UpdateTimer()
	{
		m_ActiveTime += Time.deltaTime;
		if (m_ActiveTime >= m_CurveLength)
		{
			m_ActiveTime = m_CurveLength;
			Finished();
		}
	}

	private void UpdatePosition()
	{
		Vector3 position		= m_StartPos;

		position.y				+= m_MoveCurve.Evaluate(m_ActiveTime);

		m_DistanceFromStart		= position.y - m_StartPos.y;

		// Only the drawn position is shifted by half a tile. m_DistanceFromStart is measured
		// before the shift.
		position.y -= m_TileOffset * 0.5f;

		transform.position		= position;
	}

	private void UpdateScale()
	{
		Vector3 scale			= transform.localScale;

		scale.x					= m_ScaleCurveX.Evaluate(m_ActiveTime);
		scale.y					= m_ScaleCurveY.Evaluate(m_ActiveTime);

		transform.localScale	= scale;
	}

	private void SetupGems()
	{
		// Entries are added from m_Row down to 0, so index 0 always matches the row that ClearGems
		// handles next.
		for (int i = m_Row; i >= 0; i--)
		{
			cTile tile			= ElneRex.Main.Get<cGameBoard>().GetTile(i, m_Column);
			if (tile)
			{
				cGem gem		= tile.GetGem();
				if(IsGemValid(gem))
				{
					gem.SetAllowMatchNextTo(true, false);
					m_Gems.Add(gem);
				}
				else
				{
					m_Gems.Add(null);
				}

			}
			else
			{
				m_Gems.Add(null);
			}
		}
	}

	private void ClearGems()
	{
		if (m_Gems == null || m_Gems.Count <= 0)
		{
			return;
		}

		// The n-th row handled (n from 0) clears once n times m_TileOffset is below the swept
		// distance. For example, with an offset of 1 and a distance of 2.5, the rows at steps 0, 1
		// and 2 clear this frame.
		while ((ElneRex.Main.Get<cGameBoard>().m_Rows - 1 - m_Row) * m_TileOffset < m_DistanceFromStart)
		{
			cTile tile			= ElneRex.Main.Get<cGameBoard>().GetTile(m_Row, m_Column);
			if (m_Gems == null || m_Gems.Count <= 0)
			{
				FinishedGems();
				return;
			}

			// A null entry still lets the tile register a match through MatchedOn, when the tile
			// exists.
			if (m_Gems[0] == null)
			{
				if (tile)
				{
					tile.MatchedOn();
				}
			}
			else
			{
				// Gems are marked as destroyed by a boost. A frozen gem only loses its ice block
				// and is not cleared.
				m_Gems[0].m_MatchDestroyedByBoost = true;
				if (m_Gems[0].IsFrozen())
				{
					m_Gems[0].ClearIceBlock(true);
				}
				else if (!ElneRex.Main.Get<cPuzzleManager>().GemManager.ClearGem(m_Gems[0], cGemManager.eClearGem.Collect))
				{
					m_Gems[0].TriggerMatchesNextTo();
					m_Gems[0].ClearIceBlock(true);
				} 
			}
			// Vines are checked between the current row and the row below before the sweep moves
			// on.
			m_VineManager.CheckVines(m_Row, m_Column, m_Row - 1, m_Column);
			m_Row--;
			// Dropping the head keeps the list in step with m_Row.
			m_Gems.RemoveAt(0);

			if (m_Gems.Count <= 0)
			{
				FinishedGems();
				return;
			}
		}
	}

	private bool IsGemValid(cGem gem)
	{
		if (!gem)
		{
			return false;
		}

		if (!gem.CanBeCleared(true))
		{
			return false;
		}

		return true;
	}

	private void FinishedGems() { m_Gems.Clear(); }

	/// <summary>
	/// Deactivating the object stops Unity from calling Update, which ends the sweep.
	/// </summary>
	private void Finished()
	{
		ElneRex.Main.Get<cFxManager>().TriggerEffect(eEffects.FireworkExplode, transform);
		gameObject.SetActive(false);
	}
}
