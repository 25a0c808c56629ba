using UnityEngine;
using Soomla;
using Soomla.Store;
using Soomla.Sync;
using ElneRex;
using ElneRex.Store;
using ElneRex.SocialUtilities;
using ElneRex.ZendeNor;

[RequireComponent(typeof(cFatStoreManager))]
public class StoreEventHandler_ConflictResolver : MonoBehaviour
{
    public enum eConflictStrategy
    {
        SOOMLA_DEFAULT = 0,
        NO_SYNCING,
        SYNC_ONLY_WHEN_CONNECTED_TO_FB,
        CUSTOM
    }

    public eConflictStrategy m_ConflictStrategy = eConflictStrategy.SOOMLA_DEFAULT;
    /// <summary>
    /// Kept between resolver calls. It is only set while a conflict is pending, and it is cleared
    /// on logout unless that conflict was cancelled.
    /// </summary>
    private JSONObject m_LastLocalState = null;
    
    /// <summary>
    /// SOOMLA_DEFAULT installs nothing and leaves whatever resolver SoomlaSync already has.
    /// </summary>
    public void RegisterConflictStrategy()
    {
        switch(m_ConflictStrategy)
        {
            case eConflictStrategy.SOOMLA_DEFAULT:
            {
                //do nothing
            } break;
            case eConflictStrategy.NO_SYNCING:
            {
                NoSyncing();
            } break;
            case eConflictStrategy.SYNC_ONLY_WHEN_CONNECTED_TO_FB:
            {
                SyncOnlyWhenConnectedToFB();
            } break;
            case eConflictStrategy.CUSTOM:
            {
                CustomStrategy();
            } break;
        }
    }
    
    //just return the local state, as if nothing happened
    private void NoSyncing()
    {
        // Always keeps local progress and ignores both the remote state and the diff.
        SoomlaSync.CurrentStateConflictResolver = delegate(JSONObject remoteState, JSONObject currentState, JSONObject stateDiff) {
            return currentState;
        };
    }
    
    private void SyncOnlyWhenConnectedToFB()
    {
        // Checks run in priority order: levels played decide first, and pets and coins only settle
        // a tie.
        SoomlaSync.CurrentStateConflictResolver = delegate(JSONObject remoteState, JSONObject currentState, JSONObject stateDiff) {
            //fail safe - if we can't login to FB just return
            if (!Soomla.Profile.SoomlaProfile.IsLoggedIn(Soomla.Profile.Provider.FACEBOOK))
            {
                //if we previously has as conflict case & declined it, and now we are logged out - just return the last state
                //since logging out will only erase our progression for no good reason
                if (m_LastLocalState != null && cFacebookManager.GetInstance().ConflictWasCancelled())
                {
                    // If a conflict was cancelled earlier and the player is now logged out of
                    // Facebook, restore the state saved before that conflict rather than the
                    // current one.
                    currentState = m_LastLocalState;
                    return currentState;
                }
                //else just forget the last state - we should deliberately logout to invoke the last state
                else
                {
                    // Otherwise drop the saved state, so a later logout cannot bring back stale
                    // progress.
                    m_LastLocalState = null;
                    return currentState;
                }
            }
            
            //if we are about to resolve a conflict make sure we remember the state we have before the conflict
            //we'll need this in case the player declines the data prefer method
            if (cFacebookManager.GetInstance().IsWaitingForConflictResolution())
            {
                // Snapshot the local state before resolving, so it can be restored if the player
                // declines.
                m_LastLocalState = currentState;
            }
            
            //we are web compatible, well use several comparison functions based on what we think is the best way to evaluate game progress
            //of course, this is totally game dependent, in the specific game this was test on we used:
            //1. levels passed (obvious)
            //2. number of pets owned (also proprietary - there moneitarily part of the game, so its a good bet to assume a player with more pets paid us)
            //3. coin balance, purely for cosmetic purposes, since coins mean nothing in the game - except if the player spent money on coins, or made progression
            //so if he has more coins it might have also progressed a bit with the game
            int lpRemote = 0;
            int lpCurrent = 0;
            getLevelsPlayed(currentState,remoteState,out lpCurrent,out lpRemote);
                        
            if (lpCurrent > lpRemote)
            {
                return currentState;
            }
            
            if (lpCurrent < lpRemote)
            {
                return remoteState;
            }
            
            int numPetsRemote = 0;
            int numPetsCurrent = 0;
            getNumPetsOwned(currentState,remoteState,out numPetsCurrent,out numPetsRemote);
            
            int coinBalanceRemote = getBalance(remoteState,"currency_coins");
            int coinBalanceCurrent = getBalance(currentState,"currency_coins");
            
            //nothing was bought yet
            if (coinBalanceRemote == 0 && numPetsRemote <= 1)
            {
                return currentState;
            }
            
            if (numPetsCurrent == numPetsRemote)
            {
                //check coins
                if (coinBalanceCurrent== coinBalanceRemote)
                {
                    return currentState;
                }
                // With equal pets, remote wins only on a higher coin balance. More local coins
                // fall through to the local state below.
                if (coinBalanceCurrent < coinBalanceRemote)
                {
                    return remoteState;
                }
            }
            else if (numPetsCurrent < numPetsRemote)
            {
                return remoteState;
            }
            
            // Reached when local owns more pets, or pets are equal and local has more coins.
            return currentState;
        };
    }
    
    private void CustomStrategy()
    {
    }
    
    private void getLevelsPlayed(JSONObject currentState, JSONObject remoteState, out int current, out int remote)
    {
        int levelID = 1;
        int timesPlayedCurrent = 0;
        int timesPlayedRemote = 0;
        
        current = 0;
        remote = 0;
        
        // Counting starts at ID 1 and stops at the first invalid ID, so levels after a gap are
        // never counted.
        while(ElneRex.Main.Get<cLevelManager>().IsLevelValid(levelID))
        {
            // Level keys are zero-padded to five digits, so level 7 becomes "00007".
            string levelString = levelID.ToString("00000");
            int tpLocal = getTimesPlayed(currentState,levelString);
            int tpRemote = getTimesPlayed(remoteState,levelString);
            
            if (tpLocal > 0)
            {
                current += 1;
                timesPlayedCurrent += tpLocal;
            }
            
            if (tpRemote > 0)
            {
                remote += 1;
                timesPlayedRemote += tpRemote;
            }
            
            levelID++;
        }
        
        //if all things are equal - check total
        if (current == remote)
        {
            if (timesPlayedCurrent > timesPlayedRemote)
            {
                current += 1;
            }
            else if (timesPlayedCurrent < timesPlayedRemote)
            {
                remote += 1;
            }
        }
    }
    
    /// <summary>
    /// Reads progression, then levels, then the level key, then played. A missing node or a
    /// non-number gives 0, and the cast drops any fraction.
    /// </summary>
    private int getTimesPlayed(JSONObject state, string levelID)
    {
        //need to be sure these paths are correct if the way we store data changes!
        JSONObject currentnode = null;
        JSONObject levelsNode = null;
        JSONObject levelNode = null;
        JSONObject playedNode = null;
        
        currentnode = state[@"progression"];
        if (currentnode!= null)
        {
            levelsNode = currentnode[@"levels"];
        }
        
        if (levelsNode!= null && levelsNode.HasField(@levelID))
        {
            levelNode = levelsNode[@levelID];
        }
        
        if (levelNode!= null)
        {
            playedNode = levelNode[@"played"];
        }
        if (playedNode != null && playedNode.IsNumber)
        {
            return (int)playedNode.n;
        }
    
        return 0; //default
    }
    
    /// <summary>
    /// Reads balances, then the currency, then balance. Anything missing or non-numeric gives 0.
    /// </summary>
    private int getBalance(JSONObject state, string currency_name)
    {
        //need to be sure these paths are correct if the way we store data changes!
        JSONObject balancesField = null;
        JSONObject currencyField = null;
        JSONObject balanceField = null;
        
        balancesField = state[@"balances"];
        
        if (balancesField != null)
        {
            currencyField = balancesField[currency_name];
        }
        if (currencyField != null)
        {
            balanceField = currencyField[@"balance"];
        }
        if (balanceField != null && balanceField.IsNumber)
        {
            return (int)balanceField.n;
        }
            
        return 0; //default
    }
    
    /// <summary>
    /// Adds up the balance of each pet's item ID, so a balance of 2 counts as two pets. Pets with
    /// an empty ID are skipped.
    /// </summary>
    private void getNumPetsOwned(JSONObject currentState, JSONObject remoteState, out int current, out int remote)
    {
        int numPetsInGame = ElneRex.Main.Get<cPetManager>().GetNumPets();
        
        current = 0;
        remote = 0;
            
        for(int p=0; p < numPetsInGame; p++)
        {
            string petSoomlaID = ElneRex.Main.Get<cPetManager>().GetPetSoomlaID(p);
            
            if (!string.IsNullOrEmpty(petSoomlaID))
            {
                current += getBalance(currentState,petSoomlaID);
                remote += getBalance(remoteState,petSoomlaID);
            }
        }
    }

}
