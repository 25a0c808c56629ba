/*
 * Shows one digit of a rolling counter by scrubbing an Animation clip in which each digit takes
 * m_TimePerNumber seconds and ten digits make one loop. Instances chain through m_HigherCounter to
 * the next more significant digit. SetNumber turns a full number into a time for this digit, and
 * AnimationUpdate plays toward that time each frame, wrapping the clip and adjusting the higher
 * digit as it passes 9 or 0. GetNumber reads the value back up the chain.
 */
using UnityEngine;
using ElneRex;

public class cMoveCounterNumber : MonoBehaviour 
{
    public cMoveCounterNumber m_HigherCounter = null;
    public string m_AnimationName = string.Empty;
    public Animation m_Animation;

    public float m_FramesPerNumber = 20f;
    public float m_Speed = 1f; 

    // Use this for initialization
	void OnEnable () 
    {
        m_Animation[m_AnimationName].time = m_PreviousTime;
        m_Animation[m_AnimationName].speed = 5;
        // Set only here, so SetNumber needs OnEnable to have run first; with 20 frames per number
        // at 60 fps, one digit lasts 0.333 s.
        m_TimePerNumber = m_FramesPerNumber / m_Animation.clip.frameRate;
	}

    void Update()
    {
        AnimationUpdate();
    }

    #region AnimationControl
    void AnimationUpdate()
    {
        if (!m_Animating)
            return;

        if (m_Animation == null)
            return;

        if (m_AnimatingForwards)
        {
            if (m_Animation[m_AnimationName].time >= m_TargetTime)
            {
                AnimationFinished();
            }

            // Start increase above us
            if (m_PreviousTime <= (m_TimePerNumber * 9) + float.Epsilon && m_Animation[m_AnimationName].time > (m_TimePerNumber * 9) + float.Epsilon && m_HigherCounter)
            {
                int iNumber = m_HigherCounter.GetNumber();
                m_HigherCounter.SetNumber(iNumber+1);
            }

            // Reset time for Infinite loop
            if (m_Animation[m_AnimationName].time > (m_TimePerNumber * 10) + float.Epsilon)
            {
                // The target shifts along with the clip time, so a target beyond one loop, such as
                // 17 numbers, is still reached after wrapping.
                m_Animation[m_AnimationName].time -= (m_TimePerNumber * 10);
                m_TargetTime -= (m_TimePerNumber * 10);
            }
        }
        else
        {
            if (m_Animation[m_AnimationName].time <= m_TargetTime)
            {
                AnimationFinished();
            }

            if (m_Animation[m_AnimationName].time < 0)
            {
                // Going below 0 wraps to the end of the loop and borrows one from the higher
                // digit.
                m_Animation[m_AnimationName].time += (m_TimePerNumber * 10);
                m_TargetTime += (m_TimePerNumber * 10);

                if (m_HigherCounter)
                {
                    int iNumber = m_HigherCounter.GetNumber();
                    m_HigherCounter.SetNumber(iNumber - 1);
                }
            }
        }

        m_PreviousTime = m_Animation[m_AnimationName].time;
    }

    void AnimationFinished()
    {
        m_Animating = false;
        // Snaps exactly onto the target, since a frame's step may overshoot it.
        m_Animation[m_AnimationName].time = m_TargetTime;
        m_Animation[m_AnimationName].speed = 0;
    }

    void AnimationStart()
    {
        if (!m_Animation.isPlaying)
        {
            m_Animation.Play();
            m_Animation[m_AnimationName].time = m_PreviousTime;
        }

        // Equal time and target take the backward branch, and the next update then finishes at
        // once.
        if (m_Animation[m_AnimationName].time < m_TargetTime)
        {
            m_AnimatingForwards = true;
            m_Animation[m_AnimationName].speed = m_Speed;
        }
        else
        {
            m_AnimatingForwards = false;
            m_Animation[m_AnimationName].speed = 0 - m_Speed;
        }

        m_Animating = true;
    }

    public void SetNumber(int newNumber, bool instant = false)
    {
        // If we should instantly set the value
        if (instant && m_HigherCounter != null)
        {
            // Setting the higher digits first makes the subtraction below leave only this digit:
            // 27 sets the higher counter to 2 and this digit's target to (27 - 20) *
            // m_TimePerNumber.
            m_HigherCounter.SetNumber(newNumber / 10, true);
        }

        m_TargetTime = Mathf.Max(newNumber, 0);

        if (m_HigherCounter != null)
        {
            // Without instant, the higher digit keeps its shown value, so 27 over a shown 1 gives
            // 17 numbers of time and the roll carries up on the way.
            m_TargetTime -= (m_HigherCounter.GetNumber() * 10);
        }
        
        m_TargetTime *= m_TimePerNumber;
        
        AnimationStart();

        if (instant)
            AnimationFinished();
    }

    public bool IsAnimating()
    {
        return m_Animating;
    }

    /// <summary>
    /// Calculates and returns the number that's currently showing, or is closest to showing if animating
    /// </summary>
    public int GetNumber()
    {
        // Subtracting 0.5 before CeilToInt rounds to the nearest digit: 1.3 numbers of time gives
        // 1, and 1.6 gives 2.
        int iNumber = Mathf.CeilToInt((m_Animation[m_AnimationName].time / m_TimePerNumber) - 0.5f);
        if (m_HigherCounter)
            iNumber += m_HigherCounter.GetNumber() * 10;
        return iNumber;
    }

    public void SetSpeed(float speed)
    {
        m_Speed = speed;
        if (m_HigherCounter)
        {
            // Speed passes up the chain so every digit rolls at the same rate.
            m_HigherCounter.SetSpeed(speed);
        }
    }


    private bool m_Animating = false;           // Whether this is actively animating
    private bool m_AnimatingForwards = true;    // Whether this is animating to a lower number or a higher number. Order of increasing numbers goes 0 -> 1 ... -> 9 -> 0 -> 1 -> etc
    private float m_TimePerNumber = 0;          // How many seconds per counter number.
    private float m_PreviousTime = 0;           // The last time the animation was sampled at
    private float m_TargetTime = 0;
    #endregion
}
