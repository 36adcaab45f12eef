// Stand-in for Unity 4's audio: clips have a length, an AudioSource playing a clip is "playing" for
// the clip's length (a loop until stopped); no sound is made.
using UnityEngine.StandIn;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float lengthValue;
		public float length { get { return lengthValue; } }
		public int samples { get { return (int)(lengthValue * frequency); } }
		public int frequency = 44100;
		public int channels = 2;
		public bool isReadyToPlay { get { return true; } }

		public static AudioClip Create(string name, float length)
		{
			AudioClip c = new AudioClip();
			c.name = name;
			c.lengthValue = length;
			return c;
		}
	}

	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

	public sealed class AudioSource : Behaviour, IEngineTicking
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public bool mute;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public float panLevel = 1f;
		public float spread;
		public int priority = 128;
		public bool ignoreListenerVolume;
		public bool ignoreListenerPause;
		public bool bypassEffects;
		public AudioRolloffMode rolloffMode;
		float timeValue;
		bool playing;
		bool paused;
		bool awakePlayed;

		public bool isPlaying { get { return playing && !paused; } }

		public float time
		{
			get { return timeValue; }
			set { timeValue = value; }
		}

		void OnEnable()
		{
			if (playOnAwake && !awakePlayed && clip != null) { awakePlayed = true; Play(); }
		}

		public void Play() { playing = true; paused = false; timeValue = 0f; }
		public void Play(ulong delay) { Play(); }
		public void PlayDelayed(float delay) { Play(); }
		public void Stop() { playing = false; paused = false; timeValue = 0f; }
		public void Pause() { if (playing) paused = true; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }

		void IEngineTicking.Tick()
		{
			if (!playing || paused) return;
			timeValue += Time.deltaTime * Mathf.Abs(pitch);
			float length = clip != null ? clip.length : 0f;
			if (timeValue >= length)
			{
				if (loop && length > 0f) timeValue %= length;
				else { playing = false; timeValue = 0f; }
			}
		}
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}
}
