/*
 * Plays sound effects and voice-overs through audio sources cloned from the scene's sound root,
 * and applies the music and sound mute flags stored by cBackupManager. The roots are found only
 * after a visual root registers, so until then playback returns without sound. Looping effects
 * each get a new source, one-shot effects share one cached source, and voice-overs share another.
 */
using System.Collections.Generic;
using UnityEngine;
using ElneRex;
using ElneRex.EasyUI;

public class cAudioManager : cBaseListenerManager
{
	public enum eSFX
	{
		Gem_Teleport
	}

	private cSfxVisualRoot m_SfxRoot;
	private cVoiceOverVisualRoot m_VoiceOverRoot;
	private AudioSource m_SfxSource;
	private AudioSource m_VoiceOverSource;

	protected override void OnInitialise()
	{
		OnTrackToggleChanged();
	}

	protected override void OnVisualRootRegistered()
	{
		// Found by type anywhere in the scene; each stays null when none exists.
		m_SfxRoot = FindObjectOfType<cSfxVisualRoot>();
		m_VoiceOverRoot = FindObjectOfType<cVoiceOverVisualRoot>();
	}

	public bool IsMuted(cAudioToggleController.Type track)
	{
		// A track is muted when its stored flag is off, and the flag defaults to on.
		return !Main.Get<cBackupManager>().GetAudioTrack((int)track);
	}

	public void OnTrackToggleChanged()
	{
		cLevelMusicSetter music = cLevelMusicSetter.GetInstance();
		if (music != null && music.GetComponent<AudioSource>() != null)
		{
			music.GetComponent<AudioSource>().mute = IsMuted(cAudioToggleController.Type.Music);
		}

		// Listeners run on every toggle change, including the call made from OnInitialise.
		NotifyListeners();
	}

	public AudioSource PlaySound(int index)
	{
		if (m_SfxRoot == null || IsMuted(cAudioToggleController.Type.Sound))
		{
			return null;
		}

		AudioClip clip = m_SfxRoot.GetAudioClip(index);
		if (clip == null)
		{
			return null;
		}

		Debug.Log("cAudioManager: PlaySound " + GetSoundName(false, index));

		if (m_SfxRoot.IsLoopingAudioClip(index))
		{
			// A new clone for every looping call; the manager keeps no reference to it, so only
			// the returned source can stop the loop.
			AudioSource loop = m_SfxRoot.CloneAudioSource();
			if (loop != null)
			{
				loop.clip = clip;
				loop.loop = true;
				// Scales the clone's volume, so 0.8 with a clip scale of 0.5 gives 0.4.
				loop.volume *= m_SfxRoot.GetAudioClipVolumeScale(index);
				loop.Play();
			}
			return loop;
		}

		if (m_SfxSource == null)
		{
			m_SfxSource = m_SfxRoot.CloneAudioSource();
		}
		if (m_SfxSource != null)
		{
			m_SfxSource.PlayOneShot(clip, m_SfxRoot.GetAudioClipVolumeScale(index));
		}
		// Returns the shared source, which other one-shot sounds also use.
		return m_SfxSource;
	}

	public void PlayVoiceOver(int index)
	{
		if (m_VoiceOverRoot == null || m_SfxRoot == null || IsMuted(cAudioToggleController.Type.Sound))
		{
			return;
		}

		AudioClip clip = m_VoiceOverRoot.GetAudioClip(index);
		if (clip == null)
		{
			return;
		}

		if (m_VoiceOverSource == null)
		{
			m_VoiceOverSource = m_SfxRoot.CloneAudioSource();
		}
		// A voice-over is dropped, not queued, while the previous one still plays, unless the clip
		// allows simultaneous play.
		if (m_VoiceOverSource == null || (m_VoiceOverSource.isPlaying && !m_VoiceOverRoot.AllowSimultaniousPlay(index)))
		{
			return;
		}

		Debug.Log("cAudioManager: PlayVoiceOver " + GetSoundName(true, index));
		m_VoiceOverSource.PlayOneShot(clip, m_VoiceOverRoot.GetAudioClipVolumeScale(index));
	}

	public void ResetSequence(int index)
	{
		if (m_SfxRoot != null)
		{
			m_SfxRoot.ResetAudioSequence(index);
		}
	}

	private string GetSoundName(bool voiceOver, int index)
	{
		cEditorDataManager data = FindObjectOfType<cEditorDataManager>();
		List<string> names = data == null ? null : (voiceOver ? data.m_VONames : data.m_SfxNames);
		// Falls back to the index as text when there is no editor data or the index is out of
		// range.
		return names != null && index >= 0 && index < names.Count ? names[index] : index.ToString();
	}
}
