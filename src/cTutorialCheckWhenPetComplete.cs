/*
 * Fork and action for one tutorial. The condition holds only when the tutorial manager reports the
 * tutorial ready and the sticker manager reports at least one highlighted sticker. Invoke triggers
 * the tutorial without checking that condition. Both labels are built from `m_TutorialName`.
 */
using com.ElneRex;
using ElneRex;
using ElneRex.EasyEvent;
using Soomla.Store;
using System.Collections.Generic;
using UnityEngine;

public class cTutorialCheckWhenPetComplete : MonoBehaviour, IInvokable, IForkable {

    public int m_TutorialID;
    public string m_TutorialName;

    public string GetForkDescription()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        builder.Append("Is Tutorial ").Append(m_TutorialName).Append(" Ready");

        return builder.ToString();
    }

    public bool SolveCondition()
    {
        bool tutorial = Main.Get<cTutorialManager>().IsTutorialReady(m_TutorialID);
        int highlights = Main.Get<cStickerManager>().GetStickerHighlightedCount();
        return tutorial && highlights > 0;
    }

    public void GetInvokeDescriptions(List<string> reference)
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        builder.Append("Trigger Tutorial ").Append(m_TutorialName);
        reference.Add(builder.ToString());
    }

    public void Invoke(int index)
    {
        Main.Get<cTutorialManager>().TriggerTutorial(m_TutorialID);
    }
}
