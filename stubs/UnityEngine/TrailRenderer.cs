// Stand-in for Unity's TrailRenderer (the engine is not in this build); see README.
namespace UnityEngine
{
	public class TrailRenderer : Renderer
	{
	}
}
