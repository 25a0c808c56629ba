/*
 * Plays a level-specific tutorial. It looks up the level being loaded in a serialized key/value
 * list and triggers the mapped tutorial ID when found. Nothing happens when the list is null or
 * has no entry for the level.
 */
using ElneRex;
using ElneRex.EasyEvent;
using System;
using System.Collections.Generic;
using UnityEngine;
using FluffyUnderware.DevTools.Extensions;

[Serializable]
public class cTutorialCheckPuzzle : InvokableBehaviour
{
    [SerializeField]
    public List<SerializedKeyValueIntPair> m_LevelSpecificTutorials;


    public override void GetInvokeDescriptions(List<string> reference)
    {
        reference.Add("Play Level Specific tutorial");
    }

    public override void Invoke(int index)
    {
        if (m_LevelSpecificTutorials == null)
            return;

        int tutorialID;
        if (TryGetValue(Main.Get<cLevelManager>().m_LevelToLoad, out tutorialID))
        {
            Main.Get<cTutorialManager>().TriggerTutorial(tutorialID);
        }
    }

    /// <summary>
    /// Linear search in which the first matching key wins. `value` first holds the found index,
    /// then the mapped value. When there is no match it returns false, leaving `value` at -1.
    /// </summary>
    private bool TryGetValue(int key, out int value)
    {
        value = m_LevelSpecificTutorials.FindIndex((SerializedKeyValueIntPair x) =>
        {
            return x.Key == key;
        });

        if (value == -1)
            return false;

        value = m_LevelSpecificTutorials[value].Value;
        return true;
    }
}
