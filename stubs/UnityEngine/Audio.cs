// Stand-in for the engine's audio: silent clips with a length, and sources that play them over
// simulated time. Nothing is heard.
namespace UnityEngine
{
	public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }

	public class AudioClip : Object
	{
		public float length { get; internal set; }

		public AudioDataLoadState loadState { get; internal set; } = AudioDataLoadState.Loaded;
	}

	/// <summary>Plays its clip from time to the clip's length in simulated time.</summary>
	public class AudioSource : Behaviour
	{
		float startedAt = -1f, pausedAt;

		public AudioClip clip { get; set; }

		public bool isPlaying
		{
			get { return startedAt >= 0f && Engine.Time >= startedAt && (clip == null || Engine.Time - startedAt < clip.length); }
		}

		public float time
		{
			get { return startedAt >= 0f ? Mathf.Max(0f, Engine.Time - startedAt) : pausedAt; }
			set
			{
				if (startedAt >= 0f)
					startedAt = Engine.Time - value;
				else
					pausedAt = value;
			}
		}

		public void Play()
		{
			PlayDelayed(0f);
		}

		public void PlayDelayed(float delay)
		{
			startedAt = Engine.Time + delay - pausedAt;
			pausedAt = 0f;
		}

		public void Pause()
		{
			if (startedAt >= 0f)
				pausedAt = time;
			startedAt = -1f;
		}

		public void Stop()
		{
			startedAt = -1f;
			pausedAt = 0f;
		}
	}
}
