using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ExerciseTests : Viewer
{
	/// <summary>A free-play card of two pages: page 1 a touchable and Forward, page 2 Forward.</summary>
	void MakeLibreCard()
	{
		MakeCard("12", "12F3", Dict(
			"Type", "Libre",
			"Title", Dict("ES_ES", "Juego libre"),
			"Description", Dict("ES_ES", "Toca el sol"),
			"ImageBackGround", "fondo.png",
			"Pages", new object[]
			{
				Dict("Touchables", new object[] { Dict("Id", "sol", "ImageName", "sol.png", "SuccessImageName", "sol_ok.png", "PosInitialX", 100, "PosInitialY", 200) },
					"Buttons", new object[] { Dict("ImageName", "next.png", "Action", "Forward") }),
				Dict("Buttons", new object[] { Dict("ImageName", "next.png", "Action", "Forward") }),
			}),
			("fondo.png", 1024, 768), ("sol.png", 64, 64), ("sol_ok.png", 64, 64), ("next.png", 32, 32));
		GameState.Instance.CurrentNotebookCode = "12";
		GameState.Instance.CurrenCard = CardOf("12", "12F3");
	}

	LibreScript StartLibre()
	{
		var libre = new GameObject("LibreController").AddComponent<LibreScript>();
		libre.sprBackground = new GameObject("sprBackground");
		libre.sprBackground.AddComponent<tk2dSprite>();
		libre.sprBackground.AddComponent<MeshRenderer>();
		libre.infoBoxPrefab = InfoBox().gameObject;
		libre.audioSourceSuccess = libre.gameObject.AddComponent<AudioSource>();
		libre.audioSourceFail = libre.gameObject.AddComponent<AudioSource>();
		Engine.Run(1f);
		return libre;
	}

	[Fact]
	public void FreePlayGoesFromTheInfoBoxThroughBothPagesToTheStoredStars()
	{
		MakeLibreCard();
		var libre = StartLibre();
		Assert.Equal("JUEGO LIBRE", libre.infoBoxPrefab.GetComponent<InfoBoxScript>().txtTitle.text);
		Assert.True(GameState.Instance.getGamePaused());

		libre.clickInfoBox(null);
		Engine.Run(1f);
		Assert.False(GameState.Instance.getGamePaused());
		Assert.False(libre.infoBoxPrefab.activeSelf);

		var page1 = libre.getCurrentPage();
		var sol = page1.ListTouchablesPrefabs.Single();
		Assert.True(sol.activeInHierarchy);
		Assert.Equal(new Vector3(100, 200, 0).ToString(), sol.transform.localPosition.ToString());
		sol.GetComponent<TouchableScript>().onRelease();
		Assert.Equal("sol_ok", sol.GetComponent<tk2dSprite>().CurrentSprite.name);

		page1.ListButtonsPrefabs.Single().GetComponent<ButtonScript>().onRelease();
		Engine.Frame();
		Assert.Equal(2, libre.getCurrentPage().NumPage);
		Assert.False(sol.activeInHierarchy);
		Assert.False(GameState.Instance.getGameOver());

		libre.getCurrentPage().ListButtonsPrefabs.Single().GetComponent<ButtonScript>().onRelease();
		Engine.Run(1f);
		Assert.True(GameState.Instance.getGameOver());
		var exito = Object.FindObjectsOfType(typeof(ExitoScript)).Cast<ExitoScript>().Single();
		Assert.Equal(3, exito.starts);
		Assert.Equal("¡INMEJORABLE!", exito.texto.text);
		Assert.Equal(3, new DBManager().getScore("12", "12F3").Stars);

		Engine.Run(4f);
		Assert.Equal("PrinvipalViewerScene", Engine.ScenesRequested.Last());
	}
}
