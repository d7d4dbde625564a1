// The start: plays the engine's part for the first scene only. It makes the object that carries
// LoadingSceneScript with its Text and spinner, runs the frame loop until a scene is asked for, and
// prints that scene's name.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static int Main()
	{
		Engine.Reset();
		var loading = new GameObject("LoadingScene").AddComponent<LoadingSceneScript>();
		loading.loadingTxt = new GameObject("LoadingText").AddComponent<Text>();
		loading.spinner = new GameObject("Spinner");
		string text = null;
		bool asked = Engine.RunUntil(() =>
		{
			text = loading ? loading.loadingTxt.text : text;
			return Engine.ScenesRequested.Count > 0;
		}, 60f);
		Console.WriteLine("Loading text shown: " + text);
		Console.WriteLine("Database: " + Path.Combine(Application.persistentDataPath, "tempDatabase.db"));
		if (!asked)
		{
			Console.WriteLine("No scene was asked for.");
			return 1;
		}
		Console.WriteLine("Scene asked for: " + Engine.ScenesRequested[0]);
		return 0;
	}
}
