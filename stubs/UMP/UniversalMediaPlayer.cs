// Stand-in for the Universal Media Player plug-in, a media player that is not rebuilt: it keeps the
// path, the playing state and a position that advances with simulated time. Nothing is played.
using UnityEngine;

namespace UMP
{
	public class UniversalMediaPlayer : MonoBehaviour
	{
		/// <summary>The length every medium is taken to have, in milliseconds.</summary>
		public const long Length = 60000;

		float position;
		float playingSince = -1f;

		public string Path { get; set; }

		public bool IsPlaying
		{
			get { return playingSince >= 0f && Position < 1f; }
		}

		public float Volume { get; set; } = 100f;

		/// <summary>The fraction played, 0 to 1.</summary>
		public float Position
		{
			get { return Mathf.Clamp01(position + (playingSince >= 0f ? (Engine.Time - playingSince) * 1000f / Length : 0f)); }
			set
			{
				position = Mathf.Clamp01(value);
				if (playingSince >= 0f)
					playingSince = Engine.Time;
			}
		}

		/// <summary>Milliseconds played.</summary>
		public long Time
		{
			get { return (long)(Position * Length); }
			set { Position = value / (float)Length; }
		}

		public Vector2 VideoSize { get; } = new Vector2(1280f, 720f);

		public void Play()
		{
			if (playingSince < 0f && !string.IsNullOrEmpty(Path))
				playingSince = Engine.Time;
		}

		public void Pause()
		{
			position = Position;
			playingSince = -1f;
		}

		public void Stop()
		{
			Pause();
			position = 0f;
		}

		public void Release()
		{
			Stop();
			Path = null;
		}
	}
}
