/*
 * Drives each board game end to end and checks what it stores. Each test describes a card's pages
 * with Card, Dict, Items and At, starts the named controller with Play, and moves simulated time
 * on with Engine.Run so that delayed checks and page changes take place. Most tests first make one
 * mistake and check that it lands in Fails without raising SuccessCounter. They then finish the
 * card and read the stars stored for it. Taps go straight to onRelease, drags go through Drag, and
 * clicks that depend on pixels go through ClickAt. The swipe test builds its background and
 * controller by hand instead of from a card.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The games of drag and drop, puzzle, ordering, targets and select-and-paint.</summary>
public class GameTests : Viewer
{
	[Fact]
	public void DragAndDropCountsAWrongDropAndEndsWithTheStarsStored()
	{
		// Two containers and two pieces, and each piece is allowed on one container only, so
		// dropping a piece on the other container is the planned mistake.
		Card("12F1", "Arrastre", Dict(
			"Containers", Items(At("hueco.png", 100, 100, "Id", "c1"), At("hueco.png", 300, 100, "Id", "c2")),
			"Draggables", Items(At("pieza.png", 100, 400, "ListContainersIds", new[] { "c1" }), At("pieza.png", 300, 400, "ListContainersIds", new[] { "c2" }))));
		// Set before Play; the test then expects the wrong drop below to be counted as a fail.
		GameState.Instance.CurrentCard.ErrorEnabled = true;
		var game = Play<SeleccionArrastreScript>("SeleccionArrastreController");
		var page = game.getCurrentPage();
		// Shifting the page container by 50 makes world and local positions differ. The check
		// after the wrong drop therefore shows that the piece returns to its authored local spot
		// (100, 400).
		page.PageContainer.transform.position = new Vector3(50, 0, 0);
		var (c1, c2) = (page.ListContainersPrefabs[0], page.ListContainersPrefabs[1]);
		var (d1, d2) = (page.ListDraggablesPrefabs[0], page.ListDraggablesPrefabs[1]);
		// One goal for each draggable that names a container.
		Assert.Equal(2, page.SuccessGoals);

		// d1 belongs on c1, so this drop on c2 should give one fail, no success, and send d1 back.
		Drag(d1, c2);
		Engine.Run(1f);
		Assert.Equal((1, 0), (page.Fails, page.SuccessCounter));
		Assert.Equal(new Vector3(100, 400, 0).ToString(), d1.transform.localPosition.ToString());
		// Both drops are right now, and the 2 seconds of Engine.Run let the game end.
		Drag(d1, c1);
		Drag(d2, c2);
		Engine.Run(2f);
		Assert.True(GameState.Instance.getGameOver());
		// This is the star count expected for this card type after the one fail above.
		Assert.Equal(1, StoredStars("12F1"));
	}

	[Fact]
	public void APuzzleLandsItsPiecesOnContainersWithoutCollidersAndCountsAMiss()
	{
		Card("12F2", "Puzzle", Dict(
			"Containers", Items(At("hueco.png", 100, 100, "Id", "c1"), At("hueco.png", 300, 100, "Id", "c2")),
			"Draggables", Items(At("pieza.png", 100, 400, "ListContainersIds", new[] { "c1" }), At("pieza.png", 300, 400, "ListContainersIds", new[] { "c2" }))));
		var game = Play<SeleccionArrastreScript>("SeleccionArrastreController");
		var page = game.getCurrentPage();
		var (c1, c2) = (page.ListContainersPrefabs[0], page.ListContainersPrefabs[1]);
		var (p1, p2) = (page.ListDraggablesPrefabs[0], page.ListDraggablesPrefabs[1]);
		// The puzzle's containers are expected to have their BoxCollider disabled, yet drops on
		// them still count as shown below.
		Assert.False(c1.GetComponent<BoxCollider>().enabled);

		Drag(p1, c2);
		Engine.Run(1f);
		Assert.Equal((1, 0), (page.Fails, page.SuccessCounter));
		// A right drop hides the piece at once, before any time passes.
		Drag(p1, c1);
		Drag(p2, c2);
		Assert.False(p1.activeSelf);
		Engine.Run(2f);
		Assert.True(GameState.Instance.getGameOver());
		Assert.Equal(1, StoredStars("12F2"));
	}

	[Fact]
	public void OrderingTakesThePiecesInTheirOrderCountsAnOutOfTurnTapAndLeavesTheDistractor()
	{
		// Pieces with OrderSolution 1 and 2 must be tapped in that order. The -1 piece is the
		// distractor and never has to be tapped.
		Card("12F6", "Translation", Dict(
			"Statics", Items(At("hueco.png", 100, 300)),
			"Positions", Items(At("hueco.png", 100, 200)),
			"Touchables", Items(At("pieza.png", 100, 100, "OrderSolution", 1, "Label", Dict("ES_ES", "uno")), At("pieza.png", 200, 100, "OrderSolution", 2, "Label", Dict("ES_ES", "dos")),
				At("pieza.png", 300, 100, "OrderSolution", -1, "Label", Dict("ES_ES", "no")))));
		(GameState.Instance.CurrentCard.RowSize, GameState.Instance.CurrentCard.PaddingY) = (50, 10);
		// The stored factory is captured first so the replacement can call it without calling
		// itself. Every touchable built after this also carries a tk2dSlicedSprite.
		var touchable = Resources.Prefabs["Prefabs/Viewer/TouchablePrefab"];
		Resources.Prefabs["Prefabs/Viewer/TouchablePrefab"] = () => ((GameObject)touchable()).AddComponent<tk2dSlicedSprite>().gameObject;
		var game = Play<SeleccionOrdenadoScript>("SeleccionOrdenadoController");
		var page = game.getCurrentPage();
		var (first, second) = (page.ListTouchablesPrefabs[0], page.ListTouchablesPrefabs[1]);
		Assert.Equal(2, page.SuccessGoals);
		// Sorting makes the check hold whatever order the pieces were created in. These are the
		// heights expected with RowSize 50 and PaddingY 10 set above.
		Assert.Equal(new[] { 70f, 80f, 90f }, page.ListTouchablesPrefabs.Select(t => t.transform.position.y).OrderBy(y => y));

		// Tapping the order-2 piece first is out of turn: one fail, no success.
		second.GetComponent<TouchableScript>().onRelease();
		Assert.Equal((1, 0), (page.Fails, page.SuccessCounter));
		// Tapped in order, the two successes meet SuccessGoals, and the game ends without the
		// distractor being touched.
		first.GetComponent<TouchableScript>().onRelease();
		second.GetComponent<TouchableScript>().onRelease();
		Engine.Run(2f);
		Assert.True(GameState.Instance.getGameOver());
		Assert.Equal(2, StoredStars("12F6"));
	}

	[Fact]
	public void FindingTheTargetCountsAWrongTapAndEndsWithTheStarsStored()
	{
		// Page one has a touchable and a Forward button. Page two asks for sol through an
		// objective with an AutoSound file, among three touchables.
		Card("12F7", "Seleccion", Dict("Touchables", Items(At("pieza.png", 100, 100, "Id", "sol")), "Buttons", Items(At("pieza.png", 900, 700, "Action", "Forward"))),
			Dict("Objectives", Items(At("pieza.png", 500, 600, "ListTouchablesIds", new[] { "sol" }, "AutoSound", Dict("ES_ES", "sol.ogg"))),
			"Touchables", Items(At("pieza.png", 100, 100, "Id", "sol"), At("pieza.png", 200, 100, "Id", "luna"), At("pieza.png", 300, 100, "Id", "nube"))));
		// A 16-byte sol.ogg is put in the card folder so the objective's AutoSound has a file to
		// load. The next assert expects that load to raise no exceptions.
		System.IO.File.WriteAllBytes(System.IO.Path.Combine(GameState.Instance.CurrentCard.FolderLocation, "sol.ogg"), new byte[16]);
		var game = Play<SeleccionObjetivosScript>("SeleccionObjetivosController");
		Assert.Empty(Engine.Exceptions);
		// Forward moves to page two. getCurrentPage is read again after the run because the
		// current page changes.
		game.getCurrentPage().ListButtonsPrefabs.Single().GetComponent<ButtonScript>().onRelease();
		Engine.Run(0.5f);
		var page = game.getCurrentPage();
		Assert.Equal(1, page.SuccessGoals);
		Assert.True(page.ListObjectivesPrefabs.Single().GetComponent<ObjectiveScript>().audioSourceNarration.isPlaying);

		// luna is not in the objective's ListTouchablesIds, so tapping it counts as a fail.
		page.ListTouchablesPrefabs[1].GetComponent<TouchableScript>().onRelease();
		Assert.Equal(1, page.Fails);
		page.ListTouchablesPrefabs[0].GetComponent<TouchableScript>().onRelease();
		// A right tap shows exactly one CheckScript, which is gone again once the game has ended.
		Assert.Single(Object.FindObjectsOfType(typeof(CheckScript)));
		Engine.Run(2f);
		Assert.True(GameState.Instance.getGameOver());
		Assert.Empty(Object.FindObjectsOfType(typeof(CheckScript)));
		Assert.Equal(2, StoredStars("12F7"));
	}

	/// <summary>A 40 by 40 RGBA PNG whose left half is transparent and right half opaque white.</summary>
	static byte[] HalfTransparentPng()
	{
		// Raw scanlines: each of the 40 rows is a 0 filter byte followed by 40 four-byte pixels.
		// That makes 161 bytes a row and 6440 bytes in all before compression.
		var raw = new System.IO.MemoryStream();
		for (int y = 0; y < 40; y++)
		{
			raw.WriteByte(0);
			for (int x = 0; x < 40; x++)
				raw.Write(x < 20 ? new byte[] { 0, 0, 0, 0 } : new byte[] { 255, 255, 255, 255 });
		}
		var idat = new System.IO.MemoryStream();
		// leaveOpen is true so idat stays usable afterwards. Disposing the ZLibStream at the end
		// of the using flushes the compressed data before idat.ToArray reads it.
		using (var z = new System.IO.Compression.ZLibStream(idat, System.IO.Compression.CompressionLevel.Fastest, true))
			z.Write(raw.ToArray());
		var png = new System.IO.MemoryStream();
		png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 });
		// Writes one chunk: its length, type and body, then four zero bytes where PNG keeps the
		// CRC.
		void Chunk(string type, byte[] body)
		{
			// PNG chunk lengths are big-endian, so on a little-endian host the bytes from
			// BitConverter are reversed.
			png.Write(System.BitConverter.GetBytes(body.Length).Reverse().ToArray());
			png.Write(System.Text.Encoding.ASCII.GetBytes(type));
			png.Write(body);
			png.Write(new byte[4]);
		}
		// The header gives a width and height of 40, bit depth 8 and colour type 6 (RGBA),
		// matching the four bytes per pixel written above.
		Chunk("IHDR", new byte[] { 0, 0, 0, 40, 0, 0, 0, 40, 8, 6, 0, 0, 0 });
		Chunk("IDAT", idat.ToArray());
		Chunk("IEND", new byte[0]);
		return png.ToArray();
	}

	/// <summary>A click at that world point, as the engine reports it to the touchables' Update.</summary>
	static void ClickAt(float x, float y)
	{
		// The press lasts a single Engine.Frame, so Update sees the button down on that frame only
		// and up afterwards.
		Input.mousePosition = new Vector3(x, y, 0);
		Input.down = true;
		Engine.Frame();
		Input.down = false;
	}

	[Fact]
	public void SelectAndPaintPaintsTheAskedItemOnlyWhereItIsDrawnAndStoresTheStars()
	{
		// Page one asks for flor among flor and hoja and offers a Paint button with colour ff0000.
		// Page two asks for flor2 alone. flor.png is then overwritten with the half-transparent
		// image.
		Card("12F8", "SelectPaint", Dict(
			"Objectives", Items(At("pieza.png", 500, 600, "ListTouchablesIds", new[] { "flor" })),
			"Touchables", Items(At("flor.png", 100, 100, "Id", "flor"), At("pieza.png", 300, 100, "Id", "hoja")),
			"Buttons", Items(At("pieza.png", 600, 100, "Action", "Paint", "ActionValue", "ff0000"))),
			Dict("Objectives", Items(At("pieza.png", 500, 600, "ListTouchablesIds", new[] { "flor2" })),
				"Touchables", Items(At("flor.png", 100, 100, "Id", "flor2"))));
		System.IO.File.WriteAllBytes(System.IO.Path.Combine(GameState.Instance.CurrentCard.FolderLocation, "flor.png"), HalfTransparentPng());
		GameState.Instance.CurrentCard.TouchablesRandom = true;
		new GameObject("MainCamera").AddComponent<Camera>();
		var game = Play<PintarSeleccionScript>("PintarSeleccionController");
		Engine.Run(1f);
		var page = game.getCurrentPage();
		var flor = page.ListTouchablesPrefabs[0];
		// TouchablesRandom is on, but the positions are still expected to be exactly 100 and 300,
		// possibly swapped between the pieces.
		Assert.Equal(new[] { 100f, 300f }, page.ListTouchablesPrefabs.Select(t => t.transform.position.x).OrderBy(x => x));
		// At scale 2 the 40-pixel image is 80 wide. A point 15 units left of its centre therefore
		// falls in the transparent half, and 15 units right falls in the opaque half.
		flor.transform.localScale = new Vector3(2, 2, 1);
		page.ListButtonsPrefabs[0].GetComponent<ButtonScript>().onRelease();
		// ff0000 read as red, green and blue bytes gives (1, 0, 0), with alpha 1.
		Assert.Equal(new Color(1, 0, 0, 1), game.ColorSelected);

		// Tapping on a transparent pixel is expected to count a fail and leave the sprite white.
		ClickAt(flor.transform.position.x - 15, 100);
		flor.GetComponent<TouchableScript>().onRelease();
		Assert.Equal((1, Color.white), (page.Fails, flor.GetComponent<tk2dSprite>().color));
		ClickAt(flor.transform.position.x + 15, 100);
		flor.GetComponent<TouchableScript>().onRelease();
		Assert.Equal(new Color(1, 0, 0, 1), flor.GetComponent<tk2dSprite>().color);
		// With page one's goal met, 3 seconds bring page two and the objective back at (500, 600),
		// in front at z -2.
		Engine.Run(3f);
		Assert.Equal(2, game.getCurrentPage().NumPage);
		Assert.True(game.getObjetivoPrefab().activeSelf);
		Assert.Equal(new Vector3(500, 600, -2).ToString(), game.getObjetivoPrefab().transform.position.ToString());
		// This is 15 units right of the unscaled flor2 at x 100, the same side as the painting
		// click on page one.
		ClickAt(115, 100);
		game.getCurrentPage().ListTouchablesPrefabs[0].GetComponent<TouchableScript>().onRelease();
		Engine.Run(2f);
		Assert.True(GameState.Instance.getGameOver());
		Assert.Equal(2, StoredStars("12F8"));
	}

	[Fact]
	public void TargetsAreAskedOneAfterAnotherAndForwardGoesToTheNextPage()
	{
		// Page one asks for sol and then luna and has a Forward button. Page two asks for nube.
		Card("12F21", "Seleccion",
			Dict("Objectives", Items(At("pieza.png", 500, 600, "ListTouchablesIds", new[] { "sol" }), At("pieza.png", 500, 600, "ListTouchablesIds", new[] { "luna" })),
				"Touchables", Items(At("pieza.png", 100, 100, "Id", "sol"), At("pieza.png", 200, 100, "Id", "luna")),
				"Buttons", Items(At("pieza.png", 900, 700, "Action", "Forward"))),
			Dict("Objectives", Items(At("pieza.png", 500, 600, "ListTouchablesIds", new[] { "nube" })),
				"Touchables", Items(At("pieza.png", 100, 100, "Id", "nube"))));
		var game = Play<SeleccionObjetivosScript>("SeleccionObjetivosController");
		// The counter's text shows the page's successes over its goals, as in "0 / 2".
		var counter = game.objetivosCounter.GetComponent<ObjetivosCounterScript>();
		Engine.Run(1f);
		var page = game.getCurrentPage();
		var forward = page.ListButtonsPrefabs.Single();
		// Forward stays hidden until every objective on the page is met.
		Assert.False(forward.activeSelf);
		for (int i = 0; i < 2; i++)
		{
			Assert.Equal(i + " / 2", counter.txtCounter.text);
			// The asked touchable is read from the current objective, so the loop does not depend
			// on which objective comes first.
			var asked = game.getObjetivoPrefab().GetComponent<ObjectiveScript>().Objective.ListTouchablesIds.Single();
			page.ListTouchablesPrefabs.Single(t => t.GetComponent<TouchableScript>().Touchable.Id == asked).GetComponent<TouchableScript>().onRelease();
			// The 1.5 seconds let the next objective appear before the next pass of the loop.
			Engine.Run(1.5f);
		}
		Assert.Equal((2, "2 / 2"), (page.SuccessCounter, counter.txtCounter.text));
		Assert.True(forward.activeSelf);
		// Page two is still to be played, so meeting page one's goals does not end the game.
		Assert.False(GameState.Instance.getGameOver());

		forward.GetComponent<ButtonScript>().onRelease();
		Engine.Run(0.5f);
		Assert.Equal(2, game.getCurrentPage().NumPage);
		game.getCurrentPage().ListTouchablesPrefabs.Single().GetComponent<TouchableScript>().onRelease();
		Engine.Run(2f);
		Assert.True(GameState.Instance.getGameOver());
		// No fails on either page gives 3 stars.
		Assert.Equal(3, StoredStars("12F21"));
	}

	[Fact]
	public void TheCarouselShowsOneDraggableAtATimeAndWrapsAround()
	{
		Card("12F22", "Arrastre", Dict(
			"Containers", Items(At("hueco.png", 100, 100, "Id", "c1")),
			"Draggables", Items(At("pieza.png", 100, 400, "ListContainersIds", new[] { "c1" }), At("pieza.png", 300, 400), At("pieza.png", 500, 400))));
		GameState.Instance.CurrentCard.DraggablesCarousel = true;
		var game = Play<SeleccionArrastreScript>("SeleccionArrastreController");
		var pieces = game.getCurrentPage().ListDraggablesPrefabs;
		int Shown() => pieces.FindIndex(p => p.activeSelf);
		Assert.Single(pieces, p => p.activeSelf);
		int first = Shown();
		// Stepping wraps modulo 3. If first is 0, next shows 1, and two previous steps show 0 and
		// then 2, which is (0 + 2) % 3.
		game.nextDraggable();
		Assert.Equal((first + 1) % 3, Shown());
		game.previousDraggable();
		game.previousDraggable();
		Assert.Equal((first + 2) % 3, Shown());
		Assert.Single(pieces, p => p.activeSelf);
	}

	[Fact]
	public void ASwipeScrollsAWideBackgroundWithinItsEdges()
	{
		// The controller is built by hand and kept inactive; only its scrolling flag is read.
		var viewer = new GameObject("SeleccionObjetivosController");
		viewer.SetActive(false);
		var game = viewer.AddComponent<SeleccionObjetivosScript>();
		// A 2048-wide collider centred at x 512 stands for the wide background. mainController
		// links it to the controller.
		var background = new GameObject("sprBackground").AddComponent<ScrollController>();
		background.gameObject.AddComponent<BoxCollider>().size = new Vector3(2048, 768, 0);
		background.transform.position = new Vector3(512, 384, 0);
		background.mainController = viewer;
		// Sets one touch at height 100 in the given phase for a single frame.
		void Touch(float x, TouchPhase phase)
		{
			Input.touches = new[] { new Touch { position = new Vector2(x, 100), phase = phase } };
			Engine.Frame();
		}
		Touch(600, TouchPhase.Began);
		// A 100-unit swipe left moves the background by the same 100, from 512 to 412, and marks
		// the controller as scrolling.
		Touch(500, TouchPhase.Moved);
		Assert.Equal(412f, background.transform.position.x);
		Assert.True(game.isBackgroundScrolling());
		// Neither a 3-unit move nor a jump right to 1200 is expected to move the background from
		// 412.
		Touch(497, TouchPhase.Moved);
		Assert.Equal(412f, background.transform.position.x);
		Touch(1200, TouchPhase.Moved);
		Assert.Equal(412f, background.transform.position.x);
	}
}
