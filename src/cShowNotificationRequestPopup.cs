/*
 * Fork condition deciding whether to ask for notification permission after the player enters from
 * a free gift. It consumes the free-gift entry flag and returns false once permissions are
 * granted. Otherwise it counts such entries in PlayerPrefs until the count reaches the current
 * m_GiftsBetweenRequests entry.
 */
using ElneRex;
using UnityEngine;
using ElneRex.EasyEvent;

public class cShowNotificationRequestPopup : MonoBehaviour, IForkable {
	
	private const string m_NotificationFreeGiftCounterKey = "playerpref_notif_giftcounter";
	private const string m_NotificationFreeGiftIndexKey = "playerpref_notif_giftindex";
	public int[] m_GiftsBetweenRequests;
	
	public string GetForkDescription() 
	{
		return string.Format("Is Notification popup to show?");
	}
	
	public bool SolveCondition() 
	{
		if (!PlayerPrefs.HasKey (m_NotificationFreeGiftCounterKey)) 
		{
			PlayerPrefs.SetInt(m_NotificationFreeGiftCounterKey, 0);
			PlayerPrefs.SetInt(m_NotificationFreeGiftIndexKey, 0);
		}
		
		cDailyPlayEnterTypeCheck dailyPlayCheck = cDailyPlayEnterTypeCheck.GetInstance();
		if(dailyPlayCheck == null)
		{
			return false;
		}
		if(!dailyPlayCheck.m_EnteredBubbleScreenFromFreeGift)
		{
			return false;
		}
		else
		{
			// Clearing the flag means each free-gift entry is checked only once.
			dailyPlayCheck.m_EnteredBubbleScreenFromFreeGift = false;
		}
		
		cUserNotificationManager notifsMgr = cUserNotificationManager.GetInstance();
		if(notifsMgr == null)
		{
			return false;
		}
		if(notifsMgr.ArePermissionsGranted())
		{
			return false;
		}
		
		int counter = PlayerPrefs.GetInt(m_NotificationFreeGiftCounterKey, 0);
		int index = PlayerPrefs.GetInt(m_NotificationFreeGiftIndexKey, 0);
		// Past the end of the array, the last interval repeats: with {2, 5}, the request shows on
		// the third qualifying entry, then on every sixth after that.
		if(index >= m_GiftsBetweenRequests.Length)
		{
			index = m_GiftsBetweenRequests.Length-1;
		}
		
		if(counter >= m_GiftsBetweenRequests[index])
		{
			PlayerPrefs.SetInt(m_NotificationFreeGiftCounterKey, 0);
			PlayerPrefs.SetInt(m_NotificationFreeGiftIndexKey, index+1);
			return true;
		}
		else
		{
			PlayerPrefs.SetInt(m_NotificationFreeGiftCounterKey, counter+1);
		}
		return false;	
	}
}
