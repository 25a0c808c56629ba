/*
 * Spawns particle effect prefabs for a character and keeps them attached to bones. Three parallel
 * inspector lists pair each prefab with a bone and a trigger flag. Initialise instantiates the
 * prefabs whose cEnableInContext shares a context with the caller's list, parents them to the
 * given transform, splits them into trigger-on-demand and auto-play groups, and starts them
 * inactive. Update then copies each bone's position and rotation onto its effect every frame.
 * Trigger effects are looked up by prefab name, while auto-play effects are switched on by
 * EnableInContext once the pet, if any, is complete.
 */
using UnityEngine;
using System.Collections.Generic;
using ElneRex;
using ElneRex.Audio;

public class cCharacterParticleSupport : MonoBehaviour
{
	[HideInInspector]
	public List<bool> m_CanTriggerParticles = new List<bool>();
	[HideInInspector]
	public List<GameObject> m_ParticlesList = new List<GameObject>();
	[HideInInspector]
	public List<Transform> m_BonesList = new List<Transform>();

	/// <summary>
	/// Maps a prefab's name to its index in m_TriggerParticlesInstances; a second prefab with the
	/// same name overwrites the earlier entry.
	/// </summary>
	Dictionary<string, int> m_ListReferences = new Dictionary<string, int>();

	int m_EffectsCount = 0;
	bool m_bInitialised = false;
	/// <summary>
	/// Stored even before Initialise, so a context set early is applied once the effects exist.
	/// </summary>
	int m_CurrentContext = 0;

	[HideInInspector]
	public List<cEnableInContext> m_AutoPlayParticlesInstances = new List<cEnableInContext>();
	[HideInInspector]
	public List<cEnableInContext> m_TriggerParticlesInstances = new List<cEnableInContext>();
	[HideInInspector]
	public List<Transform> m_Effects = new List<Transform>();
	/// <summary>
	/// Parallel to m_Effects: entry i is the bone that effect i follows.
	/// </summary>
	List<Transform> m_EffectBones = new List<Transform>();
	public int m_PetIndex = -1;

	public void Initialise(Transform parentTransform, List<int> contextsList, int petIndex)
	{
		m_bInitialised = true;
		m_PetIndex = petIndex;

		// Uses the longest of the three lists, so every index is expected to hold an entry in each
		// list.
		int maxCount = Mathf.Max(new int[]{m_CanTriggerParticles.Count , m_ParticlesList.Count , m_BonesList.Count});

		for(int i = 0; i < maxCount; ++i)
		{
			if(m_ParticlesList[i] && m_BonesList[i])
			{
				bool bValidInContext = false;

				cEnableInContext enableInContext = m_ParticlesList[i].GetComponent<cEnableInContext>();

				if(enableInContext == null)
				{
					Debug.LogError("Assign cEnableInContext to particle effect prefab! Effect name -> " + m_ParticlesList[i].name);
					continue;
				}

				for(int j = 0; j < enableInContext.m_AvailableInContext.Count; ++j)
				{
					// One shared context is enough: prefab contexts {2,5} against caller contexts
					// {5} keep the prefab.
					if(contextsList.Contains(enableInContext.m_AvailableInContext[j]))
					{
						bValidInContext = true;
						break;
					}
				}

				if(!bValidInContext)
					continue;

				GameObject effectobject   = (GameObject)Instantiate(m_ParticlesList[i]);

				cEnableInContext childHitEffectEnableInContext = effectobject.GetComponent<cEnableInContext>();

				if(m_CanTriggerParticles[i])
				{
					m_TriggerParticlesInstances.Add(childHitEffectEnableInContext);
					m_ListReferences[m_ParticlesList[i].name] = (m_TriggerParticlesInstances.Count - 1);
				}
				else
				{
					m_AutoPlayParticlesInstances.Add(childHitEffectEnableInContext);
				}

				childHitEffectEnableInContext.transform.SetParent(parentTransform);

				// SetParent keeps world scale by default, so the local scale is forced back to
				// one.
				childHitEffectEnableInContext.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				m_Effects.Add(childHitEffectEnableInContext.transform);
				m_EffectBones.Add(m_BonesList[i]);
				childHitEffectEnableInContext.gameObject.SetActive(false);
			}
		}

		EnableInContext(m_CurrentContext);
		// Update loops up to this count, so before Initialise it does nothing.
		m_EffectsCount = m_Effects.Count;
	}

	public void TriggerParticleEffect(string effectName)
	{
		int targetIndex = -1;

		if(m_ListReferences.TryGetValue(effectName , out targetIndex))
		{
			if(m_TriggerParticlesInstances[targetIndex] != null)
			{
				// Deactivating first makes an effect that is already playing restart when it is
				// reactivated.
				m_TriggerParticlesInstances[targetIndex].gameObject.SetActive(false);
				m_TriggerParticlesInstances[targetIndex].gameObject.SetActive(true);			
			}
		}
	}

	public void FadeOutTriggeredEffect(string effectName)
	{
		int targetIndex = -1;
		
		if(m_ListReferences.TryGetValue(effectName , out targetIndex))
		{
			if(m_TriggerParticlesInstances[targetIndex] != null)
			{
				m_TriggerParticlesInstances[targetIndex].FadeOutEffect();			
			}
		}
	}

	public void TriggerBossFireBreatheAnimation()
	{
		Animator animatorComponent = gameObject.GetComponent<Animator>();

		if(animatorComponent != null)
		{
			animatorComponent.SetTrigger("Boss_Dragon_Fire_Breathe");
		}
	}

	void Update()
	{
		for(int i = 0; i < m_EffectsCount; ++i)
		{
			if(m_Effects[i] != null && m_EffectBones[i] != null)
			{
				m_Effects[i].position =  m_EffectBones[i].position;
				m_Effects[i].rotation =  m_EffectBones[i].rotation;
			}
		}
	}

	public void EnableEffect(bool bEnabled)
	{
		if(bEnabled)
		{
			for(int i = 0; i < m_AutoPlayParticlesInstances.Count; ++i)
			{
				if(m_AutoPlayParticlesInstances[i] != null)
				{
					m_AutoPlayParticlesInstances[i].gameObject.SetActive(true);			
				}
			}
		}
		else
		{
			for(int i = 0; i < m_Effects.Count; ++i)
			{
				if(m_Effects[i] != null)
				{
					m_Effects[i].gameObject.SetActive(false);
				}
			}
		}
	}

	public void EnableInContext(int currentContext)
	{
		m_CurrentContext = currentContext;

		if(m_bInitialised == false)
			return;

		// Effects of an incomplete pet stay off, though the context has already been recorded
		// above.
		if(m_PetIndex != -1 && !Main.Get<cPetManager>().IsPetComplete(m_PetIndex))
		{
			return;
		}

		for(int i = 0; i < m_AutoPlayParticlesInstances.Count; ++i)
		{
			if(m_AutoPlayParticlesInstances[i] != null)
			{
				if(m_AutoPlayParticlesInstances[i].m_AvailableInContext.Contains(currentContext))
				{
					m_AutoPlayParticlesInstances[i].gameObject.SetActive(true);
				}
			}
		}
	}

	public void DisableInContext()
	{
		for(int i = 0; i < m_Effects.Count; ++i)
		{
			if(m_Effects[i] != null)
			{
				m_Effects[i].gameObject.SetActive(false);
			}
		}
	}
}
