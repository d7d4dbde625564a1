/*
 * Tests that play four viewer games end to end: typed words, memory, memory with an objective,
 * counting by dragging digits, and hangman. Each test builds a card description, starts the
 * matching controller with Play, and simulates touches, key presses or drags while advancing
 * simulated time with Engine. It then checks the page counters, sprite states, game over and the
 * stars stored for that card sheet. The memory and hangman tests set GameState.Instance's notebook
 * and card before Play. The two hangman tests share their setup through Hangman, which hands back
 * the on-screen keys by letter.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The games of typed words, memory, counting and hangman.</summary>
public class WordGameTests : Viewer
{
	[Fact]
	public void TypedWordsAreCorrectedRightAndWrongAndTheStarsStored()
	{
		// Two label fields whose ES_ES answers are "sol" and "mar", so the page expects two goals,
		// as asserted below.
		Card("12F9", "Texto", Dict("Touchables", Items(
			At("pieza.png", 100, 500, "Label", Dict("ES_ES", "sol")),
			At("pieza.png", 100, 400, "Label", Dict("ES_ES", "mar")))));
		// The keyboard offers only these six letters, which is enough to type "sol" and the wrong
		// "mal".
		var keyboard = Keyboard("s", "o", "l", "m", "a", "r");
		// The keyboard is handed to the controller in Play's callback so that pressed keys reach
		// it.
		var game = Play<TextoScript>("TextoController", texto => texto.keyboardController = keyboard);
		var page = game.getCurrentPage();
		var (sol, mar) = (page.ListTouchablesPrefabs[0].GetComponent<TouchableScript>(), page.ListTouchablesPrefabs[1].GetComponent<TouchableScript>());
		// Before typing, the field shows one underscore per letter of "sol".
		Assert.Equal(("___", 2), (sol.txtLabel.text, page.SuccessGoals));

		// Releasing a field selects it, and the half second lets the keyboard show, as the next
		// assertion confirms. Then each letter is pressed in turn.
		void Type(TouchableScript field, string word)
		{
			field.onRelease();
			Engine.Run(0.5f);
			foreach (var letter in word)
				Press(keyboard, letter.ToString());
		}
		Type(sol, "sol");
		Assert.True(keyboard.showing);
		Assert.Equal("sol", sol.txtLabel.text);
		// "mal" differs from "mar" in its last letter, and after correction the page holds one
		// fail, with the two fields taking different sprite colours.
		Type(mar, "mal");
		game.corregirPalabras();
		Assert.Equal((1, 2), (page.Fails, page.SuccessCounter));
		Assert.Equal(new Color(0.49803922f, 0.9098039f, 0.34509805f, 1), sol.GetComponent<tk2dSprite>().color);
		Assert.Equal(new Color(0.9882353f, 0.3764706f, 0.3764706f, 1), mar.GetComponent<tk2dSprite>().color);
		// After 2.5 s the game is over and one star is stored for the sheet.
		Engine.Run(2.5f);
		Assert.True(GameState.Instance.getGameOver());
		Assert.Equal(1, StoredStars("12F9"));
	}

	[Fact]
	public void MemoryKeepsPairsTurnsBackAMissAddsTheBonusTimeAndStoresTheStars()
	{
		// One back-face description, shared as the Celda of every touchable.
		var back = Dict("ImageName", "dorso.png", "PosInitialX", 100, "PosInitialY", 500);
		// With NumCouples 2 and two images, four cards are laid out, so each image appears twice,
		// and Increment is 10.
		MakeCard("12", "12F10", Dict("Type", "Memory", "NumCouples", 2, "NumColumnas", 2, "Increment", 10, "Pages", new object[]
		{
			Dict("Touchables", Items(At("a.png", 0, 0, "Celda", back), At("b.png", 0, 0, "Celda", back))),
		}), ("a.png", 64, 64), ("b.png", 64, 64), ("dorso.png", 64, 64));
		GameState.Instance.CurrentNotebookCode = "12";
		GameState.Instance.CurrentCard = CardOf("12", "12F10");
		var game = Play<MemoryScript>("MemoryController");
		// Cards are checked after four seconds, by which time every card shows the "dorso" back.
		Engine.Run(4f);
		var page = game.getCurrentPage();
		var cards = page.ListTouchablesPrefabs.Select(c => c.GetComponent<TouchableScript>()).ToList();
		Assert.Equal(4, cards.Count);
		Assert.All(cards, c => Assert.Equal("dorso", c.GetComponent<tk2dSprite>().CurrentSprite.name));
		var a = cards.Where(c => c.Touchable.ImageName == "a.png").ToList();
		var b = cards.Where(c => c.Touchable.ImageName == "b.png").ToList();

		// Pairing a with b is a miss. b shows its face at once, and after 1.5 s one fail is
		// counted and b is back on "dorso".
		a[0].onRelease();
		b[0].onRelease();
		Assert.Equal("b", b[0].GetComponent<tk2dSprite>().CurrentSprite.name);
		Engine.Run(1.5f);
		Assert.Equal((1, 0), (page.Fails, page.SuccessCounter));
		Assert.Equal("dorso", b[0].GetComponent<tk2dSprite>().CurrentSprite.name);

		// Each matching pair gets one second before the next. After two pairs the counter reads
		// 10, the card's Increment.
		a[0].onRelease();
		a[1].onRelease();
		Engine.Run(1f);
		b[0].onRelease();
		b[1].onRelease();
		Engine.Run(1f);
		Assert.Equal(2, page.SuccessCounter);
		Assert.Equal(10f, game.counterPrefab.GetComponent<CounterScript>().getCounter());
		Engine.Run(2f);
		Assert.True(GameState.Instance.getGameOver());
		// Two stars are stored after one miss.
		Assert.Equal(2, StoredStars("12F10"));
	}

	[Fact]
	public void MemoryWithAnObjectiveCountsTheObjectivesCardsAndStoresTheStars()
	{
		var back = Dict("ImageName", "dorso.png", "PosInitialX", 100, "PosInitialY", 500);
		// The objective lists a1 and a2, so the page has two goals, and b1 is a card outside the
		// objective.
		MakeCard("12", "12F11", Dict("Type", "MemoryObjective", "NumColumnas", 3, "Pages", new object[]
		{
			Dict("Objectives", Items(At("a.png", 500, 700, "ListTouchablesIds", new[] { "a1", "a2" })),
				"Touchables", Items(At("a.png", 0, 0, "Id", "a1", "Celda", back), At("a.png", 0, 0, "Id", "a2", "Celda", back), At("b.png", 0, 0, "Id", "b1", "Celda", back))),
		}), ("a.png", 64, 64), ("b.png", 64, 64), ("dorso.png", 64, 64));
		GameState.Instance.CurrentNotebookCode = "12";
		GameState.Instance.CurrentCard = CardOf("12", "12F11");
		// Watch runs on the controller and samples the paused state half a second in, showing that
		// play starts paused.
		bool heldUnderTheInfoBox = false;
		System.Collections.IEnumerator Watch()
		{
			yield return new WaitForSeconds(0.5f);
			heldUnderTheInfoBox = GameState.Instance.getGamePaused();
		}
		var game = Play<MemoryObjectiveScript>("MemoryObjectiveController", memory => memory.StartCoroutine(Watch()));
		Assert.True(heldUnderTheInfoBox);
		Engine.Run(3f);
		var page = game.getCurrentPage();
		var cards = page.ListTouchablesPrefabs.ToDictionary(c => c.GetComponent<TouchableScript>().Touchable.Id, c => c.GetComponent<TouchableScript>());
		Assert.Equal(2, page.SuccessGoals);
		Assert.All(cards.Values, c => Assert.Equal("dorso", c.GetComponent<tk2dSprite>().CurrentSprite.name));
		// After three seconds the counter sits between 55 and 59.
		Assert.InRange(game.counterPrefab.GetComponent<CounterScript>().getCounter(), 55f, 59f);

		// a1 with b1 is a miss. Two seconds later the fail is counted and a1 is turned back, and
		// one more second passes before the retry.
		cards["a1"].onRelease();
		cards["b1"].onRelease();
		Engine.Run(2f);
		Assert.Equal((1, 0), (page.Fails, page.SuccessCounter));
		Assert.Equal("dorso", cards["a1"].GetComponent<tk2dSprite>().CurrentSprite.name);
		Engine.Run(1f);
		// Matching both objective cards ends the game, with three stars despite the earlier miss.
		cards["a1"].onRelease();
		cards["a2"].onRelease();
		Engine.Run(1f);
		Assert.True(GameState.Instance.getGameOver());
		Assert.Equal(3, StoredStars("12F11"));
	}

	[Fact]
	public void CountingChecksEachTasksDigitsCountsAWrongTaskAndStoresTheStars()
	{
		new GameObject("MainCamera").AddComponent<Camera>();
		// Result cells get a 50 by 50 collider for drops to land on, and an inactive number child
		// that the solved test later finds active.
		Resources.Prefabs["Prefabs/Viewer/resultado"] = () =>
		{
			var cell = new GameObject("resultado").AddComponent<ResultadoPrefabScript>();
			Fill(cell);
			cell.gameObject.AddComponent<tk2dSprite>();
			cell.gameObject.AddComponent<BoxCollider>().size = new Vector3(50, 50, 0);
			cell.numeroGmaeObject.AddComponent<tk2dSprite>();
			cell.numeroGmaeObject.SetActive(false);
			return cell.gameObject;
		};
		Resources.Prefabs["Prefabs/Viewer/PrefabNumeroArrastreContar"] = () => new GameObject("numero").AddComponent<PrefabNumeroArrastreContarScript>().gameObject.AddComponent<tk2dSprite>().gameObject;
		// Results 12 and 3 yield three cells numbered 1, 2 and 3 in that order, hence three goals.
		Card("12F12", "Count", Dict("Statics", Items(
			At("pieza.png", 100, 500, "Result", 12, "ResultPosition", "DERECHA"),
			At("pieza.png", 100, 300, "Result", 3, "ResultPosition", "DERECHA"))));
		var game = Play<ContarScript>("ContarController");
		// Digit sources 1 to 3 are built here and each is linked to the controller.
		var digits = new[] { 1, 2, 3 }.ToDictionary(n => n, n =>
		{
			var source = new GameObject("numero" + n).AddComponent<ArrastreContarNumeroScript>();
			Fill(source);
			source.gameObject.AddComponent<tk2dUIItem>();
			source.numero = n;
			source.contarController = game;
			return source.GetComponent<tk2dUIItem>();
		});
		Engine.Frame();
		var cells = game.listContenedores.Select(c => c.GetComponent<ResultadoPrefabScript>()).ToList();
		Assert.Equal(new[] { 1, 2, 3 }, cells.Select(c => c.number));
		Assert.Equal(3, game.getCurrentPage().SuccessGoals);

		// Press the digit, hold for one frame with the mouse at the cell, then release and run one
		// more frame.
		void Drop(int digit, ResultadoPrefabScript cell)
		{
			digits[digit].Press();
			Input.held = true;
			Input.mousePosition = cell.transform.position;
			Engine.Frame();
			Input.held = false;
			digits[digit].Release();
			Engine.Frame();
		}
		var page = game.getCurrentPage();
		// Dropping 3 on the cell for 1 counts a fail and leaves that cell unoccupied, while 2 on
		// its own cell counts a success.
		Drop(3, cells[0]);
		Drop(2, cells[1]);
		Assert.Equal((1, 1), (page.Fails, page.SuccessCounter));
		Assert.False(cells[0].ocupied);
		Drop(1, cells[0]);
		Drop(3, cells[2]);
		Assert.True(cells.All(c => c.solved));
		Engine.Run(2f);
		Assert.True(cells[0].numeroGmaeObject.activeSelf);
		Assert.True(GameState.Instance.getGameOver());
		Assert.Equal(1, StoredStars("12F12"));
	}

	/// <summary>A hangman of one word drawn from three objectives that all spell SOL; its keys by letter.</summary>
	Dictionary<char, tk2dUIItem> Hangman(string sheet, out AhorcadoScript game)
	{
		// Cells carry children named sprBackgroundUnSelected and txtLetter, and Shown reads
		// txtLetter.
		Resources.Prefabs["Prefabs/Viewer/CeldaAhorcadoPrefab"] = () =>
		{
			var cell = new GameObject("CeldaAhorcado").AddComponent<CeldaScript>();
			cell.gameObject.AddComponent<BoxCollider>();
			new GameObject("sprBackgroundUnSelected").AddComponent<tk2dSprite>().transform.SetParent(cell.transform, false);
			new GameObject("txtLetter").AddComponent<tk2dTextMesh>().transform.SetParent(cell.transform, false);
			return cell.gameObject;
		};
		// The same word object appears three times, so whichever one NumWords 1 draws, the answer
		// is "Sol".
		var word = Dict("DictSolution", Dict("ES_ES", "Sol"));
		MakeCard("12", sheet, Dict("Type", "Ahorcado", "NumWords", 1, "Pages", new object[]
		{
			Dict("ElementCellDefault", Dict("ImageName", "celda.png", "PosInitialX", 0, "PosInitialY", 200), "Objectives", Items(word, word, word)),
		}), ("celda.png", 40, 40));
		GameState.Instance.CurrentNotebookCode = "12";
		GameState.Instance.CurrentCard = CardOf("12", sheet);
		// Eight gallows objects named ahorcado1 to ahorcado8 start at x scale 0, and each miss
		// sets the next one's x scale to 1.
		for (int i = 1; i <= 8; i++)
			new GameObject("ahorcado" + i).transform.localScale = new Vector3(0, 0, 1);
		var keys = new Dictionary<char, tk2dUIItem>();
		// Keys for S, O and L plus eight wrong letters A to H are added to teclado inside the
		// callback.
		game = Play<AhorcadoScript>("AhorcadoController", hangman =>
		{
			foreach (var letter in "SOLABCDEFGH")
			{
				var key = new GameObject("tecla" + letter).AddComponent<tk2dUIItem>();
				key.gameObject.AddComponent<tk2dSprite>();
				var text = new GameObject("TextMesh").AddComponent<tk2dTextMesh>();
				text.text = letter.ToString();
				text.transform.SetParent(key.transform, false);
				hangman.teclado.Add(key.gameObject);
				keys[letter] = key;
			}
		});
		Engine.Run(1.5f);
		return keys;
	}

	static string Shown(IEnumerable<CeldaScript> cells)
	{
		// Joins the letters the cells show, in the order given.
		return string.Concat(cells.Select(c => c.transform.Find("txtLetter").GetComponent<tk2dTextMesh>().text));
	}

	[Fact]
	public void HangmanRevealsTheLettersDrawsAMissAndStoresTheStars()
	{
		var keys = Hangman("12F13", out var game);
		var cells = Object.FindObjectsOfType(typeof(CeldaScript)).Cast<CeldaScript>().ToList();
		Assert.Equal("Sol", string.Concat(cells.Select(c => c.letra)));
		// A miss draws ahorcado1 and disables the A key.
		game.letterPressed(keys['A']);
		Assert.Equal(1f, GameObject.Find("ahorcado1").transform.localScale.x);
		Assert.False(keys['A'].enabled);
		game.letterPressed(keys['S']);
		game.letterPressed(keys['O']);
		// Revealed letters keep the case of "Sol".
		Assert.Equal("So", Shown(cells));
		game.letterPressed(keys['L']);
		Engine.Run(2f);
		Assert.Equal(3, StoredStars("12F13"));
	}

	[Fact]
	public void SevenMissesEndTheHangmanWithNoStars()
	{
		var keys = Hangman("12F14", out var game);
		// Eight wrong letters are pressed, but only seven figures are drawn. ahorcado8 stays at 0
		// and the H key stays enabled, then one ExitoScript appears and no stars are stored.
		foreach (var letter in "ABCDEFGH")
			game.letterPressed(keys[letter]);
		Assert.Equal(1f, GameObject.Find("ahorcado7").transform.localScale.x);
		Assert.Equal(0f, GameObject.Find("ahorcado8").transform.localScale.x);
		Assert.True(keys['H'].enabled);
		Engine.Run(2f);
		Assert.Single(Object.FindObjectsOfType(typeof(ExitoScript)));
		Assert.Equal(0, StoredStars("12F14"));
	}
}
