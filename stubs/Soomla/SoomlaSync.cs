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
			if (ApplyLevels(progression != null ? progression["levels"] : null))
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
				if (HasBalance(item))
				{
					JSONObject balance = new JSONObject();
					balance.AddField("balance", StoreInventory.GetItemBalance(item.ItemId));
					balances.AddField(item.ItemId, balance);
				}
			}
			JSONObject levels = new JSONObject();
			foreach (string levelId in Level.GetIds())
			{
				JSONObject played = new JSONObject();
				played.AddField("played", Level.Get(levelId).TimesPlayed);
				levels.AddField(levelId, played);
			}
			JSONObject progression = new JSONObject();
			progression.AddField("levels", levels);
			JSONObject state = new JSONObject();
			state.AddField("balances", balances);
			state.AddField("progression", progression);
			return state;
		}

		// The state picked replaces the local one: a balance or level it does not hold is zero.
		static bool ApplyBalances(JSONObject balances)
		{
			bool changed = false;
			foreach (VirtualItem item in new List<VirtualItem>(StoreInfo.GetAllItems()))
			{
				int oldBalance = StoreInventory.GetItemBalance(item.ItemId);
				int balance = Number(balances, item.ItemId, "balance");
				if (HasBalance(item) && balance != oldBalance)
				{
					StoreInventory.SetBalance(item, balance);
					Debug.Log("Soomla sync stand-in: " + item.ItemId + " " + oldBalance + " -> " + balance);
					changed = true;
				}
			}
			return changed;
		}

		static bool ApplyLevels(JSONObject levels)
		{
			bool changed = false;
			List<string> levelIds = Level.GetIds();
			levelIds.AddRange(levels != null ? levels.keys : new List<string>());
			foreach (string levelId in levelIds)
			{
				Level level = Level.Get(levelId);
				int played = Number(levels, levelId, "played");
				if (played != level.TimesPlayed)
				{
					Debug.Log("Soomla sync stand-in: level " + levelId + " played " + level.TimesPlayed + " -> " + played);
					level.TimesPlayed = played;
					changed = true;
				}
			}
			return changed;
		}

		// a pack holds no balance of its own: buying it gives its contents
		static bool HasBalance(VirtualItem item)
		{
			return !(item is VirtualCurrencyPack) && !(item is SingleUsePackVG);
		}

		// <parent>.<name>.<field> as a number, 0 if the state does not hold it
		static int Number(JSONObject parent, string name, string field)
		{
			JSONObject node = parent != null ? parent[name] : null;
			node = node != null ? node[field] : null;
			return node != null && node.IsNumber ? (int)node.n : 0;
		}
	}
}
