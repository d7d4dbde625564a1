/*
 * Plays the card-based games through their scripts. It covers a two-page free-play card from its
 * info box to the stored stars, the book entries and card list that open a card's scene, and the
 * result splash. It also covers page goals, the counter held by the info box, the page dots, and
 * the reading of each element kind. Cards are written with MakeCard and picked through GameState
 * before the controller is created. The engine is then run so the scripts start, and handlers are
 * called directly as a touch would.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ExerciseTests : Viewer
{
	/// <summary>A free-play card of two pages: page 1 a touchable and Forward, page 2 Forward.</summary>
	void MakeLibreCard()
	{
		// Page 1 has the sol touchable at 100,200 and a Forward button, and page 2 has only a
		// Forward button. The image sizes are written with the card for the sprites and colliders
		// to read.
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
		// The controller reads the current notebook and card from GameState, so both are set
		// before it is created.
		GameState.Instance.CurrentNotebookCode = "12";
		GameState.Instance.CurrentCard = CardOf("12", "12F3");
	}

	LibreScript StartLibre()
	{
		// Only the fields the tests use are set. The engine run lets the controller show the info
		// box and build the first page.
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
		// The title is shown in upper case, and the game stays paused while the info box is up.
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
		// Releasing the touchable swaps its sprite to the success image, named without its file
		// extension.
		sol.GetComponent<TouchableScript>().onRelease();
		Assert.Equal("sol_ok", sol.GetComponent<tk2dSprite>().CurrentSprite.name);

		// Forward on page 1 moves to page 2 on the next frame and hides page 1's elements without
		// ending the game.
		page1.ListButtonsPrefabs.Single().GetComponent<ButtonScript>().onRelease();
		Engine.Frame();
		Assert.Equal(2, libre.getCurrentPage().NumPage);
		Assert.False(sol.activeInHierarchy);
		Assert.False(GameState.Instance.getGameOver());

		// Forward on the last page ends the game. The splash shows three stars and its top
		// message, and three stars are stored for the sheet.
		libre.getCurrentPage().ListButtonsPrefabs.Single().GetComponent<ButtonScript>().onRelease();
		Engine.Run(1f);
		Assert.True(GameState.Instance.getGameOver());
		var exito = Object.FindObjectsOfType(typeof(ExitoScript)).Cast<ExitoScript>().Single();
		Assert.Equal(3, exito.starts);
		Assert.Equal("¡INMEJORABLE!", exito.texto.text);
		Assert.Equal(3, new DBManager().getScore("12", "12F3").Stars);

		// After the splash the viewer scene is requested, under the name as spelled here.
		Engine.Run(4f);
		Assert.Equal("PrinvipalViewerScene", Engine.ScenesRequested.Last());
	}

	[Fact]
	public void ATipo10EntryAsksForItsCardsSceneWithTheNotebookSheetAndCardSet()
	{
		MakeLibreCard();
		// The card is cleared so that the entry itself must pick it from its ficha.
		GameState.Instance.CurrentCard = null;
		GameState.Instance.ActiveUserAge = 1;
		var entry = Entry();
		entry.update(new Dictionary<string, object> { ["tipo"] = "10", ["ficha"] = "12F3" });
		entry.clickSong();
		Engine.Run(0.5f);
		// The requested scene is the card's Type, and the notebook, sheet and card all follow from
		// ficha 12F3.
		Assert.Equal("Libre", Engine.ScenesRequested.Last());
		Assert.Equal("12", GameState.Instance.CurrentNotebookCode);
		Assert.Equal("12F3", GameState.Instance.CurrentSheetCode);
		Assert.Equal("12F3", GameState.Instance.CurrentCard.FolderName);

		// A second card of another type shows the requested scene following the card the entry
		// opens.
		MakeCard("12", "12F30", Dict("Type", "MemoryObjective", "Pages", new object[0]));
		entry = Entry();
		entry.update(new Dictionary<string, object> { ["tipo"] = "10", ["ficha"] = "12F30" });
		entry.clickSong();
		Engine.Run(0.5f);
		Assert.Equal("MemoryObjective", Engine.ScenesRequested.Last());
	}

	[Fact]
	public void TheCardListShowsTheNotebooksCardsSideBySideWithTitlesAndATapOpensOne()
	{
		MakeCard("12", "12F1", Dict("Type", "Memory", "Title", Dict("ES_ES", "Parejas"), "Image", "icono.png"), ("icono.png", 200, 150));
		MakeCard("12", "12F2", Dict("Type", "Difference", "Title", Dict("ES_ES", "Diferencias"), "Image", "icono.png"), ("icono.png", 200, 150));
		// The factory builds the item the controller makes for each card. It has a background
		// sprite with a collider, and a text mesh assigned to the item's name field.
		Resources.Prefabs["Prefabs/Cards/CardPrefab"] = () =>
		{
			var prefab = new GameObject("CardPrefab");
			var background = new GameObject("sprBackground");
			background.transform.SetParent(prefab.transform, false);
			background.AddComponent<tk2dSprite>();
			background.AddComponent<BoxCollider>();
			prefab.AddComponent<CardItemController>().name = prefab.AddComponent<tk2dTextMesh>();
			return prefab;
		};
		GameState.Instance.CurrentNotebookCode = "12";
		new GameObject("CardsController").AddComponent<CardsController>();
		Engine.Run(1f);

		var items = Object.FindObjectsOfType(typeof(CardItemController)).Cast<CardItemController>().OrderBy(i => i.transform.position.x).ToList();
		// Titles are shown in upper case. With 200-wide icons, the items sit at x 0 and 200 at
		// unit scale.
		Assert.Equal(new[] { "PAREJAS", "DIFERENCIAS" }, items.Select(i => i.name.text));
		Assert.Equal(new[] { 0f, 200f }, items.Select(i => i.transform.position.x));
		Assert.All(items, i => Assert.Equal(1f, i.transform.localScale.x));
		items[1].clickCard();
		Engine.Run(0.5f);
		// Type Difference asks for the Differences scene, so a scene name is not always the same
		// as the type.
		Assert.Equal("Differences", Engine.ScenesRequested.Last());
		Assert.Equal("12F2", GameState.Instance.CurrentCard.FolderName);
	}

	[Fact]
	public void AWorseResultAfterABetterOneLeavesTheBetterStored()
	{
		MakeLibreCard();
		// The splash runs twice for the same sheet, first with three stars and then with one. The
		// lower result does not replace the stored three.
		foreach (int stars in new[] { 3, 1 })
		{
			var exito = (Object.Instantiate(Resources.Load("Prefabs/Viewer/ExitoSplashPrefab", typeof(GameObject))) as GameObject).GetComponent<ExitoScript>();
			exito.starts = stars;
			exito.StartCoroutine(exito.showExito());
			Engine.Run(1f);
		}
		Assert.Equal(3, new DBManager().getScore("12", "12F3").Stars);
	}

	[Fact]
	public void APageGoesOnWhenItsGoalsAreMetAndTheLastPageEndsTheGame()
	{
		MakeCard("12", "12F4", Dict("Type", "Libre", "Pages", new object[] { Dict("SuccessGoals", 2), Dict("SuccessGoals", 1) }));
		GameState.Instance.CurrentCard = CardOf("12", "12F4");
		var libre = StartLibre();
		libre.clickInfoBox(null);
		Engine.Run(1f);
		var first = libre.getCurrentPage();
		// One success out of two keeps the first page. The second success moves to page 2 and
		// hides the first page's container.
		first.SuccessCounter = 1;
		Engine.Frame();
		Assert.Same(first, libre.getCurrentPage());
		first.SuccessCounter = 2;
		Engine.Frame();
		Assert.Equal(2, libre.getCurrentPage().NumPage);
		Assert.False(first.PageContainer.activeSelf);
		// One success meets the last page's goal and ends the game within a tenth of a second.
		libre.getCurrentPage().SuccessCounter = 1;
		Engine.Run(0.1f);
		Assert.True(GameState.Instance.getGameOver());
	}

	[Fact]
	public void TheInfoBoxHoldsTheCounterUntilItsFirstClose()
	{
		MakeLibreCard();
		var counter = new GameObject("counter").AddComponent<CounterScript>();
		counter.txtCounter = new GameObject("txtCounter").AddComponent<tk2dTextMesh>();
		// A counter of 30 stays at 30 for two seconds while the info box is up. Once the box
		// closes, two more seconds take it to about 28, and the range allows for frame steps.
		counter.initCounter(30, true, false);
		var libre = new GameObject("LibreController").AddComponent<LibreScript>();
		libre.counterPrefab = counter.gameObject;
		libre.sprBackground = new GameObject("sprBackground");
		libre.sprBackground.AddComponent<tk2dSprite>();
		libre.sprBackground.AddComponent<MeshRenderer>();
		libre.infoBoxPrefab = InfoBox().gameObject;
		Engine.Run(2f);
		Assert.Equal(30f, counter.getCounter());
		libre.clickInfoBox(null);
		Engine.Run(2f);
		Assert.InRange(counter.getCounter(), 27.5f, 28.5f);

		var info = libre.infoBoxPrefab.GetComponent<InfoBoxScript>();
		// Shown again, the box stays open after one click and closes on the second.
		info.showInfoBox();
		info.click(null);
		Engine.Run(1f);
		Assert.True(info.gameObject.activeSelf);
		info.click(null);
		Engine.Run(1f);
		Assert.False(info.gameObject.activeSelf);
	}

	[Fact]
	public void ThePageDotsStepWithinTheRow()
	{
		var dots = new GameObject("dots").AddComponent<PagesIndicatorScript>();
		dots.container = new GameObject("container");
		dots.container.AddComponent<tk2dCameraAnchor>();
		dots.listIndicators.Add(new GameObject("PageIndicator1").AddComponent<tk2dSprite>().gameObject);
		dots.addIndicators(2);
		dots.enablePreviousIndicator(true);
		// The forward step is taken twice, one more step than the two-dot row has room for, and
		// the assertion expects the ids 9 and 8.
		dots.enableNextIndicator(true);
		dots.enableNextIndicator(true);
		Assert.Equal(new[] { 9, 8 }, dots.listIndicators.Select(d => d.GetComponent<tk2dSprite>().spriteId));
	}

	[Fact]
	public void EachElementKindOfTheCardFileReachesItsScript()
	{
		// One element description serves all seven kinds, so each script must read the same
		// position, depth and image name.
		var element = Dict("ImageName", "pieza.png", "PosInitialX", 10, "PosInitialY", 20, "PosInitialZ", 3);
		MakeCard("12", "12F5", Dict("Type", "Libre", "Pages", new object[]
		{
			Dict("Statics", new object[] { element }, "Touchables", new object[] { element }, "Draggables", new object[] { element },
				"Containers", new object[] { element }, "Buttons", new object[] { element }, "Positions", new object[] { element },
				"Objectives", new object[] { element }),
		}), ("pieza.png", 40, 30));
		GameState.Instance.CurrentCard = CardOf("12", "12F5");
		var page = StartLibre().getCurrentPage();
		var found = new List<Element>
		{
			page.ListStaticsPrefabs.Single().GetComponent<StaticScript>().Static,
			page.ListTouchablesPrefabs.Single().GetComponent<TouchableScript>().Touchable,
			page.ListDraggablesPrefabs.Single().GetComponent<DraggableScript>().Draggable,
			page.ListContainersPrefabs.Single().GetComponent<ContainerScript>().Container,
			page.ListButtonsPrefabs.Single().GetComponent<ButtonScript>().Button,
			page.ListPositionsPrefabs.Single().GetComponent<PositionScript>().Position,
			page.ListObjectivesPrefabs.Single().GetComponent<ObjectiveScript>().Objective,
		};
		Assert.All(found, e => Assert.Equal((10f, 20f, 3, "pieza.png"), (e.PosInitialX, e.PosInitialY, e.PosInitialZ, e.ImageName)));
		// Each element's collider takes its image's 40 by 30 size, and a page without SuccessGoals
		// gets a goal of 1.
		Assert.All(page.AllElements(), go => Assert.Equal(new Vector3(40, 30, 0).ToString(), go.GetComponent<BoxCollider>().size.ToString()));
		Assert.Equal(1, page.SuccessGoals);
	}
}
