/*
 * Picks, awards and tracks stickers grouped into bundles, one bundle per pet. Each sticker gets a
 * weight from its rarity value scaled by a level curve. GetWeightedTotal sums these weights, and
 * the random pickers walk the bundles in order, subtracting weights from a roll until it reaches
 * zero. GiveSticker records the award through the backup manager, then builds a display copy of
 * the bundle via CreateInstance showing just that sticker. Awake must run first so that each
 * bundle's m_PetIndex matches its array position, because the weight code and the owned-sticker
 * checks both rely on it.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using ElneRex;
using Soomla.Highway;

public class cStickerManager : cBaseListenerManager 
{
	public enum Rarity
	{
		Trash = 0,
		Common,
		Rare,
		Unique,

		Count
	}

	/// <summary>
	/// The array order sets pet indices, because Awake writes each entry's position into its
	/// m_PetIndex.
	/// </summary>
	public cRewardStickerBundle[] m_StickerList;

	/// <summary>
	/// Maps how far the player is past a sticker's minimum level to a weight multiplier;
	/// m_LevelRatioLenght is how many levels the curve's key range is spread over.
	/// </summary>
	public AnimationCurve m_LevelRatioCurve;
	public int m_LevelRatioLenght;
	
	[HideInInspector]
	[SerializeField]
	public float[] m_RarityValues;
	[HideInInspector]
	float m_RaritySumTotal;
	[HideInInspector]
	int m_NewStickerCounter;

	/// <summary>
	/// Filled in Awake with one save index per non-null bundle, in array order.
	/// </summary>
	List<int> m_SaveIndexLookup = new List<int>();
	/// <summary>
	/// -1 means no sticker book page has been requested.
	/// </summary>
	int m_OpenStickerBookToIndex = -1;

	/// <summary>
	/// Both sync lists are ignored; listeners are simply told to refresh.
	/// </summary>
	public void onStateSyncFinished(IList<string> x, IList<string> y)
	{
		NotifyListeners();
	}

	void Awake()
	{
		int numberOfRewPacks = m_StickerList.Length;
		m_SaveIndexLookup.Clear();

		for ( int i=0; i<numberOfRewPacks; i++ )
		{
			if ( m_StickerList[i] == null )
				continue;
			m_StickerList[i].m_PetIndex = i;
			// A duplicate save index is logged but still added, so lookup positions stay aligned
			// with the bundles that came before it.
			if ( m_SaveIndexLookup.Contains( m_StickerList[i].m_SaveIndex ) )
			{
				Debug.LogError("ERROR: More than one Reward Sticker Bundle shares the save index " + m_StickerList[i].m_SaveIndex + ". These must be unique and should not be changed once properly setup");
			}
			m_SaveIndexLookup.Add( m_StickerList[i].m_SaveIndex );
		}
	}

	void Start()
	{
		// Subscribed here and removed in OnDestroy, so the handler does not outlive this object.
		HighwayEvents.OnStateSyncFinished += onStateSyncFinished;
	}

	void OnDestroy()
	{
		HighwayEvents.OnStateSyncFinished -= onStateSyncFinished;
	}

	public int GetSaveIndexForPet( int petIndex )
	{
		// Returns 0 for any index outside the lookup, so callers never go out of range.
		if ( petIndex < 0 || petIndex >= m_SaveIndexLookup.Count )
			return 0; // any bad info, will be set to the default save. Proper error will show at Awake

		return m_SaveIndexLookup[petIndex];
	}

	public void ResetOpenStickerBookToIndex()
	{
		SetOpenStickerBookToIndex(-1);
	}

	public void SetOpenStickerBookToIndex(int index)
	{
		m_OpenStickerBookToIndex = index;
	}

	public void SetOpenStickerBookToPetID( string soomlaID )
	{
		SetOpenStickerBookToIndex( Main.Get<cPetManager>().GetPetIndex(soomlaID) );
	}

	public int GetOpenStickerBookToIndex()
	{
		return m_OpenStickerBookToIndex;
	}

	public void OnStickerTapped(int petIndex)
	{
		if (GetVisualRoot().m_OnStickerTappedEvent != null)
		{
			GetVisualRoot().m_OnStickerTappedEvent.Invoke(GetVisualRoot().m_OnStickerTappedEventFieldIndex);
		}

		Debug.Log(petIndex + " Tapped ");
	}
	
	public void SetHighlightedStickerCountDirty()
	{
		NotifyListeners();
	}
	
	public int GetStickerHighlightedCount()
	{
		int result = 0;
		if ( m_StickerList == null )
			return result;
		
		int listCount = m_StickerList.Length;
		for ( int petIndex = 0; petIndex < listCount; petIndex++ )
		{
			if ( m_VisualRoot == null )
				continue;
			
			// Counts come from the book's original bundles, not from m_StickerList.
			cRewardStickerBundle pet = (m_VisualRoot as cStickerBookVisualRoot).GetOriginalBundle( petIndex );
			if ( pet != null )
			{
				result += pet.GetHighlightedStickerCount();
			}
		}
		return result;
	}
	
	public void ResetProgress()
	{
		cStickerBookVisualRoot sbvr = m_VisualRoot as cStickerBookVisualRoot;
		if ( m_StickerList == null )
			return;
		
		int listCount = m_StickerList.Length;
		for ( int petIndex = 0; petIndex < listCount; petIndex++ )
		{
			if ( sbvr == null )
				continue;
			
			// Clears the stored progress of each original bundle, then lets the pet manager redraw
			// that pet.
			sbvr.GetOriginalBundle( petIndex ).Reset();
			Main.Get<cPetManager>().RefreshPet( petIndex );
		}
	}
	
	public void RefreshAllStickers()
	{
		cPetManager petManager = Main.Get<cPetManager>();
		cStickerBookVisualRoot sbvr = m_VisualRoot as cStickerBookVisualRoot;
		if ( sbvr != null )
		{
			for ( int petIndex = 0; petIndex < petManager.GetPetCount(); petIndex++ )
			{
				sbvr.RefreshPage(petIndex);
			}
		}
	}

	public void SetStickerVisible(int petIndex, int stickerID)
	{
		cRewardStickerBundle petInstance = ((m_VisualRoot as cStickerBookVisualRoot).GetOriginalBundle( petIndex ) );
		petInstance.SetStickerVisible(stickerID, true);
	}
	
	/// <summary>
	/// Copies the awarded and visible flags from the pet selection template's sticker container
	/// onto the instance; it does nothing if the template or its container is missing.
	/// </summary>
	public void SyncPage( cRewardStickerBundle petInstance, int petIndex )
	{
		cPetSelectionContainer template = Main.Get<cPetManager>().GetVisualRoot().GetTemplate( petIndex );
		if( template == null )
			return;
		cRewardStickerBundle original = template.m_StickerContainer;
		if ( original == null )
			return;
		
		// Hides every sticker first, so the instance shows only what the original marks visible.
		petInstance.SetAllStickersVisibility(false);
		for( int c=0; c<petInstance.m_Stickers.Count; c++)
		{
			petInstance.SetStickerAwarded( c, original.IsStickerAwarded(c) );
			petInstance.SetStickerVisible( c, original.IsStickerVisible(c) );
		}
		petInstance.RefreshThresholds();
	}
	
	/// <summary>
	/// Counts a sticker as filled only when it is visible and not highlighted. For example, with 10
	/// stickers of which 6 are visible and 2 of those highlighted, 4 are filled and 6 are returned.
	/// </summary>
	public int GetStickersToGo( int petID )
	{
		cRewardStickerBundle original = GetVisualRoot().GetOriginalBundle( petID );
		int countFilled = 0;
		int countAll = original.m_Stickers.Count;
		for( int c=0; c<countAll;c++ )
		{
			if ( original.m_Stickers[c].m_Visible && !original.m_Stickers[c].m_Highlight )
				countFilled++;
		}
		return countAll - countFilled;
	}
	
	public void SyncAwardedToVisible( cRewardStickerBundle petInstance, int petIndex )
	{
		for( int c=0; c<petInstance.m_Stickers.Count; c++)
		{
			petInstance.SetStickerVisible( c, petInstance.IsStickerAwarded(c) );
		}
		petInstance.RefreshThresholds();
	}
	
	public cRewardStickerBundle CopyPage( int petIndex )
	{
		cRewardStickerBundle petInstance = CreateInstance( petIndex );
		SyncPage( petInstance, petIndex );
		// CreateInstance hides the background, so a copied page turns it back on.
		petInstance.m_BackgroundShape.SetActive(true);
		return petInstance;
	}
	
	public void RefreshAfterSync()
	{
		RefreshAllStickers();
		if ( m_StickerList == null )
			return;
		
		int listCount = m_StickerList.Length;
		for ( int pet = 0; pet < listCount; pet++ )
		{
			cRewardStickerBundle petInstance = m_StickerList[pet];
			if ( petInstance == null )
				continue;
			// Reloads the saved sticker state into each template bundle after a sync.
			petInstance.RestoreAllStickers();
			petInstance.RefreshThresholds();
		}
	}
	
	public cRewardStickerBundle CreateInstance( int petIndex )
	{
		// Rebuilds the rarity total before cloning the template.
		OnInitialiseNeedObjects();
		GameObject go = GameObject.Instantiate( m_StickerList[petIndex].gameObject ) as GameObject;
		cRewardStickerBundle t = go.GetComponent<cRewardStickerBundle>();
		t.RestoreAllStickers();
		t.RefreshThresholds();
		if ( t.m_BackgroundShape != null )
			t.m_BackgroundShape.SetActive(false);
		// The clone keeps a link to the transform of the template it came from.
		t.RegisterTemplate( m_StickerList[petIndex].gameObject.transform );
		return t;
	}
	
	public void DoPageAction( cStickerBookPageHandler.PageAction action )
	{
		(m_VisualRoot as cStickerBookVisualRoot).DoPageAction(action);
	}
	
	protected void OnInitialiseNeedObjects()
	{
		m_RaritySumTotal = 0f;
		
		int listCount = m_StickerList.Length;
		for( int petbundle = 0; petbundle < listCount; petbundle++ )
		{
			cRewardStickerBundle pet = m_StickerList[petbundle];
			if ( pet == null )
				continue;
			
			for( int sticker = 0; sticker < pet.m_Stickers.Count; sticker++ )
			{
				m_RaritySumTotal += m_RarityValues[(int)pet.m_Stickers[sticker].m_Rarity];
			}
		}
	}
	
	float GetStickerRarity( cRewardStickerBundle source, int stickerID, int level, bool allowDupes )
	{
		// Gives 0 weight when the sticker index is past the bundle's end, the pet manager is
		// absent, the pet is complete, or the pet is outside its time range.
		if ( source.m_Stickers.Count <= stickerID )
		{
			Debug.LogError("Sticker Overflow");
			return 0f;
		}
		
		cPetManager managr = ElneRex.Main.GetIfExists<cPetManager>();
		if ( managr == null )
			return 0f;
		
		if ( managr.IsPetComplete( source.m_PetIndex ) )
		{
			return 0f;
		}
		if (!managr.IsPetWithinTimeRange(source.m_PetIndex ))
		{
			return 0f;
		}
		
		// Owned stickers weigh 0 unless allowDupes is set. Otherwise the weight is the rarity
		// value times the curve at the current level minus the minimum level; for example, a
		// rarity value of 2 and a curve value of 0.5 give a weight of 1.
		float value = (!GetVisualRoot().GotSticker( source.m_PetIndex, stickerID ) || allowDupes) ?
			m_RarityValues[(int)source.m_Stickers[stickerID].m_Rarity] * GetCurveValue(level - source.m_Stickers[stickerID].m_MinimumLevelNumber)		
			:
			0f;
		
		return value;
	}

	public float GetCurveValue( int relativeLevel )
	{
			// Reads the curve and its length through Main.Get rather than from this instance's own
			// fields.
			AnimationCurve curve = Main.Get<cStickerManager>().m_LevelRatioCurve;
			int ratioLength = Main.Get<cStickerManager>().m_LevelRatioLenght;
			float curveStart = curve.keys[0].time;
			float curveEnd = curve.keys[curve.keys.Length-1].time;
			
			// Levels below a sticker's minimum give 0, and levels at or beyond the ratio length
			// give the curve's final value.
			if ( relativeLevel < 0 )
				return 0f;
			if ( relativeLevel >= ratioLength )
				return curve.Evaluate(curveEnd);
			
			// Maps the relative level linearly onto the curve's key times. For example, with keys
			// from 0 to 1 and a length of 10, a relative level of 5 evaluates the curve at 0.5.
			return curve.Evaluate( ( (curveEnd - curveStart) * ((float)relativeLevel/(float)ratioLength) ) + curveStart );
	}
	
	float GetWeightedTotal( int level, bool allowDupes = false )
	{
		float totalSum = 0f;
		int listLenght = m_StickerList.Length;
		for ( int stackIndex = 0; stackIndex < listLenght; stackIndex++ )
		{
			cRewardStickerBundle cardBundle =  m_StickerList[stackIndex];
			for( int cardIndex = 0; cardIndex < cardBundle.m_Stickers.Count; cardIndex ++ )
			{
				totalSum += GetStickerRarity( cardBundle, cardIndex, level, allowDupes );
			}
		}
		return totalSum;
	}
	
	public bool IsNewStickerAchieveable()
	{
		int highestReached = Main.Get<cBackupManager>().RestoreHighLevel();
		// True when at least one unowned sticker in an incomplete, in-range pet has a positive
		// weight at the highest level reached.
		return GetWeightedTotal( highestReached ) > 0f;
	}
	
	/// <summary>
	/// Rolls over all stickers, owned ones included, and reports whether the sticker it lands on is
	/// already owned; walking past the last bundle counts as a duplicate.
	/// </summary>
	public bool PredictStickerDuplicity()
	{
		int highestReached = Main.Get<cBackupManager>().RestoreHighLevel();
		float diceRoll = UnityEngine.Random.Range(0f, GetWeightedTotal( highestReached, true ) );
		int sticker = -1;
		int pack = 0;
		
		cRewardStickerBundle currentCardPack = m_StickerList[pack];
		// sticker starts at -1, so the first pass tests sticker 0 of bundle 0.
		do{
			sticker++;
			if ( sticker >= currentCardPack.m_Stickers.Count ) 
			{
				sticker = 0;
				pack++;
				if ( m_StickerList.Length <= pack )
					return true;
				
				currentCardPack = m_StickerList[pack];           
			}
			diceRoll -= GetStickerRarity( currentCardPack, sticker, highestReached, true );
		}
		while( diceRoll > 0f );
		
		return GetVisualRoot().GotSticker(currentCardPack.m_PetIndex, sticker);
	}
	
	public cRewardStickerBundle GetWeightedRandomSticker( int level, out int stickerID )
	{
		float diceRoll = UnityEngine.Random.Range(0f, GetWeightedTotal( level ) );
		stickerID = -1;

		// A total of zero makes the roll 0, so this treats "nothing available" and a near-zero
		// roll alike.
		if ( diceRoll < 1e-4f)
		{
			return null;
		}

		int pack = 0;
		cRewardStickerBundle currentCardPack = m_StickerList[pack];
		// Example: with weights 0.5, 1.5 and 1.0 and a roll of 1.8, the roll drops to 1.3 and then
		// to -0.2, so the walk stops on sticker 1.
		do
		{
			stickerID++;
			if ( stickerID >= currentCardPack.m_Stickers.Count ) 
			{
				stickerID = 0;
				pack++;
				if ( m_StickerList.Length <= pack )
				{
					// The roll can outlast every weight by a rounding remainder; that case reports
					// no sticker.
					stickerID = -1;
					return null;
				}
				
				currentCardPack = m_StickerList[pack];           
			}
			diceRoll -= GetStickerRarity( currentCardPack, stickerID, level, false );
		}
		while( diceRoll > 0f );
					
		return currentCardPack;
	}
	
	public void ResetNewStickerCounter()
	{
		m_NewStickerCounter = 0;
	}
	
	public int GetNewStickerCounter()
	{
		return m_NewStickerCounter;
	}

	public cStickerBookVisualRoot GetVisualRoot()
	{
		return m_VisualRoot as cStickerBookVisualRoot;
	}

	public cRewardBase GiveSticker(cRewardStickerBundle template, int stickerID, string why)
	{
		cStickerBookVisualRoot visualRoot = m_VisualRoot as cStickerBookVisualRoot;
		//full check if sticker has already been gained
		bool already = visualRoot.GotSticker(template.m_PetIndex, stickerID);
		
		if (!already) {
			//now that we have found it, we check for any last alloc - back off for those who have received the gift elsewhere
			bool stickerFound = Main.Get<cBackupManager>().RestoreSticker(template.m_PetIndex, stickerID);
			bool stickerHighlighted = Main.Get<cBackupManager>().RestoreStickerHighlighted(template, stickerID);
			
			Main.Get<cBackupManager>().BackupSticker(template.m_PetIndex, stickerID, why);
			// The highlight is set only when the backup held neither a found nor a highlighted
			// record for this sticker.
			if(!stickerFound && !stickerHighlighted)
				Main.Get<cBackupManager>().BackupStickerHighlighted(template, stickerID, true);
		}
		
		//loading every part of that presumably sticker gifted or named, poor man's version of sticker setting
		cRewardStickerBundle result = CreateInstance(template.m_PetIndex);
		Debug.Log("Setting Mask of bundle: "+template+"'s sticker "+stickerID);
		// The display copy shows only the awarded sticker, with its mask turned off.
		result.SetAllStickersVisibility(false);
		result.SetStickerVisible(stickerID, true);
		result.SetMaskEnabled(false);
		result.RefreshThresholds();
		result.SetStickerTranslation(stickerID);
		
		// Repeats return flagged with m_ForFlask and keep their award event; new stickers lose the
		// event and raise the new-sticker counter.
		if (already){
			result.m_ForFlask = true;
			return result;
		}
		result.m_OnAwardEvent = null;
		m_NewStickerCounter ++;
		return result;
	}

	public cRewardBase GiveRandomSticker(string why, bool stickerPackNameVisible = true)
	{		
		// GetWeightedRandomSticker returns null when nothing has weight, and that null is passed
		// straight back to the caller.
		OnInitialiseNeedObjects(); //here we assign needed via reaching down for the stickers going forward
		int stickerIndex_ = 0;
		
		//now we pick a weighted random sticker for the highest level reached and hand it out
		cRewardStickerBundle bundle = GetWeightedRandomSticker(Main.Get<cBackupManager>().RestoreHighLevel(),out stickerIndex_);
		if (bundle == null)
			return null;
		// The visibility is set on the template bundle before GiveSticker clones it.
		bundle.SetStickerPackNameVisibility(stickerPackNameVisible);

		return GiveSticker(bundle ,stickerIndex_, why);
	}

	public cRewardBase GiveSpecificSticker(cRewardStickerBundle bundle, int stickerID, string why, bool stickerPackNameVisible = true)
	{		
		OnInitialiseNeedObjects();
		bundle.SetStickerPackNameVisibility(stickerPackNameVisible);
		return GiveSticker(bundle ,stickerID, why);
	}

		
	public bool HasFirstSticker()
	{
        // If the player hasn't found the first sticker they continue the tutorial until they do; once found it is remembered
		int petIndex = Main.Get<cPetManager>().GetPetIndex("pet_02");
		bool result = (m_VisualRoot as cStickerBookVisualRoot).GotSticker(petIndex, 0);
		if (result == true)
		{
			PlayerPrefs.SetInt("FirstStickerObtained",1);
			return true;
		}
		
		// Once the flag has been stored, this returns true even if the book no longer shows the
		// sticker.
		if (PlayerPrefs.GetInt("FirstStickerObtained",0) == 1)
		{
			return true;
		}
		
		return false;
	}

};
