// Stand-in for the engine's small parts: text anchors, reachability, attributes, the device id,
// JsonUtility and Resources (prefabs that the host registers by path).
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	public static class SystemInfo
	{
		/// <summary>Stable on one machine: a hash of its name.</summary>
		public static string deviceUniqueIdentifier
		{
			get { return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); }
		}
	}

	/// <summary>Public fields, as the engine's serializer reads them.</summary>
	public static class JsonUtility
	{
		public static T FromJson<T>(string json)
		{
			return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
		}
	}

	public static class Resources
	{
		/// <summary>Prefabs by path, as the host registers them; the engine's assets are not here.</summary>
		public static readonly Dictionary<string, Func<Object>> Prefabs = new Dictionary<string, Func<Object>>();

		/// <summary>A new copy of the registered prefab, in no scene and not awake; null when none.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			return Prefabs.TryGetValue(path, out var make) ? Engine.MakePrefab(make) : null;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation { isDone = true };
		}
	}
}
