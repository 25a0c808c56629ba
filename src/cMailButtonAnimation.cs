/*
 * Every m_TimeToRefresh seconds, asks the gift manager whether gifts are waiting and plays the
 * attached animation if so, or stops it if not.
 */
using UnityEngine;
using ElneRex.Gifting;

[RequireComponent(typeof(Animation))]
public class cMailButtonAnimation : MonoBehaviour {
    public float m_TimeToRefresh = 10f;

    private float m_Timer = 0;

    private Animation m_Animation;

    void OnEnable()
    {
        // Starting the timer at the interval makes the first Update after enabling check at once,
        // then once per interval, for example every 10 seconds.
        m_Timer = m_TimeToRefresh;
    }

	void Update () 
    {
        if(m_Animation == null)
        {
            m_Animation = GetComponent<Animation>();
        }

        if(m_Animation == null)
        {
            return;
        }

        m_Timer += Time.deltaTime;
        if(m_Timer >= m_TimeToRefresh) // refresh time reached
        {
            m_Timer = 0;

            // Without a gift manager the timer still resets, so the animation keeps its current
            // state until a later check.
            if (cGiftManager.GetInstance())
            {
                if (cGiftManager.GetInstance().AreThereGiftsToShow()) // gifts
                {
                    if (!m_Animation.isPlaying)
                    {
                        m_Animation.Play();
                    }
                }
                else // no gifts
                {
                    if (m_Animation.isPlaying)
                    {
                        m_Animation.Stop();
                    }
                }
            }
        }
	}
}
