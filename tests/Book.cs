/*
 * Builds the book viewer for a test. MakeBook writes a book folder into the per-test data folder,
 * holding a blank PDF and an activity file. OpenBook then creates the upper bar, the main view,
 * the index and their templates. It fills each script field by reflection, then sets by hand the
 * parts that need a particular component. Tests call MakeBook before OpenBook because the view
 * reads the folder as it starts. Buttons and Entry let tests find the activity buttons on a page
 * and write activity entries.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Writer;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The book viewer's scene as the scripts' fields name it, over a book folder that the test makes.
/// </summary>
public abstract class Book : Viewer
{
	/// <summary>
	/// Set by OpenBook and null until it runs; tests read the bar and the view through these.
	/// </summary>
	protected MainViewScript view;
	protected UpperBarScript bar;

	static T Make<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	/// <summary>Writes {age}_{lang}/ with a PDF of that many blank pages and ejercicios.json of these entries.</summary>
	protected void MakeBook(int pages, Dictionary<string, object> entries)
	{
		// The folder name follows the active user's age and language in GameState, so tests set
		// those before calling. CreateDirectory leaves an existing folder as it is.
		string folder = Path.Combine(DataPath, GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje);
		Directory.CreateDirectory(folder);
		var builder = new PdfDocumentBuilder();
		// Only the page count matters to the viewer. The tests show a 22-page book giving spreads
		// 0-1 to 20-21, and a 10-page book opening as the demo.
		for (int i = 0; i < pages; i++)
			builder.AddPage(PageSize.A4);
		File.WriteAllBytes(Path.Combine(folder, "lantatra.pdf"), builder.Build());
		// The file holds one object whose canciones key maps each entry name to an entry built by
		// Entry.
		File.WriteAllText(Path.Combine(folder, "ejercicios.json"), System.Text.Json.JsonSerializer.Serialize(new Dictionary<string, object> { ["canciones"] = entries }));
	}

	/// <summary>A unit button of the top bar: an Image with a Button and its label.</summary>
	static Image Mini(string label)
	{
		var mini = Make<Image>("mini" + label);
		mini.gameObject.AddComponent<Button>();
		Make<Text>("label").transform.SetParent(mini.transform, false);
		// The label is a child object, so it is reached through GetComponentInChildren rather than
		// on the Image's own object.
		mini.gameObject.GetComponentInChildren<Text>().text = label;
		return mini;
	}

	protected void OpenBook()
	{
		Make<Camera>("MainCamera");
		bar = Make<UpperBarScript>("UpperBar");
		// Every public Image or GameObject field of the bar gets a new object named after the
		// field. Fields of other types are set one by one below, and the GameObject fields must
		// exist before initElement gets its Image.
		foreach (var field in typeof(UpperBarScript).GetFields())
			if (field.FieldType == typeof(Image))
				field.SetValue(bar, Make<Image>(field.Name));
			else if (field.FieldType == typeof(GameObject))
				field.SetValue(bar, new GameObject(field.Name));
		bar.initElement.AddComponent<Image>();
		bar.indexBtn = Make<RawImage>("indexBtn");
		bar.textos = Enumerable.Range(0, 10).Select(i => Make<Text>("texto" + i)).ToList();
		// There are eleven minis, labelled 0 to 10, so minis[n] is the button for unit n.
		bar.minis = Enumerable.Range(0, 11).Select(i => Mini(i.ToString())).ToList();
		bar.fadeController = Make<FadeScript>("Fade");
		bar.fadeController.fadeSprite = bar.fadeController.gameObject.AddComponent<tk2dTiledSprite>();
		bar.fadeController.gameObject.AddComponent<BoxCollider>();
		bar.fadeController.gameObject.AddComponent<tk2dCameraAnchor>();

		view = Make<MainViewScript>("MainView");
		bar.parent = view;
		view.barraSuperior = bar;
		foreach (var field in typeof(MainViewScript).GetFields())
			if (field.FieldType == typeof(GameObject))
				field.SetValue(view, new GameObject(field.Name));
			else if (field.FieldType == typeof(Text))
				field.SetValue(view, Make<Text>(field.Name));
			else if (field.FieldType == typeof(RawImage))
				field.SetValue(view, Make<RawImage>(field.Name));
		// These components are added after the loop because the loop only creates plain objects,
		// Texts and RawImages.
		view.viewPort.AddComponent<ScrollRect>();
		view.page1.gameObject.AddComponent<RectTransform>();
		view.page2.gameObject.AddComponent<RectTransform>();
		view.help = Make<IndexesScript>("help");
		// The activity button template's two icon lists share one list of two textures, and the
		// template is left inactive.
		var button = view.prefabBtn.AddComponent<CancipnPaginasPlaceholderScript>();
		button.tipoActividad = view.prefabBtn.AddComponent<RawImage>();
		button.tip7 = button.tip10 = new List<Texture> { new Texture(), new Texture() };
		view.prefabBtn.AddComponent<RectTransform>();
		view.prefabBtn.SetActive(false);

		var indexView = view.index.AddComponent<IndexViewScript>();
		var thumbnail = Make<IndexPlaceholderScript>("thumbnail");
		thumbnail.gameObject.AddComponent<RawImage>();
		thumbnail.page1 = Make<RawImage>("page1");
		thumbnail.page2 = Make<RawImage>("page2");
		thumbnail.texto = Make<Text>("texto");
		thumbnail.parent = view;
		// The thumbnail's parts are placed under it so that every copy made from it carries them.
		foreach (var part in new Component[] { thumbnail.page1, thumbnail.page2, thumbnail.texto })
			part.transform.SetParent(thumbnail.transform, false);
		thumbnail.transform.SetParent(view.index.transform, false);
		indexView.m_ThumbnailItemPrefab = thumbnail.gameObject;
		view.index.SetActive(false);
		Engine.Run(0.5f);
	}

	/// <summary>The activity buttons shown on a page.</summary>
	protected static List<CancipnPaginasPlaceholderScript> Buttons(RawImage page)
	{
		// Matching on the parent keeps out the buttons of the other page and the template.
		return Object.FindObjectsOfType(typeof(CancipnPaginasPlaceholderScript)).Cast<CancipnPaginasPlaceholderScript>()
			.Where(b => b.transform.parent == page.transform).ToList();
	}

	protected static Dictionary<string, object> Entry(string tipo, string pagina, params (string key, string value)[] more)
	{
		// Every entry's position is fixed at 10.5,20, and its first number becomes the button's
		// local x.
		var entry = new Dictionary<string, object> { ["tipo"] = tipo, ["posicion"] = new Dictionary<string, object> { ["pagina"] = pagina, ["posicion"] = "10.5,20" } };
		foreach (var (key, value) in more)
			entry[key] = value;
		return entry;
	}
}
