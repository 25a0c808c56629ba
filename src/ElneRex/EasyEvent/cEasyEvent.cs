/*
 * Carries out one configured event according to its m_Type. Branching and invoking types read
 * components from m_TargetComponent, cast them to the interface each case needs, and pick an index
 * from m_TargetFieldIndex, falling back to 0 when the array is too short. The remaining types pass
 * m_Index and, where used, m_Switch to a manager fetched through Main.Get. A type without a case
 * does nothing.
 */
using ElneRex;
using ElneRex.EasyUI;
using ElneRex.EasyUI.Effects;
using UnityEngine;

namespace ElneRex.EasyEvent
{
    [System.Serializable]
    public class cEasyEvent : cTargetEvent<eEasyEventType>
    {
        public override void Trigger(IEventContainer source, int sourceContainerIndex)
        {
            switch (m_Type)
            {
                case eEasyEventType.Condition:
                    Debug.Log("Solving condition of source " + source + " (" + m_TargetComponent[0] + ")");
                    // Slot 0 holds the condition; slot 1 is invoked when it is true and slot 2
                    // when it is false. The field index for slot n is used only when the array has
                    // more than n entries: with two entries, the true branch uses
                    // m_TargetFieldIndex[1] while the false branch falls back to 0.
                    if ((m_TargetComponent[0] as IForkable).SolveCondition())
                    {
                        if (m_TargetFieldIndex.Length <= 1)
                        {
                            (m_TargetComponent[1] as IInvokable).Invoke(0);
                        }
                        else
                        {
                            (m_TargetComponent[1] as IInvokable).Invoke(m_TargetFieldIndex[1]);
                        }
                    }
                    else
                    {
                        if (m_TargetFieldIndex.Length <= 2)
                        {
                            (m_TargetComponent[2] as IInvokable).Invoke(0);
                        }
                        else
                        {
                            (m_TargetComponent[2] as IInvokable).Invoke(m_TargetFieldIndex[2]);
                        }
                    }

                    break;
                case eEasyEventType.Invoke:
                    // A missing target logs a warning naming the source and skips the call.
                    if (m_TargetComponent[0] == null)
                    {
                        Debug.LogWarning("Non existing invoke target called from " + source);
                        break;
                    }
                    else
                    {
                        // With no field indices, the target's invoke descriptions are logged
                        // before calling Invoke(0); otherwise entry 0 of the array is used and
                        // nothing is logged.
                        if (m_TargetFieldIndex.Length <= 0)
                        {
                            var desc = new System.Collections.Generic.List<string>();
                            (m_TargetComponent[0] as IInvokable).GetInvokeDescriptions(desc);

                            Debug.Log("Invoking " + source);
                            for (int i = 0; i < desc.Count; ++i)
                            {
                                Debug.Log("\t" + desc[i]);
                            }

                            (m_TargetComponent[0] as IInvokable).Invoke(0);
                        }
                        else
                        {
                            (m_TargetComponent[0] as IInvokable).Invoke(m_TargetFieldIndex[0]);
                        }
                    }

                    break;
                case eEasyEventType.PrepareNextLevel:
                    // Advances the level to load by one relative to the manager's current
                    // m_LevelToLoad; for example, 4 becomes 5.
                    Main.Get<cLevelManager>().SetLevelToLoadID(Main.Get<cLevelManager>().m_LevelToLoad + 1);
                    break;
                case eEasyEventType.ResetLevelProgress:
                    Main.Get<cPuzzleManager>().ResetLevelProgress(true);
                    break;
                case eEasyEventType.PrepareLevel:
                    Main.Get<cLevelManager>().SetLevelToLoadID(this.m_Index);
                    break;
                case eEasyEventType.SetElementVisibility:
                    // m_Switch is reinterpreted as a cBaseManager.VisibilityState by a direct
                    // cast.
                    Main.Get<ElneRex.EasyUI.cElementManager>().SetVisibility<cElementContainer>(this.m_Index, (cBaseManager.VisibilityState)this.m_Switch);
                    break;
                case eEasyEventType.TriggerEffect:
                    Main.Get<cFxManager>().TriggerEffectFeedback(this.m_Index, source.GetObject());
                    break;
                case eEasyEventType.SetContext:
                    Main.Get<cContextManager>().SetContext(this.m_Index);
                    break;
                case eEasyEventType.ModifyCurrencyValue:
                    // The amount comes from the target's IValuable value through an int cast.
                    // m_Index picks the currency, and the source's description for this container
                    // index becomes the reason text.
                    int value = (int)(m_TargetComponent[0] as ElneRex.IValuable).GetValue();
                    Main.Get<cCurrencyManager>().ModifyValue(this.m_Index, value, source.GetContainerDescription(sourceContainerIndex));
                    break;
                case eEasyEventType.InvokeTarget:
                    var targets = (m_TargetComponent[0] as ITargetable).GetTarget();
                    // Null entries in the target list are skipped. Every other target gets the
                    // same index: m_TargetFieldIndex[0], or 0 when the array is null or empty.
                    for (int i = 0; i < targets.Length; i++)
                    {
                        if (targets[i] != null)
                        {
                            if (m_TargetFieldIndex == null || m_TargetFieldIndex.Length <= 0)
                            {
                                targets[i].Invoke(0);
                            }
                            else
                            {
                                targets[i].Invoke(m_TargetFieldIndex[0]);
                            }
                        }
                    }
                    break;
                case eEasyEventType.FinishTutorial:
                    Main.Get<cTutorialManager>().EndTutorial(cTutorialManager.eTutorialEndType.Now);
                    break;
                case eEasyEventType.TriggerTutorial:
                    Main.Get<cTutorialManager>().TriggerTutorial(this.m_Index);
                    break;
                case eEasyEventType.LogEvent:
                    Main.Get<cAnalyticsManager>().TriggerLogEvent(this.m_Index, this.m_Switch);
                    break;
                case eEasyEventType.PlaySound:
                    Main.Get<cAudioManager>().PlaySound(m_Index);
                    break;
            }
        }
    }
}
