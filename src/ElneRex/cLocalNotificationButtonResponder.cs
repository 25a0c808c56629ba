/*
 * Forwards a player's accept or decline choice to the notification manager singleton, and does
 * nothing when no instance exists.
 */
using UnityEngine;

namespace ElneRex
{
	public class cLocalNotificationButtonResponder : MonoBehaviour
	{
		public void DoAcceptNotifications()
		{
			if(cUserNotificationManager.GetInstance() != null)
				cUserNotificationManager.GetInstance().PlayerResponse_AllowNotifications();
		}

		public void DontAcceptNotifications()
		{
			if(cUserNotificationManager.GetInstance() != null)
				cUserNotificationManager.GetInstance().PlayerResponse_DenyNotifications();
		}
	}
}
