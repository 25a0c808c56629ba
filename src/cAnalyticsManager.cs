/*
 * Turns game, store, social and gifting events into named analytics events sent through
 * m_Interface. Start hooks its handlers onto static events of the store library and other
 * managers, and OnDestroy detaches the same set; other code calls its public methods directly.
 * Most events carry a play-time bucket from GetTimePlayedCategory and data read from other
 * managers through Main.Get. A store purchase is logged twice: the direct handler logs it, then
 * raises a static after-purchase action whose handler logs a second event. State kept between
 * calls is a queued not-enough-currency record and, through the backup manager, which FTUE stages
 * and levels were already logged.
 */
using UnityEngine;
using System.Collections.Generic;
using ElneRex;
using System;
using Soomla.Store;
using ElneRex.ZendeNor;
using ElneRex.Store;
using ElneRex.Gifting;

public class cAnalyticsManager : cBaseManager
{
	#region INTERFACE

	public AnalyticsInterface m_Interface;

	#endregion

	#region MEMBERS

	/// <summary>
	/// Buckets the total play time into a label by finding the first limit it is below; the labels
	/// treat the limits as seconds. A total of 45 passes 15 and 30 and stops at 60, index 2, giving
	/// "30-60 seconds". Anything at or above 259200 runs the loop out to index 23, "3+ days", which
	/// is why there is one more name than limit.
	/// </summary>
	public string GetTimePlayedCategory()
	{
		long totalPlayTime = Main.Get<cBackupManager>().GetTotalPlayTime();

		long[] definingLimits = new long[]{ 15, 30, 60, 120, 180, 240, 300, 600, 900, 1200, 1800, 2700, 3600, 7200, 14400, 21600, 28800, 36000, 54000, 72000, 86400, 172800, 259200 };
		string[] categoryNames = new string[]{"< 15 seconds", "15-30 seconds", "30-60 seconds", "1-2 mins", "2-3 mins", "3-4 mins", "4-5 mins", 
			"5-10 mins", "10-15 mins", "15-20 mins", "20-30 mins", "30-45 mins", "45-60 mins", 
			"1-2 hours", "2-4 hours", "4-6 hours", "6-8 hours", "8-10 hours", "10-15 hours", "15-20 hours", "20-24 hours",
			"1-2 days", "2-3 days", "3+ days"
		};
		
		int index = 0;
		for(; index < definingLimits.Length; index++)
		{
			if(totalPlayTime < definingLimits[index])
				break;
		}

		return categoryNames[index];
	}

	/// <summary>
	/// Empty means no not-enough-currency event is queued; QueueNotEnoughCurrency fills it and
	/// NotEnoughCurrency empties it again.
	/// </summary>
	private string m_NotEnoughCurrencyPurchaseType = string.Empty;
	/// <summary>
	/// Balance read from GetValue(2) when the event was queued, compared with the balance at the
	/// time NotEnoughCurrency runs.
	/// </summary>
	private int m_NotEnoughCurrencyStartingCash;

	#endregion

	#region HELPERS

	/// <summary>
	/// Each subscription here has a matching removal in OnDestroy, because a static event keeps a
	/// reference to the handler, and through it to this instance, after the instance is destroyed.
	/// </summary>
	void Start()
	{
		cFacebookManager.OnShareStorySuccess += OnShareSuccess;
		cFacebookManager.OnFBFirstEverLoginSuccess += LogInFirstTimeFacebook;
		cNativeSocialManager.OnFirstEverAuthenticatedSuccess += LogInfirstTimeNativeService;

		StoreEvents.OnMarketPurchase += onMarketPurchase;
		StoreEvents.OnItemPurchased += onItemPurchased;
		cFatStoreManager.OnGiveCurrencyForFree += GiveCurrencyForFree;
		cFatStoreManager.OnGiveItemForFree += GiveItemForFree;
		StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted;
		StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
		StoreEvents.OnUnexpectedStoreError += onUnexpectedStoreError;

		cGiftManager.OnGiftSentSocialInteraction += onGiftSocialInteraction;

		OnAfterMarketPurchaseEvent += onAfterMarketPurchaseEvent;
		OnAfterItemPurchasedEvent += onAfterItemPurchasedEvent;
	}

	void OnDestroy()
	{
		cFacebookManager.OnShareStorySuccess -= OnShareSuccess;
		cFacebookManager.OnFBFirstEverLoginSuccess -= LogInFirstTimeFacebook;
		cNativeSocialManager.OnFirstEverAuthenticatedSuccess -= LogInfirstTimeNativeService;

		StoreEvents.OnMarketPurchase -= onMarketPurchase;
		StoreEvents.OnItemPurchased -= onItemPurchased;
		cFatStoreManager.OnGiveCurrencyForFree -= GiveCurrencyForFree;
		cFatStoreManager.OnGiveItemForFree -= GiveItemForFree;
		StoreEvents.OnMarketPurchaseStarted -= onMarketPurchaseStarted;
		StoreEvents.OnMarketPurchaseCancelled -= onMarketPurchaseCancelled;
		StoreEvents.OnUnexpectedStoreError -= onUnexpectedStoreError;

		cGiftManager.OnGiftSentSocialInteraction -= onGiftSocialInteraction;

		OnAfterMarketPurchaseEvent -= onAfterMarketPurchaseEvent;
		OnAfterItemPurchasedEvent -= onAfterItemPurchasedEvent;

	}

	/// <summary>
	/// Logs the "First Init" FTUE stage; FTUEFlow sends it only if the backup has not recorded that
	/// stage yet.
	/// </summary>
	protected override void OnInitialise ()
	{
		FTUEFlow("First Init");
	}

	/// <summary>
	/// Casts the integer ID onto eLogEvent; IDs with no case, and LevelProgression, log nothing
	/// here.
	/// </summary>
	public void TriggerLogEvent(int eventID, int param)
	{
		switch((eLogEvent)eventID)
		{
			case eLogEvent.Results:
				{
					Results();
					break;
				}
			case eLogEvent.LevelProgression:
				{
					break;
				}
			case eLogEvent.Pet_Unlocked:
				{
					PetUnlocked(param);
					break;
				}
			case eLogEvent.Pet_Purchased:
				{
					PetPurchased(param);
					break;
				}
			case eLogEvent.QuitLevel:
				{
					// Quitting logs the quit event and then clears the uncompleted-attempts count
					// in the backup.
					Main.Get<cAnalyticsManager>().QuitLevel();
					Main.Get<cBackupManager>().ResetUncompletedAttempts();
					break;
				}
		}
	}

	// Soomla

	void onMarketPurchaseStarted(PurchasableVirtualItem pvi) 
	{
		//Type: STARTED, Soomla ID = pvi.ItemId
		LogEvent("Soomla Validation", new string[]{
			"Type","STARTED", "STARTED", pvi.ItemId
		});
	}

	void onMarketPurchaseCancelled(PurchasableVirtualItem pvi) 
	{
		//Type: CANCELLED, Soomla ID= pvi.ItemId
		LogEvent("Soomla Validation", new string[]{
			"Type","CANCELLED", "CANCELLED", pvi.ItemId
		});
	}
	
	/// <summary>
	/// Logs the completed store purchase, then raises OnAfterMarketPurchaseEvent so that an "In-App
	/// Purchase" event is logged as well.
	/// </summary>
	void onMarketPurchase(PurchasableVirtualItem pvi, string purchaseToken, Dictionary<string, string> dict) 
	{
		//Type: COMPLETED, Soomla ID = pvi.ItemId
		LogEvent("Soomla Validation", new string[]{
			"Type","COMPLETED", "COMPLETED", pvi.ItemId
		});

		string itemType = "Other";
		string itemName = pvi.ItemId;
		int amountReceived = 0;
				
		// Only an item whose exact runtime type is VirtualCurrencyPack counts as currency;
		// anything else reports type "Other" with 0 received and logs no received currency.
		if(pvi.GetType() == typeof(VirtualCurrencyPack))
		{
			VirtualCurrencyPack currencyPack = (VirtualCurrencyPack)pvi;
			itemType = currencyPack.CurrencyItemId;
			amountReceived = currencyPack.CurrencyAmount;
			RecievedCurrency(itemType, amountReceived, "In-App Purchase");
		}

		OnAfterMarketPurchaseEvent.Invoke(itemType, itemName, amountReceived);
	}
	
	/// <summary>
	/// Error code 1 is logged as a connection entry marked "Allowed"; any other code is logged with
	/// its number as text.
	/// </summary>
	void onUnexpectedStoreError(int errorCode) 
	{
		if(errorCode == 1)
		{
			LogEvent("Soomla Validation", new string[]{
				"Type","VERIFICATION CONNECTION", "VERIFICATION CONNECTION", "Allowed"
			});
		}
		else
		{
			LogEvent("Soomla Validation", new string[]{
				"Type","VERIFICATION ERROR", "VERIFICATION ERROR", errorCode.ToString()
			});
		}
	}

	/// <summary>
	/// Logs an item given without payment, labelled by its store category where one exists; bSilent
	/// skips the log entirely and nothing else happens.
	/// </summary>
	void GiveItemForFree(string soomlaID, string why, bool bSilent = false)
	{
		//Retrieve Item 
		PurchasableVirtualItem item = (PurchasableVirtualItem)StoreInfo.GetItemByItemId(soomlaID);
		//Payload SoomlaID
		string type = soomlaID;
		//If it is an upgrade, dig deeper
		if(item.GetType() == typeof(UpgradeVG))
		{
			// An upgrade is looked up by the good it upgrades, so it is labelled with that good's
			// category.
			type = ((UpgradeVG)item).GoodItemId;
		}
		
		VirtualCategory category = StoreInfo.GetCategoryForVirtualGood(type);
		if(category != null)
		{
			type = category.Name;
		}

		// With category "Boosters" and ID "x" this gives "Boosters - x"; with no category and no
		// upgrade, the ID appears on both sides.
		string gotten = type + " - " + soomlaID;

        if (!bSilent)
        {
			LogEvent("Free IG Item", new string[]{
                "Type", why, why, gotten
            });
        }
	}
	
	void RecievedCurrency(string currencyId, int amount, string why)
	{
		//Type: <Currency Name>| Value: <Amount> | <Reason>
		string title = "Recieved IGC - " + currencyId;
		LogEvent(title, (double)amount, new string[]{
			"Type", why
		});
	}

	/// <summary>
	/// A free grant is logged both as Free IGC and, through RecievedCurrency, as Recieved IGC, so
	/// the received totals include free grants.
	/// </summary>
	void GiveCurrencyForFree(string currencyId, int amount, string why)
	{
		//Type: <Currency Name>| Value: <Amount> | <Reason>
		string title = "Free IGC - " + currencyId;
		LogEvent(title, (double)amount, new string[]{
			"Type", why
		});
		
		RecievedCurrency(currencyId, amount, why);
	}


	void onItemPurchased(PurchasableVirtualItem pvi, string payload) 
	{
		// Only items bought with a virtual item are logged here; other purchase types are ignored
		// by this handler.
		if(pvi.PurchaseType is PurchaseWithVirtualItem)
		{
			string type = pvi.ItemId;
			//If it is an upgrade, dig deeper
			if(pvi is UpgradeVG)
			{
				type = ((UpgradeVG)pvi).GoodItemId;
			}
			VirtualCategory category = StoreInfo.GetCategoryForVirtualGood(type);
			if(category != null)
			{
				type = category.Name;
			}
			
			// Amount is the price paid and TargetItemId the item paid with, so the title names the
			// spent currency and the event's sum is the price.
			int amount = ((PurchaseWithVirtualItem)pvi.PurchaseType).Amount;
			string item =((PurchaseWithVirtualItem)pvi.PurchaseType).TargetItemId;
			//'Value: x' will be <Amount>
			string value = "Virtual Purchase - " + item; //Virtual Purchase - <Currency Type>
			// 'Type:<purchasableCategory>' will be <Upgrade> or <Level up> etc.
			//'Bought' will be <itemName>
			LogEvent(value, (double)amount, new string[]{
				"Type", type, type, pvi.ItemId,
				"Time", GetTimePlayedCategory()
			});

			// The same spend is also logged as Spent IGC, then the after-purchase action fires so
			// lifeline purchases get their own event.
			LogSpentMoneyEvent(item, amount, type);

			OnAfterItemPurchasedEvent.Invoke(pvi);
		}
	}

	void LogInFirstTimeFacebook()
	{
		OnLogInSocialFirstTime("Facebook");
	}

	void LogInfirstTimeNativeService()
	{
		// The event's type uses whatever name the native social agent reports.
		OnLogInSocialFirstTime(cNativeSocial.Agent.SocialName);
	}
	
	void OnLogInSocialFirstTime(string socialName)
	{
		//Type
		//Highest Level – XX
		LogEvent("Social", 
		         new string[]
		         {
			"Type", socialName,
			"Highest Level - " + socialName, Main.Get<cBackupManager>().RestoreHighLevel().ToString(),
			"Time", GetTimePlayedCategory()
		});
	}

	void OnShareSuccess()
	{
		LogEvent("Social", new string[]
		         {
			"Facebook Interaction", "Share",
			"Time", GetTimePlayedCategory()
		});
	}

	void onGiftSocialInteraction(string giftItemId, int amountGiven)
	{
		LogEvent("Social Interaction", amountGiven, new string[]{
			"Facebook Interaction", giftItemId,
			"Location", "Map",
			"Time", GetTimePlayedCategory()
		});
	}

	/// <summary>
	/// Both actions start as empty lambdas so Invoke works with no subscriber; being static, they
	/// are shared by all instances, and each instance adds its own handler in Start.
	/// </summary>
	protected static Action<string, string, int> OnAfterMarketPurchaseEvent = (string a, string b, int c) => { };

	protected static Action<PurchasableVirtualItem> OnAfterItemPurchasedEvent = (PurchasableVirtualItem a) => { };

	#endregion

	#region LOGGING MAIN CALLS

	/// <summary>
	/// Events without a sum go to the interface's general LogEvent.
	/// </summary>
	private void LogEvent(string eventName, params string[] args)
	{
		m_Interface.LogEvent(eventName, args);
	}

	/// <summary>
	/// Events with a sum go to Flurry without it and to Countly with a count of 1 and the sum.
	/// Callers passing an int, as onGiftSocialInteraction does, land here by implicit int-to-double
	/// conversion.
	/// </summary>
	private void LogEvent(string eventName, double sum, params string[] args)
	{
		m_Interface.LogEventFlurry(eventName, args);
		m_Interface.LogEventCountly(eventName, 1, sum, args);
	}

	void LogSpentMoneyEvent(string currencyName, int amount, string reason)
	{
		//Type: <Currency Name>| Value: <Amount> | <Reason>
		string title = "Spent IGC - " + currencyName;
		LogEvent(title, (double)amount, new string[]{
			"Type", reason
		});
	}

	private void LogEventBegin(string eventName, params string[] args)
	{
		m_Interface.LogEventBegin(eventName, args);
	}

	private void LogEventEnd(string eventName, params string[] args)
	{
		m_Interface.LogEventEnd(eventName, args);
	}

	private void LogEventFlurry(string eventName, params string[] args)
	{
		m_Interface.LogEventFlurry(eventName, args);
	}

	private void LogEventFlurryBegin(string eventName, params string[] args)
	{
		m_Interface.LogEventFlurryBegin(eventName, args);
	}

	private void LogEventFlurryEnd(string eventName, params string[] args)
	{
		m_Interface.LogEventFlurryEnd(eventName, args);
	}

	private void LogEventCountly(string eventName, int count, double sum, params string[] args)
	{
		m_Interface.LogEventCountly(eventName, count, sum, args);
	}

	/// <summary>
	/// Reached only through OnAfterMarketPurchaseEvent; currencyReceived is 0 for non-currency
	/// purchases, so their sum is 0.
	/// </summary>
	void onAfterMarketPurchaseEvent(string itemType, string itemName, int currencyReceived)
	{
		//Type
		//Time
		//Level: [x]
		LogEvent("In-App Purchase", currencyReceived, new string[]
		         {
			"Type", itemType,
			"Time", GetTimePlayedCategory(),
			"Level", Main.Get<cBackupManager>().RestoreHighLevel().ToString()
		});
	}

	void onAfterItemPurchasedEvent(PurchasableVirtualItem pvi)
	{
		if (pvi == null) //This is actually required...
			return;

		// Lifelines are recognised by a "lifeline_" substring in the item ID and logged against
		// the level held in m_LevelToLoad.
		if(pvi.ItemId.Contains("lifeline_"))
		{
			//Level
			int level = Main.Get<cLevelManager>().m_LevelToLoad;
			LogEvent("Lifeline", new string[]
			{
				"Level", level.ToString(),
				"Time", GetTimePlayedCategory()
			});
		}
	}

	public void LevelProgression(int level)
	{
		LogEvent("Progression", new string[]{
			"Level", level.ToString(),
			"Time", GetTimePlayedCategory()
		});
	}
	
	public void PetUnlocked(int petID)
	{
		LogEvent("Pets", new string[]{
			"Type", "Unlocked",
			"Unlocked", Main.Get<cPetManager>().GetPetTemplate(petID).m_UniqueName,
			"Time", GetTimePlayedCategory()});
	}

	public void PetPurchased(int petID)
	{
		LogEvent("Pets", new string[]{
			"Type", "Purchased",
			"Purchased", Main.Get<cPetManager>().GetPetTemplate(petID).m_UniqueName,
			"Time", GetTimePlayedCategory()});
	}

	public void PetPurchasedWithTokens(int petID)
	{
		LogEvent("Pets", new string[]{
			"Type", "Purchased-Tokens",
			"Purchased-Tokens", Main.Get<cPetManager>().GetPetTemplate(petID).m_UniqueName,
			"Time", GetTimePlayedCategory()});
	}

    public void QuitLevel()
    {
		int level = Main.Get<cLevelManager>().m_LevelToLoad;
		int movesRemaining = Main.Get<cLevelObjective>().m_MovesRemaining;
        LogEvent("Quit Level", new string[]{
            "Level", level.ToString(),
			"Moves Remaining", movesRemaining.ToString(),
            "Time", GetTimePlayedCategory()
        });
    }

	/// <summary>
	/// Uses the same "Quit Level" name but with a "ForceQuit Level" key and the level passed in,
	/// rather than one read from the level manager.
	/// </summary>
	public void TidyUpQuit(int nLevel)
	{
		LogEvent("Quit Level", new string[]{
			"ForceQuit Level", nLevel.ToString(),
			"Time", GetTimePlayedCategory()
		});
	}

    public void CollectRewardPressed()
    {
		int level = Main.Get<cLevelManager>().m_LevelToLoad;
		LogEvent("Stars Collect", new string[]{
			"Type", "Clicked",
			"Level", level.ToString(),
			"Time", GetTimePlayedCategory()
		});
    }

    public void CollectRewardIgnored()
    {
		int level = Main.Get<cLevelManager>().m_LevelToLoad;
		LogEvent("Stars Collect", new string[]{
			"Type", "Ignored",
			"Level", level.ToString(),
			"Time", GetTimePlayedCategory()
		});
    }

	/// <summary>
	/// Logs a level result. A result counts as first-time only if the level was never marked played
	/// and nothing remains to do; only then is the level marked played, the fuller event sent and
	/// progression logged.
	/// </summary>
	public void Results()
	{
		int levelCompleted = Main.Get<cLevelManager>().m_LevelToLoad;

		// alreadyPassed is fixed here, before a failed attempt clears firstTime, so it reflects
		// only the saved played state.
		bool firstTime = !Main.Get<cBackupManager>().RestoreLevelPlayed(levelCompleted); 
		bool alreadyPassed = !firstTime;

		int currentScore = Main.Get<cPuzzleManager>().ScoreManager.GetCurrentScore(true);
		int starsEarned = Main.Get<cLevelObjective>().GetStarsForScore(currentScore);

		string equippedPet = "none";
		cPet equippedPetInstance = Main.Get<cPetManager>().GetActivePetInstance();
		if(equippedPetInstance != null)
		{
			equippedPet = equippedPetInstance.m_UniqueName;
		}

		int lifelineUsed = Main.Get<cBoosterManager>().GetBoostUses(eBoosterType.LifelineExtraMoves);
		int booster1used = Main.Get<cBoosterManager>().GetBoostUses(eBoosterType.ToggleInGameClearPiece);
		int booster2used = Main.Get<cBoosterManager>().GetBoostUses(eBoosterType.ToggleInGameClearColour);
		int booster3used = Main.Get<cBoosterManager>().GetBoostUses(eBoosterType.ToggleInGameClearColumn);
		int booster4used = Main.Get<cBoosterManager>().GetBoostUses(eBoosterType.ToggleInGameClearRow);
		int booster5used = Main.Get<cBoosterManager>().GetBoostUses(eBoosterType.ToggleInGameShuffle);

		int remainingObjectives = 0;

		// On a boss level the boss's health stands in for the count of remaining objectives.
		if(Main.Get<cLevelObjective>().IsBossLevel())
		{
			remainingObjectives = Main.Get<cLevelObjective>().GetBossHealth();
		}
		else
		{
			remainingObjectives = Main.Get<cLevelObjective>().GetTotalRemainingObjectives();
		}
		// Any remaining objective means the level was not beaten, so stars are reported as 0 and
		// the attempt is not treated as first-time.
		if(remainingObjectives > 0)
		{
			starsEarned = 0;
			firstTime = false;
		}
		if(firstTime)
		{
			Main.Get<cBackupManager>().SetLevelPlayed(levelCompleted); 
		}

		int movesRemaining = Main.Get<cLevelObjective>().GetMovesRemainingAtEnd();

		Main.Get<cBackupManager>().SetLastLevelPlayed(levelCompleted);
		Main.Get<cBackupManager>().ResetUncompletedAttempts();

		// The level is zero-padded to three digits; level 7 gives "Results - 007".
		string name = "Results - " + levelCompleted.ToString("000");

		if(firstTime)
		{
				int attempts = Main.Get<cBackupManager>().RestoreLevelAttempts(levelCompleted);
				LogEvent(name, new string[]{
					"Obj Remaining", remainingObjectives.ToString(),  
					"Stars Earned", starsEarned.ToString(), 
					"Boost 1 Used", booster1used.ToString(),
					"Boost 2 Used", booster2used.ToString(),
					"Boost 3 Used", booster3used.ToString(),
					"Boost 4 Used", booster4used.ToString(),
					"Boost 5 Used", booster5used.ToString(),
					"Attempts", attempts.ToString(),
					"Time Taken", GetTimePlayedCategory(),
					"Lifelines Used", lifelineUsed.ToString(),
					"Pet Equipped", equippedPet,
					"Moves Remaining", movesRemaining.ToString(),
					"Already Passed", alreadyPassed?"Yes":"No"
				});
				LevelProgression(levelCompleted);

				// Levels up to 10 also log an FTUE stage; level 3 gives "lvl3 - complete".
				if(levelCompleted <= 10)
					FTUEFlow("lvl" + levelCompleted.ToString() + " - complete");
		}
		else
		{
			LogEvent(name, new string[]{
				"Obj Remaining", remainingObjectives.ToString(),  
				"Stars Earned", starsEarned.ToString(), 
				"Boost 1 Used", booster1used.ToString(),
				"Boost 2 Used", booster2used.ToString(),
				"Boost 3 Used", booster3used.ToString(),
				"Boost 4 Used", booster4used.ToString(),
				"Boost 5 Used", booster5used.ToString(),
				"Lifelines Used", lifelineUsed.ToString(),
				"Pet Equipped", equippedPet,
				"Moves Remaining", movesRemaining.ToString(),
				"Already Passed", alreadyPassed?"Yes":"No"
			});
		}
	}

	public void RealCurrencyPurchase(string packID)
	{
		LogEvent("In-App Purchase", new string[]{
			"Type", "Coins", 
			"Coins", packID,
			"Time", GetTimePlayedCategory()
		});
	}

	public void InGameCurrencyPurchase(string purchasableType, string information)
	{
		LogEvent("Virtual Purchase - Coins", new string[]{
			"Type", purchasableType, 
			purchasableType, information
		});
	}

	public void InGameCurrencyFree(string reason)
	{
		LogEvent("Free IGC - Coins", new string[]{
			"Type", reason
		});
	}

	/// <summary>
	/// The second key is Purchased or Ignored, and its value is "type - name".
	/// </summary>
	public void SuggestedPurchaseTracking(bool purchased, string itemType, string itemName)
	{
		string purchasedType = "Purchased";
		if(purchased == false)
		{
			purchasedType = "Ignored";
		}
		
		LogEvent("Suggested Purchase", new string[]{
			"Type", itemType,
			purchasedType, itemType + " - " + itemName,
			"Time", GetTimePlayedCategory()
		});
	}

	/// <summary>
	/// Only the first call is recorded until NotEnoughCurrency clears the type, so repeated
	/// shortfalls keep the first item name and starting balance.
	/// </summary>
	public void QueueNotEnoughCurrency()
	{
		string nonEnoughPurchaseType = cFatStoreManager.GetInstance().GetLastPurchaseItemName();
		if(m_NotEnoughCurrencyPurchaseType.Equals(string.Empty))
		{
			m_NotEnoughCurrencyPurchaseType = nonEnoughPurchaseType;
			m_NotEnoughCurrencyStartingCash = Main.Get<cCurrencyManager>().GetValue(2);
		}
	}

	public void NotEnoughCurrency()
	{
		string purchasedType = "Coins - Purchased";
		// If the balance has not risen since queueing, the shortfall counts as cancelled: starting
		// at 50, a balance of 50 gives Cancelled and 550 gives Purchased.
		if(m_NotEnoughCurrencyStartingCash >= Main.Get<cCurrencyManager>().GetValue(2))
		{
			purchasedType = "Coins - Cancelled";
		}

		LogEvent("Not Enough Currency", new string[]{
			"Type", "Coins",
			purchasedType, m_NotEnoughCurrencyPurchaseType,
			"Time", GetTimePlayedCategory()
		});

		// Clears the out-of-money flag and the queued type so the next shortfall is recorded
		// afresh.
		Main.Get<cCurrencyManager>().m_OutOfMoney = false;
		m_NotEnoughCurrencyPurchaseType = string.Empty;
	}

	public void CustomSuggestedPurchasePopup(bool purchased, string popupName)
	{
		string purchasedType = "Purchased";
		if(purchased == false)
		{
			purchasedType = "Ignored";
		}
		
		LogEvent("Custom Purchase Popup", new string[]{
			"Type", popupName,
			purchasedType, popupName,
			"Time", GetTimePlayedCategory()
		});
	}
	
	public void RateMe(string result)
	{
		LogEvent("Rate Me", new string[]{
			"Action", result
		});
	}

	public void AcceptLocalNotification(string result)
	{
		LogEvent("LocalNotification", new string[]{
			"Action", result
		});
	}

	public void GoToInviteFriends(string result)
	{
		LogEvent("Invite Friend", new string[]{
			"Action", result
		});
	}

	public void SocialLogin(double currencyAwarded)
	{
		LogEvent("Social Login", currencyAwarded, new string[]{
			"Type", "Facebook",
			"Time", GetTimePlayedCategory()
		});
	}

	/// <summary>
	/// Each stage name is logged once: the backup records it after logging, and later calls with
	/// that name return early.
	/// </summary>
	public void FTUEFlow(string stageName)
	{
		//If they have already gone through this step, stop - this can now happen due to uninstalling
		if(Main.Get<cBackupManager>().RestoreFTUE(stageName))
			return;

		LogEvent("FTUE", new string[]{
			"Stage", stageName
		});

		//Backup the FTUE
		Main.Get<cBackupManager>().BackupFTUE(stageName);
	}

	public void LevelXMLError(string fileName, string error)
	{
		// Level file errors carry the bundle version that RalsaTro reports.
		string bundleVersion = RalsaTro.GetInstance().GetBundleVersion();
		LogEvent("Level", new string[]
		         {
			fileName,
			"Error Type", error,
			"Game Version", bundleVersion
		});
	}
	#endregion
}
