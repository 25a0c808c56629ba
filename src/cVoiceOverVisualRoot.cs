/*
 * Registers cAudioManager while initialised and answers per-index questions about
 * m_VoiceOverClips: the clip, its volume scale, the speaking character, and whether simultaneous
 * play is allowed. Each getter treats an index at or past the list's end as absent and returns
 * null, 1.0, eVoiceOverCharacter.None or false instead of indexing.
 */
using System.Collections.Generic;
using UnityEngine;
using ElneRex.EasyUI;

//----------------------------------------------------------------------
public class cVoiceOverVisualRoot : cBaseVisualRoot
{
	[SerializeField] public List<cSfxAudioClip> m_VoiceOverClips;

    //----------------------------------------------------------------------
    protected override void OnInitialise()
    {
		RegisterManager<cAudioManager>();

    }

    //----------------------------------------------------------------------
    protected override void OnDeinitialise()
    {
		UnregisterManager<cAudioManager>();
    }

	//----------------------------------------------------------------------
	public AudioClip GetAudioClip(int voIndex)
	{
		if (m_VoiceOverClips.Count <= voIndex) {
			return null;
		}
		return m_VoiceOverClips[voIndex].GetAudioClip( );
	}

	//----------------------------------------------------------------------
	public float GetAudioClipVolumeScale(int voIndex)
	{
		if (m_VoiceOverClips.Count <= voIndex) {
			return 1.0f;
		}
		return m_VoiceOverClips[voIndex].GetAudioClipVolumeScale( );
	}

	//----------------------------------------------------------------------
	public eVoiceOverCharacter GetAudioCharacter(int voIndex)
	{
		if (m_VoiceOverClips.Count <= voIndex) {
			return eVoiceOverCharacter.None;
		}
		// Reads the clip's m_Character field directly, as AllowSimultaniousPlay does with
		// m_AllowSimultaniousPlay.
		return m_VoiceOverClips[voIndex].m_Character;
	}

	//----------------------------------------------------------------------
	public bool AllowSimultaniousPlay(int voIndex)
	{
		if (m_VoiceOverClips.Count <= voIndex) {
			return false;
		}
		return m_VoiceOverClips[voIndex].m_AllowSimultaniousPlay;
	}
}
