/*
 * Tracks in-game boosters from selection to use. A booster can be selected only while the player
 * holds at least one, counted as store balance plus, for the single-piece clear, free clears taken
 * from the pet boost value. Firing the selected booster on the selected gem starts the matching
 * boost object, spends one booster, counts the use and moves it from selected to active. Update
 * clears the active booster once none of the four boost objects is still active. Each change of
 * selection or active booster notifies listeners.
 */
using UnityEngine;
using System.Collections.Generic;

using ElneRex;
using ElneRex.Store;

public class cBoosterManager : cBaseListenerManager
{
	// visual templates indexed by (int)eBoosterType
	public List<cRewardBase> m_BoosterVisuals;
	// highest level needed before a booster is offered, indexed by (int)eBoosterType
	public List<int> m_UnlockLevels;
	public float m_LifelineSpecialsDelay = 0.5f;

	// the boost objects of the puzzle scene (inactive until fired)
	public cPieceClearBoost m_PieceClearBoost;
	public cPieceClearBoost m_ColourClearBoost;
	public cRowClearBoost m_RowClearBoost;
	public cColumnClearBoost m_ColumnClearBoost;

	private eBoosterType m_SelectedBooster = eBoosterType.None;
	private eBoosterType m_ActiveBooster = eBoosterType.None;
	private eBoosterType m_BoosterToBuy = eBoosterType.None;
	private int m_FreePieceClears;
	/// <summary>
	/// Per-type use counts for the current progress; a type with no entry reads as zero.
	/// </summary>
	private Dictionary<eBoosterType, int> m_BoostUses = new Dictionary<eBoosterType, int>();

	#region Progress
	public void ResetProgress()
	{
		m_BoostUses.Clear();
		m_SelectedBooster = eBoosterType.None;
		m_ActiveBooster = eBoosterType.None;
		// Free single-piece clears are refilled from the pet boost value on each reset, and
		// UseBooster spends them before any store item.
		m_FreePieceClears = Main.Get<cPetManager>().GetPetBoostValue(eBoosterType.PetFreeRemovePieceBoost);
		NotifyListeners();
	}

	public int GetBoostUses(eBoosterType type)
	{
		int uses;
		// TryGetValue leaves uses at 0 when the type has no entry, so an unused type reports zero
		// rather than throwing.
		m_BoostUses.TryGetValue(type, out uses);
		return uses;
	}

	public void IncreaseBoostUses(eBoosterType type)
	{
		m_BoostUses[type] = GetBoostUses(type) + 1;
	}
	#endregion

	#region Selection
	public void ActivateInGameClearPiece() { SelectBooster(eBoosterType.ToggleInGameClearPiece); }
	public void ActivateInGameClearColour() { SelectBooster(eBoosterType.ToggleInGameClearColour); }
	public void ActivateInGameClearRow() { SelectBooster(eBoosterType.ToggleInGameClearRow); }
	public void ActivateInGameClearColumn() { SelectBooster(eBoosterType.ToggleInGameClearColumn); }

	public void ToggleInGameBoost(cRewardBooster booster)
	{
		// Tapping the booster that is already selected deselects it; any other type goes to
		// SelectBooster, which may refuse it.
		if (m_SelectedBooster == booster.m_Type)
		{
			DeselectBooster();
		}
		else
		{
			SelectBooster(booster.m_Type);
		}
	}

	public void DeselectBooster()
	{
		m_SelectedBooster = eBoosterType.None;
		NotifyListeners();
	}

	private void SelectBooster(eBoosterType type)
	{
		// When none are held, the call returns without notifying, so the previous selection stays.
		if (!HasBooster(type))
		{
			return;
		}
		m_SelectedBooster = type;
		NotifyListeners();
	}

	public bool IsAnInGameBoostSelected() { return m_SelectedBooster != eBoosterType.None; }
	public bool IsBoosterSelected() { return m_SelectedBooster != eBoosterType.None; }
	public eBoosterType GetActiveBooster() { return m_ActiveBooster; }

	public void SetBoosterToBuy(eBoosterType type) { m_BoosterToBuy = type; }
	public eBoosterType GetBoosterToBuy() { return m_BoosterToBuy; }
	public int GetUnlockLevel(eBoosterType type) { return m_UnlockLevels[(int)type]; }
	public float GetLifelineSpecialsDelay() { return m_LifelineSpecialsDelay; }
	#endregion

	#region Goods
	private string GetItemID(eBoosterType type)
	{
		// Maps the four in-game types to store item IDs; every other type gives null, which
		// GetBoosterCount treats as having no store balance.
		switch (type)
		{
			case eBoosterType.ToggleInGameClearPiece: return FatStore.BOOST_REMOVE_SINGLE_01_ITEM_ID;
			case eBoosterType.ToggleInGameClearColour: return FatStore.BOOST_REMOVE_COLOUR_01_ITEM_ID;
			case eBoosterType.ToggleInGameClearRow: return FatStore.BOOST_REMOVE_ROW_01_ITEM_ID;
			case eBoosterType.ToggleInGameClearColumn: return FatStore.BOOST_REMOVE_COLUMN_01_ITEM_ID;
		}
		return null;
	}

	// the pack of 3 bought with coins
	public string GetPackItemID(eBoosterType type)
	{
		switch (type)
		{
			case eBoosterType.ToggleInGameClearPiece: return FatStore.BOOST_PURCHASE_PACK_REMOVE_SINGLE_01_ITEM_ID;
			case eBoosterType.ToggleInGameClearColour: return FatStore.BOOST_PURCHASE_PACK_REMOVE_COLOUR_01_ITEM_ID;
			case eBoosterType.ToggleInGameClearRow: return FatStore.BOOST_PURCHASE_PACK_REMOVE_ROW_01_ITEM_ID;
			case eBoosterType.ToggleInGameClearColumn: return FatStore.BOOST_PURCHASE_PACK_REMOVE_COLUMN_01_ITEM_ID;
		}
		return null;
	}

	public int GetBoosterCount(eBoosterType type)
	{
		// Example: 2 free piece clears and a store balance of 3 give a count of 5; other types
		// never add free clears.
		int count = type == eBoosterType.ToggleInGameClearPiece ? m_FreePieceClears : 0;
		string itemID = GetItemID(type);
		return itemID != null ? count + cFatStoreManager.GetInstance().GetItemBalance(itemID) : count;
	}

	private bool HasBooster(eBoosterType type)
	{
		return GetBoosterCount(type) > 0;
	}

	private void UseBooster(eBoosterType type)
	{
		// Free clears are used first, and a store item is taken only once they are gone.
		if (type == eBoosterType.ToggleInGameClearPiece && m_FreePieceClears > 0)
		{
			m_FreePieceClears--;
			return;
		}
		cFatStoreManager.GetInstance().TakeItem(GetItemID(type), 1, "Used In Game");
	}
	#endregion

	#region In game boosts
	public bool IsRowClearActive() { return m_RowClearBoost.gameObject.activeSelf; }
	public bool IsColumnClearActive() { return m_ColumnClearBoost.gameObject.activeSelf; }

	public bool AreAnyBoostsActive()
	{
		return IsRowClearActive() || IsColumnClearActive() || m_PieceClearBoost.gameObject.activeSelf || m_ColourClearBoost.gameObject.activeSelf;
	}

	public bool CanActivateInGameBoost()
	{
		cPuzzleManager puzzleManager = Main.Get<cPuzzleManager>();
		// Refused while moves are blocked, while any boost object is still running, or when none
		// of the selected booster is held; with None selected, GetBoosterCount gives 0, so this
		// also returns false.
		if (!puzzleManager.MoveManager.CanMove() || AreAnyBoostsActive() || !HasBooster(m_SelectedBooster))
		{
			return false;
		}
		cGem gem = puzzleManager.GemManager.SelectedGem;
		switch (m_SelectedBooster)
		{
			case eBoosterType.ToggleInGameClearPiece:
				return gem.CanBeCleared(true);
			case eBoosterType.ToggleInGameClearColour:
				// Colour clear needs a real colour strictly between None and Any in the enum
				// order, as well as a gem that can be cleared.
				return gem.m_GemColour > cGem.eGemColour.None && gem.m_GemColour < cGem.eGemColour.Any && gem.CanBeCleared(true);
			case eBoosterType.ToggleInGameClearRow:
			case eBoosterType.ToggleInGameClearColumn:
				// Row and column clears only need the gem to sit on a tile, since they use that
				// tile's row or column.
				return gem.Tile != null;
		}
		return false;
	}

	// fires the selected booster on the gem the player tapped (cGem.OnGemClicked makes it the selected gem)
	public void ActivateInGameBoost()
	{
		cGem gem = Main.Get<cPuzzleManager>().GemManager.SelectedGem;
		switch (m_SelectedBooster)
		{
			case eBoosterType.ToggleInGameClearPiece:
				m_PieceClearBoost.ActivateBoost(gem);
				break;
			case eBoosterType.ToggleInGameClearColour:
				m_ColourClearBoost.ActivateBoost(gem);
				break;
			case eBoosterType.ToggleInGameClearRow:
				m_RowClearBoost.ActivateBoost(gem.Tile.m_Row);
				break;
			case eBoosterType.ToggleInGameClearColumn:
				m_ColumnClearBoost.ActivateBoost(gem.Tile.m_Column);
				break;
		}
		// Spending, counting and the switch from selected to active all come after the boost
		// object starts; this method does not check the count itself, CanActivateInGameBoost does.
		UseBooster(m_SelectedBooster);
		IncreaseBoostUses(m_SelectedBooster);
		m_ActiveBooster = m_SelectedBooster;
		m_SelectedBooster = eBoosterType.None;
		NotifyListeners();
	}

	private void Update()
	{
		// The active booster lasts until every boost object has turned itself off, and listeners
		// hear of the change once, on that frame.
		if (m_ActiveBooster != eBoosterType.None && !AreAnyBoostsActive())
		{
			m_ActiveBooster = eBoosterType.None;
			NotifyListeners();
		}
	}
	#endregion
}
