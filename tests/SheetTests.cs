/*
 * Tests for the exercise kinds of sheet. Each test builds a card through the Viewer helpers and
 * starts its controller with Play. It then drives the controller by calling its release, key and
 * paint handlers directly and advancing the Engine clock. Last, it asserts page counters, the
 * current page, game over and the stars stored for the sheet. Prefab overrides go into
 * Resources.Prefabs before Play, because Play already runs a second of frames. The
 * GameState.Instance singleton carries the notebook, card and game-over state between the helpers
 * and the game.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The differences, free painting, crossword, word search, maze, vocabulary and special sheet.</summary>
public class SheetTests : Viewer
{
	[Fact]
	public void ADifferenceOnBothPicturesIsCircledOnBothAndCountedOnceAPage()
	{
		// A bare named object stands in for the animation, so the count below can find its copies
		// by the "(Clone)" name that Unity's Instantiate gives them.
		Resources.Prefabs["Prefabs/Viewer/AnimAciertoDiferenciasPrefab"] = () => new GameObject("AnimAcierto");
		// Two pictures share Id d1 (x 100 and 600) and two share d2 (x 300 and 800). Both pages
		// get this same list, and the test expects two goals per page, one per distinct Id.
		var bothPictures = Items(At("pieza.png", 100, 100, "Id", "d1"), At("pieza.png", 600, 100, "Id", "d1"), At("pieza.png", 300, 100, "Id", "d2"), At("pieza.png", 800, 100, "Id", "d2"));
		Card("12F15", "Difference", Dict("Touchables", bothPictures), Dict("Touchables", bothPictures));
		var game = Play<DifferencesScript>("DifferencesController");
		var page = game.getCurrentPage();
		// By list order, indexes 0 and 1 are the two d1 pictures.
		var (left, right) = (page.ListTouchablesPrefabs[0].GetComponent<TouchableScript>(), page.ListTouchablesPrefabs[1].GetComponent<TouchableScript>());
		left.onRelease();
		right.onRelease();
		Engine.Frame();
		// Releasing both halves of d1 counts one success out of two goals, yet each picture gets
		// its own animation, hence two clones.
		Assert.Equal((1, 2), (page.SuccessCounter, page.SuccessGoals));
		Assert.Equal(2, Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().Count(go => go.name == "AnimAcierto(Clone)"));
		// Index 3 is the second d2 picture; releasing it alone completes the page, and half a
		// second later the game is on page 2.
		page.ListTouchablesPrefabs[3].GetComponent<TouchableScript>().onRelease();
		Engine.Run(0.5f);
		Assert.Equal(2, game.getCurrentPage().NumPage);
		// On page 2, index 1 is a d1 picture and index 2 a d2 picture, so the two releases find
		// both differences.
		foreach (int i in new[] { 1, 2 })
			game.getCurrentPage().ListTouchablesPrefabs[i].GetComponent<TouchableScript>().onRelease();
		Engine.Run(1.5f);
		// No wrong touch was made, so the expected score is the full 3 stars.
		Assert.True(GameState.Instance.getGameOver());
		Assert.Equal(3, StoredStars("12F15"));
	}

	/// <summary>The children that the paint menu looks for by name under each of its panels.</summary>
	static void PaintPanels(ControllerPaintMenu menu)
	{
		// Every panel gets a child for each of these names, each with sel, back and color
		// grandchildren, all carrying a tk2dSprite.
		var names = new[] { "ActiveRotu", "ActiveEraser", "ActivePencil", "ActiveWax", "Lapiz", "punta_fina", "punta_gorda",
			"option_rotu", "option_pencil", "option_wax", "option_eraser", "option_sticker", "option_background" };
		// Every public GameObject field of the menu counts as a panel; a null field would fail at
		// panel.transform.
		foreach (var panel in typeof(ControllerPaintMenu).GetFields().Where(f => f.FieldType == typeof(GameObject)).Select(f => (GameObject)f.GetValue(menu)))
			foreach (var name in names)
			{
				var child = new GameObject(name);
				child.AddComponent<tk2dSprite>();
				child.transform.SetParent(panel.transform, false);
				foreach (var part in new[] { "sel", "back", "color" })
				{
					var grandChild = new GameObject(part);
					grandChild.AddComponent<tk2dSprite>();
					grandChild.transform.SetParent(child.transform, false);
				}
			}
	}

	[Fact]
	public void FreePaintingTellsThePainterItsToolsAndShowsTheDrawingItHandsBack()
	{
		Card("12F16", "Pintar", Dict("Buttons", Items(At("pieza.png", 900, 700, "Action", "Forward"))));
		new GameObject("MainCamera").AddComponent<Camera>().gameObject.AddComponent<tk2dCamera>();
		var game = Play<PaintScript>("PaintController");
		var menu = new GameObject("PaintMenu").AddComponent<ControllerPaintMenu>();
		Fill(menu);
		// Unity delays Awake of a component added to an inactive object until activation, so the
		// Painter only wakes once its menu field is set.
		menu.Painter.SetActive(false);
		var painter = menu.Painter.AddComponent<Painter>();
		painter.menu = menu.gameObject;
		menu.Painter.SetActive(true);
		// One draw tile; after Paint, its sprite's texture is expected to be named "drawing".
		menu.drawTiles = new[] { new GameObject("tile").AddComponent<tk2dSprite>() };
		menu.SheetController = game.gameObject;
		PaintPanels(menu);
		Engine.Frame();

		// Choosing the pencil and then blue must reach the painter as the Brush tool with the
		// Small tip, and must hide the Lapiz child of the active-tool panel.
		menu.selectPencil();
		menu.selectColor(new Color(0, 0, 1, 1));
		Assert.Equal(("Brush", "Small", new Color(0, 0, 1, 1)), (painter.Tool, painter.Tip, painter.Color));
		Assert.False(menu.go_ActiveTool.transform.Find("Lapiz").gameObject.activeSelf);
		painter.Paint(new Vector2(10, 10), new Vector2(50, 50));
		Assert.Equal("drawing", menu.drawTiles[0].CurrentSprite.texture.name);
		menu.Click_BigEraser();
		Assert.Equal(("Eraser", "Big"), (painter.Tool, painter.Tip));
		// Clear is expected to end by sending SelectBrush then ResetBackground, and to leave no
		// strokes.
		menu.Click_Clear();
		Assert.Equal(new[] { "SelectBrush", "ResetBackground" }, painter.Messages.Skip(painter.Messages.Count - 2));
		Assert.Equal(0, painter.Strokes);
		// The snapshot must leave Menu_speed as it found it.
		menu.Menu_speed = 0.5f;
		menu.takeSnapShot();
		Assert.Equal(0.5f, menu.Menu_speed);

		// The page's only button is the Forward one from the card, and it ends the sheet.
		game.getCurrentPage().ListButtonsPrefabs.Single().GetComponent<ButtonScript>().onRelease();
		Engine.Run(2f);
		Assert.Equal(3, StoredStars("12F16"));
	}

	[Fact]
	public void ACrosswordsCrossingWordsShareACellAndTypedRightEndOnTheResultScreen()
	{
		// A crossword cell with a hidden marcador child and a txtLetter text mesh.
		Resources.Prefabs["Prefabs/Viewer/CeldaCrucigramaPrefab"] = () =>
		{
			var cell = new GameObject("CeldaCrucigrama").AddComponent<CeldaCrucigrama>();
			cell.gameObject.AddComponent<tk2dSprite>();
			cell.marcador = new GameObject("marcador");
			cell.marcador.transform.SetParent(cell.transform, false);
			cell.marcador.SetActive(false);
			new GameObject("txtLetter").AddComponent<tk2dTextMesh>().transform.SetParent(cell.transform, false);
			return cell.gameObject;
		};
		// On page 1, "sol" runs DERECHA and "sal" runs ABAJO, both starting at 300,500 so they
		// share their first cell; page 2 has the single word "mar".
		Card("12F17", "Crucigrama", Dict("ElementCellDefault", Dict("ImageName", "hueco.png"), "Touchables", Items(
			At("pieza.png", 100, 600, "DictSolution", Dict("ES_ES", "sol"), "ResultPosition", "DERECHA", "PosFinalX", 300, "PosFinalY", 500),
			At("pieza.png", 100, 500, "DictSolution", Dict("ES_ES", "sal"), "ResultPosition", "ABAJO", "PosFinalX", 300, "PosFinalY", 500))),
			Dict("ElementCellDefault", Dict("ImageName", "hueco.png"), "Touchables", Items(
			At("pieza.png", 100, 600, "DictSolution", Dict("ES_ES", "mar"), "ResultPosition", "DERECHA", "PosFinalX", 300, "PosFinalY", 500))));
		// "x" is a key for a wrong letter, and "" is the delete key.
		var keyboard = Keyboard("s", "o", "l", "a", "x", "", "m", "r");
		var game = Play<CrucigramaScript>("CrucigramaController", g => g.keyboardController = keyboard);
		var (across, down) = (game.getCurrentPage().ListTouchablesPrefabs[0].GetComponent<TouchableScript>(), game.getCurrentPage().ListTouchablesPrefabs[1].GetComponent<TouchableScript>());
		// Cells step by 60, the size Card gives hueco.png: across x is 300, 360, 420; down y falls
		// 500, 440, 380, so the third down cell sits at 380.
		Assert.Equal(new[] { "(300.0, 500.0, 0.0)", "(360.0, 500.0, 0.0)", "(420.0, 500.0, 0.0)" }, across.listCeldasCrucigrama.Select(c => c.transform.localPosition.ToString()));
		Assert.Equal("(300.0, 380.0, 0.0)", down.listCeldasCrucigrama[2].transform.localPosition.ToString());
		Assert.Same(across.listCeldasCrucigrama[0], down.listCeldasCrucigrama[0]);

		// Selecting the down word tints each of its cells, including the shared one.
		down.onRelease();
		Engine.Run(0.5f);
		var tint = new Color(1f, 1f, 0.6f);
		Assert.All(down.listCeldasCrucigrama, c => Assert.Equal(tint, c.GetComponent<tk2dSprite>().color));
		// "s" and "a" fit "sal" but "x" does not, so the page has one fail and no success.
		foreach (var letter in new[] { "s", "a", "x" })
			Press(keyboard, letter);
		Assert.Equal((1, 0), (game.getCurrentPage().Fails, game.getCurrentPage().SuccessCounter));
		// After the delete, the marker is back on the third cell, and "l" completes "sal".
		Press(keyboard, "");
		Assert.True(down.listCeldasCrucigrama[2].GetComponent<CeldaCrucigrama>().marcador.activeSelf);
		Press(keyboard, "l");
		Assert.Equal(1, game.getCurrentPage().SuccessCounter);

		// Selecting the across word untints the down word's cells.
		across.onRelease();
		Engine.Run(0.5f);
		Assert.Equal(Color.white, down.listCeldasCrucigrama[1].GetComponent<tk2dSprite>().color);
		// The shared cell already shows the "S" typed for the down word, upper-cased.
		Assert.Equal("S", across.listCeldasCrucigrama[0].GetComponentInChildren<tk2dTextMesh>().text);
		foreach (var letter in new[] { "s", "o", "l" })
			Press(keyboard, letter);
		Engine.Run(2f);
		Assert.Equal(2, game.getCurrentPage().NumPage);
		// With no word selected on page 2, delete and "m" must change nothing: page 1's cell keeps
		// "L" and no fail is counted.
		Press(keyboard, "");
		Press(keyboard, "m");
		Assert.Equal("L", across.listCeldasCrucigrama[2].GetComponent<CeldaCrucigrama>().letra);
		Assert.Equal(0, game.getCurrentPage().Fails);
		game.getCurrentPage().ListTouchablesPrefabs[0].GetComponent<TouchableScript>().onRelease();
		foreach (var letter in new[] { "m", "a", "r" })
			Press(keyboard, letter);
		Engine.Run(2f);
		Assert.True(GameState.Instance.getGameOver());
		// The single fail from page 1 brings the stored score down to 2 stars.
		Assert.Equal(2, StoredStars("12F17"));
	}

	[Fact]
	public void AWordSearchShowsAWordsHighlightAndDescriptionAndItsForwardButtonsEndOnTheResultScreen()
	{
		// The current factory is captured first; the replacement calls it, and reading the
		// dictionary inside the lambda instead would make the factory call itself.
		var touchable = Resources.Prefabs["Prefabs/Viewer/TouchablePrefab"];
		Resources.Prefabs["Prefabs/Viewer/TouchablePrefab"] = () =>
		{
			var word = (GameObject)touchable();
			var description = new GameObject("txtDescription");
			description.AddComponent<tk2dSprite>();
			description.transform.SetParent(word.transform, false);
			return word;
		};
		var forward = Items(At("pieza.png", 900, 700, "Action", "Forward"));
		// Page 1 has one word labelled "SOL" and a Forward button; page 2 has only the button.
		Card("12F18", "Wordsearch", Dict("Touchables", Items(At("pieza.png", 100, 100, "Label", Dict("ES_ES", "SOL"))), "Buttons", forward), Dict("Buttons", forward));
		var game = Play<SopaLetrasScript>("SopaLetrasController");
		var word = game.getCurrentPage().ListTouchablesPrefabs.Single().GetComponent<TouchableScript>();
		var description = word.transform.Find("txtDescription");
		// Releasing the word shows its highlight at 58 units wide.
		word.onRelease();
		Assert.True(word.resalteSopa.gameObject.activeSelf);
		Assert.Equal(58f, word.resalteSopa.dimensions.x);
		// After 0.6 s the description is visible at full x scale; after 2 more seconds its x scale
		// is back to 0.
		Engine.Run(0.6f);
		Assert.True(description.GetComponent<Renderer>().enabled);
		Assert.Equal(1f, description.localScale.x);
		Engine.Run(2f);
		Assert.Equal(0f, description.localScale.x);

		// The first Forward moves to page 2 and the second ends the sheet with 3 stars.
		game.getCurrentPage().ListButtonsPrefabs.Single().GetComponent<ButtonScript>().onRelease();
		Engine.Frame();
		Assert.Equal(2, game.getCurrentPage().NumPage);
		game.getCurrentPage().ListButtonsPrefabs.Single().GetComponent<ButtonScript>().onRelease();
		Engine.Run(1f);
		Assert.True(GameState.Instance.getGameOver());
		Assert.Equal(3, StoredStars("12F18"));
	}

	[Fact]
	public void TheMazeTakesItsStrokesInTurnCountsAWrongReleaseAndEndsOnTheResultScreen()
	{
		// A cell prefab with a RectTransform, left inactive.
		Resources.Prefabs["Prefabs/Viewer/MatrixCellPrefab"] = () =>
		{
			var cell = new GameObject("MatrixCell");
			cell.AddComponent(typeof(RectTransform));
			cell.AddComponent<tk2dSprite>();
			cell.AddComponent<MatrixCellScript>();
			cell.SetActive(false);
			return cell;
		};
		new GameObject("MainCamera").AddComponent<Camera>();
		// Cells lie on y 100. Each stroke holds one start, one touch and one end cell and no clear
		// or forced elements.
		Dictionary<string, object> Cell(string id, int x) => Dict("Id", id, "ImageName", "pieza.png", "PosInitialX", x, "PosInitialY", 100);
		Dictionary<string, object> Stroke(string start, string touch, string end) => Dict("clearElements", Items(), "startElements", Items(Cell(start, 0)),
			"touchElements", Items(Cell(touch, 0)), "endElements", Items(Cell(end, 0)), "forcedElementsDic", Dict());
		// Cells a, b and c sit at x 100, 200 and 300; group "1" holds stroke a→b→c and then its
		// reverse c→b→a.
		Card("12F19", "Laberinto", Dict("MatrixCells", Items(Cell("a", 100), Cell("b", 200), Cell("c", 300)),
			"Matrix", Dict("1", Dict("1", Stroke("a", "b", "c"), "2", Stroke("c", "b", "a")))));
		var game = Play<LaberintoScript>("LaberintoController");
		var page = game.getCurrentPage();
		var cells = page.ListMatrixCellPrefabs.Select(c => c.GetComponent<MatrixCellScript>()).ToList();
		Assert.Equal("(100.0, 100.0)", ((RectTransform)cells[1].transform).sizeDelta.ToString());
		Assert.False(game.audioSourceCountDown.isPlaying);
		// Moves the mouse across each x, one frame per position, pressing the cell at any position
		// equal to the first, then releases it.
		void Trace(MatrixCellScript pressed, params float[] xs)
		{
			foreach (var x in xs)
			{
				Input.mousePosition = new Vector3(x, 100, 0);
				Engine.Frame();
				if (x == xs[0])
					pressed.onDown();
			}
			pressed.onRelease();
		}

		// Releasing at b, short of c, counts as one fail.
		Trace(cells[0], 100, 200);
		Assert.Equal(1, page.Fails);
		// The full a→b→c trace moves the group on to the second stroke, whose index reads 2.
		Trace(cells[0], 100, 200, 300);
		Assert.Equal(2, page.Matrix.CurrentGroup.getCurrentStrokeIndex());
		Trace(cells[2], 300, 200, 100);
		Engine.Run(2f);
		Assert.True(GameState.Instance.getGameOver());
		// The fail from the short trace leaves 1 stored star.
		Assert.Equal(1, StoredStars("12F19"));
	}

	[Fact]
	public void TheVocabularyCardShowsEachPictureWithItsPhoneticsAndTranslation()
	{
		Resources.Prefabs["Prefabs/Viewer/StaticPrefab"] = () =>
		{
			var go = new GameObject("StaticPrefab");
			go.AddComponent<tk2dSprite>();
			Fill(go.AddComponent<StaticScript>());
			go.AddComponent<FreeStaticPrefabScript>();
			return go;
		};
		// The vocabulary item holds its VocabularyPrefabScript on a child named Controller.
		Resources.Prefabs["Prefabs/Viewer/VocabularioPrefab"] = () =>
		{
			var item = new GameObject("Vocabulario");
			var controller = new GameObject("Controller").AddComponent<VocabularyPrefabScript>();
			Fill(controller);
			controller.transform.SetParent(item.transform, false);
			return item;
		};
		// The card's two statics, casa.png and perro.png, are what the vocabulary screen pictures.
		MakeCard("12", "12F07", Dict("Type", "Vocabulary", "Pages", new object[] { Dict("Statics", Items(At("casa.png", 100, 300), At("perro.png", 300, 300))) }), ("casa.png", 50, 50), ("perro.png", 50, 50));
		WritePlist(Path.Combine(AssetsPath, "Resources", "12", "notebook.plist"), Dict("Title", Dict("ES_ES", "Cuaderno doce")));
		// The entry with ID 11 must be skipped. In ID 12 the first phonetic has only an EN key, so
		// with ES_ES active its text comes out empty, as expected below.
		WritePlist(Path.Combine(DataPath, "vocabulary.plist"), Dict("Cuadernos", new object[]
		{
			Dict("ID", "11", "Fonetica", new object[] { Dict("ES_ES", "x") }, "Traduccion", new object[] { Dict("ES_ES", "y") }),
			Dict("ID", "12", "Fonetica", new object[] { Dict("EN", "kasa"), Dict("ES_ES", "pero") }, "Traduccion", new object[] { Dict("ES_ES", "house"), Dict("ES_ES", "dog") }),
		}));
		// Selects notebook 12, which matches the second entry and the notebook.plist title.
		GameState.Instance.CurrentNotebookCode = "12";
		var vocabulary = new GameObject("VocabularyController").AddComponent<VocabularyScript>();
		Fill(vocabulary);
		Engine.Frame();
		Assert.Equal("Cuaderno doce", vocabulary.txtTitulo.text);
		var items = Object.FindObjectsOfType(typeof(VocabularyPrefabScript)).Cast<VocabularyPrefabScript>().ToList();
		// Pairs are by position: the first picture takes the first phonetic and translation, the
		// second the second. Sprite names lack the .png extension.
		Assert.Equal(new[] { ("casa", "", "house"), ("perro", "pero", "dog") },
			items.Select(i => (i.sprImagen.CurrentSprite.name, i.txtFonetica.text, i.txtTraduccion.text)));
	}

	[Fact]
	public void TheSpecialSheetLaysOutItsImageSlotsAndTextBoxesAndTakesAPicture()
	{
		// The folder name C00012F03 is the one the test pairs with unit 12 and lesson 3.
		GameState.Instance.ActiveUserUnit = 12;
		GameState.Instance.ActiveUserLesson = 3;
		string folder = Path.Combine(AssetsPath, "Resources", "FichasEspeciales", "C00012F03");
		// One image slot at 100,200 sized 200×100, and one text box at 300,400 sized 250×40.
		WritePlist(Path.Combine(folder, "info.plist"), Dict(
			"prefabsImagen", Dict("1", Dict("posicion", "100,200", "tamnyo", "200,100")),
			"prefabsTexto", Dict("1", Dict("posicion", "300,400", "tamnyo", "250,40"))));
		// MakeCard returns the card folder; its 1024×768 fondo.png is copied in as the sheet's
		// background.
		File.Copy(Path.Combine(MakeCard("12", "12F20", Dict("Type", "Libre"), ("fondo.png", 1024, 768)), "fondo.png"), Path.Combine(folder, "fondo.png"));
		var sheet = new GameObject("MisImagenes").AddComponent<MIsImagenesActivityScript>();
		Fill(sheet);
		sheet.info = InfoBox();
		var slot = sheet.anyadirPrefab.AddComponent<InsertImageScript>();
		Fill(slot);
		var text = sheet.textoPrefab.AddComponent<tk2dUITextInput>();
		Fill(text);
		text.selectedStateGO.AddComponent<tk2dSlicedSprite>();
		text.unSelectedStateGO.AddComponent<tk2dSlicedSprite>();
		sheet.textoPrefab.AddComponent<BoxCollider>();
		// Both prefabs are left inactive, so they serve as templates and only the copies laid out
		// from info.plist are found below.
		sheet.anyadirPrefab.SetActive(false);
		sheet.textoPrefab.SetActive(false);
		Engine.Run(0.5f);
		Assert.Equal(1024f, sheet.fondo.CurrentSprite.size.x);
		var slots = Object.FindObjectsOfType(typeof(InsertImageScript)).Cast<InsertImageScript>().ToList();
		Assert.Equal(("(100.0, 200.0, 0.0)", "(200.0, 100.0)"), (slots.Single().transform.position.ToString(), slots.Single().yourSizeInPixels.ToString()));
		var box = Object.FindObjectsOfType(typeof(tk2dUITextInput)).Cast<tk2dUITextInput>().Single();
		Assert.Equal("(250.0, 40.0)", box.selectedStateGO.GetComponent<tk2dSlicedSprite>().dimensions.ToString());

		// The slot is handed the 1024×768 image, and the test expects a scale of 100/768 ≈ 0.130,
		// the slot's 100-pixel height over the image's height, to three places.
		slots.Single().gameObject.SendMessage("closeBrowser", Path.Combine(folder, "fondo.png"));
		Engine.Run(0.5f);
		Assert.Equal(100f / 768f, slots.Single().imagen.scale.x, 3);
	}
}
