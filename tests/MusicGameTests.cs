/*
 * Builds the music games by hand from Make and Slot objects, as they would be wired in a scene,
 * and plays whole rounds of each. The games are the unit quiz, the notes game and the instrument
 * sequence. Quiz questions come from a plist written with WritePlist. The other two games deal
 * their round on the first Engine.Frame. They are played by dropping pieces with DragTo, then
 * calling corregir and running time to see the round checked and dealt again. Destroyed pieces are
 * detected through UnityEngine.Object testing false.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The music games: the unit quiz, notes by ear and the instrument sequence.</summary>
public class MusicGameTests : Viewer
{
	static T Make<T>(string name, Transform parent = null) where T : Component
	{
		var script = new GameObject(name).AddComponent<T>();
		Fill(script);
		// SetParent with worldPositionStays false keeps the child's local transform rather than
		// its world position.
		if (parent != null)
			script.transform.SetParent(parent, false);
		return script;
	}

	/// <summary>A UI slot at x with a size, as the drop tests read it.</summary>
	static T Slot<T>(string name, float x) where T : Component
	{
		var go = new GameObject(name);
		// Each slot is a 100 by 100 RectTransform at (x, 0). Slots 200 apart therefore do not
		// overlap, and a drop at one slot's position lands inside that slot alone.
		var rect = (RectTransform)go.AddComponent(typeof(RectTransform));
		rect.sizeDelta = new Vector2(100, 100);
		rect.localPosition = new Vector3(x, 0, 0);
		go.AddComponent<Image>();
		var script = go.AddComponent<T>();
		Fill(script);
		return script;
	}

	static void DragTo(IBeginDragHandler piece, Vector2 point)
	{
		// Begin, drag and end all get the same event at point, so the piece goes straight there
		// with no positions in between.
		var data = new PointerEventData { position = point };
		piece.OnBeginDrag(data);
		((IDragHandler)piece).OnDrag(data);
		((IEndDragHandler)piece).OnEndDrag(data);
	}

	JuegoTestScript Quiz()
	{
		var quiz = Make<JuegoTestScript>("JuegoTest");
		foreach (var name in new[] { "option1", "option2", "option3", "option4" })
		{
			var option = Make<OptionButtonTestScript>(name, quiz.transform);
			// option1 to option4 are public GameObject fields of the quiz, set by name.
			typeof(JuegoTestScript).GetField(name).SetValue(quiz, option.gameObject);
		}
		quiz.exito.SetActive(false);
		return quiz;
	}

	[Fact]
	public void TheQuizAsksTheUnitsQuestionsCountsRightAndWrongAndShowsTheResult()
	{
		GameState.Instance.ActiveUserUnit = 3;
		// Six unit-3 questions with op1 right, and three unit-4 questions. Only unit-3 questions
		// are expected to be asked, five per round.
		var questions = Enumerable.Range(1, 6).Select(i => (object)Dict("unidad", "3", "pregunta", "u3 pregunta " + i, "sonido", "", "op1", "bien", "op2", "mal a", "op3", "mal b", "op4", "mal c"))
			.Concat(Enumerable.Range(1, 3).Select(i => (object)Dict("unidad", "4", "pregunta", "u4 pregunta " + i, "sonido", "", "op1", "bien", "op2", "x", "op3", "y", "op4", "z"))).ToArray();
		WritePlist(Path.Combine(DataPath, "2_ES_ES", "juegoTest.plist"), Dict("Preguntas", questions));
		Engine.SceneBuilders["JuegoTest"] = () => Quiz();
		SceneManager.LoadSceneAsync("JuegoTest", LoadSceneMode.Additive);
		Engine.Run(0.2f);
		var quiz = Object.FindObjectsOfType(typeof(JuegoTestScript)).Cast<JuegoTestScript>().Single();
		var options = new[] { quiz.option1, quiz.option2, quiz.option3, quiz.option4 };
		for (int question = 0; question < 5; question++)
		{
			Assert.StartsWith("u3 ", quiz.pregunta.text);
			// The first question is answered wrong and the other four right.
			var answer = options.First(o => o.GetComponent<OptionButtonTestScript>().isCorrect == (question > 0));
			quiz.tocadoOpcion(answer);
			quiz.comprobar();
			// A second comprobar on the same question is expected to change no counts, as the 4
			// and 1 below show.
			quiz.comprobar();
			if (question < 4)
				quiz.pintarSiguientePregunta();
		}
		Assert.Equal(("4", "1"), (quiz.aciertosTxt.text, quiz.erroresTxt.text));
		Assert.True(quiz.exito.activeSelf);
		Assert.Same(quiz.bien, quiz.ninyos.sprite);

		quiz.repeat();
		Engine.Run(0.2f);
		var again = Object.FindObjectsOfType(typeof(JuegoTestScript)).Cast<JuegoTestScript>().Single();
		Assert.NotSame(quiz, again);
		// repeat builds a new quiz whose counters start over at the first of five questions.
		Assert.Equal(("0", "1/5"), (again.aciertosTxt.text, again.preguntasTxt.text));
	}

	[Fact]
	public void FewerThanTwoRightAnswersShowThePoorResult()
	{
		GameState.Instance.ActiveUserUnit = 3;
		// Questions 2 and 4 have a sound file, and only those show the play button.
		var questions = Enumerable.Range(1, 5).Select(i => (object)Dict("unidad", "3", "pregunta", "p" + i, "sonido", i % 2 == 0 ? "p.mp3" : "", "op1", "bien", "op2", "a", "op3", "b", "op4", "c")).ToArray();
		WritePlist(Path.Combine(DataPath, "2_ES_ES", "juegoTest.plist"), Dict("Preguntas", questions));
		var quiz = Quiz();
		Engine.Frame();
		var options = new[] { quiz.option1, quiz.option2, quiz.option3, quiz.option4 };
		for (int question = 0; question < 5; question++)
		{
			Assert.Equal(quiz.pregunta.text is "p2" or "p4", quiz.reproducirBtn.activeSelf);
			// Only the first answer is right, 1 of 5, which is expected to show the mal picture.
			quiz.tocadoOpcion(options.First(o => o.GetComponent<OptionButtonTestScript>().isCorrect == (question == 0)));
			quiz.comprobar();
			if (question < 4)
				quiz.pintarSiguientePregunta();
		}
		Assert.Equal("1", quiz.aciertosTxt.text);
		Assert.Same(quiz.mal, quiz.ninyos.sprite);
	}

	[Fact]
	public void TheNotesGameTakesTheDroppedNoteChecksTheRoundAndDealsANewOne()
	{
		GameState.Instance.ActiveUserUnit = 3;
		var game = Make<JuegoNotasScript>("JuegoNotas");
		game.pestanyas = Enumerable.Range(0, 3).Select(i => Make<Image>("pestanya" + i)).ToList();
		game.textos = Enumerable.Range(0, 3).Select(i => Make<Text>("texto" + i)).ToList();
		// Seven containers 200 apart; three of them are expected to be active in a round.
		game.contenedores = Enumerable.Range(0, 7).Select(i => Slot<PlaceholderJuegoNotasScript>("contenedor" + i, i * 200).gameObject).ToList();
		game.ordenReproduccion = game.contenedores;
		game.images = new[] { "si", "la", "sol" }.Select(n => new Sprite { name = n }).ToList();
		game.imagesArrastrables = new[] { "si", "la", "sol" }.Select(n => new Sprite { name = "pieza " + n }).ToList();
		game.sonidos = game.images.Select(i => new AudioClip { name = i.name }).ToList();
		game.arrastrables = Enumerable.Range(0, 8).Select(i =>
		{
			var piece = Slot<ArrastrableJuegoNotasSript>("arrastrable" + i, 0);
			piece.parent = game;
			return piece.gameObject;
		}).ToList();
		game.exito.SetActive(false);
		Engine.Frame();
		// The one container that takes a drop, and the note it expects.
		var blank = game.contenedores.Single(c => c.GetComponent<PlaceholderJuegoNotasScript>().letsArrastrable);
		string expected = blank.GetComponent<PlaceholderJuegoNotasScript>().letra;
		Assert.Equal(3, game.contenedores.Count(c => c.activeSelf));
		Assert.False(game.corregirBtn.activeSelf);

		var pieces = game.arrastrables.Where(a => a.activeSelf).Select(a => a.GetComponent<ArrastrableJuegoNotasSript>()).ToList();
		// A wrong note makes the check button appear. After the check, the blank goes back to the
		// incog sprite and no success is shown.
		DragTo(pieces.First(p => p.nota != expected), blank.transform.position);
		Engine.Frame();
		Assert.True(game.corregirBtn.activeSelf);
		game.corregir();
		Engine.Run(5f);
		Assert.False(game.exito.activeSelf);
		Assert.Same(game.incog, blank.GetComponent<PlaceholderJuegoNotasScript>().imgletra.sprite);

		DragTo(pieces.First(p => p.nota == expected), blank.transform.position);
		Assert.Equal(expected, blank.GetComponent<PlaceholderJuegoNotasScript>().letraArrastrada);
		game.corregir();
		Engine.Run(5f);
		Assert.True(game.exito.activeSelf);
		// A new round again has a single blank.
		Assert.Single(game.contenedores, c => c.activeSelf && c.GetComponent<PlaceholderJuegoNotasScript>().imgletra.sprite == game.incog);
	}

	[Fact]
	public void TheInstrumentSequenceTakesTheDroppedCardsChecksThemAndDealsANewRound()
	{
		GameState.Instance.ActiveUserAge = 1;
		GameState.Instance.ActiveUserUnit = 1;
		var game = Make<ControllerJuegoPreludiScript>("JuegoPreludi");
		// Five slots 200 apart; instrumentos2 reuses the first list.
		game.placeholders = Enumerable.Range(0, 5).Select(i => Slot<PlaceholderJuegoPreludiScript>("hueco" + i, i * 200).gameObject).ToList();
		game.instumentos1 = Enumerable.Range(0, 5).Select(i => new cartaJuego { img = new Sprite { name = "instrumento" + i }, sndClip = new AudioClip { name = "sonido" + i } }).ToList();
		game.instrumentos2 = game.instumentos1;
		game.arrastrables = new List<GameObject>();
		// The inactive card is the template the game is expected to deal five cards from into
		// arrastrables.
		var card = Slot<PlaceholderJuegoPreludiScript>("carta", 0);
		card.parent = game;
		card.arrastrar = true;
		game.prefabArrastrable = card.gameObject;
		card.gameObject.SetActive(false);
		Engine.Frame();
		var slots = game.placeholders.Select(p => p.GetComponent<PlaceholderJuegoPreludiScript>()).ToList();
		Assert.Equal(3, slots.Count(s => s.gameObject.activeSelf));
		Assert.Equal(5, game.arrastrables.Count);
		// Returns the first dealt card whose sound does, or does not, match the slot's solution.
		PlaceholderJuegoPreludiScript CardFor(PlaceholderJuegoPreludiScript slot, bool right) =>
			game.arrastrables.Select(a => a.GetComponent<PlaceholderJuegoPreludiScript>()).First(c => (c.sonido.clip == slot.solucion.sndClip) == right);

		DragTo(CardFor(slots[1], true), slots[1].transform.position);
		DragTo(CardFor(slots[2], false), slots[2].transform.position);
		Engine.Frame();
		Assert.True(game.corregirBtn.activeSelf);
		Assert.Equal((true, false), (slots[1].acierto, slots[2].acierto));
		game.corregir();
		// 15 seconds let the check finish: the wrong slot is reset to the question sprite and the
		// button is hidden.
		Engine.Run(15f);
		Assert.Same(game.interroganteSpr, slots[2].instrumento.sprite);
		Assert.False(game.corregirBtn.activeSelf);

		var firstRound = game.arrastrables.ToList();
		DragTo(CardFor(slots[2], true), slots[2].transform.position);
		game.corregir();
		Engine.Run(25f);
		// Once the round is right, all first-round cards are destroyed and the new round shows a
		// question mark in slot 1.
		Assert.True(firstRound.All(a => !a));
		Assert.Same(game.interroganteSpr, slots[1].instrumento.sprite);
	}
}
