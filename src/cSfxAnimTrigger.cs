/*
 * Plays a sound through cAudioManager by looking up the given index in m_SoundList; out-of-range
 * indexes are ignored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ElneRex.EasyUI.Effects;

public class cSfxAnimTrigger : MonoBehaviour
{
    public List<int> m_SoundList = new List<int>();

    public void PlaySound(int index)
    {
        if (index < 0 || index >= m_SoundList.Count)
        {
            return;
        }

        ElneRex.Main.Get<cAudioManager>().PlaySound(m_SoundList[index]);
    }
}
