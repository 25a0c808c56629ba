/*
 * Shows popup text for game events by cloning one template per text type under the puzzle
 * manager's popup root on first use, then replaying that clone by switching it off and on.
 * m_PopupTextInstances is indexed by eTextTypes value and is shared by the lazy setup and
 * ResetProgress, which hides every clone. ComboFinished picks the highest combo threshold reached
 * and passes its index to TriggerMagical, which shows that threshold's text and notifies listeners
 * unless a tutorial is active.
 */
using ElneRex;
using ElneRex.EasyUI;
using System;
using System.Collections.Generic;
using UnityEngine;

public class cGameTextManager : cBaseListenerManager
{
  [HideInInspector]
  public List<RectTransform> m_PopupTextTemplates = new List<RectTransform>((int)eTextTypes.Count);
  public List<ComboSetting> m_ComboLimits = new List<ComboSetting>();
  private List<RectTransform> m_PopupTextInstances;

  /// <summary>
  /// Pads the instance list with nulls up to the type's index, then clones only when that slot is
  /// empty and a template exists; the templates list must hold an entry at that index.
  /// </summary>
  private void InitialiseInstance(cGameTextManager.eTextTypes type)
  {
    if (this.m_PopupTextInstances == null)
      this.m_PopupTextInstances = new List<RectTransform>();
    // For example, Shuffle (2) on an empty list adds three nulls, giving Count 3.
    while (this.m_PopupTextInstances.Count <= (int) type)
      this.m_PopupTextInstances.Add((RectTransform) null);
    if (!((UnityEngine.Object) this.m_PopupTextInstances[(int) type] == (UnityEngine.Object) null) || !((UnityEngine.Object) this.m_PopupTextTemplates[(int) type] != (UnityEngine.Object) null))
      return;
    RectTransform rectTransform = UnityEngine.Object.Instantiate<RectTransform>(this.m_PopupTextTemplates[(int) type]);
    rectTransform.transform.SetParent((Transform) Main.Get<cPuzzleManager>().GetPopupTextVisualRoot());
    cBaseVisualRoot.SyncRectTransform(rectTransform, this.m_PopupTextTemplates[(int) type]);
    this.m_PopupTextInstances[(int) type] = rectTransform;
  }

  public void TriggerText(cGameTextManager.eTextTypes type)
  {
    this.InitialiseInstance(type);
    if ((UnityEngine.Object) this.m_PopupTextInstances[(int) type] == (UnityEngine.Object) null || (UnityEngine.Object) ((Component) this.m_PopupTextInstances[(int) type]).gameObject == (UnityEngine.Object) null)
      return;
    ((Component) this.m_PopupTextInstances[(int) type]).gameObject.SetActive(false);
    ((Component) this.m_PopupTextInstances[(int) type]).gameObject.SetActive(true);
  }

  public void TriggerMagical(int nLimit)
  {
    if (Main.Get<cTutorialManager>().IsAnyTutorialActive())
      return;
    // nLimit is an index into m_ComboLimits, not a combo count.
    this.TriggerText(this.m_ComboLimits[nLimit].m_Text);
    this.NotifyListeners();
  }

  public void TriggerShuffle() => this.TriggerText(cGameTextManager.eTextTypes.Shuffle);

  public void TriggerLevelComplete()
  {
    this.TriggerText(cGameTextManager.eTextTypes.LevelComplete);
  }

  public void ComboFinished(int combo)
  {
    if (Main.Get<cLevelObjective>().HasLevelAlmostFinished())
      return;
    int bestComboIndex = -1;
    int bestComboLimit = 0;
    // With limits 5, 10 and 20 and a combo of 12, index 1 wins; limits of zero or less never
    // qualify, and on equal limits the first entry is kept.
    for (int index = 0; index < this.m_ComboLimits.Count; ++index)
    {
      if (combo >= this.m_ComboLimits[index].m_Limit && this.m_ComboLimits[index].m_Limit > bestComboLimit)
      {
        bestComboIndex = index;
        bestComboLimit = this.m_ComboLimits[index].m_Limit;
      }
    }
    if (bestComboIndex == -1)
      return;
    this.TriggerMagical(bestComboIndex);
  }

  public void ResetProgress()
  {
    if (this.m_PopupTextInstances == null)
      return;
    for (int index = 0; index < this.m_PopupTextInstances.Count; ++index)
    {
      // The Unity bool conversion also skips instances that were destroyed.
      if ((bool) ((UnityEngine.Object) this.m_PopupTextInstances[index]))
        ((Component) this.m_PopupTextInstances[index]).gameObject.SetActive(false);
    }
  }

  public enum eTextTypes
  {
    None,
    Magical,
    Shuffle,
    LevelComplete,
    Enchanting,
    Spellbinding,
    Count,
  }
}
