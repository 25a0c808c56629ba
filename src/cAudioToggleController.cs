/*
 * On each invoke, flips the stored on/off flag of its track, then has the audio manager reapply
 * the mute state and notify listeners; the index argument is ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using ElneRex;
using ElneRex.EasyEvent;

public class cAudioToggleController : MonoBehaviour, IInvokable
{
	public enum Type
	{
		Music,
		Sound
	}

	public Type m_Type;

	public void GetInvokeDescriptions(List<string> reference)
	{
		reference.Add("Toggle " + m_Type);
	}

	public void Invoke(int index)
	{
		cBackupManager backup = Main.Get<cBackupManager>();
		backup.SetAudioTrack((int)m_Type, !backup.GetAudioTrack((int)m_Type));
		Main.Get<cAudioManager>().OnTrackToggleChanged();
	}
}
