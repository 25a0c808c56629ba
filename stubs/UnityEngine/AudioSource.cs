// Stand-in for Unity's AudioSource (the engine is not in this build); see README.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool mute;
		public AudioClip lastPlayed;

		public bool isPlaying { get { return false; } }
		public void Play() { lastPlayed = clip; }
		public void Stop() { }
		public void PlayOneShot(AudioClip oneShot, float volumeScale) { lastPlayed = oneShot; }
	}
}
