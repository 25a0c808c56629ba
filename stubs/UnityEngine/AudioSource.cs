// Stand-in for Unity's AudioSource (the engine is not in this build); see README. It records the clips it played audibly (a muted source plays nothing).
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool mute;
		public List<AudioClip> played = new List<AudioClip>();

		public bool isPlaying { get { return false; } }

		public void Play()
		{
			Record(clip);
		}

		public void Stop()
		{
		}

		public void PlayOneShot(AudioClip oneShot, float volumeScale)
		{
			Record(oneShot);
		}

		void Record(AudioClip audioClip)
		{
			if (!mute && audioClip != null)
			{
				played.Add(audioClip);
			}
		}
	}
}
