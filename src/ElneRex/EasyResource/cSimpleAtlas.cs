/*
 * Holds atlas data: the source textures, the combined texture and material, and a rectangle and a
 * name for each entry. It has no behavior of its own.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ElneRex.EasyResource
{
	public class cSimpleAtlas : MonoBehaviour
	{
		public List< Texture2D >		m_Textures = null;
		public Texture2D				m_TargetTexture = null;
		public Material					m_TargetMaterial = null;

		public Rect[]					m_TargetRects = null;
		public string[]					m_TargetNames = null;

	}
}
