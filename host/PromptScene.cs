using ElneRex;
using ElneRex.EasyEvent;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	// The scene's prompts on the map: the rate-me manager with its rules and popup, and the notification request that the free
	// gift leads to, with the OS notification stand-in. A won level's events queue the rate-me, the map's on-show events show
	// it; FreeGift is the event list the game fires on taking the free gift, which the host presses by name.
	public static class PromptScene
	{
		public const int NOTIFICATION_POPUP = 42;

		public static void Build(GameObject root, GameObject map)
		{
			// Rate-me: queued, then shown only when the manager's rules pass; Rate opens the store page, Not Now denies.
			GameObject rateMe = Scene.Add("RateMe", root);
			rateMe.AddComponent<cRateMeRules_MMU>();
			rateMe.AddComponent<cRateMeManager>();
			cRateMeButtonResponder responder = rateMe.AddComponent<cRateMeButtonResponder>();
			Scene.AddEvents(root.transform.Find("OnLevelSuccess"), Scene.Event(eEventType.Social_QueueRateMe, 1));
			// The popup is a scene object (its buttons' click listeners are the scene's own), shown and hidden by event lists.
			GameObject popup = Scene.Inactive("RateMePopup", root);
			Scene.Text(popup, "Text", "Enjoying the game? Please rate it!");
			Scene.AddEvents(map.transform.Find("OnMapShown"), Scene.Condition(rateMe.AddComponent<cShowRateMeForkable>(), Scene.Button(rateMe, "OpenRateMe", Scene.SetVisible(popup, true))));
			Click(popup, "RateButton", responder.DoRateMe, Scene.Button(rateMe, "OnRated", Scene.SetVisible(popup, false), Scene.Log(eLogEvent.RateMe, "Rate")));
			Click(popup, "NotNowButton", responder.DontRateMe, Scene.Button(rateMe, "OnNotNow", Scene.SetVisible(popup, false), Scene.Log(eLogEvent.RateMe, "Not Now")));

			// Notifications: the free gift marks the bubble screen as entered from it, then the request shows when its fork passes.
			GameObject notifications = Scene.Add("UserNotifications", root);
			notifications.AddComponent<cLocalNotificationRules_MMU>();
			notifications.AddComponent<cUserNotificationManager>();
			cShowNotificationRequestPopup request = notifications.AddComponent<cShowNotificationRequestPopup>();
			request.m_GiftsBetweenRequests = new int[] { 1, 3 };
			Scene.Button(root, "FreeGift", Scene.Show(MetaScene.REWARD, true), Scene.Event(eEventType.General_EnteredBubbleScreenForFreeGift, 0), Scene.Condition(request, Scene.Button(notifications, "OpenRequest", Scene.Show(NOTIFICATION_POPUP, true))));
			cNotificationResponse response = notifications.AddComponent<cNotificationResponse>();
			response.m_EventContainer_NotificationDeclined = Scene.Button(notifications, "OnDeclined", Scene.Log(eLogEvent.AcceptNotifications, "Declined"));
			response.m_EventContainer_NotificationAccepted = Scene.Button(notifications, "OnAccepted", Scene.Log(eLogEvent.AcceptNotifications, "Accepted"));
			popup = Scene.Template("NotificationRequest");
			Scene.Text(popup, "Text", "Turn on notifications to hear when your lives are full?");
			Scene.Button(popup, "AllowButton", Scene.Invoke(response, 1), Scene.Show(NOTIFICATION_POPUP, false));
			Scene.Button(popup, "DenyButton", Scene.Invoke(response, 0), Scene.Show(NOTIFICATION_POPUP, false));
			Scene.Popup(root, "NotificationRequestScreen", NOTIFICATION_POPUP, popup, 1 << Scene.MAP);
		}

		// A uGUI button whose click calls the responder, then runs the popup's own event list.
		static void Click(GameObject parent, string name, UnityEngine.Events.UnityAction respond, cEventContainer then)
		{
			Button button = Scene.Add(name, parent).AddComponent<Button>();
			button.onClick.AddListener(respond);
			button.onClick.AddListener(delegate { then.Invoke(0); });
		}
	}
}
