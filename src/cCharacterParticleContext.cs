/*
 * Gathers every cCharacterParticleSupport beneath this object and hands each one this transform,
 * the allowed context list and a pet index, then switches their effects on or off as the object is
 * enabled and disabled. When a cRewardStickerBundle sits on the same object, the pet index comes
 * from it. Awake must run before Start and OnEnable, since both rely on the gathered array.
 */
using UnityEngine;
using System.Collections.Generic;
using ElneRex;

public class cCharacterParticleContext : MonoBehaviour
{
	public cCharacterParticleSupport[] m_ParticleSupport;
	public bool m_bPetInStickerBook = false;
	public int m_PetIndex = -1;

	public List<int> m_AvailableInContext = new List<int>();

	void Awake()
	{
		// Inactive children are included, so supports on hidden parts are initialised too.
		m_ParticleSupport = gameObject.GetComponentsInChildren<cCharacterParticleSupport>(true);

		cRewardStickerBundle stickerBundle = gameObject.GetComponent<cRewardStickerBundle>();
		if(stickerBundle)
		{
			m_bPetInStickerBook = true;
			m_PetIndex = stickerBundle.m_PetIndex;
		}
	}

	void Start()
	{
		for(int i = 0; i < m_ParticleSupport.Length; ++i)
		{
			if(m_ParticleSupport[i] != null)
			{
				m_ParticleSupport[i].Initialise(transform, m_AvailableInContext, m_PetIndex);
			}
		}
	}

	public void EnableEffects()
	{
		OnEnable();
	}

	void OnEnable()
	{
		if(m_ParticleSupport == null)
			return;

		bool bEnable = true;
		if(m_bPetInStickerBook && m_PetIndex != -1)
		{
			cPetManager petManager = Main.Get<cPetManager>();

			if(petManager && !petManager.IsPetComplete(m_PetIndex))
			{
				bEnable = false;
			}
		}

		cContextManager contextManager = Main.GetIfExists<cContextManager>();

		if(contextManager && m_ParticleSupport != null)
		{
			// Effects are enabled only when the manager's current context appears in
			// m_AvailableInContext; the break stops a duplicate entry from enabling them twice.
			for(int i = 0; i < m_AvailableInContext.Count; ++i)
			{
				if(contextManager.GetContext() == m_AvailableInContext[i])
				{
					for(int j = 0; j < m_ParticleSupport.Length; ++j)
					{
						if(m_ParticleSupport[j] != null)
						{
							// On the first enable this runs before Start, so the support only
							// records the context and applies it later inside Initialise.
							m_ParticleSupport[j].EnableInContext(contextManager.GetContext());
						}
					}
					break;
				}
			}
		}
	}

	void OnDisable()
	{
		DisableEffects();
	}

	public void DisableEffects()
	{
		if(m_ParticleSupport != null)
		{
			for(int i = 0; i < m_ParticleSupport.Length; ++i)
			{
				if(m_ParticleSupport[i] != null)
				{
					m_ParticleSupport[i].DisableInContext();
				}
			}
		}
	}
}
