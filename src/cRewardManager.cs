using UnityEngine;
using ElneRex;
using System.Linq;
using System.Collections.Generic;
using Soomla.Highway;

/// <summary>
/// Picks rewards from weighted tables. Ratios in a table are read as probabilities summing to 1.
/// List positions double as indices: reward groups follow eRewardGroup, and currency groups follow
/// the indices cCurrencyManager uses.
/// </summary>
public class cRewardManager : cBaseManager
{
	///This IRatioable interface allows us to grab the weight and normalise on any contained entry values
	public interface IRatioable
	{
		float GetRatio();
		void SetRatio(float value);
	}

	///This implementation is the final most exact probability entry for choosing our rewards
	[System.Serializable]
	public class VisualGroup : IRatioable
	{
		public cRewardBase m_Visual;
		public float m_VisualRatio;

		public float GetRatio()
		{
			return m_VisualRatio;
		}
		public void SetRatio(float value)
		{
			m_VisualRatio = value;
		}
	}

	///This implementation is sorting the most exact probability entry with a sub list that we can chose from
	[System.Serializable]
	public class RewardGroup : IRatioable
	{
		public float m_GroupRatio;
		public List<VisualGroup> m_VisualGroups;

		public float GetRatio()
		{
			return m_GroupRatio;
		}
		public void SetRatio(float value)
		{
			m_GroupRatio = value;
		}
	}

	///Sorting all the available reward currencies based on our sub model, sorting the visuals for graphical variety under Rewardable
	[System.Serializable]
	public class CurrencyGroup : IRatioable
	{
		public bool m_Rewardable;
		public float m_CurrencyRatio;
		public List<VisualGroup> m_Visuals;
		public float GetRatio()
		{
			return m_CurrencyRatio;
		}
		public void SetRatio(float value)
		{
			m_CurrencyRatio = value;
		}
	}

	///This embeds all said models and processes our choices. This is what the level scripts effectively taps into to award any puzzled players, both randomly generated and finite predefined
	[System.Serializable]
	public class ProbabilityGroup
	{
		public List<RewardGroup> m_RewardGroups;
		public List<CurrencyGroup> m_CurrencyGroups;
	}

	//this by abstracts and normalises the ratios in the entire assigned group
	public void NormaliseRatios<T>(List<T> sourceList, float totalWeight, int referenceIndex) where T : IRatioable
	{
		if (referenceIndex == -1)
		{
			return;
		}

		float referenceRating = sourceList [referenceIndex].GetRatio();
		// When the reference holds the whole weight it takes everything and the others are left
		// untouched. This early return also keeps the division below from being by zero.
		if (totalWeight == referenceRating)
		{
			sourceList[referenceIndex].SetRatio(1);
			return;
		}
		float totalMinusReference = totalWeight - referenceRating;
		for (int i = 0; i < sourceList.Count; i++)
		{
			if (i == referenceIndex)
			{
				continue;
			}		
			T targetItem = sourceList[i];
			targetItem.SetRatio(( sourceList[i].GetRatio() / totalMinusReference) * (1 - referenceRating) );
		}
	}

	///Basically our enums of possible rewards, manually and externally configured and isnt tied to the seed rotation number which is its own option
	public enum eRewardGroup
	{
		StickerSingle = 0,
		StickerDouble,
		StickerPack,
		Currency,

		Count
	}
	///Allows us to check conclusively if our predefined reward group was the last
	public eRewardGroup m_LastReward = eRewardGroup.Count;

	///Utilises the special tappables that the player has to tap a particular number of times. Intended to either skip the score animation or possibly give more feedback
	public int m_RewardBubbleTapCap = 7;
	private int m_RewardBubbleIndex;

	///Randomises our next tappable cap
	public void ResetRandomBubbleAmountBeforeReward()
	{
		// The int overload of Random.Range excludes its maximum, so with the cap of 7 the tap
		// count is 1 to 6.
		m_RewardBubbleIndex = Random.Range(1,m_RewardBubbleTapCap);
	}

	public cRewardVisualRoot GetVisualRoot()
	{
		return m_VisualRoot as cRewardVisualRoot;
	}

	///During the downtime, we are tapping the bubble to complete them. When we do 2 things happen: Score animation is skipped and we check to see if its been tapped the necessary amount of times
	public bool BubbleRewardRequest()
	{
		cStarsContainerHandler bubbleIdentifier = GetVisualRoot()._StarContainerContextMask.GetActiveObject().GetComponent<cStarsContainerHandler>();
		// Decrements before comparing, so the reward fires only on the tap that reaches exactly
		// zero. Later taps go negative and return false until the count is reset.
		bool rewardReady = (--m_RewardBubbleIndex == 0);
		if (rewardReady)
		{
			bubbleIdentifier.Invoke(0);
		}
		return rewardReady;
	}

	///Internal method to grab / return the final rating we will grab as the index
	private int GetRandomCurrencyIndex<T>(List<T> sourceList) where T : CurrencyGroup
	{
		cCurrencyManager currencyManager_ = Main.Get<cCurrencyManager> ();

		///here we grab any capped currencies that have been gained exceeding the threshold
		float cappedCurrency = 0f;
		for (int i = 0; i < sourceList.Count; i++)
		{
			// Position i in the list is used as the currency index, so the list order must match
			// cCurrencyManager.
			int capped = currencyManager_.GetCap(i);
			if (capped != -1 && capped <= currencyManager_.GetValue(i))
			{
				cappedCurrency += sourceList[i].GetRatio();
			}
		}

		///now we grab the raw final weighting for our currency based on predefined rng min and max card
		int finalIndex = 0;
		// The roll range shrinks by the capped share so the remaining entries still cover it.
		// Example: ratios 0.5, 0.3, 0.2 with the first capped give a roll in 1e-4..0.5. A lower
		// bound above zero keeps a leading zero-ratio entry from being picked.
		float weight = Random.Range(1e-4f, 1 - cappedCurrency);

		for (int i = 0; i < sourceList.Count; i++)
		{
			int capped = currencyManager_.GetCap(i);
			if (capped != -1 && capped <= currencyManager_.GetValue(i))
			{
				continue;
			}
			
			weight -= sourceList[i].GetRatio();
			if (weight <= 0f)
			{
				return i;
			}
			// Remembers the last uncapped entry with a positive ratio. It is returned if rounding
			// leaves the roll above zero after the whole list.
			if (sourceList[i].GetRatio() > 0)
			{
				finalIndex = i;
			}
		}			
		return finalIndex;
	}
	/// <summary>
	/// Roulette pick over ratios taken to sum to 1. Example: ratios 0.2, 0.5, 0.3 with a roll of
	/// 0.6 give index 1.
	/// </summary>
	private int GetRandomIndex<T>(List<T> sourceList) where T : IRatioable
	{
		//here we find the final rating for our reward group to take from 
		float weight = Random.Range(1e-4f, 1f);

		int finalIndex = 0; 
		for (int i = 0; i < sourceList.Count; i++)
		{
			weight -= sourceList[i].GetRatio();
			if (weight <= 0f)
			{
				return i;
			}

			if (sourceList[i].GetRatio() > 0)
			{
				finalIndex = i;
			}
		}
		return finalIndex;
	}
	
	/// <summary>
	/// Works on a clone: the award event fires on the new instance, and m_Template keeps the
	/// prefab's transform.
	/// </summary>
	private T GetBaseReward<T>(T template) where T : cRewardBase
	{
		T visual_ = (T)Object.Instantiate(template);
		
		visual_.m_OnAwardEvent.Invoke(visual_.m_OnAwardEventFieldIndex);	
		visual_.m_Template = template.transform;
		return visual_;
	}
	private cRewardBooster GetRandomBooster(List<VisualGroup> list_)
	{
		return GetBaseReward(list_[GetRandomIndex(list_)].m_Visual as cRewardBooster);
	}
	
	protected override void OnVisualDisable()
	{
		base.OnVisualDisable();
	}
	public int m_DupeStickerCurrencyOverride;

	///Whenever we are dealing with same stickers, however the player has completed the pet enjoyment, this is used whereby a little currency is awarded instead
	private cRewardBase GetRandomStickerDupeCurrencyOverride(List<CurrencyGroup> list_)
	{
		// m_DupeStickerCurrencyOverride is an index into the currency groups, not an amount.
		int rndVisualIndex = GetRandomIndex(list_[m_DupeStickerCurrencyOverride].m_Visuals);
		cRewardBase rewardBase = list_[m_DupeStickerCurrencyOverride].m_Visuals[rndVisualIndex].m_Visual;
		return GetBaseReward(rewardBase);
	}
	
	///Works out what the rating is based on internal calcs + cap limits, then once the correct sub currency_ is achieved for the predefined we do a ratio check on the visual option
	private cRewardBase GetRandomCurrency(List<CurrencyGroup> list_, int preDefinedIndex = -1)
	{
		int rndIndex = -1;
		int rndVisualIndex = -1;
		// Any exception in the pick, such as an index out of range, is logged with the indices
		// reached and turns into a null result. The caller checks for null.
		try
		{
			// A preDefinedIndex other than -1 skips the cap-aware roll, so it can pick a capped
			// currency.
			rndIndex = preDefinedIndex == -1 ? GetRandomCurrencyIndex(list_) : preDefinedIndex;
			rndVisualIndex = GetRandomIndex(list_[rndIndex].m_Visuals);
		
			cRewardBase rewardBase = list_[rndIndex].m_Visuals[rndVisualIndex].m_Visual;
			return GetBaseReward<cRewardBase>(rewardBase);
		}
		catch
		{
			if (list_ == null)
			{
				Debug.LogError("GetRandomCurrency failed badly; Null list, rndIndex:" + rndIndex + ", rndVisualIndex:" + rndVisualIndex);
			}
			else
			{
				Debug.LogError("GetRandomCurrency failed badly; List:" + list_.Count + ", rndIndex:" + rndIndex + ", rndVisualIndex:" + rndVisualIndex);
				return null;
			}
		}
		return null;
	}
	
	///We now overowl container data to get a final reward (pretty huge chunk of the game here)
	public void GenerateRandomReward(Transform parent, int groupIndex, eRewardGroup rewardType = eRewardGroup.Count, int preDefinedIndex = -1)
	{
		//basically this where we take group X (which could be the original, 1 back, 10 back) whose different rewardable colour and run through the chain of checks
		//i tried to organise according to groups e.g. sticker etc accordingly but also particular to the bonus falls
		List<cRewardBase> rewardList = GetRandomReward(groupIndex, rewardType, preDefinedIndex);

		///in the _very_ slightest case we find that none of the above chain of falls return anything, here we need to add a default for safety
		if (rewardList.Count == 0)
		{
			// With no reward and no default, nothing is shown; the context is switched to 0
			// instead.
			if (m_DefaultReward == null)
			{
				ElneRex.Main.Get<cContextManager>().SetContext(0);
				return;
			}
			else
			{
				Debug.LogWarning ("GenerateRandomReward had no reward, adding a default reward instead");
				rewardList.Add (GetBaseReward(m_DefaultReward));
			}
		}
		
		//finally we pass on the results to the top visual container, which is in charge of processing a good amount of the data
		m_ActiveReward = ((cRewardVisualRoot)m_VisualRoot).m_RewardAnimatedContainer;

		((cRewardVisualRoot)m_VisualRoot).SetRewardContainer(rewardList, parent.transform.position);
	}

	/// <summary>
	/// Rolls a reward type and currency index the way GetRandomReward does, without its sticker
	/// downgrades and without granting anything. subIndex is the currency index, or -1 when the
	/// type is not Currency.
	/// </summary>
	public cRewardManager.eRewardGroup PredicateNextReward(int rewardGroup, out int subIndex)
	{
		eRewardGroup rewardType;
		if (Main.Get<cStickerManager>().IsNewStickerAchieveable())
		{
			rewardType = (eRewardGroup)GetRandomIndex(m_ProbabilityGroups[rewardGroup].m_RewardGroups);
		}
		else
		{
			rewardType = GetRandomNonStickerIndex(m_ProbabilityGroups[rewardGroup].m_RewardGroups);
		}
		///Here we do a grab for our sub rewards
		if (rewardType == eRewardGroup.Currency)
		{
			subIndex = GetRandomCurrencyIndex(m_ProbabilityGroups[rewardGroup].m_CurrencyGroups);
		} else{
			subIndex = -1;
		}

		if(rewardType == eRewardGroup.Currency)
		{
			int highestLevel = ElneRex.Main.Get<cBackupManager>().RestoreHighLevel();
			cBoosterManager boosterManager = Main.Get<cBoosterManager> ();
			
			//we now check if grabbing any Boosters is even available (clear row/column/colour, clear piece) given the levels we have gotten which we check below
			//compare them with the game levels at time of writing
			switch(subIndex)
			{
				case (int)eBoosterType.ToggleInGameClearRow:
				if (highestLevel < boosterManager.GetUnlockLevel(eBoosterType.ToggleInGameClearRow))
				subIndex = 2;
				break;
				
				case (int)eBoosterType.ToggleInGameClearColumn:
				if (highestLevel < boosterManager.GetUnlockLevel(eBoosterType.ToggleInGameClearColumn))
				subIndex = 2;
				break;
				
				case (int)eBoosterType.ToggleInGameClearColour:
				if (highestLevel < boosterManager.GetUnlockLevel(eBoosterType.ToggleInGameClearColour))
				subIndex = 2;
				break;
				
				case (int)eBoosterType.ToggleInGameClearPiece:
				if (highestLevel < boosterManager.GetUnlockLevel(eBoosterType.ToggleInGameClearPiece))
				subIndex = 2;
				break;
			}
		}
		
		return rewardType;
	}

	/// <summary>
	/// Leaves out the three sticker entries at positions 0 to 2 and rolls only over the remaining
	/// share of 1. Example: sticker ratios 0.2, 0.1, 0.1 leave a roll in 0..0.6.
	/// </summary>
	private cRewardManager.eRewardGroup GetRandomNonStickerIndex(List<RewardGroup> originalList)
	{
		//remove the sticker ratings from the total
		float weight = 1 - originalList[0].GetRatio() - originalList[1].GetRatio() - originalList[2].GetRatio();	
		int finalIndex = 0; 
		float roll = Random.Range(0f, weight);
		
		for (int i = 0; i < originalList.Count; i++)
		{
			if (i == 0 || i == 1 || i == 2)
				continue;

			roll -= originalList[i].GetRatio();
			if (roll <= 0f)
			{
				return (cRewardManager.eRewardGroup)i;
			}
			
			if (originalList[i].GetRatio() > 0)
			{
				finalIndex = i;
			}
		}
		
		return (cRewardManager.eRewardGroup)finalIndex;
	}

	///makes more code readable; grabs the alternative sticker trash can rewards
	private List<cRewardBase> GetRandomReward(int rewardGroup, eRewardGroup rewardType, int preDefinedIndex)
	{
		///pretty dense here but this chain just tows up some trash can rewards, and is extendible to take:
		///1) sticker group templating - assign if any particular given sticker
		///2) alternative trash can awards - as above
		///3) alternative variations e.g. gained on the second or so bubbles land - when setting rewardType accordingly
		List<cRewardBase> workingList = new List<cRewardBase>();
		///here check we are dealing with fixed rewards _only_ then skip everything
		if (!GetFixedReward(ref workingList))
		{
			// Reached only when no fixed reward applies. Three weighted sticker draws follow.
			// amountOfRewards counts the distinct ones, which fill slots 0 up to amountOfRewards -
			// 1.
			int amountOfRewards = 0;
			cRewardStickerBundle[] bundleTemplates_ = new cRewardStickerBundle[3];
			int[] bundleStickersIndex_ = new int[3] { -1, -1, -1 };
			int level = ElneRex.Main.Get<cBackupManager>().RestoreHighLevel();
			
			//we do a 3 for loop properly check te trash can bonus falls; 
			for(int i = 0; i < 3; i++)
			{
				// A draw that finds nothing, or repeats an earlier slot, leaves amountOfRewards
				// unchanged, so the next draw overwrites the same slot.
				bundleTemplates_[amountOfRewards] = ElneRex.Main.Get<cStickerManager>().GetWeightedRandomSticker(level, out bundleStickersIndex_[amountOfRewards]);
				if (bundleStickersIndex_[amountOfRewards] > -1)
				{
	
					//here we check to see if might be the same content back to back and quit the alloc for the microsecond we need
					for(int j = 0; j < amountOfRewards; j++)
					{     	
						if (bundleStickersIndex_[amountOfRewards] == bundleStickersIndex_[j] && bundleTemplates_[amountOfRewards] == bundleTemplates_[j])
							break;
						
						if (j == amountOfRewards - 1) //we were on the last index and nothing, add it to the list as we have checked
						{
							amountOfRewards ++;
							break;
						}
					}
					// The inner loop does not run before the first distinct draw, so that draw is
					// counted here.
					amountOfRewards = amountOfRewards == 0 ? 1 : amountOfRewards;
				}
			}
			
			// Only an unset rewardType is rolled; a type passed in is used as given.
			if (rewardType == eRewardGroup.Count)
			{
				if (ElneRex.Main.Get<cStickerManager>().IsNewStickerAchieveable())
				{
					rewardType = (eRewardGroup)GetRandomIndex(m_ProbabilityGroups[rewardGroup].m_RewardGroups);
					// Only group 0 downgrades when too few distinct stickers were drawn. The
					// checks run in sequence, so a pack with one distinct sticker ends as a
					// single. With none at all, the duplicate-sticker currency is given and
					// rewardType becomes Count, so the switch below adds nothing more.
					if (rewardGroup == 0) 
					{
						//when we dont have enough we set different indexes to handle it
						if (rewardType == eRewardGroup.StickerPack && amountOfRewards < 3)
							rewardType = eRewardGroup.StickerDouble;
						
						if (rewardType == eRewardGroup.StickerDouble && amountOfRewards < 2)
							rewardType = eRewardGroup.StickerSingle;
						
						if (rewardType == eRewardGroup.StickerSingle && amountOfRewards < 1)
						{
							rewardType = eRewardGroup.Count;
							workingList.Add (GetRandomStickerDupeCurrencyOverride(m_ProbabilityGroups[rewardGroup].m_CurrencyGroups));
						}
					}
				} else {
					rewardType = GetRandomNonStickerIndex(m_ProbabilityGroups[rewardGroup].m_RewardGroups);
				}
			}
			
			// Records Count when the duplicate-sticker currency was used.
			m_LastReward = rewardType;
			
			///preDefinedIndex basically is for setting preshaped rewards e.g. when they specifically need to be given a bonus
			switch (rewardType)
			{
				case eRewardGroup.Currency:
					cRewardBase currencyReward = GetRandomCurrency(m_ProbabilityGroups[rewardGroup].m_CurrencyGroups, preDefinedIndex);
					if (currencyReward != null)
						workingList.Add(currencyReward);
					break;
				case eRewardGroup.StickerDouble:
					// Only the first sticker given shows the pack name.
					workingList.Add (ElneRex.Main.Get<cStickerManager>().GiveSpecificSticker(bundleTemplates_[0], bundleStickersIndex_[0], "Bubble Screen", true));
					workingList.Add (ElneRex.Main.Get<cStickerManager>().GiveSpecificSticker(bundleTemplates_[1], bundleStickersIndex_[1], "Bubble Screen", false));
					break;
				case eRewardGroup.StickerPack:
					workingList.Add (ElneRex.Main.Get<cStickerManager>().GiveSpecificSticker(bundleTemplates_[0], bundleStickersIndex_[0], "Bubble Screen", true));
					workingList.Add (ElneRex.Main.Get<cStickerManager>().GiveSpecificSticker(bundleTemplates_[1], bundleStickersIndex_[1], "Bubble Screen", false));
					workingList.Add (ElneRex.Main.Get<cStickerManager>().GiveSpecificSticker(bundleTemplates_[2], bundleStickersIndex_[2], "Bubble Screen", false));
					break;
				case eRewardGroup.StickerSingle:
					workingList.Add (ElneRex.Main.Get<cStickerManager>().GiveSpecificSticker(bundleTemplates_[0], bundleStickersIndex_[0], "Bubble Screen", true));
					break;
			}
		}
		return workingList;
	}

	///Fulfills predefined rewards here, if argument is listed as true and the visual root value is assigned (pulled from file), is accommodating any given amount of available spot rewards (other than marquee)
	private bool GetFixedReward(ref List<cRewardBase> rewardList)
	{
		// Returns true only when fixed rewards replace the random roll. Pending rewards have
		// m_PuzzleLevel in (achieved, current]. Example: achieved 4 and current 7 take levels 5, 6
		// and 7.
		if (rewardList == null)
			return false;	
		
		cRewardVisualRoot visualRoot = m_VisualRoot as cRewardVisualRoot;
		if (visualRoot == null)
			return false;
		
		//here we grab out punchy level data so as to match up with our puzzle level progress. We then check to make sure this has already been done		
		int currentLevel_ = ElneRex.Main.Get<cLevelManager>().m_LevelToLoad;
		int achievedLevel_ = ElneRex.Main.Get<cBackupManager>().RestoreFixedRewards();
		// Fixed rewards up to this level were already handed out.
		if (achievedLevel_ >= currentLevel_)
			return false;
		
		//grabbing all the fixed rewards between the achieved and the current level
		List<cRewardVisualRoot.FixedReward> rewardBundle = visualRoot.m_FixedRewards.FindAll(x => x.m_PuzzleLevel <= currentLevel_ && x.m_PuzzleLevel > achievedLevel_);
		
		//basic return checks and a final store of the relevant stickers
		if (rewardBundle == null)		
			return false;
		
		if (rewardBundle.Count == 0)		
			return false;
		
		cStickerManager stickerManager = Main.Get<cStickerManager>();
		if (stickerManager == null)		
			return false;
		
		///we now grab whichever recorded stickers we have gained yet (not registered to the award as yet in-game)
		int bundleLenghtsToReward = rewardBundle.Count;
		for (int i = 0; i < rewardBundle.Count; i ++)
		{
			cRewardStickerBundle bundleTemplate = rewardBundle[i].m_RewardTemplate as cRewardStickerBundle;
			if (bundleTemplate != null)
			{
				//if any of these stickers dont fit the category or are completed already we ignore
				if (ElneRex.Main.Get<cPetManager>().IsPetComplete(bundleTemplate.m_PetIndex))
					continue;
				
				// Stickers already owned are not given again and lower the count. If every pending
				// reward was an owned sticker, the method returns false and nothing is backed up.
				if (stickerManager.GetVisualRoot().GotSticker(bundleTemplate.m_PetIndex, rewardBundle[i].m_StickerID))
				{
					bundleLenghtsToReward--;				
					continue;
				}	
				//lastly we will give the player the stickers which are sorted by and/or regular singular means
				rewardList.Add( stickerManager.GiveSticker(bundleTemplate, rewardBundle[i].m_StickerID, "Bubble Screen"));
			}
			else
			{
				rewardList.Add(GetBaseReward(rewardBundle[i].m_RewardTemplate));
			}
		}
		
		if (bundleLenghtsToReward <= 0)
			return false;
		
		//with the now exported data we hold, we backup once more to prevent variants of the same reward returned
		ElneRex.Main.Get<cBackupManager>().BackupFixedRewards(currentLevel_);
		return true;
	}

	public List<ProbabilityGroup> m_ProbabilityGroups;
	private cRewardAnimatedContainer m_ActiveReward;
	
	public cRewardBase m_DefaultReward;
    
}
