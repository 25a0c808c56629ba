using ElneRex.EasyEvent;
using ElneRex.Store;
using ElneRex.Sync;
using ElneRex.ZendeNor;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	// The store screen (a popup on the map): a button per coin pack of the game's catalogue, restore purchases, the
	// RalsaTro store. The cloud-sync conflict resolver on the store manager, and the Facebook progress conflict popup.
	public static class StoreScene
	{
		public const int STORE_POPUP = 50;
		public const int CONFLICT_POPUP = 51;

		public static void Build(GameObject root, GameObject map)
		{
			StoreEventHandler_ConflictResolver resolver = root.GetComponentInChildren<cFatStoreManager>(true).gameObject.AddComponent<StoreEventHandler_ConflictResolver>();
			resolver.m_ConflictStrategy = StoreEventHandler_ConflictResolver.eConflictStrategy.SYNC_ONLY_WHEN_CONNECTED_TO_FB;

			Scene.Button(map, "StoreButton", Scene.Show(STORE_POPUP, true));
			GameObject store = Scene.Template("Store");
			foreach (VirtualCurrencyPack pack in new FatStore().GetCurrencyPacks())
			{
				GameObject button = Scene.Add(pack.ItemId, store);
				// a store item buying its good, as the booster shop's buy button does
				button.AddComponent<cRewardBooster>().m_SoomlaItemID = pack.ItemId;
			}
			// uGUI buttons (here and the upload button) whose OnClick, as the scene saves it, calls their component's method
			cRestorePurchases restore = Scene.Add("RestoreButton", store).AddComponent<cRestorePurchases>();
			restore.gameObject.AddComponent<Button>().onClick.AddPersistentListener(restore.StartResorePurchases);
			Scene.Button(store, "RalsaTroStoreButton", Scene.Event(eEventType.General_OpenRalsaTroStore, 0));
			Scene.Button(store, "CloseStoreButton", Scene.Show(STORE_POPUP, false));
			Scene.Popup(root, "StorePopup", STORE_POPUP, store, 1 << Scene.MAP);

			// The conflict popup, shown by the Facebook manager when a signed-in sync replaced the local progress.
			GameObject conflict = Scene.Template("FacebookConflict");
			cFacebookConflictResponse_Continue accept = Scene.PressedBy<cFacebookConflictResponse_Continue>(conflict, "ContinueButton");
			accept.m_EventContainer_Continue = Scene.Button(conflict, "OnContinue", Scene.Show(CONFLICT_POPUP, false));
			cFacebookConflictResponse_Cancel decline = Scene.PressedBy<cFacebookConflictResponse_Cancel>(conflict, "CancelButton");
			decline.m_EventContainer_Cancelled = Scene.Button(conflict, "OnCancel", Scene.Show(CONFLICT_POPUP, false));
			Scene.Popup(root, "FacebookConflictPopup", CONFLICT_POPUP, conflict, (1 << Scene.MAP) | (1 << Scene.PUZZLE));
			root.GetComponentInChildren<cFacebookManager>(true).m_OnPlayerConflict = Scene.Button(root, "OnPlayerConflict", Scene.Show(CONFLICT_POPUP, true));
			cDatabaseUpload upload = Scene.Add("UploadButton", map).AddComponent<cDatabaseUpload>();
			upload.gameObject.AddComponent<Button>().onClick.AddPersistentListener(upload.TriggerDatabaseUpload);
		}
	}
}
