// Stand-in for Unity's ParticleSystem (the engine is not in this build); see README.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public int maxParticles = 1000;
		public float startSize = 1f;

		public bool IsAlive()
		{
			return false;
		}

		public void Play()
		{
		}

		public void Stop()
		{
		}

		public int GetParticles(Particle[] particles)
		{
			return 0;
		}

		public void SetParticles(Particle[] particles, int size)
		{
		}

		public struct Particle
		{
			public Vector3 position { get; set; }
			public Vector3 velocity { get; set; }
		}
	}
}
