/*
 * Starts the loading scene with its text and spinner wired and checks what it leaves behind. The
 * first test runs it with a local HTTP server answering at UNITY_HTTP_SERVER, the second with
 * nothing listening there. In both tests AgeSelectorScene is requested; only HasInternet differs.
 */
using System.Net;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoadingSceneTests : Fresh
{
	static LoadingSceneScript StartScene()
	{
		var loading = new GameObject("LoadingScene").AddComponent<LoadingSceneScript>();
		loading.loadingTxt = new GameObject("LoadingText").AddComponent<Text>();
		loading.spinner = new GameObject("Spinner");
		return loading;
	}

	[Fact]
	public void StartCreatesTheDatabaseSetsTheDefaultsAndAsksForTheAgeSelector()
	{
		int port = FreePort();
		using var server = new HttpListener();
		server.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.Start();
		// Answers exactly one request with status 200 on a background task, so the scene's request
		// to this address gets a reply.
		var answer = Task.Run(() => { var context = server.GetContext(); context.Response.StatusCode = 200; context.Response.Close(); });
		System.Environment.SetEnvironmentVariable("UNITY_HTTP_SERVER", "http://127.0.0.1:" + port);

		var loading = StartScene();
		// RunUntil steps the engine until a scene is requested and gives up after 10 seconds.
		Assert.True(Engine.RunUntil(() => Engine.ScenesRequested.Count > 0, 10f));

		Assert.Equal(new[] { "AgeSelectorScene" }, Engine.ScenesRequested);
		Assert.Equal("Cargando...", loading.loadingTxt.text);
		// -1 is Unity's never-sleep value.
		Assert.Equal(-1, Screen.sleepTimeout);
		var state = GameState.Instance;
		Assert.Equal((3, -1, "undefined", 0, true, true, true), (state.ActiveUserAge, state.ActiveUserUnit, state.ActiveUserLanguaje, state.ActiveUserID, state.SaveStars, state.ShowStars, state.HasInternet));
		using var db = Database();
		Assert.Equal(6, db.ExecuteScalar<int>("SELECT COUNT(*) FROM Users"));
		Assert.Equal("Player 1", db.ExecuteScalar<string>("SELECT name FROM ActiveUser"));
		Assert.Equal("undefined", db.ExecuteScalar<string>("SELECT name FROM Languaje"));
		Assert.Equal(7, db.ExecuteScalar<int>("SELECT COUNT(*) FROM sqlite_master WHERE type = 'table'"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void WithoutAnAnswerTheAgeSelectorIsStillAskedForWithNoInternet()
	{
		// The port comes from FreePort and has no listener, so the request gets no answer.
		System.Environment.SetEnvironmentVariable("UNITY_HTTP_SERVER", "http://127.0.0.1:" + FreePort());

		StartScene();
		Assert.True(Engine.RunUntil(() => Engine.ScenesRequested.Count > 0, 10f));

		Assert.Equal("AgeSelectorScene", Engine.LoadedScene);
		Assert.False(GameState.Instance.HasInternet);
	}
}
