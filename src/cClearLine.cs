/*
 * Clears board cells one at a time along a straight line, stepping from a start cell by a fixed
 * row and column direction. TriggerLineClear walks the board until GetTile returns null and
 * records each clearable or frozen gem, or null for other cells, in m_Gems. OnUpdate then consumes
 * that list front to back, one cell per m_NextGemDelay seconds. GemRemoved and WillClearGem let
 * other code change or query the pending list. The match manager is notified when a line is
 * created and when it finishes, after which the component destroys itself.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class cClearLine : cPuzzleBehaviour
{
    private cClearLine()
    {
        GetPuzzleManager().MatchManager.ClearLineCreated();
    }

    public override void OnUpdate()
    {
        if (m_Finished)
        {
            return;
        }

        m_NextGemTimer -= Time.deltaTime;

        // The timer is reset to the delay rather than added to, so at most one cell clears per
        // frame unless the delay is zero. With a zero delay, all remaining list entries clear in
        // one call.
        while (m_NextGemTimer <= 0.0f && !m_Finished)
        {
            cTile tile = ElneRex.Main.Get<cGameBoard>().GetTile(m_CurrentRow, m_CurrentColumn);

            if (m_Gems != null && m_Gems.Count > 0)
            {
                // If the recorded gem has left this tile, the tile is still matched on.
                if (m_Gems[0] != tile.GetGem())
                {
                    tile.MatchedOn();
                }

                if (m_Gems[0] == null)
                {
                    tile.MatchedOn();
                }
                else
                {
                    // The flag is set before ClearGem so the gem is marked as destroyed by a
                    // boost.
                    m_Gems[0].m_MatchDestroyedByBoost = true;

                    if (m_Gems[0].IsFrozen())
                    {
                        m_Gems[0].ClearIceBlock(true);
                    }
                    else if (GetPuzzleManager().GemManager.ClearGem(m_Gems[0], cGemManager.eClearGem.Collect) == false)
                    {
                        // When ClearGem returns false, the gem triggers matches next to it and its
                        // ice is cleared instead.
                        m_Gems[0].TriggerMatchesNextTo();
                        m_Gems[0].ClearIceBlock(true);
                    }
                }

                GetPuzzleManager().VineManager.CheckVines(m_CurrentRow, m_CurrentColumn, m_CurrentRow + m_RowMovement, m_CurrentColumn + m_ColumnMovement);

                m_NextGemTimer = m_NextGemDelay;
                m_CurrentRow += m_RowMovement;
                m_CurrentColumn += m_ColumnMovement;
                m_Gems.RemoveAt(0);
            }
            else
            {
                // Once the list is used up, the line keeps stepping one tile per call and finishes
                // when it runs off the board.
                if (tile == null)
                {
                    Finished();
                    return;
                }

                tile.MatchedOn();
                GetPuzzleManager().VineManager.CheckVines(m_CurrentRow, m_CurrentColumn, m_CurrentRow + m_RowMovement, m_CurrentColumn + m_ColumnMovement);

                m_NextGemTimer = m_NextGemDelay;
                m_CurrentRow += m_RowMovement;
                m_CurrentColumn += m_ColumnMovement;
                return;
            }
        }
    }

    public void Finished()
    {
        m_Finished = true;
        GetPuzzleManager().MatchManager.ClearLineDestroyed();

        Destroy(this);
    }

    public void TriggerLineClear(int nRow, int nColumn, int nRowDirection, int nColumnDirection, float delay = 0.05f)
    {
        m_Finished = false;

        m_CurrentRow = nRow;
        m_CurrentColumn = nColumn;
        m_RowMovement = nRowDirection;
        m_ColumnMovement = nColumnDirection;
        m_NextGemDelay = delay;
        // AI turns get zero delay, so most of the line resolves within a single update.
        if (GetPuzzleManager().AIActive)
        {
            m_NextGemDelay = 0.0f;
            m_NextGemTimer = 0.0f;
        }

        cTile next_tile = ElneRex.Main.Get<cGameBoard>().GetTile(nRow, nColumn);
        int row = nRow;
        int column = nColumn;

        m_Gems.Clear();

        // A vertical line disallows column potions and a horizontal line disallows row potions. A
        // diagonal allows both.
        bool bAllowColumnPotions = !(nColumnDirection == 0 && nRowDirection != 0);
        bool bAllowRowPotions = !(nRowDirection == 0 && nColumnDirection != 0);

        while (next_tile != null)
        {
            cGem next_gem = next_tile.GetGem();

            if (next_gem != null && (next_gem.CanBeCleared(false) || next_gem.IsFrozen()))
            {
                next_gem.SetAllowMatchNextTo(bAllowRowPotions, bAllowColumnPotions);
                m_Gems.Add(next_gem);
            }
            else
            {
                // Nulls keep each list index equal to the cell's step count from the start.
                m_Gems.Add(null);
            }

            row += nRowDirection;
            column += nColumnDirection;
            next_tile = ElneRex.Main.Get<cGameBoard>().GetTile(row, column);
        }
    }

    public bool HasFinished()
    {
        return m_Finished;
    }

    public void GemRemoved(cGem gem)
    {
        // Only the first matching entry is nulled.
        if (m_Gems.Contains(gem))
        {
            int index = m_Gems.IndexOf(gem);
            m_Gems[index] = null;
        }
    }

    public bool WillClearGem(cGem gem)
    {
        if (m_Gems.Contains(gem))
        {
            return true;
        }

        return false;
    }

    private float m_NextGemTimer;
    private int m_CurrentRow;
    private int m_CurrentColumn;
    private int m_RowMovement;
    private int m_ColumnMovement;
    private bool m_Finished;
    private float m_NextGemDelay = 0.05f;
    private List<cGem> m_Gems = new List<cGem>();
}
