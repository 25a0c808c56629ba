/*
 * Defines one serializable step of an event sequence. A container first calls Trigger and then
 * calls UpdateEvent once per frame until it returns true. Trigger clears m_EventFinished, stores
 * the source container and acts on m_Type. Some types finish at once. Waiting types register
 * callbacks that later set m_EventFinished. Timed types load m_DelayTime, which UpdateEvent then
 * counts down or measures against. The flag, the delay value and the source are per-instance state
 * shared by Trigger, UpdateEvent and the callbacks, so one instance should run one sequence at a
 * time.
 */
using System;
using System.Collections.Generic;
using ElneRex;
using ElneRex.Analytics;
using ElneRex.Debugging;
using ElneRex.EasyUI;
using ElneRex.EasyUI.Effects;
using ElneRex.ZendeNor;
using ElneRex.Gifting;
using ElneRex.Infrastructure.Commands;
using ElneRex.Store;
using UnityEngine;

namespace ElneRex.EasyEvent
{
	[Serializable]
	public class cEvent : cTargetEvent<eEventType>
	{
		public float m_DeltaTime;

		public string m_StringValue;

		public string m_SecondaryStringValue;

		/// <summary>
		/// Used as the row in GetGem, with m_Index as the column, for Tutorial_SetHighlightedGem.
		/// </summary>
		public int m_AltIndex;

		public Vector3 m_VectorValue;

		/// <summary>
		/// Overwritten by Visual_Interpolate with the target's position at trigger time, so any
		/// serialized value is replaced before it is read.
		/// </summary>
		public Vector3 m_AltVectorValue;

		public AnimationCurve m_CurveValue;

		/// <summary>
		/// Has two uses. For delay types and Visual_SetAnimatorState it is a countdown in seconds,
		/// reduced in UpdateEvent. For Visual_Interpolate it holds the Time.time value at trigger,
		/// the start point that UpdateInterpolate measures from.
		/// </summary>
		private float m_DelayTime;

		private bool m_EventFinished;

		/// <summary>
		/// Kept from Trigger so that UpdateEvent can destroy the source object for
		/// Visual_SelfDestruct.
		/// </summary>
		private IEventContainer m_Source;

		/// <summary>
		/// Only read by Visual_SetAnimatorState. It is passed to the animator disabler when
		/// m_Switch is 1 and the value is positive.
		/// </summary>
		public float m_FloatValue;

		public void OnSubEventFinished()
		{
			m_EventFinished = true;
		}

		/// <summary>
		/// Registered by Visual_Condition_Wait on whichever branch container was chosen. The wait
		/// ends when that branch reports completion.
		/// </summary>
		private void OnConditionTargetDone()
		{
			m_EventFinished = true;
		}

		public void OnConditionSubEventFinished()
		{
			m_EventFinished = true;
		}

		/// <summary>
		/// Registered by General_SetContext. Every notification calls it, but it only completes the
		/// wait when the manager's state is ContextChanged.
		/// </summary>
		public void OnContextChanged()
		{
			if (Main.Get<cContextManager>().m_State == cContextManager.eState.ContextChanged)
			{
				m_EventFinished = true;
			}
		}

		public override void Trigger(IEventContainer source, int sourceContainerIndex)
		{
			// Reset first so that a flag left over from an earlier run cannot end this run's wait
			// early.
			m_EventFinished = false;
			m_Source = source;
			switch (m_Type)
			{
			case eEventType.Visual_Condition_Wait:
			{
				// A true condition selects slot 1 and a false one selects slot 2. The field index
				// falls back to 0 when m_TargetFieldIndex is too short. For example, a length of 2
				// and a false condition gives branch 2 with field 0.
				int branchIndex = ((IForkable)m_TargetComponent[0]).SolveCondition() ? 1 : 2;
				int fieldIndex = 0;
				if (m_TargetFieldIndex.Length > branchIndex)
				{
					fieldIndex = m_TargetFieldIndex[branchIndex];
				}
				((IInvokableTimed)m_TargetComponent[branchIndex]).RegisterListener(OnConditionTargetDone);
				((IInvokableTimed)m_TargetComponent[branchIndex]).Invoke(fieldIndex);
				break;
			}
			case eEventType.Visual_SetVisibility:
				// The second check uses Unity's overloaded ==, so a destroyed object also counts
				// as null.
				if (m_Target[0] != null && !(m_Target[0].gameObject == null))
				{
					cBaseManager.VisibilityState visibilityState = (cBaseManager.VisibilityState)m_Switch;
					// Becomes active for Show, or for Toggle when the object is currently
					// inactive. Any other state hides it, so Toggle on an active object turns it
					// off.
					bool active = visibilityState == cBaseManager.VisibilityState.Show || (visibilityState == cBaseManager.VisibilityState.Toggle && !m_Target[0].gameObject.activeSelf);
					m_Target[0].gameObject.SetActive(active);
				}
				break;
			case eEventType.Visual_TriggerAnimator:
				if (m_Target[0] != null)
				{
					// When m_Switch is 0 the animator is rebound first, resetting it before the
					// trigger is set.
					if (m_Switch == 0)
					{
						m_Target[0].GetComponent<Animator>().Rebind();
					}
					m_Target[0].GetComponent<Animator>().SetTrigger(m_StringValue);
				}
				break;
			case eEventType.Visual_SetAnimatorState:
				if (!(m_Target[0] != null))
				{
					break;
				}
				{
					Animator component = m_Target[0].GetComponent<Animator>();
					if ((bool)component)
					{
						component.enabled = true;
						// Rebind comes before Play so the state starts from freshly bound values.
						// The step then stays unfinished for m_DeltaTime seconds through the
						// countdown in UpdateEvent.
						component.Rebind();
						component.Play(m_StringValue);
						m_DelayTime = m_DeltaTime;
						if (m_Switch == 1)
						{
							cAnimatorDisabler animatorDisabler = Main.Get<cAnimatorDisabler>();
							if ((bool)animatorDisabler && m_FloatValue > 0f)
							{
								animatorDisabler.RegisterAnimator(component, m_FloatValue);
							}
						}
					}
					break;
				}
			case eEventType.Visual_Delay:
				m_DelayTime = m_DeltaTime;
				break;
			// The listener is registered before Invoke so that completion reported during Invoke
			// itself is not missed.
			case eEventType.Visual_InvokeAndWait:
				((IInvokableTimed)m_TargetComponent[0]).RegisterListener(OnSubEventFinished);
				((IInvokableTimed)m_TargetComponent[0]).Invoke(m_TargetFieldIndex[0]);
				break;
			case eEventType.Visual_InvokeDeprecated:
				((IInvokable)m_TargetComponent[0]).Invoke(m_TargetFieldIndex[0]);
				m_EventFinished = true;
				break;
			case eEventType.Visual_InvokeTarget:
			{
				// Each non-null target gets the same field index from slot 0.
				IInvokable[] target = ((ITargetable)m_TargetComponent[0]).GetTarget();
				for (int i = 0; i < target.Length; i++)
				{
					if (target[i] != null)
					{
						target[i].Invoke(m_TargetFieldIndex[0]);
					}
				}
				break;
			}
			case eEventType.Visual_SelfDestruct:
				break;
			// Runs only one branch and does not wait for it. The casts to UnityEngine.Object make
			// the null checks use Unity's equality, so destroyed components are skipped.
			case eEventType.General_Condition:
				if (((IForkable)m_TargetComponent[0]).SolveCondition())
				{
					if (m_TargetComponent.Length <= 1)
					{
						Debug.LogError("cEvent::Trigger: size of component field is corrupted");
					}
					if (m_TargetComponent[1] != null && !((UnityEngine.Object)m_TargetComponent[1] == (UnityEngine.Object)null))
					{
						((IInvokable)m_TargetComponent[1]).Invoke(m_TargetFieldIndex[1]);
					}
				}
				else if (m_TargetComponent[2] != null && !((UnityEngine.Object)m_TargetComponent[2] == (UnityEngine.Object)null))
				{
					((IInvokable)m_TargetComponent[2]).Invoke(m_TargetFieldIndex[2]);
				}
				break;
			case eEventType.General_InvokeInHierarchy:
			{
				// The component is resolved from the hierarchy path only on first use, then cached
				// in slot 0 so later triggers skip the search.
				if (m_TargetComponent[0] == null)
				{
					m_TargetComponent[0] = GetPathObject<InvokableListenerBehaviour>(m_TargetComponentPath, m_Target[0]);
				}
				((InvokableListenerBehaviour)m_TargetComponent[0]).Invoke(m_TargetFieldIndex[0]);
				break;
			}
			case eEventType.General_Invoke:
				((IInvokable)m_TargetComponent[0]).Invoke(m_TargetFieldIndex[0]);
				break;
			case eEventType.General_PrepareNextLevel:
				// Advances relative to the level currently set to load, not the level being
				// played.
				Main.Get<cLevelManager>().SetLevelToLoadID(Main.Get<cLevelManager>().m_LevelToLoad + 1);
				break;
			case eEventType.General_ResetLevelProgress:
				Main.Get<cPuzzleManager>().ResetLevelProgress(true);
				break;
			case eEventType.General_PrepareLevel:
				Main.Get<cLevelManager>().SetLevelToLoadID(m_Index);
				break;
			case eEventType.General_SetElementVisibility:
				Main.Get<cElementManager>().SetVisibility<cElementContainer>(m_Index, (cBaseManager.VisibilityState)m_Switch);
				break;
			case eEventType.General_TriggerEffect:
				Main.Get<cFxManager>().TriggerEffectFeedback(m_Index, source.GetObject());
				break;
			case eEventType.General_SetContext:
				// Registered before SetContext so that a notification raised during the call is
				// caught. A false result from SetContext ends the step at once.
				Main.Get<cContextManager>().RegisterListener(OnContextChanged, cBaseListenerManager.ePriority.NORMAL);
				m_EventFinished = !Main.Get<cContextManager>().SetContext(m_Index);
				break;
			case eEventType.General_ModifyCurrencyValue:
				// The amount comes from the IValuable in slot 0, cast to int, which truncates
				// toward zero. The description identifies the source container field that caused
				// the change.
				Main.Get<cCurrencyManager>().ModifyValue(m_Index, (int)((IValuable)m_TargetComponent[0]).GetValue(), source.GetContainerDescription(sourceContainerIndex));
				break;
			case eEventType.General_ResetCurrencyValue:
				Main.Get<cCurrencyManager>().ResetValue(m_Index, source.GetContainerDescription(sourceContainerIndex));
				break;
			case eEventType.General_InvokeTarget:
			{
				if (m_TargetComponent[0] == null)
				{
					break;
				}
				IInvokable[] target2 = ((ITargetable)m_TargetComponent[0]).GetTarget();
				for (int i = 0; i < target2.Length; i++)
				{
					if (target2[i] != null)
					{
						target2[i].Invoke(m_TargetFieldIndex[0]);
					}
				}
				break;
			}
			case eEventType.General_FinishTutorial:
				Main.Get<cTutorialManager>().EndTutorial(m_Index);
				break;
			case eEventType.General_TriggerTutorial:
				Main.Get<cTutorialManager>().TriggerTutorial(m_Index);
				break;
			case eEventType.General_LogEvent:
			{
				// m_Index is read as an eLogEvent value. Values not listed here do nothing.
				switch ((eLogEvent)m_Index)
				{
				case eLogEvent.Results:
				case eLogEvent.LevelProgression:
				case eLogEvent.Pet_Unlocked:
				case eLogEvent.Pet_Purchased:
					Main.Get<cAnalyticsManager>().TriggerLogEvent(m_Index, m_Switch);
					break;
				case eLogEvent.RateMe:
					Main.Get<cAnalyticsManager>().RateMe(m_StringValue);
					break;
				case eLogEvent.AcceptNotifications:
					Main.Get<cAnalyticsManager>().AcceptLocalNotification(m_StringValue);
					break;
				case eLogEvent.InviteFriends:
					Main.Get<cAnalyticsManager>().GoToInviteFriends(m_StringValue);
					break;
				case eLogEvent.FTUE:
					Main.Get<cAnalyticsManager>().FTUEFlow(m_StringValue);
					break;
				case eLogEvent.QuitLevel:
				{
					int levelToLoad = Main.Get<cLevelManager>().m_LevelToLoad;
					// Pads the level number to five digits, so level 42 becomes "00042".
					string levelID = levelToLoad.ToString("00000");
					cFatStoreManager.GetInstance().LevelUpEndLevel(levelID, false);
					Main.Get<cAnalyticsManager>().QuitLevel();
					Main.Get<cBackupManager>().ResetUncompletedAttempts();
					break;
				}
				case eLogEvent.CollectClicked:
					Main.Get<cAnalyticsManager>().CollectRewardPressed();
					break;
				case eLogEvent.CollectIgnored:
					Main.Get<cAnalyticsManager>().CollectRewardIgnored();
					break;
				}
				break;
			}
			case eEventType.Tutorial_Delay:
				m_DelayTime = m_DeltaTime;
				break;
			case eEventType.Tutorial_SetVisibility:
			{
				cBaseManager.VisibilityState visibilityState2 = (cBaseManager.VisibilityState)m_Switch;
				// Follows the same Show/Toggle rule as Visual_SetVisibility.
				bool active2 = visibilityState2 == cBaseManager.VisibilityState.Show || (visibilityState2 == cBaseManager.VisibilityState.Toggle && !m_Target[0].gameObject.activeSelf);
				m_Target[0].gameObject.SetActive(active2);
				break;
			}
			case eEventType.None:
				m_EventFinished = true;
				break;
			case eEventType.Tutorial_SetHighlightedObject:
				Main.Get<cTutorialManager>().HighlightObject(m_Target[0], (cBaseManager.VisibilityState)m_Switch);
				break;
			case eEventType.Tutorial_SetHighlightedGem:
			{
				cGem gem = GetGem(m_Index, m_AltIndex);
				if (gem != null)
				{
					gem.SetTutorialActive((cBaseManager.VisibilityState)m_Switch);
				}
				break;
			}
			case eEventType.General_LockScreen:
				// When m_Switch is 1 the tutorial description is cleared first. m_Switch is then
				// also used as the visibility state of the modal background.
				if (m_Switch == 1)
				{
					Main.Get<cTutorialManager>().SetDescription(string.Empty, null, false, false);
				}
				Main.Get<cTutorialManager>().SetModalBackground((cBaseManager.VisibilityState)m_Switch, cTutorialManager.eModalBackgroundType.LockControllers);
				break;
			case eEventType.Tutorial_Invoke:
				((IInvokable)m_TargetComponent[0]).Invoke(m_TargetFieldIndex[0]);
				break;
			case eEventType.Tutorial_FinishTutorial:
				Main.Get<cTutorialManager>().EndTutorial((cTutorialManager.eTutorialEndType)m_Switch);
				break;
			case eEventType.Tutorial_TriggerTutorial:
				Main.Get<cTutorialManager>().TriggerTutorial(m_Index);
				break;
			case eEventType.Tutorial_DisplayDescription:
				Main.Get<cTutorialManager>().SetDescription(m_StringValue, null, false, false);
				break;
			case eEventType.Tutorial_WaitForSuccessGemMatch:
				// Completes in OnSuccessMatch, which only finishes once the move manager is
				// waiting for a move again.
				Main.Get<cPuzzleManager>().MoveManager.RegisterListener(OnSuccessMatch, cBaseListenerManager.ePriority.NORMAL);
				break;
			case eEventType.Tutorial_PointingHand:
				Main.Get<cTutorialManager>().PointingHand(m_Target[0], (cTutorialManager.eHelpingHandAnimation)m_Index, (cBaseManager.VisibilityState)m_Switch);
				break;
			case eEventType.Tutorial_DisplayPopupWindow:
				Main.Get<cTutorialManager>().RegisterListener(OnTutorialPopupClosed, cBaseListenerManager.ePriority.NORMAL);
				// A false result from DisplayPopupWindow means no popup will close, so the step
				// ends immediately instead of waiting.
				m_EventFinished = !Main.Get<cTutorialManager>().DisplayPopupWindow(m_StringValue);
				break;
			case eEventType.Tutorial_WaitForFullscreenTap:
				// The touch controller is looked up by tag here and again in OnTouchUp to
				// unregister.
				GameObject.FindGameObjectWithTag("GameController").GetComponent<cTouchController>().RegisterListener(OnTouchUp);
				break;
			case eEventType.Tutorial_RevertHighlightedObjects:
				Main.Get<cTutorialManager>().RevertHighlightedObjects(source.GetObject().GetComponent(typeof(cTutorialContainer)) as cTutorialContainer);
				break;
			case eEventType.Audio_PlaySound:
				Main.Get<cAudioManager>().PlaySound(m_Index);
				break;
			case eEventType.Audio_PlayVoiceOver:
				Main.Get<cAudioManager>().PlayVoiceOver(m_Index);
				break;
			case eEventType.Audio_ResetSequence:
				Main.Get<cAudioManager>().ResetSequence(m_Index);
				break;
			case eEventType.Audio_SwitchToBonusMusic:
				if (cLevelMusicSetter.GetInstance() != null)
				{
					cLevelMusicSetter.GetInstance().StartBonusMusic();
				}
				break;
			case eEventType.Boost_ClearPiece:
				Main.Get<cBoosterManager>().ActivateInGameClearPiece();
				break;
			case eEventType.Boost_RowClear:
				Main.Get<cBoosterManager>().ActivateInGameClearRow();
				break;
			case eEventType.Boost_ColumnClear:
				Main.Get<cBoosterManager>().ActivateInGameClearColumn();
				break;
			case eEventType.Boost_ColourClear:
				Main.Get<cBoosterManager>().ActivateInGameClearColour();
				break;
			case eEventType.Visual_WaitForTutorialPopup:
				// Waits only while a tutorial is active. The LOW priority must match the priority
				// used to unregister in OnTutorialPopupWait.
				if (Main.Get<cTutorialManager>().IsAnyTutorialActive())
				{
					Main.Get<cTutorialManager>().RegisterListener(OnTutorialPopupWait, cBaseListenerManager.ePriority.LOW);
				}
				else
				{
					m_EventFinished = true;
				}
				break;
			case eEventType.Visual_Interpolate:
				// Captures the start position and start time. UpdateInterpolate then moves from
				// here toward m_VectorValue.
				m_AltVectorValue = m_Target[0].transform.position;
				m_DelayTime = Time.time;
				break;
			case eEventType.Social_SendFBAppRequest:
				if (cGiftManager.GetInstance() != null)
				{
					cGiftManager.GetInstance().AskFriendsForHelp(m_StringValue, m_SecondaryStringValue, true);
				}
				break;
			case eEventType.Social_SendFBAppInvite:
				if (cGiftManager.GetInstance() != null)
				{
					cGiftManager.GetInstance().InviteFriendsToGame(m_StringValue, m_SecondaryStringValue, true);
				}
				break;
			case eEventType.Social_SendFBInviteUsingNewSystem:
				if (cFacebookManager.GetInstance() != null)
				{
					cFacebookManager.GetInstance().InviteFriendsViaFBNativeInterface();
				}
				break;
			case eEventType.Boost_SetBoostToBuy:
				Main.Get<cBoosterManager>().SetBoosterToBuy((eBoosterType)m_Index);
				break;
			case eEventType.General_NotEnoughCurrency:
				Main.Get<cCurrencyManager>().m_OutOfMoney = true;
				Main.Get<cAnalyticsManager>().QueueNotEnoughCurrency();
				break;
			case eEventType.General_OpenRalsaTroStore:
				RalsaTro.OpenElneRexOnAppStore();
				break;
			case eEventType.Social_QueueRateMe:
				// An m_Index of 1 is passed as true, and any other value as false.
				cRateMeManager.GetInstance().QueueRateMe(m_Index == 1);
				break;
			case eEventType.General_LogNotEnoughCurrency:
				Main.Get<cAnalyticsManager>().NotEnoughCurrency();
				break;
			case eEventType.General_RefreshMapNodes:
				Main.Get<cMapManager>().RefreshLevelLockDirty(false, false);
				break;
			case eEventType.Boost_DeselectBoost:
				Main.Get<cBoosterManager>().DeselectBooster();
				break;
			case eEventType.General_OpenElneRexFacebook:
				Application.OpenURL("https://www.facebook.com/elnerexgames");
				break;
			case eEventType.General_OpenElneRexTwitter:
				Application.OpenURL("https://twitter.com/ElneRexGames");
				break;
			case eEventType.General_SaveLeaderboardPosition:
				Main.GetIfExists<cBackupManager>().SavePlayerLeaderboardPosition();
				break;
			case eEventType.General_EnableAnimator:
				if (!(m_Target[0] != null))
				{
					break;
				}
				{
					Animator component2 = m_Target[0].GetComponent<Animator>();
					if ((bool)component2)
					{
						component2.enabled = true;
					}
					break;
				}
			case eEventType.Replay_ToggleReplayKitWithMicrophone:
				RalsaTro.GetInstance().ToggleReplayKit(true);
				break;
			case eEventType.Replay_ToggleReplayKitWithoutMicrophone:
				RalsaTro.GetInstance().ToggleReplayKit(false);
				break;
			case eEventType.General_EnteredBubbleScreenForFreeGift:
				if (cDailyPlayEnterTypeCheck.GetInstance() != null)
				{
					cDailyPlayEnterTypeCheck.GetInstance().m_EnteredBubbleScreenFromFreeGift = true;
				}
				break;
			case eEventType.Achievement_CheckPets:
			{
				cAchievementManager achievementManager = cAchievementManager.GetInstance();
				if (achievementManager != null)
				{
					achievementManager.CheckPets();
				}
				break;
			}
			case eEventType.Achievement_CheckArea:
			{
				cAchievementManager achievementManager = cAchievementManager.GetInstance();
				if (achievementManager != null)
				{
					achievementManager.CheckAreas();
				}
				break;
			}
			case eEventType.Achievement_UsedLifeline:
			{
				cAchievementManager achievementManager = cAchievementManager.GetInstance();
				if (achievementManager != null)
				{
					achievementManager.UsedLifeline();
				}
				break;
			}
			case eEventType.Achievement_UsedBoost:
			{
				cAchievementManager achievementManager = cAchievementManager.GetInstance();
				if (achievementManager != null)
				{
					achievementManager.UsedBoost();
				}
				break;
			}
			case eEventType.Achievement_PopBubble:
			{
				cAchievementManager achievementManager = cAchievementManager.GetInstance();
				if (achievementManager != null)
				{
					achievementManager.PoppedBubble();
				}
				break;
			}
			case eEventType.Achievement_GiftLife:
			{
				cAchievementManager achievementManager = cAchievementManager.GetInstance();
				if (achievementManager != null)
				{
					achievementManager.GiveLife();
				}
				break;
			}
			case eEventType.Achievement_ResetAchievements:
				break;
			case eEventType.Visual_OpenStickerBookToPetID:
				Main.Get<cStickerManager>().SetOpenStickerBookToPetID(m_StringValue);
				break;
			case eEventType.Social_LikePage:
			{
				cFacebookManager facebookManager = cFacebookManager.GetInstance();
				cSaveDataComponent_Player playerData = cSaveDataComponent_Player.GetInstance();
				// Acts only when both singletons exist and a URL string is set. The page is marked
				// as liked before the URL is opened.
				if (facebookManager != null && playerData != null && !string.IsNullOrEmpty(m_StringValue))
				{
					cSaveDataComponent_Player.GetInstance().SetLikedFBPage();
					Application.OpenURL(m_StringValue);
				}
				break;
			}
			case eEventType.Achievement_ViewAchievements:
				if (ElneRex.ZendeNor.cNativeSocial.Agent != null)
				{
					ElneRex.ZendeNor.cNativeSocial.Agent.ShowAchievements();
				}
				break;
			}
		}

		/// <summary>
		/// Finds a component by a description path. path[0] is the invoke description to match, and
		/// path[Length-1] down to path[1] are child names walked from root. For example,
		/// {"Open","Button","Panel"} goes to root's child "Panel", then to its child "Button", and
		/// returns the first component on it whose descriptions contain "Open". At each level the
		/// first child with a matching name is taken. A one-element path searches root itself.
		/// </summary>
		public static T GetPathObject<T>(string[] path, GameObject root) where T : InvokableListenerBehaviour
		{
			T component = root.GetComponent<T>();
			bool found = false;
			List<string> descriptions = new List<string>();
			int depth = path.Length - 1;
			while (depth > 0)
			{
				found = false;
				for (int i = 0; i < root.transform.childCount; i++)
				{
					if (root.transform.GetChild(i).name == path[depth])
					{
						root = root.transform.GetChild(i).gameObject;
						found = true;
						break;
					}
				}
				// A missing level ends the search with null, not a partial match.
				if (!found)
				{
					return null;
				}
				depth--;
			}
			T[] components = root.GetComponents<T>();
			component = null;
			for (int index = 0; index < components.Length; index++)
			{
				// The list is reused and cleared for each component so one component's
				// descriptions do not leak into the next check.
				descriptions.Clear();
				components[index].GetInvokeDescriptions(descriptions);
				if (descriptions.Contains(path[0]))
				{
					return components[index];
				}
			}
			// Reached only when no component matched, so the result is null.
			return component;
		}

		/// <summary>
		/// Returns true when the step is done and the container may move on. Types not listed
		/// finish on their first update.
		/// </summary>
		public bool UpdateEvent()
		{
			switch (m_Type)
			{
			case eEventType.Visual_Condition_Wait:
			case eEventType.Visual_InvokeAndWait:
			case eEventType.Tutorial_WaitForSuccessGemMatch:
			case eEventType.Tutorial_DisplayPopupWindow:
			case eEventType.Tutorial_WaitForFullscreenTap:
			case eEventType.Visual_WaitForTutorialPopup:
			case eEventType.General_SetContext:
				// These types wait on callbacks, so here they only report the flag those callbacks
				// set.
				break;
			case eEventType.Visual_SetAnimatorState:
			case eEventType.Visual_Delay:
			case eEventType.Tutorial_Delay:
				m_DelayTime -= Time.deltaTime;
				// Ends once the countdown drops below zero. A zero delay therefore ends on the
				// first update, and 0.5 seconds at 60 frames per second takes about 30 updates.
				m_EventFinished = (m_DelayTime < 0f);
				break;
			case eEventType.Visual_SelfDestruct:
				// Destroys the source container's object and reports done in the same call.
				UnityEngine.Object.Destroy(m_Source.GetObject().gameObject);
				return true;
			case eEventType.Tutorial_WaitForAnimatorState:
				// Polls layer 0 each frame until its current state has the name in m_StringValue.
				m_EventFinished = m_Target[0].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(m_StringValue);
				break;
			case eEventType.Visual_Interpolate:
				UpdateInterpolate();
				break;
			default:
				return true;
			}
			return m_EventFinished;
		}

		/// <summary>
		/// The curve is sampled at elapsed seconds, so its time axis is in seconds, not normalized.
		/// The curve value blends from the start (0) to m_VectorValue (1) and is not clamped, so
		/// values outside 0..1 overshoot. For example, a start of (0,0,0), a target of (10,0,0) and
		/// a curve value of 0.5 give (5,0,0). The position is set before the finish check, so the
		/// last frame is applied too.
		/// </summary>
		public void UpdateInterpolate()
		{
			float elapsed = Time.time - m_DelayTime;
			float progress = m_CurveValue.Evaluate(elapsed);
			m_Target[0].transform.position = (m_VectorValue - m_AltVectorValue) * progress + m_AltVectorValue;
			if (elapsed >= m_DeltaTime)
			{
				m_EventFinished = true;
			}
		}

		/// <summary>
		/// Unregisters on the first touch-up so that later taps do not reach this event.
		/// </summary>
		public void OnTouchUp()
		{
			GameObject.FindGameObjectWithTag("GameController").GetComponent<cTouchController>().UnregisterListener(OnTouchUp);
			m_EventFinished = true;
		}

		public void OnTutorialPopupWait()
		{
			m_EventFinished = true;
			Main.Get<cTutorialManager>().UnregisterListener(OnTutorialPopupWait, cBaseListenerManager.ePriority.LOW);
		}

		public void OnTutorialPopupClosed()
		{
			m_EventFinished = true;
			Main.Get<cTutorialManager>().UnregisterListener(OnTutorialPopupClosed, cBaseListenerManager.ePriority.NORMAL);
		}

		/// <summary>
		/// Called on every notification from the move manager. It stays registered and unfinished
		/// until the move state is WaitingForMove.
		/// </summary>
		public void OnSuccessMatch()
		{
			if (Main.Get<cPuzzleManager>().MoveManager.IsInState(eMoveState.WaitingForMove))
			{
				m_EventFinished = true;
				Main.Get<cPuzzleManager>().MoveManager.UnregisterListener(OnSuccessMatch, cBaseListenerManager.ePriority.NORMAL);
			}
		}

		public cGem GetGem(int column, int row)
		{
			return Main.Get<cGameBoard>().GetTile(column, row).GetGem();
		}
	}
}
