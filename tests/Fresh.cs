using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A new engine, a new GameState and a new, empty data folder for each test.</summary>
public abstract class Fresh : IDisposable
{
	protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "workbooks-" + Guid.NewGuid().ToString("N"));

	protected Fresh()
	{
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataPath);
		Environment.SetEnvironmentVariable("UNITY_HTTP_SERVER", null);
		typeof(GameState).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		Engine.Reset();
	}

	public virtual void Dispose()
	{
		Engine.Reset();
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
		Environment.SetEnvironmentVariable("UNITY_HTTP_SERVER", null);
		try { Directory.Delete(DataPath, true); } catch (IOException) { }
	}

	/// <summary>
	/// Gives each public field of a script that the scene would set (of the engine's or a plug-in's
	/// types) a new object of its type, named
	/// after the field and placed under the script's object; RawImages get a RectTransform and
	/// strings are empty, as the engine gives them.
	/// </summary>
	protected static void Fill(UnityEngine.Component script)
	{
		foreach (var field in script.GetType().GetFields())
		{
			if (field.GetValue(script) != null && !(field.GetValue(script) is UnityEngine.Object o && !o))
				continue;
			object value = null;
			if (field.FieldType == typeof(string))
				value = "";
			else if (field.FieldType == typeof(GameObject))
				value = new GameObject(field.Name);
			else if (field.FieldType == typeof(Sprite))
				value = new Sprite { name = field.Name };
			else if (typeof(Component).IsAssignableFrom(field.FieldType) && field.FieldType != typeof(Transform) && field.FieldType.Assembly == typeof(GameObject).Assembly)
			{
				var go = new GameObject(field.Name);
				if (field.FieldType == typeof(UnityEngine.UI.RawImage))
					go.AddComponent<RectTransform>();
				value = go.AddComponent(field.FieldType);
				if (value is UnityEngine.UI.Selectable selectable)
					selectable.image = go.AddComponent<UnityEngine.UI.Image>();
			}
			if (value == null)
				continue;
			field.SetValue(script, value);
			var valueObject = value as GameObject ?? (value as Component)?.gameObject;
			valueObject?.transform.SetParent(script.transform, false);
		}
	}

	/// <summary>A book page's activity entry, with an icon for age 1 of each type that has one.</summary>
	protected static CancipnPaginasPlaceholderScript Entry()
	{
		var entry = new GameObject("entry").AddComponent<CancipnPaginasPlaceholderScript>();
		entry.tipoActividad = entry.gameObject.AddComponent<UnityEngine.UI.RawImage>();
		entry.tip1 = entry.tip2 = entry.tip3 = entry.tip4 = entry.tip5 = entry.tip7 = entry.tip8 = entry.tip9 = entry.tip10 =
			new System.Collections.Generic.List<Texture> { new Texture() };
		return entry;
	}

	/// <summary>The signature and header of a PNG: all that the blank textures read.</summary>
	protected static byte[] Png(int width, int height)
	{
		var bytes = new byte[33];
		new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' }.CopyTo(bytes, 0);
		BitConverter.GetBytes(width).Reverse().ToArray().CopyTo(bytes, 16);
		BitConverter.GetBytes(height).Reverse().ToArray().CopyTo(bytes, 20);
		return bytes;
	}

	/// <summary>A port on this machine that nothing listens on.</summary>
	protected static int FreePort()
	{
		var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		listener.Start();
		int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	protected SQLite.SQLiteConnection Database()
	{
		return new SQLite.SQLiteConnection(Path.Combine(DataPath, "tempDatabase.db"));
	}
}
