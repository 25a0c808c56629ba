/*
 * Registers cAudioManager while initialised and answers per-index requests on m_SFXClips: the
 * clip, its volume scale, its looping flag, and resetting its sequence. An index at or past the
 * end gives null, 1.0, false or no action instead of indexing the list.
 */
using System.Collections.Generic;
using UnityEngine;
using ElneRex.EasyUI;

public class cSfxVisualRoot : cBaseVisualRoot
{
	[SerializeField] public List<cSfxAudioClip> m_SFXClips;
	public AudioSource m_originalAudioSource;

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
	public AudioClip GetAudioClip(int sfxIndex)
	{
		if (m_SFXClips.Count <= sfxIndex) {
			return null;
		}
		return m_SFXClips[sfxIndex].GetAudioClip( );
	}

	//----------------------------------------------------------------------
	public float GetAudioClipVolumeScale(int sfxIndex)
	{
		if (m_SFXClips.Count <= sfxIndex) {
			return 1.0f;
		}
		return m_SFXClips[sfxIndex].GetAudioClipVolumeScale( );
	}

	//----------------------------------------------------------------------
	public bool IsLoopingAudioClip(int sfxIndex)
	{
		if (m_SFXClips.Count <= sfxIndex) {
			return false;
		}

		return m_SFXClips[sfxIndex].GetIsLooping( );
	}

	//----------------------------------------------------------------------
	public void ResetAudioSequence(int sfxIndex)
	{
		if (m_SFXClips.Count <= sfxIndex) {
			return;
		}

		m_SFXClips[sfxIndex].ResetAudioClipSequence( );
	}

	//----------------------------------------------------------------------
	public AudioSource CloneAudioSource()
	{
		// Returns null when no original source is assigned, so callers must check the result.
		if (m_originalAudioSource == null) {
			return null;
		}

		AudioSource newAudioSource = GameObject.Instantiate<AudioSource>(m_originalAudioSource);
		// Instantiate without a parent puts the copy at the scene root, so it is moved under the
		// original's parent to sit beside it.
		newAudioSource.transform.parent = m_originalAudioSource.transform.parent;

		return newAudioSource;
	}
}
