/*
 * Declares an inspector-editable list of entries for exact-time local notifications, each holding
 * a calendar date, an hour and minute, and a text.
 */
using UnityEngine;

public class cExactTimeLocalNotifications : MonoBehaviour {
    [System.Serializable]
    public class cExactTimeNotifications
    {
        public int m_Year;
        public int m_Month;
        public int m_Day;
        public int m_Hour;
        public int m_Minute;
        public string m_Text;
    }

    public cExactTimeNotifications[] m_NotificationOptions;

    void OnApplicationPause(bool paused)
    {
    }
}
