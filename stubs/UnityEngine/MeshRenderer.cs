// Stand-in for Unity's MeshRenderer (the engine is not in this build); see README.
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
