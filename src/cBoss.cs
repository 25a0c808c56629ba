/*
 * Runs a boss that takes one point of damage per hit, is stunned by enough damage within one move,
 * and between moves throws blockers onto board gems. Init must run first: it loads the settings
 * that every other method reads and registers the boss with the move manager and the level
 * objective. OnMoveFinished, called after each move, uses the health change since the last move to
 * start a stun, counts down the stun, and otherwise counts down to SpawnBlocker. The state machine
 * receives hit, stun, stun-end and death events, while BreatheFire and StopStunnedEffect drive
 * particles on a child component.
 */
using System;
using UnityEngine;
using ElneRex;
using System.Collections.Generic;

public class cBoss : MonoBehaviour
{
    // - Field
    public cBaseStateMachine                m_BossStateMachine;
    /// <summary>
    /// Current health after the pet reduction, never below zero because Hit clamps it.
    /// </summary>
    int                                     m_Health;
    /// <summary>
    /// Health at the end of the last finished move, so the difference from m_Health is the damage
    /// taken during one move.
    /// </summary>
    int                                     m_PreviousHealth;
    
    bool                                    m_CanSpawnBlockers;
    /// <summary>
    /// Moves left before the next spawn; it can go below zero when a spawn is refused, so it keeps
    /// retrying on every move.
    /// </summary>
    int                                     m_TurnsUntilBlockerSpawn;
    /// <summary>
    /// Moves of stun left; while above zero the blocker countdown is held at its full delay.
    /// </summary>
    int                                     m_StunTurns;
    
    cBossSettings                           m_Settings;

    // The gameobject in the Boss, which is used to fly effects to.
    // This is currently the eye which it's using to see with (whole idea behind these levels).
    public GameObject                       m_CollectionBone;

    /// <summary>
    /// Effect id passed to the effects manager for every collected objective.
    /// </summary>
    public int                              m_HitEffect;
    
    cCharacterParticleSupport               m_Particles;

    /// <summary>
    /// The settings must be read before ResetBoss, which takes health and blocker values from them.
    /// </summary>
    public void Init()
    {
        m_Settings = Main.Get<cLevelObjective>().GetBossSettings();

        ResetBoss();

        Main.Get<cPuzzleManager>().MoveManager.RegisterBoss(this);
        Main.Get<cLevelObjective>().RegisterBoss(this);
    }

    public void ResetBoss()
    {
        // Starting health is cut by the pet boost percent, rounded up: 50 health with a 15 boost
        // loses ceil(7.5) = 8 and starts at 42.
        m_Health = m_Settings.m_Health;
        int healthAdjust = Main.Get<cPetManager>().GetPetBoostValue(eBoosterType.PetReduceBossHealthPercent);
        m_Health -= Mathf.CeilToInt(m_Health * (healthAdjust / 100f));
        
        // Syncing previous health means the first finished move measures only damage taken during
        // that move.
        m_PreviousHealth = m_Health;

        m_CanSpawnBlockers = m_Settings.m_CanSpawnBlockers;
        m_TurnsUntilBlockerSpawn = m_Settings.m_BlockerInitialDelay;
    }

    void OnDestroy()
    {
        // Each manager is looked up without requiring it, and unregistering is skipped for any
        // that is absent.
        cPuzzleManager puzzleManager = Main.GetIfExists<cPuzzleManager>();
        if (puzzleManager) puzzleManager.MoveManager.UnregisterObject(this);
        
        cLevelObjective cLevelObjective = Main.GetIfExists<cLevelObjective>();
        if (cLevelObjective) cLevelObjective.UnregisterBoss(this);
    }

    /// <summary>
    /// The hit event fires before health drops, and each call removes exactly one point; the result
    /// is 1 whether or not the boss dies.
    /// </summary>
    public int Hit()
    {
        m_BossStateMachine.OnEvent(cBaseStateMachine.TriggerType.OnBossHit);
        m_Health = Mathf.Max(0, m_Health - 1);

        if (m_Health <= 0)
        {
            SetDead();
            return 1;
        }
        
        return 1;
    }

    public void OnMoveFinished()
    {
        // When blocker spawning is off, this returns before the stun check, so such a boss never
        // gets stunned here.
        if (!m_CanSpawnBlockers) 
            return;

        // With 20 health last move and 17 now, a threshold of 3 stuns the boss.
        if (m_PreviousHealth - m_Health >= m_Settings.m_ObjectsToStun)
            SetStunned();
        
        m_PreviousHealth = m_Health;

        // A stun set on this move is counted down right away: with 2 stunned turns the counter
        // falls to 1 in the same call.
        if (m_StunTurns > 0)
        {
            m_StunTurns--;

            // Holding the countdown at its full delay means spawning resumes only one full delay
            // after the stun ends.
            ResetBlockerSpawn();
            
            if (m_StunTurns == 0)
            {
                m_BossStateMachine.OnEvent(cBaseStateMachine.TriggerType.OnBossStunEnd);
                StopStunnedEffect();
            }
            return;
        }

        m_TurnsUntilBlockerSpawn--;
        if (m_TurnsUntilBlockerSpawn <= 0)
            SpawnBlocker();
    }

    /// <summary>
    /// Spawning is skipped while the active blockers of the configured types already reach the cap;
    /// because the countdown is then not reset, the next move tries again.
    /// </summary>
    public void SpawnBlocker()
    {
        if(!m_CanSpawnBlockers)
            return;

        if(GetActiveBlockerCount() >= m_Settings.m_MaxBlockers)
            return;

        // Find all available grid to spawn
        List<cTile> availableGrid = new List<cTile>();
        // Three pools are gathered: preferred tiles, tiles holding gems the level wants collected,
        // and the remaining boss-blocker tiles.
        GetTiles(availableGrid, true);

        List<cTile> objectivetiles = new List<cTile>();
        GetObjectiveTiles(objectivetiles);

        List<cTile> ignoreTiles = new List<cTile>();
        GetTiles(ignoreTiles, false);

        // Remove any padding tile marked as boss blocker from the list if it is available for objective, safetiles
        for (int i = 0; i < availableGrid.Count; ++i)
        {
            if (objectivetiles.Contains(availableGrid[i]))
                objectivetiles.Remove(availableGrid[i]);

            if (ignoreTiles.Contains(availableGrid[i]))
                ignoreTiles.Remove(availableGrid[i]);
        }

        // Remove any padding tile marked as boss blocker from the list if it is available for safetile
        for (int i = 0; i < objectivetiles.Count; ++i)
        {
            if (ignoreTiles.Contains(objectivetiles[i]))
                ignoreTiles.Remove(objectivetiles[i]);
        }

        // Start block spawning
        eBossBlockers blockerType = m_Settings.m_BlockerType[UnityEngine.Random.Range(0, m_Settings.m_BlockerType.Count)];
        for (int i = 0; i < m_Settings.m_BlockersEachSpawn; ++i)
        {
            cGem selectedGem = null;

            // Choose safe grid first
            while (selectedGem == null && availableGrid.Count > 0)
            {
                int index = UnityEngine.Random.Range(0, availableGrid.Count);

                selectedGem = availableGrid[index].GetGem();

                availableGrid.Remove(availableGrid[index]);
            }

            // The roll is 0 to 99, so a chance of 30 passes 30 times in 100; the objective pool is
            // only searched once the preferred pool gave no gem.
            int randomPercentageToSpawnInObjectiveTile = UnityEngine.Random.Range(0, 100);
            if (randomPercentageToSpawnInObjectiveTile < m_Settings.m_ChanceToSpawnOnObjective)
            {
                // Choose objective grid first
                while (selectedGem == null && objectivetiles.Count > 0)
                {
                    int index = UnityEngine.Random.Range(0, objectivetiles.Count);

                    selectedGem = objectivetiles[index].GetGem();

                    objectivetiles.Remove(objectivetiles[index]);
                }
            }
            
            // Fallback to non-safe grid
            while (selectedGem == null && ignoreTiles.Count > 0)
            {
                int index = UnityEngine.Random.Range(0, ignoreTiles.Count);

                selectedGem = ignoreTiles[index].GetGem();

                ignoreTiles.Remove(ignoreTiles[index]);
            }

            // When every pool is exhausted no blocker is thrown for this slot, but the countdown
            // is still reset below.
            if (selectedGem)
            {
                Main.Get<cPuzzleManager>().GemManager.TriggerThrownBlockerAtGem(this.gameObject, selectedGem, blockerType);
            }
        }

        ResetBlockerSpawn();
    }

    void ResetBlockerSpawn()
    {
        m_TurnsUntilBlockerSpawn = m_Settings.m_BlockerDelay;
    }

    public void SetStunned()
    {
        m_StunTurns = m_Settings.m_TurnsWhilstStunned;
        m_BossStateMachine.OnEvent(cBaseStateMachine.TriggerType.OnBossStunned);
    }

    public void SetDead()
    {
        m_BossStateMachine.OnEvent(cBaseStateMachine.TriggerType.OnBossDead);
    }

    /// <summary>
    /// Adds to the given list without clearing it. Only tiles holding a standard, unfrozen gem
    /// qualify, and the flag selects which boss-blocker marking the tile must match.
    /// </summary>
    public void GetTiles(List<cTile> tiles, bool preferredTiles)
    {
        cGameBoard gameBoard = Main.Get<cGameBoard>();
        for (int iRow = 0; iRow < gameBoard.m_Rows; iRow++)
        {
            for (int iCol = 0; iCol < gameBoard.m_Columns; iCol++)
            {
                cTile temptile = gameBoard.GetTile(iRow, iCol);

                if (temptile &&
                    temptile.IsBossBlocker(preferredTiles) && 
                    !temptile.IsNeverSpawnBossBlocker() && 
                    temptile.GetGem() &&
                    temptile.GetGem().m_Type == cGem.eGemTypes.Standard &&
                    !temptile.GetGem().IsFrozen())
                {
                    tiles.Add(temptile);
                }
            }
        }
    }

    /// <summary>
    /// Unlike GetTiles, any gem type and frozen gems qualify here, as long as the level objective
    /// is collecting that gem.
    /// </summary>
    public void GetObjectiveTiles(List<cTile> tiles)
    {
        cGameBoard gameBoard = Main.Get<cGameBoard>();
        for (int iRow = 0; iRow < gameBoard.m_Rows; iRow++)
        {
            for (int iCol = 0; iCol < gameBoard.m_Columns; iCol++)
            {
                cTile temptile = gameBoard.GetTile(iRow, iCol);

                if (temptile &&
                    temptile.IsBossBlocker(false) &&
                    !temptile.IsNeverSpawnBossBlocker())
                {
                    cGem gem = temptile.GetGem();
                    if (gem && Main.Get<cLevelObjective>().AreWeCollectingThisGem(gem))
                        tiles.Add(temptile);
                }
            }
        }
    }

    public int GetRemainingHealth()
    {
        return m_Health;
    }

    /// <summary>
    /// Returns the configured health before the pet reduction, so a boss that starts at 42 still
    /// reports 50 here.
    /// </summary>
    public int GetMaxHealth()
    {
        return m_Settings.m_Health;
    }

    /// <summary>
    /// Sums the board counts for each configured blocker type; a type listed twice is counted
    /// twice.
    /// </summary>
    private int GetActiveBlockerCount()
    {
        int count = 0;
        cGemManager gemManager = Main.Get<cPuzzleManager>().GemManager;
        for (int i = 0; i < m_Settings.m_BlockerType.Count; ++i)
        {
            switch (m_Settings.m_BlockerType[i])
            {
                case eBossBlockers.Ice:
                count += gemManager.GetActiveFrozenGemCount();
                break;
                case eBossBlockers.Orb:
                count += gemManager.GetActiveGemsOfType(cGem.eGemTypes.Orb);
                break;
                // Cracked rune stones count as rune stones, and both light stages count as double
                // rune stones.
                case eBossBlockers.RuneStone:
                count += gemManager.GetActiveGemsOfType(cGem.eGemTypes.RuneStone);
                count += gemManager.GetActiveGemsOfType(cGem.eGemTypes.RuneStone_Cracked);
                break;
                case eBossBlockers.DoubleRuneStone:
                count += gemManager.GetActiveGemsOfType(cGem.eGemTypes.RuneStone_Two);
                count += gemManager.GetActiveGemsOfType(cGem.eGemTypes.RuneStone_Two_Light_1);
                count += gemManager.GetActiveGemsOfType(cGem.eGemTypes.RuneStone_Two_Light_2);
                break;
                
            }
        }
        return count;
    }

    public Vector3 GetCollectionPosition()
    {
        // Falls back to the boss position when no collection bone is assigned.
        if(m_CollectionBone == null)
            return this.transform.position;

        return m_CollectionBone.transform.position;
    }

    public void ObjectiveCollected(eLevelObjective objective, Transform sourceTransform)
    {
        int effectTMP = GetObjectiveEffect(objective);
        Main.Get<ElneRex.EasyUI.Effects.cFxManager>().TriggerEffectFeedback(effectTMP, sourceTransform);
    }

    /// <summary>
    /// The objective is not used; every objective gets m_HitEffect.
    /// </summary>
    public int GetObjectiveEffect(eLevelObjective objective)
    {
        return m_HitEffect;
    }

    public void BreatheFire()
    {
        // The particle component is looked up on first use and cached; if none is found the effect
        // and animation are skipped.
        if (!m_Particles)
            m_Particles = GetComponentInChildren<cCharacterParticleSupport>();

        if (m_Particles)
        {
            // The town breath is used when settings are missing or the boss type has no case
            // below.
            string particleName = "PFX_Dragon_Town_Breath";

            if (m_Settings != null)
            {
                switch (m_Settings.m_Type)
                {
                    case eBoss.Forest_Troll:
                        particleName = "PFX_Dragon_Forest_Breath";
                        break;

                    case eBoss.Swamp_Monster:
                        particleName = "PFX_Dragon_Swamp_Breath";
                        break;

                    case eBoss.Yeti:
                        particleName = "PFX_Dragon_Ice_Breath";
                        break;

                    case eBoss.Chrystal_Golem:
                        particleName = "PFX_Dragon_Crystal_Breath";
                        break;

                    case eBoss.China:
                        particleName = "PFX_Dragon_China_Breath";
                        break;

                    case eBoss.Beach:
                        particleName = "PFX_Dragon_Beach_Breath";
                        break;

                    case eBoss.Lava:
                        particleName = "PFX_Dragon_Lava_Breath";
                        break;
                }
            }

            m_Particles.TriggerParticleEffect(particleName);
            m_Particles.TriggerBossFireBreatheAnimation();   
        }
    }

    public void StopStunnedEffect()
    {
        if (!m_Particles)
            m_Particles = GetComponentInChildren<cCharacterParticleSupport>();

        if (m_Particles)
        {
            // Fades out the stun particle effect; this is called when the stun counter reaches
            // zero.
            m_Particles.FadeOutTriggeredEffect("PFX_Dragon_Stunned");   
        }
    }
}
