/*
 * Base class for the sheet tests. It gives each test instance its own temporary assets folder,
 * passed through an environment variable, along with a fresh database, the ES_ES language with
 * stars saved and shown, and factories for the prefabs the viewer loads. Its helpers write cards
 * as XML property lists with blank images and build page dictionaries. Play starts a controller
 * and closes its info box, and other helpers press keyboard keys, drag pieces and read the stored
 * stars. Dispose clears the variable and deletes the folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using UnityEngine;

/// <summary>
/// What a test of an exercise needs: a notebook folder with a card file and its images, the
/// prefabs the viewer loads, the info box and the database.
/// </summary>
public abstract class Viewer : Fresh
{
	/// <summary>
	/// A GUID per instance keeps each test's card files apart.
	/// </summary>
	protected readonly string AssetsPath = Path.Combine(Path.GetTempPath(), "workbooks-assets-" + Guid.NewGuid().ToString("N"));

	protected Viewer()
	{
		Environment.SetEnvironmentVariable("UNITY_STREAMING_ASSETS_PATH", AssetsPath);
		// CreateDatabase returns its steps as an enumerator; draining it here runs each step at
		// once instead of as a coroutine.
		var steps = new DBManager().CreateDatabase();
		while (steps.MoveNext()) { }
		GameState.Instance.ActiveUserLanguaje = "ES_ES";
		GameState.Instance.SaveStars = true;
		GameState.Instance.ShowStars = true;
		// Since C# 5 each foreach pass has its own kind variable, so each factory builds its own
		// kind.
		foreach (var kind in new[] { "Static", "Touchable", "Draggable", "Container", "Button", "Position", "Objective" })
			Resources.Prefabs["Prefabs/Viewer/" + kind + "Prefab"] = () => ElementPrefab(kind);
		Resources.Prefabs["Prefabs/Viewer/ExitoSplashPrefab"] = ExitoPrefab;
		Resources.Prefabs["Prefabs/Viewer/CheckPrefab"] = () => { var check = new GameObject("CheckPrefab"); check.AddComponent<tk2dSprite>(); check.AddComponent<CheckScript>(); return check; };
	}

	public override void Dispose()
	{
		// Deletion errors of type IOException are ignored; others propagate.
		base.Dispose();
		Environment.SetEnvironmentVariable("UNITY_STREAMING_ASSETS_PATH", null);
		try { Directory.Delete(AssetsPath, true); } catch (IOException) { }
	}

	/// <summary>Writes the card folder {notebook}/{sheet} with its card file and a blank image of each size given.</summary>
	protected string MakeCard(string notebook, string sheet, Dictionary<string, object> card, params (string file, int width, int height)[] images)
	{
		// Cards live at AssetsPath/Resources/notebook/sheet.
		string folder = Path.Combine(AssetsPath, "Resources", notebook, sheet);
		Directory.CreateDirectory(folder);
		WritePlist(Path.Combine(folder, "card.plist"), card);
		foreach (var image in images)
			File.WriteAllBytes(Path.Combine(folder, image.file), Png(image.width, image.height));
		return folder;
	}

	/// <summary>Writes the dictionary as an XML property list.</summary>
	protected static void WritePlist(string path, Dictionary<string, object> root)
	{
		var xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<plist version=\"1.0\">");
		Plist(xml, root);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, xml.Append("</plist>").ToString());
	}

	static void Plist(StringBuilder xml, object value)
	{
		// Order matters: a string is IEnumerable and a dictionary is IEnumerable too, so both are
		// matched before the list case. Values of other types, such as long, double or null, write
		// nothing.
		switch (value)
		{
			// Escape turns <, >, &, quotes and apostrophes into entities.
			case string s: xml.Append("<string>").Append(SecurityElement.Escape(s)).Append("</string>"); break;
			case bool b: xml.Append(b ? "<true/>" : "<false/>"); break;
			case int i: xml.Append("<integer>").Append(i).Append("</integer>"); break;
			// The invariant culture keeps '.' as the decimal point.
			case float f: xml.Append("<real>").Append(f.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append("</real>"); break;
			case IDictionary d:
				xml.Append("<dict>");
				foreach (DictionaryEntry e in d)
				{
					xml.Append("<key>").Append(e.Key).Append("</key>");
					Plist(xml, e.Value);
				}
				xml.Append("</dict>");
				break;
			case IEnumerable list:
				xml.Append("<array>");
				foreach (var item in list)
					Plist(xml, item);
				xml.Append("</array>");
				break;
		}
	}

	/// <summary>An element prefab as the scripts read it: sprite, collider, UI item, the script and its label.</summary>
	static GameObject ElementPrefab(string kind)
	{
		var go = new GameObject(kind + "Prefab");
		go.AddComponent<tk2dSprite>();
		go.AddComponent<BoxCollider>();
		go.AddComponent<tk2dUIItem>();
		go.AddComponent<tk2dUIDragItem>();
		// The script type is found by name in the viewer's assembly, e.g. "Touchable" gives
		// TouchableScript.
		Fill(go.AddComponent(typeof(ViewerController).Assembly.GetType(kind + "Script")));
		return go;
	}

	static UnityEngine.Object ExitoPrefab()
	{
		var go = new GameObject("ExitoSplashPrefab");
		var exito = go.AddComponent<ExitoScript>();
		exito.texto = new GameObject("texto").AddComponent<tk2dTextMesh>();
		exito.exitoPrefab = new GameObject("exito");
		exito.estrella1 = new GameObject("estrella1");
		exito.estrella2 = new GameObject("estrella2");
		exito.estrella3 = new GameObject("estrella3");
		foreach (var part in new[] { exito.texto.gameObject, exito.exitoPrefab, exito.estrella1, exito.estrella2, exito.estrella3 })
		{
			part.transform.SetParent(go.transform, false);
			part.AddComponent<tk2dSprite>();
		}
		exito.audioSourceExito = go.AddComponent<AudioSource>();
		exito.audioSourceFallo = go.AddComponent<AudioSource>();
		return go;
	}

	/// <summary>The info box object that the viewer's infoBoxPrefab names.</summary>
	protected static InfoBoxScript InfoBox()
	{
		var info = new GameObject("InfoBox").AddComponent<InfoBoxScript>();
		new GameObject("Box").transform.SetParent(info.transform, false);
		info.txtTitle = new GameObject("txtTitle").AddComponent<tk2dTextMesh>();
		info.txtDescription = new GameObject("txtDescription").AddComponent<tk2dTextMesh>();
		info.sprLayerBackground = new GameObject("layer").AddComponent<tk2dTiledSprite>();
		info.audioSourceInfoBox = info.gameObject.AddComponent<AudioSource>();
		info.audioInstruccionesFicha = info.gameObject.AddComponent<AudioSource>();
		return info;
	}

	protected static Dictionary<string, object> Dict(params object[] pairs)
	{
		var d = new Dictionary<string, object>();
		// Arguments alternate key and value; an odd count throws at pairs[i + 1], and a repeated
		// key keeps its last value.
		for (int i = 0; i < pairs.Length; i += 2)
			d[(string)pairs[i]] = pairs[i + 1];
		return d;
	}

	/// <summary>The card as the program finds it: through its notebook's cards.</summary>
	protected static Card CardOf(string notebook, string sheet)
	{
		// Single throws when no card, or more than one, has that folder name.
		return UtilitiesViewers.getCardsForWorkBook(NotebooksController.getNotebookByID(notebook)).Single(c => c.FolderName == sheet);
	}
	protected static object[] Items(params Dictionary<string, object>[] items)
	{
		return items;
	}

	protected static Dictionary<string, object> At(string image, int x, int y, params object[] more)
	{
		// The extra pairs come after the base keys, so they can replace ImageName or the position.
		var d = Dict("ImageName", image, "PosInitialX", x, "PosInitialY", y);
		for (int i = 0; i < more.Length; i += 2)
			d[(string)more[i]] = more[i + 1];
		return d;
	}

	/// <summary>The game's controller as its scene holds it, with the info box, counter and sounds; Start has run and the info box is closed.</summary>
	protected T Play<T>(string name, Action<T> scene = null) where T : ViewerController
	{
		var game = new GameObject(name).AddComponent<T>();
		Fill(game);
		game.infoBoxPrefab = InfoBox().gameObject;
		var counter = game.counterPrefab.AddComponent<CounterScript>();
		counter.txtCounter = game.counterPrefab.AddComponent<tk2dTextMesh>();
		// This runs after the info box and counter are set, so those fields get a sprite too, as
		// does every other non-null public GameObject field.
		foreach (var field in typeof(T).GetFields().Where(f => f.FieldType == typeof(GameObject) && f.GetValue(game) != null))
			((GameObject)field.GetValue(game)).AddComponent<tk2dSprite>();
		// Only controllers with an objetivosCounter field get its counter script.
		var targets = typeof(T).GetField("objetivosCounter")?.GetValue(game) as GameObject;
		if (targets != null)
			targets.AddComponent<ObjetivosCounterScript>().txtCounter = targets.AddComponent<tk2dTextMesh>();
		// The scene callback runs before any frame, so what it sets is in place when Start runs.
		scene?.Invoke(game);
		Engine.Run(1f);
		// The info box is closed through the controller's clickInfoBox(tk2dUIItem) if it declares
		// one, otherwise through the box's own click; each side gets a second of frames.
		var close = typeof(T).GetMethod("clickInfoBox", new[] { typeof(tk2dUIItem) });
		if (close != null)
			close.Invoke(game, new object[] { null });
		else
			game.infoBoxPrefab.GetComponent<InfoBoxScript>().click(null);
		Engine.Run(1f);
		return game;
	}

	/// <summary>An on-screen keyboard with a key for each of the letters ("" deletes).</summary>
	protected static KeyboardScript Keyboard(params string[] letters)
	{
		var keyboard = new GameObject("Keyboard").AddComponent<KeyboardScript>();
		Fill(keyboard);
		foreach (var button in new[] { keyboard.shiftBtn, keyboard.acentoBtn, keyboard.dieresisBtn })
			button.AddComponent<tk2dSprite>();
		foreach (var letter in letters)
		{
			// Press finds keys by this "key_" name; the delete key "" becomes plain "key_", and
			// for a repeated letter Press finds the first key.
			var key = new GameObject("key_" + letter).AddComponent<Keyboard_Key_Script>();
			Fill(key);
			key.gameObject.AddComponent<tk2dSprite>();
			key.gameObject.AddComponent<BoxCollider>();
			key.gameObject.AddComponent<tk2dUIItem>();
			key.letter = letter;
			key.keyboardController = keyboard;
			keyboard.listKeys.Add(key.gameObject);
		}
		return keyboard;
	}

	/// <summary>Presses the key of that letter and waits for its click to end.</summary>
	protected static void Press(KeyboardScript keyboard, string letter)
	{
		// A letter without a key makes Find return null and GetComponent throw.
		keyboard.keyPressed(keyboard.listKeys.Find(key => key.name == "key_" + letter).GetComponent<tk2dUIItem>());
		Engine.Run(0.2f);
	}

	/// <summary>Drags the piece onto the target and lets it go.</summary>
	protected static void Drag(GameObject piece, GameObject target)
	{
		piece.GetComponent<DraggableScript>().onDown();
		// The piece is moved straight onto the target's position between press and release, with
		// no frames in between.
		piece.transform.position = target.transform.position;
		piece.GetComponent<DraggableScript>().onRelease();
	}

	protected int StoredStars(string sheet)
	{
		// Reads notebook 12, the one Card writes to.
		return new DBManager().getScore("12", sheet).Stars;
	}

	protected void Card(string sheet, string type, params object[] pages)
	{
		// Every card gets a 40×40 pieza.png and a 60×60 hueco.png. It is written before CardOf,
		// which reads it back through the notebook's cards.
		MakeCard("12", sheet, Dict("Type", type, "Pages", pages), ("pieza.png", 40, 40), ("hueco.png", 60, 60));
		GameState.Instance.CurrentNotebookCode = "12";
		GameState.Instance.CurrentCard = CardOf("12", sheet);
	}
}
