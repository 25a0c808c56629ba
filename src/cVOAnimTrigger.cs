/*
 * Plays the voice-over whose id is stored at the given position in m_VOList, ignoring positions
 * outside the list.
 */
using System.Collections.Generic;
using UnityEngine;
using ElneRex;

public class cVOAnimTrigger : MonoBehaviour
{
	public List<int> m_VOList = new List<int>();

	//----------------------------------------------------------------------
	public void PlayVoiceOver(int index)
	{
		if( index < 0 || index >= m_VOList.Count ) {
			return;
		}

		Main.Get<cAudioManager>( ).PlayVoiceOver(m_VOList[index]);
	}
}
