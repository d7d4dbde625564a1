// Stand-in for the engine's Application, Screen, SleepTimeout, Debug, Time and Random.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>The folder named by UNITY_PERSISTENT_DATA_PATH, else ./data/persistent; made if missing.</summary>
		public static string persistentDataPath
		{
			get { return Folder("UNITY_PERSISTENT_DATA_PATH", "persistent"); }
		}

		/// <summary>The folder named by UNITY_STREAMING_ASSETS_PATH, else ./data/StreamingAssets; made if missing.</summary>
		public static string streamingAssetsPath
		{
			get { return Folder("UNITY_STREAMING_ASSETS_PATH", "StreamingAssets"); }
		}

		static string Folder(string setting, string fallback)
		{
			var path = Environment.GetEnvironmentVariable(setting);
			if (string.IsNullOrEmpty(path))
				path = Path.Combine(Directory.GetCurrentDirectory(), "data", fallback);
			path = Path.GetFullPath(path);
			Directory.CreateDirectory(path);
			return path;
		}

		/// <summary>Recorded for the host in Engine.OpenedUrls; nothing is opened.</summary>
		public static void OpenURL(string url)
		{
			Engine.OpenedUrls.Add(url);
			Debug.Log("OpenURL: " + url);
		}

		/// <summary>Reachable when UNITY_HTTP_SERVER points at a server on this machine, else not.</summary>
		public static NetworkReachability internetReachability
		{
			get
			{
				return string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_HTTP_SERVER"))
					? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
			}
		}

		public static void Quit()
		{
			Engine.QuitRequested = true;
		}

		public static void LoadLevel(string name)
		{
			Engine.RequestScene(name);
		}
	}

	public static class Screen
	{
		public static int sleepTimeout { get; set; }
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	/// <summary>The engine's log, written to standard output.</summary>
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}
	}

	/// <summary>Simulated time: Engine.FrameTime per frame.</summary>
	public static class Time
	{
		public static float time
		{
			get { return Engine.Time; }
		}

		public static float deltaTime
		{
			get { return Engine.FrameTime; }
		}
	}

	/// <summary>Seeded anew by Engine.Reset, so every run repeats.</summary>
	public static class Random
	{
		public static int Range(int min, int max)
		{
			return max <= min ? min : Engine.random.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (float)Engine.random.NextDouble() * (max - min);
		}
	}
}
