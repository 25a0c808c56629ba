/*
 * Holds a skinned mesh renderer reference assigned in the inspector.
 */
using UnityEngine;

public class cRainbow : MonoBehaviour
{
	public SkinnedMeshRenderer m_MeshRenderer;
}
