using System;
using System.IO;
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

	protected SQLite.SQLiteConnection Database()
	{
		return new SQLite.SQLiteConnection(Path.Combine(DataPath, "tempDatabase.db"));
	}
}
