/*
 * Replaces the materials on every Renderer and UI Image under each root in m_Roots with the
 * portrait override material, running on each enable. Renderers with a main texture get one copy
 * of that material per distinct texture, cached in m_UsedMaterials across calls, so renderers that
 * share a texture share one instance. Images are all assigned the override directly.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class cMaterialSwapper : MonoBehaviour
{
	public Material m_MaterialOverridePortrait;
	public Material m_MaterialOverrideLandscape;
	public List< Transform > m_Roots;

	/// <summary>
	/// Maps a source main texture to the clone made for it; it is never cleared, so repeat swaps
	/// reuse earlier clones.
	/// </summary>
	Dictionary< Texture, Material > m_UsedMaterials = new Dictionary< Texture, Material>();

	public void SearchAndSwap()
	{
		for( int i=0 ; i<m_Roots.Count ; i++ )
		{
			SwapMaterials( m_Roots[i].GetComponentsInChildren< Renderer >(), m_MaterialOverridePortrait );			
		}

		for( int i=0 ; i<m_Roots.Count ; i++ )
		{
			SwapMaterials( m_Roots[i].GetComponentsInChildren<UnityEngine.UI.Image>(), m_MaterialOverridePortrait );
		}
	}

	void OnEnable()
	{
		SearchAndSwap();
	}

	void SwapMaterials( Image[] targets, Material material )
	{
		for( int i=0 ; i<targets.Length ; i++ )
		{
			targets[i].material = material;
		}
	}

	void SwapMaterials( Renderer[] targets, Material material )
	{
		for( int i=0 ; i<targets.Length ; i++ )
		{
			Texture tex = targets[i].sharedMaterial.mainTexture;

			//do not change the background wall
			if( tex == null )
				continue;

			//keep track of materials instance so that we only create one per
			//*unique* texture so that we minimise draw calls
			if( m_UsedMaterials.Count > 0 && tex != null && m_UsedMaterials.ContainsKey( tex ) )
			{
				targets[i].sharedMaterial = m_UsedMaterials[tex];
			}
			else
			{
				// Clones the override and gives it this renderer's texture; for example, three
				// renderers with textures A, A and B end up with two clones.
				targets[i].sharedMaterial = Object.Instantiate( material );
				targets[i].sharedMaterial.mainTexture = tex;
				if( tex != null )
					m_UsedMaterials[tex] = targets[i].sharedMaterial;
			}
		}
	}
}
