/*
 * Displays a countdown in days, hours, minutes and seconds toward an end date given to
 * SetTimeRemaining. Afterwards, Update subtracts one from the stored seconds for each second of
 * frame time, stops at zero and redraws.
 */
using UnityEngine;
using TMPro;
using System;

public class cLimitedTimePetTimer : MonoBehaviour
{
    public TextMeshProUGUI m_TimerDisplay;

    private double m_SecondsRemaining = 0;
    private float m_Timer = 1f;

    ///////////////////////////////////////////////////////////////////

    void Update()
    {
        m_Timer -= Time.deltaTime;

        if (m_Timer <= 0f)
        {
            m_Timer = 1f;
            m_SecondsRemaining--;
            if(m_SecondsRemaining < 0)
            {
                m_SecondsRemaining = 0;
            }
            UpdateDisplay();
        }
    }

    ///////////////////////////////////////////////////////////////////


    public void SetTimeRemaining(DateTime endDate)
    {
        // A past end date shows zero; otherwise the remaining seconds come from the local clock.
        // The tick timer is restarted so the next decrement comes a full second later.
        if (endDate < DateTime.Now)
        {
            m_SecondsRemaining = 0;
        }
        else
        {
            TimeSpan timeSpan = endDate - DateTime.Now;
            m_SecondsRemaining = timeSpan.TotalSeconds;
        }

        UpdateDisplay();

        m_Timer = 1f;
    }

    private void UpdateDisplay()
    {
        if (m_TimerDisplay != null)
        {
            TimeSpan convertedToTimeSpan = TimeSpan.FromSeconds(m_SecondsRemaining);
            // D2 pads each part, e.g. 90061 seconds shows "01d:01h:01m:01s". Days is not capped,
            // so 100 days shows "100d".
            m_TimerDisplay.text = string.Format("{0:D2}d:{1:D2}h:{2:D2}m:{3:D2}s", convertedToTimeSpan.Days, convertedToTimeSpan.Hours, convertedToTimeSpan.Minutes, convertedToTimeSpan.Seconds);
        }
    }
}
