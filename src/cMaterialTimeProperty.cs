/*
 * Drives a float shader property on a per-object material copy, advancing it each frame by scaled
 * time and wrapping it within m_TimeMax. Start clones the Image's material when only an Image is
 * set, and otherwise the Renderer's. Update does nothing until a copy exists. The subclass lets
 * other code set any float on the same copy.
 */
using UnityEngine;
using UnityEngine.UI;

public class cMaterialTimeProperty : MonoBehaviour
{
	public Image m_Image;
	public Renderer m_Renderer;
	public string m_MaterialPropertyName = "_MaterialTime";
	public float m_TimeMultiplier = 1.0f;
	public float m_TimeMax = 1.0f;
	public float m_CurrentTime;
	protected Material m_MaterialInstance;

	void Start()
	{
		if( m_Image != null && m_Renderer == null )
		{
			SetupImageMaterial();
		}

		if( m_MaterialInstance != null )
			return;

		if( !m_Renderer )
			return;

		SetupRendererMaterial();
	}

	void Update()
	{
		if( m_MaterialInstance == null )
			return;

		m_CurrentTime += Time.deltaTime * m_TimeMultiplier;

		// Wraps by subtracting the maximum once: with a max of 1 and a time of 1.2, the value
		// becomes 0.2.
		if( m_CurrentTime > m_TimeMax )
			m_CurrentTime -= m_TimeMax;

		m_MaterialInstance.SetFloat( m_MaterialPropertyName, m_CurrentTime );
	}

	void SetupImageMaterial()
	{
		if( m_MaterialInstance == null )
		{
			m_MaterialInstance = Object.Instantiate( m_Image.material );
		}

		m_Image.material = m_MaterialInstance;
	}

	public void SetupRendererMaterial(bool bForceChange = false)
	{
		// With bForceChange, the old copy is destroyed and a fresh one is cloned from the
		// renderer's current material.
		if( m_MaterialInstance == null || bForceChange )
		{
			if(m_MaterialInstance)
			{
				Destroy(m_MaterialInstance);
			}
			
			m_MaterialInstance = Object.Instantiate( m_Renderer.material );
		}

		m_Renderer.material = m_MaterialInstance;
	}
}

public class cMaterialTimeProperty_Pets : cMaterialTimeProperty
{
	/// <summary>
	/// Ignored until Start has created the material copy.
	/// </summary>
	public void SetFloat( string materialProperty, float value )
	{
		if( m_MaterialInstance != null )
			m_MaterialInstance.SetFloat( materialProperty, value );
	}
}
