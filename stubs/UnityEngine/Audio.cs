// Stand-in for the engine's audio: silent clips with a length (read from a WAV file's header; 0,
// unknown, for other files), and sources that play them over simulated time. Nothing is heard.
namespace UnityEngine
{
	public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }

	public class AudioClip : Object
	{
		public float length { get; internal set; }

		/// <summary>The clip of a file's bytes: a WAV's length is its data size over its byte rate.</summary>
		internal static AudioClip FromFile(string name, byte[] data)
		{
			var clip = new AudioClip { name = name };
			if (data.Length < 12 || System.Text.Encoding.ASCII.GetString(data, 0, 4) != "RIFF" || System.Text.Encoding.ASCII.GetString(data, 8, 4) != "WAVE")
				return clip;
			int byteRate = 0;
			for (int at = 12; at + 8 <= data.Length; )
			{
				string id = System.Text.Encoding.ASCII.GetString(data, at, 4);
				int size = System.BitConverter.ToInt32(data, at + 4);
				if (id == "fmt " && at + 20 <= data.Length)
					byteRate = System.BitConverter.ToInt32(data, at + 16);
				else if (id == "data" && byteRate > 0)
					clip.length = size / (float)byteRate;
				at += 8 + size + (size & 1);
			}
			return clip;
		}

		public AudioDataLoadState loadState { get; internal set; } = AudioDataLoadState.Loaded;
	}

	/// <summary>Plays its clip from time to the clip's length in simulated time; a clip of unknown length plays until stopped.</summary>
	public class AudioSource : Behaviour
	{
		float startedAt = -1f, pausedAt;

		public AudioClip clip { get; set; }

		public bool isPlaying
		{
			get { return startedAt >= 0f && Engine.Time >= startedAt && (clip == null || clip.length <= 0f || Engine.Time - startedAt < clip.length); }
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
