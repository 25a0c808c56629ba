// Stand-in for Soomla's SoomlaSync (the Soomla SDK is not in this build); see README.
// The sync server is not rebuilt: a sync that the host asks for reads the server's (remote) state from a JSON file.
using System.Collections.Generic;
using System.IO;
using Soomla.Highway;
using Soomla.Levelup;
using Soomla.Store;
using UnityEngine;

namespace Soomla.Sync
{
	public class SoomlaSync
	{
		public delegate JSONObject StateConflictResolver(JSONObject remoteState, JSONObject currentState, JSONObject stateDiff);

		public static StateConflictResolver CurrentStateConflictResolver { get; set; }

		public static void ResetState()
		{
			StoreInventory.ResetState();
			Level.ResetAll();
		}

		// Stand-in only: a state sync against the remote state in the file. The resolver picks the state
		// (without one, Soomla's default takes the remote state); the state picked becomes the local one.
		public static void SyncWithRemoteState(string remoteStateFile)
		{
			HighwayEvents.OnStateSyncStarted();
			JSONObject remoteState = new JSONObject(File.ReadAllText(remoteStateFile));
			JSONObject currentState = CurrentState();
			JSONObject state = remoteState;
			if (CurrentStateConflictResolver != null)
			{
				// the diff is not built: no resolver of the game reads it
				state = CurrentStateConflictResolver(remoteState, currentState, new JSONObject());
			}
			Debug.Log("Soomla sync stand-in: the resolver chose the " + (state == remoteState ? "remote" : state == currentState ? "current" : "earlier local") + " state");
			List<string> changed = new List<string>();
			if (ApplyBalances(state["balances"]))
			{
				changed.Add("store");
			}
			JSONObject progression = state["progression"];
			if (progression != null && ApplyLevels(progression["levels"]))
			{
				changed.Add("levelup");
			}
			HighwayEvents.OnStateSyncFinished(changed, new List<string>());
		}

		// balances.<itemId>.balance and progression.levels.<levelId>.played of the local store and levels
		static JSONObject CurrentState()
		{
			JSONObject balances = new JSONObject();
			foreach (VirtualItem item in StoreInfo.GetAllItems())
			{
				if (!(item is VirtualCurrencyPack) && !(item is SingleUsePackVG))
				{
					JSONObject balance = new JSONObject();
					balance.AddField("balance", StoreInventory.GetItemBalance(item.ItemId));
					balances.AddField(item.ItemId, balance);
				}
			}
			JSONObject levels = new JSONObject();
			foreach (KeyValuePair<string, Level> level in Level.GetAll())
			{
				JSONObject played = new JSONObject();
				played.AddField("played", level.Value.TimesPlayed);
				levels.AddField(level.Key, played);
			}
			JSONObject progression = new JSONObject();
			progression.AddField("levels", levels);
			JSONObject state = new JSONObject();
			state.AddField("balances", balances);
			state.AddField("progression", progression);
			return state;
		}

		static bool ApplyBalances(JSONObject balances)
		{
			bool changed = false;
			for (int i = 0; balances != null && i < balances.keys.Count; i++)
			{
				string itemId = balances.keys[i];
				JSONObject balance = balances[itemId]["balance"];
				VirtualItem item = StoreInfo.GetItemByItemId(itemId);
				int oldBalance = StoreInventory.GetItemBalance(itemId);
				if (item != null && balance != null && balance.IsNumber && (int)balance.n != oldBalance)
				{
					StoreInventory.SetBalance(item, (int)balance.n);
					Debug.Log("Soomla sync stand-in: " + itemId + " " + oldBalance + " -> " + StoreInventory.GetItemBalance(itemId));
					changed = true;
				}
			}
			return changed;
		}

		static bool ApplyLevels(JSONObject levels)
		{
			bool changed = false;
			for (int i = 0; levels != null && i < levels.keys.Count; i++)
			{
				string levelId = levels.keys[i];
				JSONObject played = levels[levelId]["played"];
				Level level = Level.Get(levelId);
				if (played != null && played.IsNumber && (int)played.n != level.TimesPlayed)
				{
					Debug.Log("Soomla sync stand-in: level " + levelId + " played " + level.TimesPlayed + " -> " + (int)played.n);
					level.TimesPlayed = (int)played.n;
					changed = true;
				}
			}
			return changed;
		}
	}
}
