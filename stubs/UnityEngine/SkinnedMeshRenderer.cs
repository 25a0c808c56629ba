// Stand-in for Unity's SkinnedMeshRenderer (the engine is not in this build); see README.
namespace UnityEngine
{
	public class SkinnedMeshRenderer : Renderer
	{
	}
}
