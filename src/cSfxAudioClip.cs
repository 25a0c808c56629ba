/*
 * Per-sound settings that choose the next audio clip, in sequence or at random, subject to a
 * repeat delay and a random chance, and that expose the clip's volume and looping flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ElneRex.EasyUI.Effects;

[System.Serializable]
public class cSfxAudioClip
{
    public List<AudioClip> m_AudioClips = new List<AudioClip>();
    public float m_volumeScale = 1.0f;
    public bool m_RandomPlayOrder = false;
    public float m_repeatDelay = 0.0f;
    public eVoiceOverCharacter m_Character;
    public bool m_looping = false;
    /// <summary>
    /// One call in m_ChanceToPlay plays: Random.Range(0, 4) yields 0 to 3, so a value of 4 plays a
    /// quarter of the time and a value of 1 always plays.
    /// </summary>
    public int m_ChanceToPlay = 1;

    public bool m_AllowSimultaniousPlay = false;

    private int m_nextAudioClip = 0;
    /// <summary>
    /// Set at construction, so the repeat delay also counts from creation.
    /// </summary>
    private DateTime m_LastPlayTime = DateTime.Now;

    public AudioClip GetAudioClip()
    {
        // m_repeatDelay is in seconds: a value of 0.5 blocks calls within 500 ms of the last clip
        // returned. Rejected calls do not reset the timer.
        if ((DateTime.Now - m_LastPlayTime).TotalMilliseconds < (m_repeatDelay * 1000))
        {
            return null;
        }

        if (m_nextAudioClip >= m_AudioClips.Count)
        {
            return null;
        }

        if (UnityEngine.Random.Range(0, m_ChanceToPlay) > 0)
        {
            return null;
        }

        AudioClip result = m_AudioClips[m_nextAudioClip];
        SetNextAudioClip();
        m_LastPlayTime = DateTime.Now;
        return result;
    }

    public float GetAudioClipVolumeScale()
    {
        return m_volumeScale;
    }

    public bool GetIsLooping()
    {
        return m_looping;
    }

    public void ResetAudioClipSequence()
    {
        m_nextAudioClip = 0;
    }

    private void SetNextAudioClip()
    {
        if (m_RandomPlayOrder)
        {
            // In random mode the next index may repeat the current one; the first clip returned is
            // still index 0, and so is the first after a reset.
            m_nextAudioClip = UnityEngine.Random.Range(0, m_AudioClips.Count);
            return;
        }

        ++m_nextAudioClip;
        if (m_nextAudioClip >= m_AudioClips.Count)
        {
            m_nextAudioClip = 0;
        }
    }
}
