// Stand-in for Unity's ParticleSystemRenderer (the engine is not in this build); see README.
namespace UnityEngine
{
	public class ParticleSystemRenderer : Renderer
	{
	}
}
