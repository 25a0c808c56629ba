/*
 * Stores which atlas, particle renderer and texture index an object uses; it has no behavior of
 * its own.
 */
using UnityEngine;

namespace ElneRex.EasyResource 
{
	public class cSimpleAtlasTexture : MonoBehaviour 
	{		
		public cSimpleAtlas				m_SourceAtlas = null;
		public ParticleSystemRenderer	m_TargetRenderer = null;
		public int						m_TextureIndex = 0;	

	}
}
