using UnityEngine;

public class cDepthTextureCreator : MonoBehaviour
{
	// Rendering is not rebuilt, so there is no depth texture to create.
	public void CreateDepthTexture()
	{
	}
}
