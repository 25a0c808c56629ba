/*
 * Tracks the matches on a match-three board, advances each one frame by frame until its gems are
 * cleared and scored, and scans the board between moves for swaps that would make a match, so it
 * can pick a hint or an automatic move. OnUpdate runs the cycle. While the move manager is not
 * waiting for a move, live matches in m_Matches are advanced. Once it is waiting, the combo is
 * reported and the board is scanned a few cells per frame into m_PossibleMatches. After a full
 * scan, the filter chain built by SetFindAIMatch narrows the candidates and sets m_HintMatch.
 * FindMatches and AddMatch serve both live matches and the hypothetical ones built by
 * CheckMatchAfterSwap, and running clear effects are counted through paired Created/Destroyed
 * calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class cMatchManager : cPuzzleBehaviour
{
	/// <summary>
	/// Live matches being cleared. AddMatch treats this list specially: it puts the gems into the
	/// Matched state and merges new matches that share a gem with an existing one.
	/// </summary>
	public List<cMatch> m_Matches = new List<cMatch>();

	/// <summary>
	/// Hypothetical matches found by the board scan, one per candidate swap. The AI filters replace
	/// this list with narrower subsets, and FindAIMatch_Simple picks the hint from what remains.
	/// </summary>
	public List<cMatch> m_PossibleMatches = new List<cMatch>();

	/// <summary>
	/// Candidate picked by FindAIMatch_Simple. Its gems are put in the Hint state after a wait, and
	/// in autoplay its two swap gems are swapped.
	/// </summary>
	private cMatch m_HintMatch;

	/// <summary>
	/// True once the scan has visited every cell. Only SetCheckForPossibleMatches sets it back to
	/// false to start a new scan.
	/// </summary>
	private bool m_CheckedForPossibleMatches;

	/// <summary>
	/// Scratch tile reused by CheckMatchInDirection and PerformBombAtTile. It holds no meaning
	/// between calls.
	/// </summary>
	private cTile m_TempTile;

	/// <summary>
	/// Counts up only after a scan has finished and no match is live; it is zeroed every frame
	/// while the scan is still running.
	/// </summary>
	private float m_HintTimer;

	/// <summary>
	/// Seconds the scanned board must sit unchanged before the hint gems are highlighted.
	/// </summary>
	public float m_HintWait = 1f;

	public bool m_AutoPlay;

	/// <summary>
	/// Set by AssignHintMatch when a finished scan found no candidate; it drives UpdateNoMatches
	/// towards a shuffle.
	/// </summary>
	private bool m_NoPossibleMatches;

	/// <summary>
	/// Keeps the shuffle message from being triggered again each frame while the shuffle delay
	/// runs.
	/// </summary>
	private bool m_ShuffleTextShown;

	private float m_NoPossibleMatchesTimer;

	/// <summary>
	/// Seconds between the shuffle message and the actual shuffle; skipped when the AI is active.
	/// </summary>
	public float m_NoMatchesDelay = 1f;

	/// <summary>
	/// Number of clear effects of each kind currently running, kept by the matching
	/// Created/Destroyed methods. RemoveAllClears forces them back to zero.
	/// </summary>
	private int m_ClearLines;

	private int m_ClearColours;

	private int m_ClearSpecials;

	private int m_ClearAlls;

	/// <summary>
	/// Scan cursor: the next cell CheckForPossibleMatches examines. It advances column by column,
	/// then row by row.
	/// </summary>
	private int m_PossibleMatchRow;

	private int m_PossibleMatchColumn;

	/// <summary>
	/// Cells scanned per frame when the AI is not active. For example, an 8 by 8 board of 64 cells
	/// at 30 per frame finishes on the third frame, which covers cells 60 to 63.
	/// </summary>
	public int m_PossibleMatchChecksPerUpdate = 30;

	/// <summary>
	/// Number of finished matches that cleared more than one gem since the last move. It is
	/// reported once all gems settle and reset by MoveMade and ResetProgress.
	/// </summary>
	private int m_ComboChain;
    /// <summary>
    /// Whether hints are shown. Start may overwrite it from the stored player preference.
    /// </summary>
    public bool m_bHintEnabled = true;

	/// <summary>
	/// Multicast chain of filter methods, built once on first use by SetFindAIMatch and invoked in
	/// the order the methods were added.
	/// </summary>
	private cMatchManager.FindAIMAtchDelegate FindAIMatch;

	/// <summary>
	/// Prefab cloned by PerformClearAll for each clear-everything effect.
	/// </summary>
	public cClearAll m_ClearAllTemplate;

	/// <summary>
	/// When true, FindAIMatch_Simple will not upgrade the hint to a candidate containing a Bomb or
	/// ClearAllOfColour gem. Only the bomb-with-clear play styles set it.
	/// </summary>
	private bool m_bDontMatchBomb;

	private void Start()
	{
		// A stored value of 1 enables hints and any other stored value disables them; without the
		// key the inspector value stands.
		if (PlayerPrefs.HasKey("SuggestedMovesEnabled"))
		{
			this.m_bHintEnabled = (PlayerPrefs.GetInt("SuggestedMovesEnabled") == 1);
		}
		this.m_bDontMatchBomb = false;
	}

	public override void OnUpdate()
	{
		// Nothing runs until a board exists, so the managers reached below can assume one.
		if (ElneRex.Main.Get<cGameBoard>() == null)
		{
			return;
		}
		// Live matches advance only while a move or cascade is in progress. The scan, combo report
		// and autoplay below run only when the game waits for a player move.
		if (!base.GetPuzzleManager().MoveManager.IsInState(eMoveState.WaitingForMove))
		{
			this.UpdateMatches();
			return;
		}
		// The combo is reported only after gem changes finish. Until then the early return also
		// holds back the scan, so candidates are not gathered from a board still changing.
		if (this.m_ComboChain != 0)
		{
			if (base.GetPuzzleManager().GemManager.AreAnyGemsChanging())
			{
				return;
			}
			base.GetPuzzleManager().GameTextManager.ComboFinished(this.m_ComboChain);
			this.m_ComboChain = 0;
		}
		this.UpdateCheckForPossibleMatches();
		// Autoplay swaps the hint pair only while no live match exists, so it never swaps during a
		// clear.
		if (this.m_AutoPlay && this.m_HintMatch != null && this.m_Matches.Count <= 0)
		{
			base.GetPuzzleManager().GemManager.SwapGems(this.m_HintMatch.m_SwapGem, this.m_HintMatch.m_LastMoved);
		}
	}

	/// <summary>
	/// Advances every live match by one frame and, for each one that completes, adds to the combo,
	/// scores it and spawns any special gem. Finished matches are gathered first and removed
	/// afterwards, so the index loop never runs over a list that is shrinking.
	/// </summary>
	public void UpdateMatches()
	{
		List<cMatch> finishedMatches = new List<cMatch>();
		if (this.m_Matches.Count <= 0)
		{
			return;
		}
		// Any match in progress means the board is changing, so a shown hint would be stale.
		this.ClearHint();
		for (int i = 0; i < this.m_Matches.Count; i++)
		{
			if (this.UpdateMatch(this.m_Matches[i]))
			{
				// Matches that cleared a single gem, such as one made by CollectSingleGem, do not
				// extend the combo.
				if (this.m_Matches[i].m_GemsCleared > 1)
				{
					this.m_ComboChain++;
				}
				// Scoring reads the totals that RemoveGemsFromMatch gathered while finishing this
				// match, so it must come after UpdateMatch returns true.
				base.GetPuzzleManager().ScoreManager.AddScoreForMatch(this.m_Matches[i]);
				this.FinishMatch(this.m_Matches[i]);
				finishedMatches.Add(this.m_Matches[i]);
			}
		}
		for (int j = 0; j < finishedMatches.Count; j++)
		{
			this.m_Matches.Remove(finishedMatches[j]);
		}
	}

	/// <summary>
	/// Returns true only on the frame a match is fully done and its gems removed. Each earlier
	/// frame it runs the next stage: it waits for the board to settle, counts down the match timer,
	/// waits for move animations, notifies vines once, then clears gems one at a time. After that
	/// it waits for every gem to finish and for the deactivate delay. Under the AI every timer is
	/// zeroed, so a match can finish in one frame.
	/// </summary>
	private bool UpdateMatch(cMatch match)
	{
		cGemMachine gemMachine = base.GetPuzzleManager().GemMachine;
		// A swap, combine or spell slide anywhere on the board holds back every match, not just
		// matches that hold the moving gems.
		if (gemMachine.AreAnyGemsInState(eGemStates.Swapping))
		{
			return false;
		}
		if (gemMachine.AreAnyGemsInState(eGemStates.Combining))
		{
			return false;
		}
		if (gemMachine.AreAnyGemsInState(eGemStates.MovingOnSpellSlide))
		{
			return false;
		}
		// Only gems of this match need to have landed; falling gems elsewhere do not block it.
		for (int i = 0; i < match.m_Gems.Count; i++)
		{
			if (match.m_Gems[i].IsInState(eGemStates.Falling))
			{
				return false;
			}
		}
		match.m_Timer -= Time.deltaTime;
		if (base.GetPuzzleManager().AIActive)
		{
			match.m_Timer = 0f;
		}
		if (match.m_Timer > 0f)
		{
			return false;
		}
		// The four good-move animation names are checked only with the AI off, because AI play
		// does not wait for visuals.
		if (!base.GetPuzzleManager().AIActive)
		{
			for (int j = 0; j < match.m_Gems.Count; j++)
			{
				if (match.m_Gems[j].IsInAnimPlaying("Gem.Gem Move Good Up") || match.m_Gems[j].IsInAnimPlaying("Gem.Gem Move Good Down") || match.m_Gems[j].IsInAnimPlaying("Gem.Gem Move Good Right") || match.m_Gems[j].IsInAnimPlaying("Gem.Gem Move Good Left"))
				{
					return false;
				}
			}
		}
		// The flag makes the vine manager see each match once, even though this method runs every
		// frame.
		if (!match.m_VinesChecked)
		{
			base.GetPuzzleManager().VineManager.OnMatch(match);
			match.m_VinesChecked = true;
		}
		// Each gem gets a flat unit vector pointing away from the match centre. For gems at x = 0,
		// 1 and 2 the centre is x = 1, so the directions are -1, 0 and +1 on x. The middle gem's
		// zero vector stays zero, because Unity's Normalize leaves a near-zero vector at zero.
		if (match.m_Gems.Count > 0)
		{
			match.m_MatchMidPos = Vector3.zero;
			for (int k = 0; k < match.m_Gems.Count; k++)
			{
				match.m_MatchMidPos += match.m_Gems[k].transform.position;
			}
			match.m_MatchMidPos *= 1f / (float)match.m_Gems.Count;
			for (int l = 0; l < match.m_Gems.Count; l++)
			{
				match.m_Gems[l].m_CenterDirection = match.m_Gems[l].transform.position - match.m_MatchMidPos;
				match.m_Gems[l].m_CenterDirection.z = 0f;
				match.m_Gems[l].m_CenterDirection.Normalize();
			}
		}
		// Gems are cleared one per m_GemClearDelay. After each gem the timer is reset to that
		// delay, so the loop stops until it runs out again. With the AI on, the timer is reset to
		// 0 instead, and every gem can be cleared in the same frame.
		match.m_GemClearTimer -= Time.deltaTime;
		while (match.m_GemClearTimer <= 0f && match.m_CurrentGem < match.m_Gems.Count)
		{
			cGem gem = match.m_Gems[match.m_CurrentGem];
			// A destroyed or disabled gem is skipped, and clearing stops for this frame.
			if (gem == null || !gem.gameObject.activeSelf)
			{
				match.m_CurrentGem++;
				break;
			}
			if (base.GetPuzzleManager().AIActive)
			{
				match.m_GemClearTimer = 0f;
			}
			else
			{
				match.m_GemClearTimer = match.m_GemClearDelay;
			}
			// A gem that is combining or already inactive stops clearing without advancing the
			// index. UpdateFinishedGemsInMatch still counts an inactive gem as finished.
			if (gem.IsInState(eGemStates.Combining) || gem.IsInState(eGemStates.Inactive))
			{
				break;
			}
			// In a two-gem combine with a ClearAllOfColour partner, the gem stays active and that
			// effect handles it. Every other gem is switched to Inactive here.
			if (match.m_Gems.Count != 2 || gem.m_CombineWithGem == null || gem.m_CombineWithGem.m_Type != cGem.eGemTypes.ClearAllOfColour)
			{
				gem.SetState(eGemStates.Inactive);
			}
			match.m_CurrentGem++;
		}
		this.UpdateFinishedGemsInMatch(match);
		// The match stays live until every gem counts as finished, and then for m_DeactivateTimer
		// more seconds unless the AI is active.
		if (match.m_FinishedGems < match.m_Gems.Count)
		{
			return false;
		}
		if (match.m_DeactivateTimer > 0f && !base.GetPuzzleManager().AIActive)
		{
			match.m_DeactivateTimer -= Time.deltaTime;
			return false;
		}
		this.RemoveGemsFromMatch(match);
		return true;
	}

	/// <summary>
	/// Recounts finished gems from zero on each call. A gem counts as finished if its object is
	/// gone or disabled, if it is Inactive or frozen, or if the clear loop has already passed its
	/// index.
	/// </summary>
	private void UpdateFinishedGemsInMatch(cMatch match)
	{
		match.m_FinishedGems = 0;
		for (int i = 0; i < match.m_Gems.Count; i++)
		{
			cGem gem = match.m_Gems[i];
			if (!gem || !gem.gameObject.activeSelf)
			{
				match.m_FinishedGems++;
			}
			else if (gem.IsInState(eGemStates.Inactive) || gem.IsFrozen())
			{
				match.m_FinishedGems++;
			}
			else if (i < match.m_CurrentGem)
			{
				match.m_FinishedGems++;
			}
		}
	}

	/// <summary>
	/// Settles a finished match. Removed gems add to m_GemsCleared and to the score by type. They
	/// also count towards objectives and notify running clear effects. Frozen gems have their ice
	/// broken and count as cleared, but add no score and are not announced. The gem list is emptied
	/// at the end, so gems left out of both groups are dropped from the match as well.
	/// </summary>
	public void RemoveGemsFromMatch(cMatch match)
	{
		List<cGem> removedGems = new List<cGem>();
		List<cGem> frozenGems = new List<cGem>();
		if (match.m_Gems.Count > 1)
		{
			// The matched effect plays at the first gem's transform, and only for matches of two
			// or more gems.
			ElneRex.Main.Get<ElneRex.EasyUI.Effects.cFxManager>().TriggerEffect(ElneRex.EasyUI.Effects.eEffects.Matched, match.m_Gems[0].transform);
		}
		for (int i = 0; i < match.m_Gems.Count; i++)
		{
			cGem gem = match.m_Gems[i];
			if (gem == null || !gem.gameObject.activeSelf)
			{
				removedGems.Add(gem);
			}
			else
			{
				// Both gems of a two-gem combine with a ClearAllOfColour or DoubleClearColour
				// partner are left alone; the colour-clear effect deals with them.
				if (match.m_Gems.Count == 2 && gem.m_CombineWithGem != null && (gem.m_CombineWithGem.m_Type == cGem.eGemTypes.ClearAllOfColour || gem.m_CombineWithGem.m_Type == cGem.eGemTypes.DoubleClearColour))
				{
					continue;
				}
				if (gem.IsInState(eGemStates.Inactive) || gem.IsFrozen())
				{
					if (gem.IsFrozen())
					{
						gem.ClearIceBlock(true);
						frozenGems.Add(gem);
					}
					else
					{
						removedGems.Add(gem);
					}
				}
				else if (i < match.m_CurrentGem)
				{
					gem.SetStateMatched(match.m_Gems.Count, match.m_SpawnTile);
					gem.SetState(eGemStates.Inactive);
					removedGems.Add(gem);
				}
			}
		}
		// The last-moved gem's position is preferred, with the first gem's position as a fallback.
		// It is taken before the gems are removed from the list.
		if (match.m_LastMoved != null)
		{
			match.m_MatchLastMovedPos = match.m_LastMoved.transform.position;
		}
		else if (match.m_Gems.Count > 0)
		{
			match.m_MatchLastMovedPos = match.m_Gems[0].transform.position;
		}
		for (int j = 0; j < removedGems.Count; j++)
		{
			match.m_GemsCleared++;
			match.m_MatchScore += base.GetPuzzleManager().ScoreManager.GetScoreForType(removedGems[j].m_Type);
			if (ElneRex.Main.Get<cLevelObjective>().AreWeCollectingThisGem(removedGems[j]))
			{
				match.m_ObjectivesCollected++;
			}
			match.m_Gems.Remove(removedGems[j]);
			this.GemRemoved(removedGems[j]);
			// The post-decrement assigns inside the call, and Max clamps the result, so the index
			// never goes below zero as the list shrinks.
			match.m_CurrentGem = Mathf.Max(match.m_CurrentGem -= 1, 0);
		}
		for (int k = 0; k < frozenGems.Count; k++)
		{
			match.m_GemsCleared++;
			match.m_Gems.Remove(frozenGems[k]);
			match.m_CurrentGem = Mathf.Max(match.m_CurrentGem -= 1, 0);
		}
		match.m_Gems.Clear();
	}

	/// <summary>
	/// Spawns the special gem a match has earned, if any, on the moved gem's spawn tile or else on
	/// a random gem's tile. Bomb matches never spawn one. When called from UpdateMatches, the gem
	/// list is already empty, so only m_SpawnTile can supply the tile.
	/// </summary>
	public void FinishMatch(cMatch match)
	{
		GameObject specialObject = null;
		cGem specialGem = null;
		cTile spawnTile = null;
		if (!match.m_IsBombMatch)
		{
			if (match.m_LastMoved)
			{
				spawnTile = match.m_SpawnTile;
			}
			if (spawnTile == null && match.m_Gems.Count > 0)
			{
				int index = UnityEngine.Random.Range(0, match.m_Gems.Count);
				spawnTile = match.m_Gems[index].Tile;
			}
			if (spawnTile != null)
			{
				specialObject = base.GetPuzzleManager().GemManager.GetSpecialGemForMatch(match);
			}
			if (specialObject != null)
			{
				specialGem = specialObject.GetComponent<cGem>();
			}
		}
		if (specialGem != null && spawnTile != null)
		{
			ElneRex.Main.Get<cGameBoard>().SpawnSpecificGemOnTile(spawnTile, specialGem, false);
		}
	}

	/// <summary>
	/// Runs only while no match is live and a move is allowed; otherwise it holds the hint timer at
	/// zero. It scans the whole board in one call when the AI is active, or
	/// m_PossibleMatchChecksPerUpdate cells per frame otherwise. After the scan it drives the
	/// no-match shuffle and counts down to showing the hint.
	/// </summary>
	public void UpdateCheckForPossibleMatches()
	{
		if (this.m_Matches.Count <= 0 && base.GetPuzzleManager().MoveManager.CanMove())
		{
			if (!this.m_CheckedForPossibleMatches)
			{
				// Zeroing the timer on every unfinished scan frame means the hint wait is measured
				// from the moment the scan completes.
				this.m_HintTimer = 0f;
				cGameBoard board = ElneRex.Main.GetIfExists<cGameBoard>();
				if (base.GetPuzzleManager().AIActive)
				{
					while (!this.m_CheckedForPossibleMatches)
					{
						// On reaching the cell after the last one, the cursor returns to row 0,
						// the scan is marked done and the filter chain picks the hint.
						this.CheckForPossibleMatches();
						this.m_PossibleMatchColumn++;
						if (this.m_PossibleMatchColumn >= board.m_Columns)
						{
							this.m_PossibleMatchRow++;
							this.m_PossibleMatchColumn = 0;
							if (this.m_PossibleMatchRow >= board.m_Rows)
							{
								this.m_PossibleMatchRow = 0;
								this.m_CheckedForPossibleMatches = true;
								this.AssignHintMatch();
							}
						}
					}
				}
				else
				{
					for (int i = 0; i < this.m_PossibleMatchChecksPerUpdate; i++)
					{
						this.CheckForPossibleMatches();
						this.m_PossibleMatchColumn++;
						if (this.m_PossibleMatchColumn >= board.m_Columns)
						{
							this.m_PossibleMatchRow++;
							this.m_PossibleMatchColumn = 0;
							if (this.m_PossibleMatchRow >= board.m_Rows)
							{
								this.m_PossibleMatchRow = 0;
								this.m_CheckedForPossibleMatches = true;
								this.AssignHintMatch();
							}
						}
					}
				}
			}
			if (this.m_NoPossibleMatches && this.m_CheckedForPossibleMatches)
			{
				this.UpdateNoMatches();
			}
			// The timer stops growing once it passes the wait, so the hint is shown once. It is
			// armed again only when ClearHint or a tutorial zeroes the timer.
			if (this.m_HintTimer <= this.m_HintWait)
			{
				this.m_HintTimer += Time.deltaTime;
				if (this.m_HintTimer > this.m_HintWait)
				{
                    // While a tutorial runs, the timer restarts, so the hint is tried again after
                    // another full wait.
                    if( ElneRex.Main.Get<cTutorialManager>().IsAnyTutorialActive() )
                    {
                        this.m_HintTimer = 0f;
                    }
                    else if(m_bHintEnabled)
                    {
                        this.ShowHintMatch();
                    }
				}
			}
		}
		else
		{
			this.m_HintTimer = 0f;
		}
	}

	/// <summary>
	/// Restarts the scan from cell (0, 0): it drops the old candidates and any shown hint. The scan
	/// continues over the following frames through UpdateCheckForPossibleMatches.
	/// </summary>
	public void SetCheckForPossibleMatches()
	{
		this.m_CheckedForPossibleMatches = false;
		this.m_PossibleMatchRow = 0;
		this.m_PossibleMatchColumn = 0;
		this.m_PossibleMatches.Clear();
		this.ClearHint();
	}

	/// <summary>
	/// Only gems still in the Hint state are returned to Idle, so gems that have moved on to
	/// another state keep it. Zeroing the timer arms the next hint.
	/// </summary>
	public void ClearHint()
	{
		if (this.m_HintMatch == null)
		{
			return;
		}
		for (int i = 0; i < this.m_HintMatch.m_Gems.Count; i++)
		{
			if (this.m_HintMatch.m_Gems[i].IsInState(eGemStates.Hint))
			{
				this.m_HintMatch.m_Gems[i].SetState(eGemStates.Idle);
			}
		}
		this.m_HintMatch = null;
		this.m_HintTimer = 0f;
	}

	/// <summary>
	/// Called when a scan completes. Once the level has finished it does nothing. With no
	/// candidates it raises the no-match flag and re-arms the shuffle message. Otherwise it runs
	/// the filter chain, which ends by setting m_HintMatch.
	/// </summary>
	public void AssignHintMatch()
	{
		if (ElneRex.Main.Get<cLevelObjective>().HasLevelFinished())
		{
			return;
		}
		this.ClearHint();
		if (this.m_PossibleMatches.Count <= 0)
		{
			this.m_NoPossibleMatches = true;
			this.m_ShuffleTextShown = false;
			return;
		}
		this.m_NoPossibleMatches = false;
		if (this.FindAIMatch == null)
		{
			this.SetFindAIMatch();
		}
		this.FindAIMatch();
	}

	/// <summary>
	/// Highlights every gem of the current hint; it does nothing when no hint is set.
	/// </summary>
	public void ShowHintMatch()
	{
		if (this.m_HintMatch != null)
		{
			for (int i = 0; i < this.m_HintMatch.m_Gems.Count; i++)
			{
				this.m_HintMatch.m_Gems[i].SetState(eGemStates.Hint);
			}
		}
	}

	/// <summary>
	/// Returns the size of the match inputGem would make, or 0. With addToMatch, the match is
	/// registered in m_Matches by FindMatches before the tutorial checks below run. During a
	/// tutorial a match counts only if it uses the tutorial gems, except for at most one leftover
	/// gem of another colour.
	/// </summary>
	public int CheckMatch(cGem inputGem, bool addToMatch, bool forceAllowMatch)
	{
		cMatch match = null;
		if (addToMatch)
		{
			match = this.FindMatches(inputGem, this.m_Matches, forceAllowMatch);
		}
		else
		{
			match = this.FindMatches(inputGem, null, forceAllowMatch);
		}
		if (match != null)
		{
			bool tutorialActive = ElneRex.Main.Get<cTutorialManager>().IsAnyTutorialActive();
			if (tutorialActive)
			{
				List<cGem> tutorialGems = new List<cGem>();
				base.GetPuzzleManager().GemManager.GetTutorialGems(ref tutorialGems);
				// Example: with tutorial gems A, B and C, a match containing all three leaves none
				// over and returns its size. A match of A and B leaves C, which gives 0 if C has
				// inputGem's colour. With only two tutorial gems, any leftover gives 0.
				bool fewTutorialGems = tutorialGems.Count <= 2;
				for (int i = 0; i < match.m_Gems.Count; i++)
				{
					if (tutorialGems.Contains(match.m_Gems[i]))
					{
						tutorialGems.Remove(match.m_Gems[i]);
					}
				}
				if (fewTutorialGems && tutorialGems.Count > 0)
				{
					return 0;
				}
				if (tutorialGems.Count > 1)
				{
					return 0;
				}
				if (tutorialGems.Count == 1 && tutorialGems[0].m_GemColour == inputGem.m_GemColour)
				{
					return 0;
				}
				return match.m_Gems.Count;
			}
			else
			{
				return match.m_Gems.Count;
			}
		}
		return 0;
	}

	/// <summary>
	/// Finds the match that would form around inputGem on its current tile. It walks the vertical
	/// line, the horizontal line and the four 2x2 blocks that contain the tile. A line must reach 3
	/// gems including inputGem, and a block needs all 4. It merges whatever qualifies into one
	/// cMatch, with the vertical line absorbing the others first. If matchList is given, the result
	/// goes through AddMatch and may come back as an existing match it was merged into.
	/// </summary>
	public cMatch FindMatches(cGem inputGem, List<cMatch> matchList, bool forceAllowMatch)
	{
		// forceAllowMatch bypasses only CanBeMatched; a missing or disabled gem never matches.
		if (inputGem == null || !inputGem.gameObject.activeSelf || (!inputGem.CanBeMatched() && !forceAllowMatch))
		{
			return null;
		}
		cTile tile = inputGem.Tile;
		if (tile == null)
		{
			return null;
		}
		// Row steps of +1 and -1 walk the vertical line, and column steps walk the horizontal one.
		// Both walks of a line share one temp match, so it holds inputGem plus the run on each
		// side.
		cMatch columnMatch = this.CheckMatchInDirection(null, tile, inputGem, forceAllowMatch, 1, 0);
		columnMatch = this.CheckMatchInDirection(columnMatch, tile, inputGem, forceAllowMatch, -1, 0);
		cMatch rowMatch = this.CheckMatchInDirection(null, tile, inputGem, forceAllowMatch, 0, -1);
		rowMatch = this.CheckMatchInDirection(rowMatch, tile, inputGem, forceAllowMatch, 0, 1);
		if (rowMatch != null && rowMatch.m_Gems.Count < 3)
		{
			rowMatch = null;
		}
		if (columnMatch != null && columnMatch.m_Gems.Count < 3)
		{
			columnMatch = null;
		}
		cMatch squareMatch = null;
		cGameBoard board = ElneRex.Main.GetIfExists<cGameBoard>();
		// Each pass starts in one direction and turns after every step in the order Left, Down,
		// Right, Up, visiting the other three cells of one 2x2 block. Starting Left from (r, c) it
		// visits (r, c-1), (r+1, c-1) and (r+1, c), which is the block below and to the left.
		for (int i = 0; i < (int)cMatchManager.eSquareCheckDirection.Count; i++)
		{
			cMatchManager.eSquareCheckDirection direction = (cMatchManager.eSquareCheckDirection)i;
			int row = tile.m_Row;
			int column = tile.m_Column;
			cMatch squareCandidate = null;
			for (int j = 0; j < 3; j++)
			{
				switch (direction)
				{
				case cMatchManager.eSquareCheckDirection.Left:
					column--;
					break;
				case cMatchManager.eSquareCheckDirection.Down:
					row++;
					break;
				case cMatchManager.eSquareCheckDirection.Right:
					column++;
					break;
				case cMatchManager.eSquareCheckDirection.Up:
					row--;
					break;
				}
				direction++;
				if (direction == cMatchManager.eSquareCheckDirection.Count)
				{
					direction = cMatchManager.eSquareCheckDirection.Left;
				}
				cTile checkTile = board.GetTile(row, column);
				if (checkTile)
				{
					cGem gem = checkTile.GetGem();
					if (gem && gem.DoesMatchGem(inputGem, forceAllowMatch))
					{
						squareCandidate = this.AddToTempMatch(squareCandidate, inputGem, gem);
					}
				}
			}
			// A block counts only if all three other cells matched, giving inputGem plus three.
			// Several blocks are merged into one square match.
			if (squareCandidate != null && squareCandidate.m_Gems.Count >= 4)
			{
				if (squareMatch == null)
				{
					squareMatch = squareCandidate;
				}
				else
				{
					this.CombineMatches(squareMatch, squareCandidate);
				}
			}
		}
		cMatch result = null;
		if (columnMatch != null)
		{
			if (rowMatch != null)
			{
				this.CombineMatches(columnMatch, rowMatch);
			}
			if (squareMatch != null)
			{
				this.CombineMatches(columnMatch, squareMatch);
			}
			result = columnMatch;
		}
		else if (rowMatch != null)
		{
			if (squareMatch != null)
			{
				this.CombineMatches(rowMatch, squareMatch);
			}
			result = rowMatch;
		}
		else if (squareMatch != null)
		{
			result = squareMatch;
		}
		if (result == null)
		{
			return null;
		}
		if (matchList != null)
		{
			result = this.AddMatch(matchList, result, false);
		}
		return result;
	}

	/// <summary>
	/// Walks from testTile one step at a time and stops at the first missing tile, empty tile or
	/// gem that does not match inputGem. It returns tempMatch with the run appended, or unchanged,
	/// which may be null, if the first step fails.
	/// </summary>
	private cMatch CheckMatchInDirection(cMatch tempMatch, cTile testTile, cGem inputGem, bool forceAllowMatch, int rowIncrease, int columnIncrease)
	{
		int row = testTile.m_Row;
		int column = testTile.m_Column;
		cGameBoard board = ElneRex.Main.Get<cGameBoard>();
		while (true)
		{
			row += rowIncrease;
			column += columnIncrease;
			this.m_TempTile = board.GetTile(row, column);
			if (this.m_TempTile == null)
			{
				break;
			}
			cGem gem = this.m_TempTile.GetGem();
			if (gem == null)
			{
				break;
			}
			if (!gem.DoesMatchGem(inputGem, forceAllowMatch))
			{
				break;
			}
			tempMatch = this.AddToTempMatch(tempMatch, inputGem, gem);
		}
		return tempMatch;
	}

	/// <summary>
	/// Creates the match on first use, with inputGem as its first gem, last-moved gem and spawn
	/// tile, and then appends nextGem. No duplicate check is made.
	/// </summary>
	private cMatch AddToTempMatch(cMatch match, cGem inputGem, cGem nextGem)
	{
		if (match == null)
		{
			match = new cMatch();
			match.m_Gems.Add(inputGem);
			match.m_Colour = inputGem.m_GemColour;
			match.m_GemType = inputGem.m_Type;
			match.m_Type = eMatchType.None;
			match.m_LastMoved = inputGem;
			match.m_SpawnTile = inputGem.Tile;
		}
		match.m_Gems.Add(nextGem);
		return match;
	}

	/// <summary>
	/// Adds newMatch to matchList and returns the match that now holds its gems, or null for a null
	/// list or an empty match. For m_Matches each free gem enters the Matched state. If any gem was
	/// already Matched, the first live match containing one of its gems absorbs the new match. Bomb
	/// matches drop such shared gems instead of merging. The type is always recomputed.
	/// </summary>
	public cMatch AddMatch(List<cMatch> matchList, cMatch newMatch, bool force = false)
	{
		if (matchList == null || newMatch.m_Gems.Count <= 0)
		{
			return null;
		}
		bool alreadyMatched = false;
		// Candidate lists are never checked for overlap, so each candidate swap keeps its own
		// entry.
		if (matchList == this.m_Matches)
		{
			for (int i = 0; i < newMatch.m_Gems.Count; i++)
			{
				cGem gem = newMatch.m_Gems[i];
				if (gem.IsInState(eGemStates.Matched))
				{
					alreadyMatched = true;
				}
				else if (!gem.IsInState(eGemStates.Combining) && !gem.IsInState(eGemStates.Matched) && !gem.IsInState(eGemStates.Swapping))
				{
					gem.SetStateMatched(newMatch.m_Gems.Count, newMatch.m_SpawnTile);
				}
			}
		}
		cMatch existingMatch = null;
		if (alreadyMatched)
		{
			int j = 0;
			while (j < newMatch.m_Gems.Count && existingMatch == null)
			{
				int k = 0;
				while (k < matchList.Count && existingMatch == null)
				{
					if (!newMatch.m_IsBombMatch)
					{
						if (matchList[k].m_Gems.Contains(newMatch.m_Gems[j]))
						{
							existingMatch = matchList[k];
							break;
						}
					}
					else if (matchList[k].m_Gems.Contains(newMatch.m_Gems[j]))
					{
						newMatch.m_Gems.Remove(newMatch.m_Gems[j]);
						break;
					}
					k++;
				}
				j++;
			}
		}
		if (existingMatch != null)
		{
			this.CombineMatches(existingMatch, newMatch);
			this.UpdateMatchType(existingMatch);
			return existingMatch;
		}
		this.UpdateMatchType(newMatch);
		matchList.Add(newMatch);
		return newMatch;
	}

	/// <summary>
	/// Appends to oldMatch every gem of newMatch it lacks, and makes oldMatch a bomb match if
	/// either one was. newMatch is left unchanged.
	/// </summary>
	private void CombineMatches(cMatch oldMatch, cMatch newMatch)
	{
		for (int i = 0; i < newMatch.m_Gems.Count; i++)
		{
			bool inMatch = this.IsGemInMatch(newMatch.m_Gems[i], oldMatch);
			if (!inMatch)
			{
				oldMatch.m_Gems.Add(newMatch.m_Gems[i]);
			}
		}
		oldMatch.m_IsBombMatch = (oldMatch.m_IsBombMatch || newMatch.m_IsBombMatch);
	}

	public bool IsGemInAnyMatch(cGem gem)
	{
		for (int i = 0; i < this.m_Matches.Count; i++)
		{
			if (this.IsGemInMatch(gem, this.m_Matches[i]))
			{
				return true;
			}
		}
		return false;
	}

	private bool IsGemInMatch(cGem gem, cMatch match)
	{
		return !(gem == null) && match != null && match.m_Gems.Contains(gem);
	}

	private cMatch GetMatchForGem(cGem gem)
	{
		for (int i = 0; i < this.m_Matches.Count; i++)
		{
			if (this.IsGemInMatch(gem, this.m_Matches[i]))
			{
				return this.m_Matches[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Tries the eMatchType values from 7 down to 0 and stops at the first whose shape check
	/// passes, so among the checked shapes the one with the larger value wins. The None case
	/// records None without returning, so a type tried after it can still replace it. Values with
	/// no case leave m_Type untouched.
	/// </summary>
	private void UpdateMatchType(cMatch match)
	{
		for (int i = 7; i >= 0; i--)
		{
			switch ((eMatchType)i)
			{
			case eMatchType.None:
				match.m_Type = (eMatchType)i;
				break;
			case eMatchType.ThreeOfAKind:
				if (this.DoesMatchHaveNumberInARow(match, 3))
				{
					match.m_Type = (eMatchType)i;
					return;
				}
				break;
			case eMatchType.Square:
				if (this.DoesMatchHaveASquare(match))
				{
					match.m_Type = (eMatchType)i;
					return;
				}
				break;
			case eMatchType.FourOfAKind:
				if (this.DoesMatchHaveNumberInARow(match, 4))
				{
					match.m_Type = (eMatchType)i;
					return;
				}
				break;
			case eMatchType.LShape:
			case eMatchType.TShape:
				if (this.DoesMatchHaveAnLorTShape(match))
				{
					match.m_Type = (eMatchType)i;
					return;
				}
				break;
			case eMatchType.FiveOfAKind:
				if (this.DoesMatchHaveNumberInARow(match, 5))
				{
					match.m_Type = (eMatchType)i;
					return;
				}
				break;
			}
		}
	}

	/// <summary>
	/// True if any gem in the match lies on a straight run of match gems at least nCount long, with
	/// itself counted once. The horizontal run is tried first, and m_Vertical records which
	/// direction succeeded. Example: gems in columns 2 to 5 of one row give the gem in column 2
	/// right = 3 and left = 0, so 4 is enough for nCount 4.
	/// </summary>
	private bool DoesMatchHaveNumberInARow(cMatch match, int nCount)
	{
		if (match.m_Gems.Count < nCount)
		{
			return false;
		}
		for (int i = 0; i < match.m_Gems.Count; i++)
		{
			if (!(match.m_Gems[i].Tile == null))
			{
				int row = match.m_Gems[i].Tile.m_Row;
				int column = match.m_Gems[i].Tile.m_Column;
				int right = this.CountGems(match, row, column, 0, 1);
				int left = this.CountGems(match, row, column, 0, -1);
				if (left + right + 1 >= nCount)
				{
					match.m_Vertical = false;
					return true;
				}
				int up = this.CountGems(match, row, column, -1, 0);
				int down = this.CountGems(match, row, column, 1, 0);
				if (up + down + 1 >= nCount)
				{
					match.m_Vertical = true;
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Counts how many cells in a row, starting next to the start cell and stepping by the given
	/// offset, hold gems of this match. It stops at the first cell whose gem, or null off the board
	/// or on an empty tile, is not in the match.
	/// </summary>
	private int CountGems(cMatch match, int startRow, int startColumn, int rowMove, int columnMove)
	{
		int count = 0;
		cGem gem;
		do
		{
			gem = this.GetGem(startRow + (1 + count) * rowMove, startColumn + (1 + count) * columnMove);
			if (!match.m_Gems.Contains(gem))
			{
				return count;
			}
			count++;
		}
		while (gem != null);
		return count;
	}

	/// <summary>
	/// Needs at least 5 gems and one gem where a horizontal run of 3 or more crosses a vertical run
	/// of 3 or more. In an L that gem is the corner, and in a T it is the junction.
	/// </summary>
	private bool DoesMatchHaveAnLorTShape(cMatch match)
	{
		if (match.m_Gems.Count < 5)
		{
			return false;
		}
		for (int i = 0; i < match.m_Gems.Count; i++)
		{
			int row = match.m_Gems[i].Tile.m_Row;
			int column = match.m_Gems[i].Tile.m_Column;
			int right = this.CountGems(match, row, column, 0, 1);
			int left = this.CountGems(match, row, column, 0, -1);
			if (left + right + 1 >= 3)
			{
				int up = this.CountGems(match, row, column, -1, 0);
				int down = this.CountGems(match, row, column, 1, 0);
				if (up + down + 1 >= 3)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// True if some gem and three other match gems fill a 2x2 block. For each gem it tries a right
	/// neighbour with the cells above or below, then a left neighbour with the cells above or
	/// below, which covers all four blocks the gem can be part of.
	/// </summary>
	private bool DoesMatchHaveASquare(cMatch match)
	{
		if (match == null || match.m_Gems == null || match.m_Gems.Count < 4)
		{
			return false;
		}
		for (int i = 0; i < match.m_Gems.Count; i++)
		{
			if (!(match.m_Gems[i].Tile == null))
			{
				int row = match.m_Gems[i].Tile.m_Row;
				int column = match.m_Gems[i].Tile.m_Column;
				cGem gem = this.GetGem(row, column + 1);
				if (gem != null && match.m_Gems.Contains(gem))
				{
					gem = this.GetGem(row - 1, column);
					if (match.m_Gems.Contains(gem))
					{
						gem = this.GetGem(row - 1, column + 1);
						if (match.m_Gems.Contains(gem))
						{
							return true;
						}
					}
					gem = this.GetGem(row + 1, column);
					if (match.m_Gems.Contains(gem))
					{
						gem = this.GetGem(row + 1, column + 1);
						if (match.m_Gems.Contains(gem))
						{
							return true;
						}
					}
				}
				gem = this.GetGem(row, column - 1);
				if (match.m_Gems.Contains(gem))
				{
					gem = this.GetGem(row - 1, column);
					if (match.m_Gems.Contains(gem))
					{
						gem = this.GetGem(row - 1, column - 1);
						if (match.m_Gems.Contains(gem))
						{
							return true;
						}
					}
					gem = this.GetGem(row + 1, column);
					if (match.m_Gems.Contains(gem))
					{
						gem = this.GetGem(row + 1, column - 1);
						if (match.m_Gems.Contains(gem))
						{
							return true;
						}
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Handles the one cell under the scan cursor. If its gem can be moved, each of the four
	/// neighbours that passes ShouldCheckMatch is tested as a swap partner. Any matches found are
	/// appended to m_PossibleMatches.
	/// </summary>
	private void CheckForPossibleMatches()
	{
		if (this.m_CheckedForPossibleMatches)
		{
			return;
		}
		cGem gem = this.GetGem(this.m_PossibleMatchRow, this.m_PossibleMatchColumn);
		if (gem == null)
		{
			return;
		}
		if (!gem.CanBeMoved())
		{
			return;
		}
		cGem otherGem = null;
		if (this.ShouldCheckMatch(gem, this.m_PossibleMatchRow, this.m_PossibleMatchColumn - 1, this.m_PossibleMatches))
		{
			otherGem = this.GetGem(this.m_PossibleMatchRow, this.m_PossibleMatchColumn - 1);
			this.CheckMatchAfterSwap(gem, otherGem, this.m_PossibleMatches);
		}
		if (this.ShouldCheckMatch(gem, this.m_PossibleMatchRow, this.m_PossibleMatchColumn + 1, this.m_PossibleMatches))
		{
			otherGem = this.GetGem(this.m_PossibleMatchRow, this.m_PossibleMatchColumn + 1);
			this.CheckMatchAfterSwap(gem, otherGem, this.m_PossibleMatches);
		}
		if (this.ShouldCheckMatch(gem, this.m_PossibleMatchRow - 1, this.m_PossibleMatchColumn, this.m_PossibleMatches))
		{
			otherGem = this.GetGem(this.m_PossibleMatchRow - 1, this.m_PossibleMatchColumn);
			this.CheckMatchAfterSwap(gem, otherGem, this.m_PossibleMatches);
		}
		if (this.ShouldCheckMatch(gem, this.m_PossibleMatchRow + 1, this.m_PossibleMatchColumn, this.m_PossibleMatches))
		{
			otherGem = this.GetGem(this.m_PossibleMatchRow + 1, this.m_PossibleMatchColumn);
			this.CheckMatchAfterSwap(gem, otherGem, this.m_PossibleMatches);
		}
	}

	/// <summary>
	/// Returns null both off the board and on an empty tile, and callers treat both as no gem.
	/// </summary>
	private cGem GetGem(int row, int column)
	{
		cTile tile = ElneRex.Main.Get<cGameBoard>().GetTile(row, column);
		if (tile == null)
		{
			return null;
		}
		return tile.GetGem();
	}

	/// <summary>
	/// Cheap filter run before the full swap test. It returns false with no gem at the target cell
	/// or with a same-coloured gem there, since that swap changes nothing. It also returns false
	/// for a pair that can combine, which CanCombine has already recorded as a candidate. Otherwise
	/// it returns true only if a cell next to the target, other than gemA's own, holds gemA's
	/// colour.
	/// </summary>
	private bool ShouldCheckMatch(cGem gemA, int startRow, int startColumn, List<cMatch> matchList)
	{
		if (gemA == null)
		{
			return false;
		}
		if (gemA.Tile == null)
		{
			return false;
		}
		cGem gem = this.GetGem(startRow, startColumn);
		if (gem == null)
		{
			return false;
		}
		if (this.CanCombine(gemA, gem, matchList))
		{
			return false;
		}
		if (gemA.m_GemColour == gem.m_GemColour)
		{
			return false;
		}
		gem = this.GetGem(startRow - 1, startColumn);
		if (gem != null && gemA != gem && gemA.m_GemColour == gem.m_GemColour)
		{
			return true;
		}
		gem = this.GetGem(startRow + 1, startColumn);
		if (gem != null && gemA != gem && gemA.m_GemColour == gem.m_GemColour)
		{
			return true;
		}
		gem = this.GetGem(startRow, startColumn - 1);
		if (gem != null && gemA != gem && gemA.m_GemColour == gem.m_GemColour)
		{
			return true;
		}
		gem = this.GetGem(startRow, startColumn + 1);
		return gem != null && gemA != gem && gemA.m_GemColour == gem.m_GemColour;
	}

	/// <summary>
	/// Checks whether the two gems form a special combine. If so it records a two-gem Combine
	/// candidate, with gemA as the moved gem and gemB as the swap partner, before returning true.
	/// </summary>
	private bool CanCombine(cGem gemA, cGem gemB, List<cMatch> matchList)
	{
		if (base.GetPuzzleManager().GemManager.CanCombineGems(gemA, gemB))
		{
			cMatch combineMatch = new cMatch();
			combineMatch.m_Gems.Add(gemA);
			combineMatch.m_Gems.Add(gemB);
			combineMatch.m_SwapGem = gemB;
			combineMatch.m_LastMoved = gemA;
			combineMatch.m_SpawnTile = gemA.Tile;
			combineMatch.m_Type = eMatchType.Combine;
			this.AddMatch(matchList, combineMatch, false);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Tests a swap without moving anything. The two gems trade colour and type in place, so gemB,
	/// on the target tile, looks like gemA moved there, and FindMatches runs on it. The original
	/// values are then restored. A candidate found is rewritten to refer to the real mover and
	/// partner. Vines or an immovable gem rule the swap out entirely.
	/// </summary>
	private void CheckMatchAfterSwap(cGem gemA, cGem gemB, List<cMatch> matchList)
	{
		if (gemA == null || gemB == null)
		{
			return;
		}
		if (!gemA.CanBeMoved() || !gemB.CanBeMoved())
		{
			return;
		}
		if (!base.GetPuzzleManager().VineManager.CanMoveBetweenTiles(gemA.Tile, gemB.Tile))
		{
			return;
		}
		int matchCount = matchList.Count;
		cGem.eGemColour colourA = gemA.m_GemColour;
		gemA.m_GemColour = gemB.m_GemColour;
		gemB.m_GemColour = colourA;
		cGem.eGemTypes typeA = gemA.m_Type;
		gemA.m_Type = gemB.m_Type;
		gemB.m_Type = typeA;
		this.FindMatches(gemB, matchList, false);
		gemB.m_GemColour = gemA.m_GemColour;
		gemA.m_GemColour = colourA;
		gemB.m_Type = gemA.m_Type;
		gemA.m_Type = typeA;
		// FindMatches appends any new candidate at the end, so a longer list means the last entry
		// is the one just found.
		if (matchCount < matchList.Count)
		{
			cMatch lastMatch = matchList[matchList.Count - 1];
			// The found match holds gemB in place of the mover, so gemB is swapped back for gemA
			// and gemA becomes the moved gem; the else branch covers the mirrored case.
			if (lastMatch.m_Gems.Contains(gemB))
			{
				lastMatch.m_Gems.Remove(gemB);
				lastMatch.m_Gems.Add(gemA);
				lastMatch.m_LastMoved = gemA;
				lastMatch.m_SpawnTile = gemA.Tile;
				lastMatch.m_SwapGem = gemB;
			}
			else
			{
				lastMatch.m_Gems.Remove(gemA);
				lastMatch.m_Gems.Add(gemB);
				lastMatch.m_LastMoved = gemB;
				lastMatch.m_SpawnTile = gemB.Tile;
				lastMatch.m_SwapGem = gemA;
			}
		}
	}

	private void LogMatchToDebugOutput(cMatch match)
	{
	}

	/// <summary>
	/// Builds a bomb match from the 3x3 block centred on bombTile, including the centre gem, and
	/// adds it to the live matches. Gems already in a live match or unable to be bombed are left
	/// out, and empty tiles get MatchedOn instead. Next to an edge fewer tiles exist: at a corner
	/// only 4 of the 9 are on the board.
	/// </summary>
	public void PerformBombAtTile(cTile bombTile, cGem.eGemColour colour)
	{
		if (bombTile == null)
		{
			return;
		}
		cMatch bombMatch = new cMatch();
		bombMatch.m_Colour = colour;
		bombMatch.m_GemType = cGem.eGemTypes.Bomb;
		bombMatch.m_Type = eMatchType.None;
		bombMatch.m_IsBombMatch = true;
		bombMatch.m_BombTile = bombTile;
		cGameBoard board = ElneRex.Main.Get<cGameBoard>();
		for (int i = bombTile.m_Row - 1; i <= bombTile.m_Row + 1; i++)
		{
			for (int j = bombTile.m_Column - 1; j <= bombTile.m_Column + 1; j++)
			{
				this.m_TempTile = board.GetTile(i, j);
				if (this.m_TempTile)
				{
					cGem gem = this.m_TempTile.GetGem();
					if (gem)
					{
						if (gem.CanBeBombed() && !this.IsGemInAnyMatch(gem))
						{
							gem.m_MatchDestroyedByBoost = true;
							bombMatch.m_Gems.Add(gem);
						}
					}
					else
					{
						this.m_TempTile.MatchedOn();
					}
				}
			}
		}
		this.AddMatch(this.m_Matches, bombMatch, true);
	}

	/// <summary>
	/// Starts two line clears from the tile, one stepping left and one right, both with a 0.05
	/// second delay.
	/// </summary>
	public void PerformClearRowAtTile(cTile clearRowTile)
	{
		if (clearRowTile == null)
		{
			return;
		}
		cClearLine leftClear = base.gameObject.AddComponent<cClearLine>();
		leftClear.TriggerLineClear(clearRowTile.m_Row, clearRowTile.m_Column, 0, -1, 0.05f);
		cClearLine rightClear = base.gameObject.AddComponent<cClearLine>();
		rightClear.TriggerLineClear(clearRowTile.m_Row, clearRowTile.m_Column, 0, 1, 0.05f);
	}

	/// <summary>
	/// One clear that starts at column 0 and steps right across the whole row.
	/// </summary>
	public void PerformClearRowBoost(int row, float delay)
	{
		cClearLine lineClear = base.gameObject.AddComponent<cClearLine>();
		lineClear.TriggerLineClear(row, 0, 0, 1, delay);
	}

	/// <summary>
	/// Starts two line clears from the tile, one stepping up and one down, both with a 0.05 second
	/// delay.
	/// </summary>
	public void PerformClearColumnAtTile(cTile clearColumnTile)
	{
		if (clearColumnTile == null)
		{
			return;
		}
		cClearLine upClear = base.gameObject.AddComponent<cClearLine>();
		upClear.TriggerLineClear(clearColumnTile.m_Row, clearColumnTile.m_Column, -1, 0, 0.05f);
		cClearLine downClear = base.gameObject.AddComponent<cClearLine>();
		downClear.TriggerLineClear(clearColumnTile.m_Row, clearColumnTile.m_Column, 1, 0, 0.05f);
	}

	/// <summary>
	/// One clear that starts in the last row and steps up the whole column.
	/// </summary>
	public void PerformClearColumnBoost(int column, float delay)
	{
		cClearLine lineClear = base.gameObject.AddComponent<cClearLine>();
		lineClear.TriggerLineClear(ElneRex.Main.Get<cGameBoard>().m_Rows - 1, column, -1, 0, delay);
	}

	/// <summary>
	/// Four clears from the tile, one along each diagonal direction.
	/// </summary>
	public void PerformClearDiagonalAtTile(cTile clearDiagonalTile)
	{
		if (clearDiagonalTile == null)
		{
			return;
		}
		cClearLine upLeftClear = base.gameObject.AddComponent<cClearLine>();
		upLeftClear.TriggerLineClear(clearDiagonalTile.m_Row, clearDiagonalTile.m_Column, -1, -1, 0.05f);
		cClearLine upRightClear = base.gameObject.AddComponent<cClearLine>();
		upRightClear.TriggerLineClear(clearDiagonalTile.m_Row, clearDiagonalTile.m_Column, -1, 1, 0.05f);
		cClearLine downLeftClear = base.gameObject.AddComponent<cClearLine>();
		downLeftClear.TriggerLineClear(clearDiagonalTile.m_Row, clearDiagonalTile.m_Column, 1, -1, 0.05f);
		cClearLine downRightClear = base.gameObject.AddComponent<cClearLine>();
		downRightClear.TriggerLineClear(clearDiagonalTile.m_Row, clearDiagonalTile.m_Column, 1, 1, 0.05f);
	}

	/// <summary>
	/// Starts a colour-clear effect on this object. It is skipped while any line or clear-all
	/// effect is running, or when the gem belongs to a bomb match. If the colour is Any or None, or
	/// no active gem has it, a random active colour is used instead.
	/// </summary>
	public void PerformClearColour(Transform startTransform, cGem.eGemColour colour, cGem.eGemTypes type, cGem gem)
	{
		if (this.IsClearingLines() || this.IsClearingAll())
		{
			return;
		}
		cMatch matchForGem = this.GetMatchForGem(gem);
		if (matchForGem != null && matchForGem.m_IsBombMatch)
		{
			return;
		}
		int activeGemsOfColour = base.GetPuzzleManager().GemManager.GetActiveGemsOfColour(colour);
		if (colour == cGem.eGemColour.Any || colour == cGem.eGemColour.None || activeGemsOfColour <= 0)
		{
			colour = base.GetPuzzleManager().GemManager.GetRandomActiveColour();
		}
		cClearColour clearColour = base.gameObject.AddComponent<cClearColour>();
		clearColour.TriggerClearColour(gem, startTransform, colour, type);
	}

	public void PerformClearAllSpecials()
	{
		cClearSpecials clearSpecials = base.gameObject.AddComponent<cClearSpecials>();
		clearSpecials.TriggerClearSpecials();
	}

	/// <summary>
	/// Clones the template under this transform, which puts it within reach of the
	/// GetComponentsInChildren calls that notify and remove clear effects.
	/// </summary>
	public void PerformClearAll(Transform startTransform, cGem gem)
	{
		cClearAll clearAll = UnityEngine.Object.Instantiate<cClearAll>(this.m_ClearAllTemplate);
		clearAll.transform.parent = base.transform;
		clearAll.TriggerClearAll(gem, startTransform);
	}

	public void SetPuzzleTextHidden()
	{
		this.m_ShuffleTextShown = false;
	}

	/// <summary>
	/// Runs each frame while a finished scan found no candidate. If any gem is still moving, the
	/// scan is restarted instead. Otherwise the shuffle message is shown once and the gems are
	/// shuffled after m_NoMatchesDelay, or at once under the AI. Clearing the flag stops this; a
	/// new scan starts only when SetCheckForPossibleMatches is called.
	/// </summary>
	public void UpdateNoMatches()
	{
		if (!ElneRex.Main.Get<cGameBoard>().AreAllGemsIdle())
		{
			this.SetCheckForPossibleMatches();
			return;
		}
		if (this.m_NoPossibleMatches)
		{
			if (!this.m_ShuffleTextShown)
			{
				base.GetPuzzleManager().GameTextManager.TriggerShuffle();
				this.m_ShuffleTextShown = true;
			}
			this.m_NoPossibleMatchesTimer += Time.deltaTime;
			if (this.m_NoPossibleMatchesTimer > this.m_NoMatchesDelay || base.GetPuzzleManager().AIActive)
			{
				base.GetPuzzleManager().GemManager.TriggerShuffle();
				this.m_NoPossibleMatches = false;
				this.m_NoPossibleMatchesTimer = 0f;
			}
		}
		else
		{
			this.m_NoPossibleMatchesTimer = 0f;
		}
	}

	public int GetNumberOfMatches()
	{
		return this.m_Matches.Count;
	}

	/// <summary>
	/// The counter methods below are meant to be called in pairs by each clear effect; the
	/// IsClearing checks read a count above zero as running.
	/// </summary>
	public void ClearLineCreated()
	{
		this.m_ClearLines++;
	}

	public void ClearLineDestroyed()
	{
		this.m_ClearLines--;
	}

	public void ClearColourCreated()
	{
		this.m_ClearColours++;
	}

	public void ClearColourDestroyed()
	{
		this.m_ClearColours--;
	}

	public void ClearSpecialsCreated()
	{
		this.m_ClearSpecials++;
	}

	public void ClearSpecialsDestroyed()
	{
		this.m_ClearSpecials--;
	}

	public int GetActiveClearSpecials()
	{
		return this.m_ClearSpecials;
	}

	public void ClearAllCreated()
	{
		this.m_ClearAlls++;
	}

	public void ClearAllDestroyed()
	{
		this.m_ClearAlls--;
	}

	/// <summary>
	/// Drops all live matches, restarts the scan, removes every clear effect and resets the combo.
	/// </summary>
	public void ResetProgress()
	{
		this.m_Matches.Clear();
		this.SetCheckForPossibleMatches();
		this.RemoveAllClears();
		this.m_ComboChain = 0;
	}

	/// <summary>
	/// Wraps one gem in a live match so it is cleared and scored like any other. It clears one gem,
	/// so it never adds to the combo.
	/// </summary>
	public void CollectSingleGem(cGem gem)
	{
		cMatch singleMatch = new cMatch();
		singleMatch.m_Colour = gem.m_GemColour;
		singleMatch.m_GemType = gem.m_Type;
		singleMatch.m_Type = eMatchType.None;
		singleMatch.m_Gems.Add(gem);
		this.AddMatch(this.m_Matches, singleMatch, true);
	}

	public void MoveMade(cGem gemA, cGem gemB)
	{
		this.m_ComboChain = 0;
	}

	/// <summary>
	/// Never reports less than 1, so a move with no qualifying match still counts as a single combo
	/// step.
	/// </summary>
	public int GetCombo()
	{
		return Mathf.Max(this.m_ComboChain, 1);
	}

	public bool IsClearingLines()
	{
		return this.m_ClearLines > 0;
	}

	public bool IsClearingColour()
	{
		return this.m_ClearColours > 0;
	}

	public bool IsClearingSpecials()
	{
		return this.m_ClearSpecials > 0;
	}

	public bool IsClearingAll()
	{
		return this.m_ClearAlls > 0;
	}

	public bool AreAnyClearsActive()
	{
		return this.IsClearingLines() || this.IsClearingColour() || this.IsClearingSpecials() || this.IsClearingAll();
	}

	/// <summary>
	/// Destroys every clear effect on this object and its children, including inactive ones.
	/// Destroy in Unity takes effect only later in the frame, so the counters are zeroed here
	/// directly rather than left to the effects.
	/// </summary>
	private void RemoveAllClears()
	{
		cClearLine[] lineClears = base.GetComponentsInChildren<cClearLine>(true);
		for (int i = 0; i < lineClears.Length; i++)
		{
			UnityEngine.Object.Destroy(lineClears[i]);
		}
		this.m_ClearLines = 0;
		cClearColour[] colourClears = base.GetComponentsInChildren<cClearColour>(true);
		for (int j = 0; j < colourClears.Length; j++)
		{
			UnityEngine.Object.Destroy(colourClears[j]);
		}
		this.m_ClearColours = 0;
		cClearSpecials[] specialsClears = base.GetComponentsInChildren<cClearSpecials>(true);
		for (int k = 0; k < specialsClears.Length; k++)
		{
			UnityEngine.Object.Destroy(specialsClears[k]);
		}
		this.m_ClearSpecials = 0;
		cClearAll[] allClears = base.GetComponentsInChildren<cClearAll>(true);
		for (int l = 0; l < allClears.Length; l++)
		{
			UnityEngine.Object.Destroy(allClears[l]);
		}
		this.m_ClearAlls = 0;
	}

	/// <summary>
	/// Tells every running clear effect that the gem is gone. If an idle gem sits directly above
	/// the gem's tile, it is set falling.
	/// </summary>
	private void GemRemoved(cGem gem)
	{
		cClearLine[] lineClears = base.GetComponentsInChildren<cClearLine>(true);
		for (int i = 0; i < lineClears.Length; i++)
		{
			lineClears[i].GemRemoved(gem);
		}
		cClearColour[] colourClears = base.GetComponentsInChildren<cClearColour>(true);
		for (int j = 0; j < colourClears.Length; j++)
		{
			colourClears[j].GemRemoved(gem);
		}
		cClearSpecials[] specialsClears = base.GetComponentsInChildren<cClearSpecials>(true);
		for (int k = 0; k < specialsClears.Length; k++)
		{
			specialsClears[k].GemRemoved(gem);
		}
		cClearAll[] allClears = base.GetComponentsInChildren<cClearAll>(true);
		for (int l = 0; l < allClears.Length; l++)
		{
			allClears[l].GemRemoved(gem);
		}
		cTile tile = gem.Tile;
		if (tile)
		{
			cTile tileAbove = tile.GetTileUp();
			if (tileAbove)
			{
				cGem gemAbove = tileAbove.GetGem();
				if (gemAbove && gemAbove.IsIdle())
				{
					tileAbove.GetGem().SetStateFalling(tileAbove, true);
				}
			}
		}
	}

	/// <summary>
	/// True if any running line clear reports that it will reach this gem.
	/// </summary>
	public bool IsGemGoingToBeClearedByLineClears(cGem gem)
	{
		cClearLine[] lineClears = base.GetComponentsInChildren<cClearLine>(true);
		for (int i = 0; i < lineClears.Length; i++)
		{
			if (lineClears[i].WillClearGem(gem))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Builds the filter chain in a fixed order: the tutorial filter first, then one or more
	/// filters for each configured play style in list order, then FindAIMatch_Simple last. Each
	/// filter narrows m_PossibleMatches only when it finds something, so styles act as preferences
	/// stacked in order. Simple then picks the hint from what remains.
	/// </summary>
	private void SetFindAIMatch()
	{
		this.FindAIMatch = null;
		this.FindAIMatch += this.FindAIMatch_Tutorial;
		List<eAIPlayStyle> playStyles = base.GetPuzzleManager().AIManager.m_ManagerSettings.m_AIPlayStyles;
		for (int i = 0; i < playStyles.Count; i++)
		{
			switch (playStyles[i])
			{
			case eAIPlayStyle.Tutorial:
				this.FindAIMatch += this.FindAIMatch_Tutorial;
				break;
			case eAIPlayStyle.Simple:
				this.FindAIMatch += this.FindAIMatch_Simple;
				break;
			case eAIPlayStyle.MostObjectives:
				this.FindAIMatch += this.FindAIMatch_MostObjectives;
				break;
			case eAIPlayStyle.GoForObjectives:
				this.FindAIMatch += this.FindAIMatch_Objectives;
				break;
			case eAIPlayStyle.MakeRowClears:
				this.FindAIMatch += this.FindAIMatch_MakeRowClears;
				break;
			case eAIPlayStyle.MakeColumnClears:
				this.FindAIMatch += this.FindAIMatch_MakeColumnClears;
				break;
			case eAIPlayStyle.MakeBombs:
				this.FindAIMatch += this.FindAIMatch_MakeBombs;
				break;
			case eAIPlayStyle.MakeDiagonalClears:
				this.FindAIMatch += this.FindAIMatch_MakeDiagonalClears;
				break;
			case eAIPlayStyle.MakeRainbows:
				this.FindAIMatch += this.FindAIMatch_MakeRainbows;
				break;
			// MakeAnySpecials adds five filters. Rainbows run first, so later ones only narrow a
			// rainbow subset when they find matches within it.
			case eAIPlayStyle.MakeAnySpecials:
				this.FindAIMatch += this.FindAIMatch_MakeRainbows;
				this.FindAIMatch += this.FindAIMatch_MakeDiagonalClears;
				this.FindAIMatch += this.FindAIMatch_MakeBombs;
				this.FindAIMatch += this.FindAIMatch_MakeColumnClears;
				this.FindAIMatch += this.FindAIMatch_MakeRowClears;
				break;
			case eAIPlayStyle.ClearOrbs:
				this.FindAIMatch += this.FindAIMatch_ClearOrbs;
				break;
			case eAIPlayStyle.ClearIce:
				this.FindAIMatch += this.FindAIMatch_ClearIce;
				break;
			case eAIPlayStyle.ClearVines:
				this.FindAIMatch += this.FindAIMatch_ClearVines;
				break;
			case eAIPlayStyle.ClearImps:
				this.FindAIMatch += this.FindAIMatch_ClearImps;
				break;
			case eAIPlayStyle.ClearAnyBlockers:
				this.FindAIMatch += this.FindAIMatch_ClearOrbs;
				this.FindAIMatch += this.FindAIMatch_ClearIce;
				this.FindAIMatch += this.FindAIMatch_ClearVines;
				this.FindAIMatch += this.FindAIMatch_ClearImps;
				break;
			case eAIPlayStyle.RandomMatch:
				this.FindAIMatch += this.FindAIMatch_RandomMatch;
				break;
			case eAIPlayStyle.UseSpecials:
				this.FindAIMatch += this.FindAIMatch_UseSpecials;
				break;
			case eAIPlayStyle.MakeBottles:
				this.FindAIMatch += this.FindAIMatch_MakeBottles;
				break;
			case eAIPlayStyle.MakeBlueBottles:
				this.FindAIMatch += this.FindAIMatch_MakeBlueBottles;
				break;
			case eAIPlayStyle.MakeGreenBottles:
				this.FindAIMatch += this.FindAIMatch_MakeGreenBottles;
				break;
			case eAIPlayStyle.MakeOrangeBottles:
				this.FindAIMatch += this.FindAIMatch_MakeOrangeBottles;
				break;
			case eAIPlayStyle.MakePurpleBottles:
				this.FindAIMatch += this.FindAIMatch_MakePurpleBottles;
				break;
			case eAIPlayStyle.MakeRedBottles:
				this.FindAIMatch += this.FindAIMatch_MakeRedBottles;
				break;
			case eAIPlayStyle.MakeYellowBottles:
				this.FindAIMatch += this.FindAIMatch_MakeYellowBottles;
				break;
			case eAIPlayStyle.FillBottles:
				this.FindAIMatch += this.FindAIMatch_FillBottles;
				break;
			case eAIPlayStyle.MatchNearObjectives:
				this.FindAIMatch += this.FindAIMatch_MatchNearObjectives;
				break;
			case eAIPlayStyle.MatchNearRuneStones:
				this.FindAIMatch += this.FindAIMatch_MatchNearRuneStones;
				break;
			case eAIPlayStyle.MatchNearVines:
				this.FindAIMatch += this.FindAIMatch_MatchNearVines;
				break;
			case eAIPlayStyle.MatchNearIce:
				this.FindAIMatch += this.FindAIMatch_MatchNearIce;
				break;
			case eAIPlayStyle.MatchNearCauldrons:
				this.FindAIMatch += this.FindAIMatch_MatchNearCauldrons;
				break;
			case eAIPlayStyle.MatchNearCobwebs:
				this.FindAIMatch += this.FindAIMatch_MatchNearCobwebs;
				break;
			case eAIPlayStyle.MatchBelowHighestIngredient:
				this.FindAIMatch += this.FindAIMatch_MatchBelowHighestIngredient;
				break;
			case eAIPlayStyle.MatchBelowLowestIngredient:
				this.FindAIMatch += this.FindAIMatch_MatchBelowLowestIngredient;
				break;
			case eAIPlayStyle.MatchBelowImps:
				this.FindAIMatch += this.FindAIMatch_MatchBelowImp;
				break;
			// The bomb-with-clear styles also stop Simple from upgrading to matches that contain a
			// Bomb or ClearAllOfColour gem.
			case eAIPlayStyle.MatchBombWithRowClear:
				this.m_bDontMatchBomb = true;
				this.FindAIMatch += this.FindAIMatch_MatchBombWithRowClear;
				break;
			case eAIPlayStyle.MatchBombWithColumnClear:
				this.m_bDontMatchBomb = true;
				this.FindAIMatch += this.FindAIMatch_MatchBombWithColumnClear;
				break;
			case eAIPlayStyle.SearchForTreasure:
				this.FindAIMatch += this.FindAIMatch_SearchForTreasure;
				break;
			case eAIPlayStyle.MoveIngredientsToCorrectColumn:
				this.FindAIMatch += this.FindAIMatch_MoveIngredientsToCorrectColumn;
				break;
			case eAIPlayStyle.MatchNearLavaImps:
				this.FindAIMatch += this.FindAIMatch_MatchNearLavaImps;
				break;
			}
		}
		this.FindAIMatch += this.FindAIMatch_Simple;
	}

	/// <summary>
	/// Keeps the candidate nearest to lava imps. The strict comparison keeps the first of equal
	/// distances, and a distance of 100000 or more is never chosen.
	/// </summary>
	private void FindAIMatch_MatchNearLavaImps()
	{
		List<cMatch> chosen = new List<cMatch>();
		cMatch best = null;
		float bestDistance = 100000f;
		for (int i = 0; i < this.m_PossibleMatches.Count; i++)
		{
			float distanceToLavaImps = this.m_PossibleMatches[i].GetDistanceToLavaImps();
			if (bestDistance > distanceToLavaImps)
			{
				bestDistance = distanceToLavaImps;
				best = this.m_PossibleMatches[i];
			}
		}
		if (best != null)
		{
			chosen.Add(best);
		}
		this.ReplacePossibleMatches(chosen);
	}

	/// <summary>
	/// Keeps candidates that contain an ingredient not yet in its correct column.
	/// </summary>
	private void FindAIMatch_MoveIngredientsToCorrectColumn()
	{
		List<cMatch> chosen = new List<cMatch>();
		for (int i = 0; i < this.m_PossibleMatches.Count; i++)
		{
			if (this.m_PossibleMatches[i].MatchContainsIngredient() && !this.m_PossibleMatches[i].IsIngredientInCorrectColumn())
			{
				chosen.Add(this.m_PossibleMatches[i]);
			}
		}
		this.ReplacePossibleMatches(chosen);
	}

	/// <summary>
	/// Works only while a treasure chest objective remains. It builds a set of target cells from
	/// the unopened chests and picks a candidate touching one. Failing that, it picks the largest
	/// candidate on covered sand, and failing that the largest one near a lone exposed chest part.
	/// Positions are kept as (column, row) vectors.
	/// </summary>
	private void FindAIMatch_SearchForTreasure()
	{
		List<eLevelObjective> objectives = this.GetObjectives();
		bool hasTreasureObjective = false;
		for (int i = 0; i < objectives.Count; i++)
		{
			if (objectives[i] == eLevelObjective.TreasureChest)
			{
				hasTreasureObjective = true;
				break;
			}
		}
		if (!hasTreasureObjective)
		{
			return;
		}
		cGameBoard board = ElneRex.Main.GetIfExists<cGameBoard>();
		if (board == null)
		{
			return;
		}
		cTreasureChestManager treasureChestManager = board.GetTreasureChestManager();
		if (treasureChestManager == null)
		{
			return;
		}
		cTreasureChest[] chests = treasureChestManager.m_ChestsList.ToArray();
		List<Vector2> targetPositions = new List<Vector2>();
		List<cTile> nearbyTiles = new List<cTile>();
		for (int j = 0; j < chests.Length; j++)
		{
			cTreasureChest chest = chests[j];
			if (!chest.m_bOpened)
			{
				List<Vector2> exposedParts = new List<Vector2>();
				List<Vector2> uncoveredParts = new List<Vector2>();
				// A part is uncovered when the chest marks it so, and exposed when its sand is
				// uncovered but the chest has not yet marked it. Exposed parts are targets
				// straight away.
				for (int k = 0; k < chest.m_bPartUncovered.Count; k++)
				{
					Vector2 partPosition = new Vector2((float)chest.m_ChestTiles[k].m_Column, (float)chest.m_ChestTiles[k].m_Row);
					if (chest.m_bPartUncovered[k])
					{
						uncoveredParts.Add(partPosition);
					}
					else if (chest.m_ChestTiles[k].m_SandTile.IsUncovered())
					{
						exposedParts.Add(partPosition);
						targetPositions.Add(partPosition);
					}
				}
				// Once two or more parts of a chest are uncovered or exposed, every part not yet
				// uncovered becomes a target.
				if (uncoveredParts.Count + exposedParts.Count >= 2)
				{
					for (int l = 0; l < chest.m_ChestTiles.Count; l++)
					{
						if (!chest.m_bPartUncovered[l])
						{
							Vector2 coveredPosition = new Vector2((float)chest.m_ChestTiles[l].m_Column, (float)chest.m_ChestTiles[l].m_Row);
							targetPositions.Add(coveredPosition);
						}
					}
				}
				else
				{
					// With fewer than two, the neighbours of each exposed part become targets if
					// their sand is covered, or uncovered with a chest on it. The 2x2 area from
					// that part is kept as nearby tiles for the last fallback.
					for (int m = 0; m < exposedParts.Count; m++)
					{
						cTile tile = board.GetTile((int)(exposedParts[m].x + 1f), (int)exposedParts[m].y);
						if (tile && tile.IsSandTile() && (tile.m_SandTile.IsCovered() || (tile.m_SandTile.IsUncovered() && tile.IsTreasureChestOnTile())))
						{
							targetPositions.Add(exposedParts[m] + new Vector2(1f, 0f));
						}
						tile = board.GetTile((int)(exposedParts[m].x - 1f), (int)exposedParts[m].y);
						if (tile && tile.IsSandTile() && (tile.m_SandTile.IsCovered() || (tile.m_SandTile.IsUncovered() && tile.IsTreasureChestOnTile())))
						{
							targetPositions.Add(exposedParts[m] + new Vector2(-1f, 0f));
						}
						tile = board.GetTile((int)exposedParts[m].x, (int)(exposedParts[m].y + 1f));
						if (tile && tile.IsSandTile() && (tile.m_SandTile.IsCovered() || (tile.m_SandTile.IsUncovered() && tile.IsTreasureChestOnTile())))
						{
							targetPositions.Add(exposedParts[m] + new Vector2(0f, 1f));
						}
						tile = board.GetTile((int)exposedParts[m].x, (int)(exposedParts[m].y - 1f));
						if (tile && tile.IsSandTile() && (tile.m_SandTile.IsCovered() || (tile.m_SandTile.IsUncovered() && tile.IsTreasureChestOnTile())))
						{
							targetPositions.Add(exposedParts[m] + new Vector2(0f, -1f));
						}
						for (int y = 0; y < 2; y++)
						{
							for (int x = 0; x < 2; x++)
							{
								Vector2 areaPosition = exposedParts[m] + new Vector2((float)x, (float)y);
								tile = board.GetTile((int)areaPosition.x, (int)areaPosition.y);
								if (tile)
								{
									if (!nearbyTiles.Contains(tile))
									{
										nearbyTiles.Add(tile);
									}
								}
							}
						}
					}
				}
			}
		}
		List<cMatch> chosen = new List<cMatch>();
		cMatch best = null;
		int bestGemCount = 0;
		int bestSpecialCount = 0;
		bool bestGetsObjective = false;
		for (int matchIndex = 0; matchIndex < this.m_PossibleMatches.Count; matchIndex++)
		{
			for (int gemIndex = 0; gemIndex < this.m_PossibleMatches[matchIndex].m_Gems.Count; gemIndex++)
			{
				cTile gemTile = this.m_PossibleMatches[matchIndex].m_Gems[gemIndex].m_Tile;
				if (gemTile)
				{
					Vector2 gemPosition = new Vector2((float)gemTile.m_Column, (float)gemTile.m_Row);
					if (targetPositions.Contains(gemPosition))
					{
						bool getsObjective = this.m_PossibleMatches[matchIndex].WillThisMatchGetObjective(eLevelObjective.TreasureChest);
						int specialCount = this.m_PossibleMatches[matchIndex].m_Specials.Count;
						bool isBetter = false;
						// A later candidate replaces the best when it has at least as many
						// specials and does not lose the objective. Example: the best has 1
						// special and gets the objective; a later one with 1 special that does not
						// get it is rejected, while one that also gets it replaces the best.
						if (specialCount >= bestSpecialCount)
						{
							if (!bestGetsObjective || getsObjective)
							{
								isBetter = true;
								bestGetsObjective = getsObjective;
							}
						}
						if (isBetter)
						{
							best = this.m_PossibleMatches[matchIndex];
							bestGemCount = this.m_PossibleMatches[matchIndex].m_Gems.Count;
							bestSpecialCount = this.m_PossibleMatches[matchIndex].m_Specials.Count;
						}
					}
				}
			}
		}
		// The first fallback gathers every sand tile under any candidate's gems and keeps the
		// covered ones. It then picks the candidate with the most gems on them; with equal counts,
		// the later one wins.
		if (best == null)
		{
			List<cTile> sandTiles = new List<cTile>();
			Dictionary<Vector2, cTile> sandTilesByPosition = new Dictionary<Vector2, cTile>();
			for (int matchIndex = 0; matchIndex < this.m_PossibleMatches.Count; matchIndex++)
			{
				for (int gemIndex = 0; gemIndex < this.m_PossibleMatches[matchIndex].m_Gems.Count; gemIndex++)
				{
					cTile gemTile = this.m_PossibleMatches[matchIndex].m_Gems[gemIndex].m_Tile;
					if (gemTile && gemTile.IsSandTile() && !sandTiles.Contains(gemTile))
					{
						sandTiles.Add(gemTile);
						// The Contains check above keeps each tile, and so each position key, out
						// of the dictionary more than once.
						sandTilesByPosition.Add(new Vector2((float)gemTile.m_Column, (float)gemTile.m_Row), gemTile);
					}
				}
			}
			List<cTile> coveredTiles = new List<cTile>();
			for (int t = 0; t < sandTiles.Count; t++)
			{
				if (sandTiles[t].m_SandTile && sandTiles[t].m_SandTile.IsCovered())
				{
					coveredTiles.Add(sandTiles[t]);
				}
				else
				{
					continue;
				}
				Vector2 position = new Vector2((float)sandTiles[t].m_Column, (float)sandTiles[t].m_Row);
				cTile neighbour = null;
				if (sandTilesByPosition.TryGetValue(position + new Vector2(1f, 0f), out neighbour) && neighbour.m_SandTile.IsCovered())
				{
					if (!coveredTiles.Contains(neighbour))
					{
						coveredTiles.Add(neighbour);
					}
					if (!coveredTiles.Contains(sandTiles[t]))
					{
						coveredTiles.Add(sandTiles[t]);
					}
				}
				if (sandTilesByPosition.TryGetValue(position + new Vector2(-1f, 0f), out neighbour) && neighbour.m_SandTile.IsCovered())
				{
					if (!coveredTiles.Contains(neighbour))
					{
						coveredTiles.Add(neighbour);
					}
					if (!coveredTiles.Contains(sandTiles[t]))
					{
						coveredTiles.Add(sandTiles[t]);
					}
				}
				if (sandTilesByPosition.TryGetValue(position + new Vector2(0f, 1f), out neighbour) && neighbour.m_SandTile.IsCovered())
				{
					if (!coveredTiles.Contains(neighbour))
					{
						coveredTiles.Add(neighbour);
					}
					if (!coveredTiles.Contains(sandTiles[t]))
					{
						coveredTiles.Add(sandTiles[t]);
					}
				}
				if (sandTilesByPosition.TryGetValue(position + new Vector2(0f, -1f), out neighbour) && neighbour.m_SandTile.IsCovered())
				{
					if (!coveredTiles.Contains(neighbour))
					{
						coveredTiles.Add(neighbour);
					}
					if (!coveredTiles.Contains(sandTiles[t]))
					{
						coveredTiles.Add(sandTiles[t]);
					}
				}
			}
			bestGemCount = 0;
			for (int matchIndex = 0; matchIndex < this.m_PossibleMatches.Count; matchIndex++)
			{
				for (int gemIndex = 0; gemIndex < this.m_PossibleMatches[matchIndex].m_Gems.Count; gemIndex++)
				{
					cTile gemTile = this.m_PossibleMatches[matchIndex].m_Gems[gemIndex].m_Tile;
					if (gemTile && coveredTiles.Contains(gemTile) && bestGemCount <= this.m_PossibleMatches[matchIndex].m_Gems.Count)
					{
						best = this.m_PossibleMatches[matchIndex];
						bestGemCount = this.m_PossibleMatches[matchIndex].m_Gems.Count;
					}
				}
			}
		}
		// The last fallback uses the 2x2 areas near lone exposed parts, with the same rule of most
		// gems and later ones winning ties.
		if (best == null)
		{
			for (int matchIndex = 0; matchIndex < this.m_PossibleMatches.Count; matchIndex++)
			{
				for (int gemIndex = 0; gemIndex < this.m_PossibleMatches[matchIndex].m_Gems.Count; gemIndex++)
				{
					cTile gemTile = this.m_PossibleMatches[matchIndex].m_Gems[gemIndex].m_Tile;
					if (gemTile && nearbyTiles.Contains(gemTile) && bestGemCount <= this.m_PossibleMatches[matchIndex].m_Gems.Count)
					{
						best = this.m_PossibleMatches[matchIndex];
						bestGemCount = this.m_PossibleMatches[matchIndex].m_Gems.Count;
					}
				}
			}
		}
		if (best != null)
		{
			chosen.Add(best);
		}
		this.ReplacePossibleMatches(chosen);
	}

	/// <summary>
	/// Keeps every candidate except two-gem pairs where neither gem is a RowClear, ColumnClear,
	/// DiagonalClear or ClearAllOfColour. For example, Bomb with RowClear is kept, while Bomb with
	/// Bomb is dropped.
	/// </summary>
	private void FindAIMatch_MatchBombWithRowClear()
	{
		List<cMatch> chosen = new List<cMatch>();
		for (int i = 0; i < this.m_PossibleMatches.Count; i++)
		{
			cMatch match = this.m_PossibleMatches[i];
			bool keep = true;
			if (match.m_Gems.Count == 2)
			{
				cGem.eGemTypes typeA = match.m_Gems[0].m_Type;
				cGem.eGemTypes typeB = match.m_Gems[1].m_Type;
				bool bombWithRowClear = (typeA == cGem.eGemTypes.Bomb && typeB == cGem.eGemTypes.RowClear) || (typeA == cGem.eGemTypes.RowClear && typeB == cGem.eGemTypes.Bomb);
				bool rowClearOrColour = typeA == cGem.eGemTypes.RowClear || typeB == cGem.eGemTypes.ClearAllOfColour || typeB == cGem.eGemTypes.RowClear || typeA == cGem.eGemTypes.ClearAllOfColour;
				bool columnClearOrColour = typeA == cGem.eGemTypes.ColumnClear || typeB == cGem.eGemTypes.ClearAllOfColour || typeB == cGem.eGemTypes.ColumnClear || typeA == cGem.eGemTypes.ClearAllOfColour;
				bool diagonalClear = typeA == cGem.eGemTypes.DiagonalClear || typeB == cGem.eGemTypes.DiagonalClear;
				keep = bombWithRowClear || rowClearOrColour || columnClearOrColour || diagonalClear;
			}
			if (keep)
			{
				chosen.Add(match);
			}
		}
		this.ReplacePossibleMatches(chosen);
	}

	/// <summary>
	/// Same as the row version but without RowClear. A two-gem pair is kept only if a gem is a
	/// ColumnClear, DiagonalClear or ClearAllOfColour, so Bomb with RowClear is dropped here.
	/// </summary>
	private void FindAIMatch_MatchBombWithColumnClear()
	{
		List<cMatch> chosen = new List<cMatch>();
		for (int i = 0; i < this.m_PossibleMatches.Count; i++)
		{
			cMatch match = this.m_PossibleMatches[i];
			bool keep = true;
			if (match.m_Gems.Count == 2)
			{
				cGem.eGemTypes typeA = match.m_Gems[0].m_Type;
				cGem.eGemTypes typeB = match.m_Gems[1].m_Type;
				bool bombWithColumnClear = (typeA == cGem.eGemTypes.Bomb && typeB == cGem.eGemTypes.ColumnClear) || (typeA == cGem.eGemTypes.ColumnClear && typeB == cGem.eGemTypes.Bomb);
				bool columnClearOrColour = typeA == cGem.eGemTypes.ColumnClear || typeB == cGem.eGemTypes.ClearAllOfColour || typeB == cGem.eGemTypes.ColumnClear || typeA == cGem.eGemTypes.ClearAllOfColour;
				bool diagonalClear = typeA == cGem.eGemTypes.DiagonalClear || typeB == cGem.eGemTypes.DiagonalClear;
				keep = bombWithColumnClear || columnClearOrColour || diagonalClear;
			}
			if (keep)
			{
				chosen.Add(match);
			}
		}
		this.ReplacePossibleMatches(chosen);
	}

	/// <summary>
	/// Final pick for the hint. AssignHintMatch has cleared m_HintMatch, so the first candidate is
	/// taken at first. A later one replaces it only with a type value at least as high and strictly
	/// more gems. Example: against a 3-gem ThreeOfAKind, a 4-gem candidate of equal or higher type
	/// wins, while another 3-gem one does not.
	/// </summary>
	private void FindAIMatch_Simple()
	{
		for (int i = 0; i < this.m_PossibleMatches.Count; i++)
		{
			if (this.m_HintMatch == null)
			{
				this.m_HintMatch = this.m_PossibleMatches[i];
			}
			else if (this.m_PossibleMatches[i].m_Type >= this.m_HintMatch.m_Type && this.m_PossibleMatches[i].m_Gems.Count > this.m_HintMatch.m_Gems.Count)
			{
				if (this.m_bDontMatchBomb)
				{
					cMatch match = this.m_PossibleMatches[i];
					bool hasNoBomb = true;
					for (int j = 0; j < match.m_Gems.Count; j++)
					{
						if (match.m_Gems[j].m_Type == cGem.eGemTypes.Bomb || match.m_Gems[j].m_Type == cGem.eGemTypes.ClearAllOfColour)
						{
							hasNoBomb = false;
						}
					}
					if (!hasNoBomb)
					{
						continue;
					}
				}
				this.m_HintMatch = this.m_PossibleMatches[i];
			}
		}
	}

	/// <summary>
	/// Prefers candidates whose gems are all tutorial-highlighted; any hidden gem scores the
	/// candidate 0. The one with the most gems wins and the first wins ties, so without a fully
	/// highlighted candidate nothing is narrowed.
	/// </summary>
	private void FindAIMatch_Tutorial()
	{
		List<cMatch> chosen = new List<cMatch>();
		cMatch best = null;
		int bestHighlighted = 0;
		for (int i = 0; i < this.m_PossibleMatches.Count; i++)
		{
			int highlighted = 0;
			for (int j = 0; j < this.m_PossibleMatches[i].m_Gems.Count; j++)
			{
				if (this.m_PossibleMatches[i].m_Gems[j].m_TutorialHighlight == ElneRex.cBaseManager.VisibilityState.Hide)
				{
					highlighted = 0;
					break;
				}
				highlighted++;
			}
			if (highlighted > bestHighlighted)
			{
				bestHighlighted = highlighted;
				best = this.m_PossibleMatches[i];
			}
		}
		if (best != null)
		{
			chosen.Add(best);
		}
		this.ReplacePossibleMatches(chosen);
	}

	/// <summary>
	/// Keeps the candidate that serves the most of one remaining objective. Each candidate is
	/// compared objective by objective and stops at the first count that beats the best so far; a
	/// count of 0 never wins.
	/// </summary>
	private void FindAIMatch_MostObjectives()
	{
		List<eLevelObjective> objectives = this.GetObjectives();
		List<cMatch> chosen = new List<cMatch>();
		cMatch best = null;
		int bestObjectives = 0;
		for (int i = 0; i < this.m_PossibleMatches.Count; i++)
		{
			for (int j = 0; j < objectives.Count; j++)
			{
				int objectivesInThisMatch = this.m_PossibleMatches[i].GetObjectivesInThisMatch(objectives[j]);
				if (objectivesInThisMatch > bestObjectives)
				{
					bestObjectives = objectivesInThisMatch;
					best = this.m_PossibleMatches[i];
					break;
				}
			}
		}
		if (best != null)
		{
			chosen.Add(best);
		}
		this.ReplacePossibleMatches(chosen);
	}

	/// <summary>
	/// Keeps candidates that advance any remaining objective.
	/// </summary>
	private void FindAIMatch_Objectives()
	{
		List<eLevelObjective> objectives = this.GetObjectives();
		List<cMatch> chosen = new List<cMatch>();
		for (int i = 0; i < this.m_PossibleMatches.Count; i++)
		{
			for (int j = 0; j < objectives.Count; j++)
			{
				if (this.m_PossibleMatches[i].WillThisMatchGetObjective(objectives[j]))
				{
					chosen.Add(this.m_PossibleMatches[i]);
					break;
				}
			}
		}
		this.ReplacePossibleMatches(chosen);
	}

	/// <summary>
	/// Keeps vertical four-in-a-row candidates, using the direction UpdateMatchType recorded.
	/// </summary>
	private void FindAIMatch_MakeRowClears()
	{
		List<cMatch> chosen = new List<cMatch>();
		for (int i = 0; i < this.m_PossibleMatches.Count; i++)
		{
			if (this.m_PossibleMatches[i].m_Type == eMatchType.FourOfAKind && this.m_PossibleMatches[i].m_Vertical)
			{
				chosen.Add(this.m_PossibleMatches[i]);
			}
		}
		this.ReplacePossibleMatches(chosen);
	}

	/// <summary>
	/// Keeps horizontal four-in-a-row candidates.
	/// </summary>
	private void FindAIMatch_MakeColumnClears()
	{
		List<cMatch> chosen = new List<cMatch>();
		for (int i = 0; i < this.m_PossibleMatches.Count; i++)
		{
			if (this.m_PossibleMatches[i].m_Type == eMatchType.FourOfAKind && !this.m_PossibleMatches[i].m_Vertical)
			{
				chosen.Add(this.m_PossibleMatches[i]);
			}
		}
		this.ReplacePossibleMatches(chosen);
	}

	/// <summary>
	/// Keeps square candidates.
	/// </summary>
	private void FindAIMatch_MakeBombs()
	{
		List<cMatch> chosen = new List<cMatch>();
		for (int i = 0; i < this.m_PossibleMatches.Count; i++)
		{
			if (this.m_PossibleMatches[i].m_Type == eMatchType.Square)
			{
				chosen.Add(this.m_PossibleMatches[i]);
			}
		}
		this.ReplacePossibleMatches(chosen);
	}

	/// <summary>
	/// Keeps L and T shaped candidates.
	/// </summary>
	private void FindAIMatch_MakeDiagonalClears()
	{
		List<cMatch> chosen = new List<cMatch>();
		for (int i = 0; i < this.m_PossibleMatches.Count; i++)
		{
			if (this.m_PossibleMatches[i].m_Type == eMatchType.LShape || this.m_PossibleMatches[i].m_Type == eMatchType.TShape)
			{
				chosen.Add(this.m_PossibleMatches[i]);
			}
		}
		this.ReplacePossibleMatches(chosen);
	}

	/// <summary>
	/// Keeps five-in-a-row candidates.
	/// </summary>
	private void FindAIMatch_MakeRainbows()
	{
		List<cMatch> chosen = new List<cMatch>();
		for (int i = 0; i < this.m_PossibleMatches.Count; i++)
		{
			if (this.m_PossibleMatches[i].m_Type == eMatchType.FiveOfAKind)
			{
				chosen.Add(this.m_PossibleMatches[i]);
			}
		}
		this.ReplacePossibleMatches(chosen);
	}

	/// <summary>
	/// The four blocker filters keep candidates that reach orbs, ice, vines or imps respectively.
	/// </summary>
	private void FindAIMatch_ClearOrbs()
	{
		List<cMatch> chosen = new List<cMatch>();
		for (int i = 0; i < this.m_PossibleMatches.Count; i++)
		{
			if (this.m_PossibleMatches[i].WillThisMatchGetObjective(eLevelObjective.Orbs))
			{
				chosen.Add(this.m_PossibleMatches[i]);
			}
		}
		this.ReplacePossibleMatches(chosen);
	}

	private void FindAIMatch_ClearIce()
	{
		List<cMatch> chosen = new List<cMatch>();
		for (int i = 0; i < this.m_PossibleMatches.Count; i++)
		{
			if (this.m_PossibleMatches[i].WillThisMatchGetObjective(eLevelObjective.Ice))
			{
				chosen.Add(this.m_PossibleMatches[i]);
			}
		}
		this.ReplacePossibleMatches(chosen);
	}

	private void FindAIMatch_ClearVines()
	{
		List<cMatch> chosen = new List<cMatch>();
		for (int i = 0; i < this.m_PossibleMatches.Count; i++)
		{
			if (this.m_PossibleMatches[i].WillThisMatchClearVines())
			{
				chosen.Add(this.m_PossibleMatches[i]);
			}
		}
		this.ReplacePossibleMatches(chosen);
	}

	private void FindAIMatch_ClearImps()
	{
		List<cMatch> chosen = new List<cMatch>();
		for (int i = 0; i < this.m_PossibleMatches.Count; i++)
		{
			if (this.m_PossibleMatches[i].WillThisMatchClearImps())
			{
				chosen.Add(this.m_PossibleMatches[i]);
			}
		}
		this.ReplacePossibleMatches(chosen);
	}

	/// <summary>
	/// Keeps one candidate chosen uniformly at random, leaving Simple nothing else to compare it
	/// with.
	/// </summary>
	private void FindAIMatch_RandomMatch()
	{
		List<cMatch> chosen = new List<cMatch>();
		if (this.m_PossibleMatches.Count > 0)
		{
			int index = UnityEngine.Random.Range(0, this.m_PossibleMatches.Count);
			chosen.Add(this.m_PossibleMatches[index]);
		}
		this.ReplacePossibleMatches(chosen);
	}

	/// <summary>
	/// Keeps candidates that contain special gems.
	/// </summary>
	private void FindAIMatch_UseSpecials()
	{
		List<cMatch> chosen = new List<cMatch>();
		for (int i = 0; i < this.m_PossibleMatches.Count; i++)
		{
			if (this.m_PossibleMatches[i].DoesMatchHaveSpecials())
			{
				chosen.Add(this.m_PossibleMatches[i]);
			}
		}
		this.ReplacePossibleMatches(chosen);
	}

	/// <summary>
	/// Keeps the candidate that fills the most cauldron levels, with the first winning ties. If
	/// none fills any level, the list is left untouched.
	/// </summary>
	private void FindAIMatch_MakeBottles()
	{
		int bestLevels = 0;
		cMatch best = null;
		for (int i = 0; i < this.m_PossibleMatches.Count; i++)
		{
			int cauldronLevelsForMatch = this.m_PossibleMatches[i].GetCauldronLevelsForMatch();
			if (bestLevels < cauldronLevelsForMatch)
			{
				bestLevels = cauldronLevelsForMatch;
				best = this.m_PossibleMatches[i];
			}
		}
		if (bestLevels > 0)
		{
			List<cMatch> chosen = new List<cMatch>();
			chosen.Add(best);
			this.ReplacePossibleMatches(chosen);
		}
	}

	private void FindAIMatch_MakeBlueBottles()
	{
		this.FindAIMatch_MakeColouredBottle(cGem.eGemColour.Blue);
	}

	private void FindAIMatch_MakeGreenBottles()
	{
		this.FindAIMatch_MakeColouredBottle(cGem.eGemColour.Green);
	}

	private void FindAIMatch_MakeOrangeBottles()
	{
		this.FindAIMatch_MakeColouredBottle(cGem.eGemColour.Orange);
	}

	private void FindAIMatch_MakePurpleBottles()
	{
		this.FindAIMatch_MakeColouredBottle(cGem.eGemColour.Purple);
	}

	private void FindAIMatch_MakeRedBottles()
	{
		this.FindAIMatch_MakeColouredBottle(cGem.eGemColour.Red);
	}

	private void FindAIMatch_MakeYellowBottles()
	{
		this.FindAIMatch_MakeColouredBottle(cGem.eGemColour.Yellow);
	}

	/// <summary>
	/// Same as FindAIMatch_MakeBottles but counts only levels for the given colour.
	/// </summary>
	private void FindAIMatch_MakeColouredBottle(cGem.eGemColour colour)
	{
		int bestLevels = 0;
		cMatch best = null;
		for (int i = 0; i < this.m_PossibleMatches.Count; i++)
		{
			int cauldronLevelsForMatch = this.m_PossibleMatches[i].GetCauldronLevelsForMatch(colour);
			if (bestLevels < cauldronLevelsForMatch)
			{
				bestLevels = cauldronLevelsForMatch;
				best = this.m_PossibleMatches[i];
			}
		}
		if (bestLevels > 0)
		{
			List<cMatch> chosen = new List<cMatch>();
			chosen.Add(best);
			this.ReplacePossibleMatches(chosen);
		}
	}

	/// <summary>
	/// Keeps candidates that help fill a bottle.
	/// </summary>
	private void FindAIMatch_FillBottles()
	{
		List<cMatch> chosen = new List<cMatch>();
		for (int i = 0; i < this.m_PossibleMatches.Count; i++)
		{
			if (this.m_PossibleMatches[i].WillMatchHelpFillBottle())
			{
				chosen.Add(this.m_PossibleMatches[i]);
			}
		}
		this.ReplacePossibleMatches(chosen);
	}

	/// <summary>
	/// The nearest-to filters below work like the lava imp one: the smallest distance wins, the
	/// first wins ties, and 100000 acts as the unreached starting value.
	/// </summary>
	private void FindAIMatch_MatchNearObjectives()
	{
		List<cMatch> chosen = new List<cMatch>();
		cMatch best = null;
		float bestDistance = 100000f;
		for (int i = 0; i < this.m_PossibleMatches.Count; i++)
		{
			float distanceToObjectives = this.m_PossibleMatches[i].GetDistanceToObjectives();
			if (bestDistance > distanceToObjectives)
			{
				bestDistance = distanceToObjectives;
				best = this.m_PossibleMatches[i];
			}
		}
		if (best != null)
		{
			chosen.Add(best);
		}
		this.ReplacePossibleMatches(chosen);
	}

	private void FindAIMatch_MatchNearRuneStones()
	{
		List<cMatch> chosen = new List<cMatch>();
		cMatch best = null;
		float bestDistance = 100000f;
		for (int i = 0; i < this.m_PossibleMatches.Count; i++)
		{
			float distanceToRuneStones = this.m_PossibleMatches[i].GetDistanceToRuneStones();
			if (bestDistance > distanceToRuneStones)
			{
				bestDistance = distanceToRuneStones;
				best = this.m_PossibleMatches[i];
			}
		}
		if (best != null)
		{
			chosen.Add(best);
		}
		this.ReplacePossibleMatches(chosen);
	}

	private void FindAIMatch_MatchNearIce()
	{
		List<cMatch> chosen = new List<cMatch>();
		cMatch best = null;
		float bestDistance = 100000f;
		for (int i = 0; i < this.m_PossibleMatches.Count; i++)
		{
			float distanceToIce = this.m_PossibleMatches[i].GetDistanceToIce();
			if (bestDistance > distanceToIce)
			{
				bestDistance = distanceToIce;
				best = this.m_PossibleMatches[i];
			}
		}
		if (best != null)
		{
			chosen.Add(best);
		}
		this.ReplacePossibleMatches(chosen);
	}

	private void FindAIMatch_MatchNearCauldrons()
	{
		List<cMatch> chosen = new List<cMatch>();
		cMatch best = null;
		float bestDistance = 100000f;
		for (int i = 0; i < this.m_PossibleMatches.Count; i++)
		{
			float distanceToCauldrons = this.m_PossibleMatches[i].GetDistanceToCauldrons();
			if (bestDistance > distanceToCauldrons)
			{
				bestDistance = distanceToCauldrons;
				best = this.m_PossibleMatches[i];
			}
		}
		if (best != null)
		{
			chosen.Add(best);
		}
		this.ReplacePossibleMatches(chosen);
	}

	private void FindAIMatch_MatchNearCobwebs()
	{
		List<cMatch> chosen = new List<cMatch>();
		cMatch best = null;
		float bestDistance = 100000f;
		for (int i = 0; i < this.m_PossibleMatches.Count; i++)
		{
			float distanceToCobwebs = this.m_PossibleMatches[i].GetDistanceToCobwebs();
			if (bestDistance > distanceToCobwebs)
			{
				bestDistance = distanceToCobwebs;
				best = this.m_PossibleMatches[i];
			}
		}
		if (best != null)
		{
			chosen.Add(best);
		}
		this.ReplacePossibleMatches(chosen);
	}

	private void FindAIMatch_MatchNearVines()
	{
		List<cMatch> chosen = new List<cMatch>();
		cMatch best = null;
		float bestDistance = 100000f;
		for (int i = 0; i < this.m_PossibleMatches.Count; i++)
		{
			float distanceToVines = this.m_PossibleMatches[i].GetDistanceToVines();
			if (bestDistance > distanceToVines)
			{
				bestDistance = distanceToVines;
				best = this.m_PossibleMatches[i];
			}
		}
		if (best != null)
		{
			chosen.Add(best);
		}
		this.ReplacePossibleMatches(chosen);
	}

	/// <summary>
	/// Keeps candidates below the highest ingredient.
	/// </summary>
	private void FindAIMatch_MatchBelowHighestIngredient()
	{
		List<cMatch> chosen = new List<cMatch>();
		for (int i = 0; i < this.m_PossibleMatches.Count; i++)
		{
			if (this.m_PossibleMatches[i].IsBelowHighestIngredient())
			{
				chosen.Add(this.m_PossibleMatches[i]);
			}
		}
		this.ReplacePossibleMatches(chosen);
	}

	/// <summary>
	/// Keeps candidates below the highest imp.
	/// </summary>
	private void FindAIMatch_MatchBelowImp()
	{
		List<cMatch> chosen = new List<cMatch>();
		for (int i = 0; i < this.m_PossibleMatches.Count; i++)
		{
			if (this.m_PossibleMatches[i].IsBelowHighestImp())
			{
				chosen.Add(this.m_PossibleMatches[i]);
			}
		}
		this.ReplacePossibleMatches(chosen);
	}

	/// <summary>
	/// Keeps candidates below the lowest ingredient.
	/// </summary>
	private void FindAIMatch_MatchBelowLowestIngredient()
	{
		List<cMatch> chosen = new List<cMatch>();
		for (int i = 0; i < this.m_PossibleMatches.Count; i++)
		{
			if (this.m_PossibleMatches[i].IsBelowLowestIngredient())
			{
				chosen.Add(this.m_PossibleMatches[i]);
			}
		}
		this.ReplacePossibleMatches(chosen);
	}

	/// <summary>
	/// Replaces the candidates only when the filter found at least one. An empty result keeps the
	/// full list, so a filter that finds nothing does not starve the filters after it or
	/// FindAIMatch_Simple.
	/// </summary>
	private void ReplacePossibleMatches(List<cMatch> newMatches)
	{
		if (newMatches.Count > 0)
		{
			this.m_PossibleMatches.Clear();
			for (int i = 0; i < newMatches.Count; i++)
			{
				this.m_PossibleMatches.Add(newMatches[i]);
			}
		}
	}

	/// <summary>
	/// Lists every objective, from index 0 up to Count, that still has a remaining amount above
	/// zero.
	/// </summary>
	private List<eLevelObjective> GetObjectives()
	{
		List<eLevelObjective> objectives = new List<eLevelObjective>();
		for (int i = 0; i < (int)eLevelObjective.Count; i++)
		{
			if (ElneRex.Main.Get<cLevelObjective>().GetRemainingObjective((eLevelObjective)i) > 0)
			{
				objectives.Add((eLevelObjective)i);
			}
		}
		return objectives;
	}

	/// <summary>
	/// The order sets the turning order of the square walk in FindMatches. Count is both the loop
	/// bound and the point where the turn wraps back to Left.
	/// </summary>
	public enum eSquareCheckDirection
	{
		Left,
		Down,
		Right,
		Up,
		Count
	}

	private delegate void FindAIMAtchDelegate();
}
