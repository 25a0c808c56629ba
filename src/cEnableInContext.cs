/*
 * Marks a particle prefab with the contexts it may appear in and lets it fade out. FadeOutEffect
 * stops emission and enables Update, which deactivates the object after two seconds so existing
 * particles can finish. Disabling restores emission and turns Update off again.
 */
using UnityEngine;
using System.Collections.Generic;
using ElneRex;

public class cEnableInContext : MonoBehaviour
{
	public List<int> m_AvailableInContext = new List<int>();

	float   m_fFadeOutTimer;
	ParticleSystem[] m_ParticleSystem;

	void Awake()
	{
		m_ParticleSystem = gameObject.GetComponentsInChildren<ParticleSystem>();
	}

	void OnDisable()
	{
		// Keeps Update off until the next fade starts.
		enabled = false;
		if(m_ParticleSystem != null)
		{
			for(int i = 0; i < m_ParticleSystem.Length; ++i)
			{
				if(m_ParticleSystem[i] != null)
				{
					m_ParticleSystem[i].enableEmission = true;
				}
			}
		}
		if(gameObject.activeSelf)
		{
			gameObject.SetActive(false);
		}
	}

	public void FadeOutEffect()
	{
		if(!gameObject.activeSelf)
			return;
		enabled = true;
		m_fFadeOutTimer = 2.0f;
		if(m_ParticleSystem != null)
		{
			for(int i = 0; i < m_ParticleSystem.Length; ++i)
			{
				if(m_ParticleSystem[i] != null)
				{
					m_ParticleSystem[i].enableEmission = false;
				}
			}
		}
	}

	void Update()
	{
		m_fFadeOutTimer -= Time.deltaTime;
		if(m_fFadeOutTimer < 0.0f)
		{
			gameObject.SetActive(false);
			enabled = false;
		}
	}
}
