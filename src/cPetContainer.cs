/*
 * Displays one pet inside this object. It holds a template and a cached instance, and Refresh
 * reconciles the two: it destroys the instance when its template no longer matches, spawns a new
 * one when needed and re-parents it here. In active-pet mode the template comes from the pet
 * manager, and so does the instance when it matches. Each event on the pet's cBoosterContainer
 * gets a booster visual placed in the matching slot container, and visuals beyond the event count
 * are destroyed. SetTemplate, SetInstance and the "Show Pet" invocation all end in Refresh.
 */
using UnityEngine;
using System.Collections.Generic;

using ElneRex;
using ElneRex.EasyEvent;

using ElneRex.EasyUI;

public class cPetContainer : InvokableListenerBehaviour
{
	public bool m_DisplayActivePet = false;

	public List<Transform> m_BoosterVisualContainers;
	/// <summary>
	/// Cached booster visuals, indexed like the booster events; entries may be null.
	/// </summary>
	private List<cRewardBase> m_BoosterVisuals;

	public bool m_ForceAnimationTrigger;
	public cBaseStateMachine.TriggerType m_ForceTriggerType;

	public cPet m_Template { get; private set; }
	public cPet m_Instance { get; private set; }

	#region IInvokable Members

	public override void GetInvokeDescriptions(List<string> reference)
	{
		reference.Add("Show Pet");
	}

	public override void Invoke(int index)
	{
		Refresh();
	}

	#endregion

	public cPet GetInstance()
	{
		return m_Instance;
	}

	public void SetTemplate(cPet template)
	{
		// With the same template nothing is refreshed, so the existing instance is kept.
		if (m_Template == template)
		{
			return;
		}

		m_Template = template;
		Refresh();
	}

	public void SetInstance(cPet instance)
	{
		// The template is recovered from the instance's own m_Template transform, so the instance
		// must carry one.
		m_Template = instance.m_Template.GetComponent<cPet>();
		m_Instance = instance;
		Refresh();
	}

	public void Refresh()
	{
		if (m_DisplayActivePet)
		{
			m_Template = Main.Get<cPetManager>().GetActivePetTemplate();
		}

		// Clear the cached instance if it is wrong (because the template has changed, and the instance hasn't)
		if (m_Instance != null)
		{
			if (m_Template == null || m_Instance.m_Template != m_Template.transform)
			{
				Destroy(m_Instance.gameObject);
				m_Instance = null;
			}
		}

		if (m_Template == null)
		{
			CleanRemainingBoosterSlots(0);
			return;
		}

		// Adopts the manager's shared active instance instead of spawning a copy.
		if (m_DisplayActivePet && m_Template == Main.Get<cPetManager>().GetActivePetTemplate() && m_Instance != Main.Get<cPetManager>().GetActivePetInstance())
		{
			m_Instance = Main.Get<cPetManager>().GetActivePetInstance();
		}

		if (m_Instance == null)
		{
			m_Instance = Instantiate(m_Template.gameObject).GetComponent<cPet>();
			// Recording the template lets the next Refresh detect a template change.
			m_Instance.m_Template = m_Template.transform;
		}

		// re-parent the instance and refresh the rect transform
		if (m_Instance.transform.parent != transform)
		{
			// Expects the instance to have at least one child; context components on that child
			// are refreshed before the instance moves here.
			cContextRoot instanceContext = m_Instance.transform.GetChild(0).GetComponent<cContextRoot>();
			if (instanceContext != null)
			{
				instanceContext.Refresh();
			}

			cContextMaterial instanceContextMaterial = m_Instance.transform.GetChild(0).GetComponent<cContextMaterial>();
			if (instanceContextMaterial != null)
			{
				instanceContextMaterial.Refresh();
			}

			m_Instance.transform.SetParent(transform);
			cBaseVisualRoot.SyncRectTransform(
				m_Instance.GetComponent<RectTransform>(),
				m_Instance.m_Template.GetComponent<RectTransform>()
			);

			AssignPetInstance(m_Instance);
		}

		// Force the animation state of the pet
		if (m_ForceAnimationTrigger)
		{
			cBaseStateMachine animator = GetComponentInChildren<cBaseStateMachine>();
			if (animator != null)
			{
				animator.OnEvent(m_ForceTriggerType);
			}
		}
	}

	private void AssignPetInstance(cRewardBase instance)
	{
		AssignBoosterVisuals(instance.gameObject.GetComponent<cBoosterContainer>());
	}

	private void AssignBoosterVisuals(cBoosterContainer boosters)
	{
		int i = 0;
		for (; i < boosters.m_Events.Count; i++)
		{
			cRewardBase boosterInstance =  GetBoosterInstance(boosters, i);
			// Events without a slot container still get an instance, but it is not re-parented.
			if (m_BoosterVisualContainers.Count > i)
			{
				boosterInstance.transform.SetParent(m_BoosterVisualContainers[i]);
				cBaseVisualRoot.SyncRectTransform(
					boosterInstance.GetComponent<RectTransform>(),
					boosterInstance.m_Template.GetComponent<RectTransform>()
				);
			}
		}

		// i now equals the event count, so 2 events clear the visuals from index 2 onward.
		CleanRemainingBoosterSlots(i);
	}

	private void CleanRemainingBoosterSlots(int from)
	{
		if (m_BoosterVisuals == null) { return; }
		if (m_BoosterVisuals.Count <= from) { return; }

		for (; from < m_BoosterVisuals.Count; ++from)
		{
			if (m_BoosterVisuals[from] != null)
			{
				Destroy(m_BoosterVisuals[from].gameObject);
				m_BoosterVisuals[from] = null;
			}
		}
	}

	private cRewardBase GetBoosterInstance(cBoosterContainer templateContainer, int index)
	{
		if(m_BoosterVisuals == null){m_BoosterVisuals = new List<cRewardBase>();}

		while (m_BoosterVisuals.Count <= index)
		{
			m_BoosterVisuals.Add(null);
		}

		cRewardBase boosterTemplate = GetBoosterVisualTemplate(templateContainer.m_Events[index].m_Type);
		// A slot whose visual was built from another template is rebuilt, so a changed booster
		// type swaps its visual.
		if (m_BoosterVisuals[index] != null && m_BoosterVisuals[index].m_Template != boosterTemplate.transform)
		{
			Destroy(m_BoosterVisuals[index].gameObject);
			m_BoosterVisuals[index] = null;
		}

		if (m_BoosterVisuals[index] == null)
		{
			m_BoosterVisuals[index] = Instantiate(boosterTemplate.gameObject).GetComponent<cRewardBase>();
			m_BoosterVisuals[index].m_Template = boosterTemplate.transform;
		}

		return m_BoosterVisuals[index];
	}

	private cRewardBase GetBoosterVisualTemplate(eBoosterType type)
	{
		// The booster type value is used directly as the index into the manager's visual template
		// list.
		return Main.Get<cBoosterManager>().m_BoosterVisuals[(int)type];
	}
}
