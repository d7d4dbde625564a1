/*
 * Shows a PDF book as a two-page spread with exercise buttons placed over each page. The loadData
 * coroutine opens the document and the exercise JSON from a folder named by the user's age and
 * language, then calls renderPage. renderPage is the single redraw path: it removes old buttons,
 * undoes zoom and scrolling, sets the arrows, renders the current page and the one after into
 * textures, and lays out buttons for both. Navigation and zoom-out change the shared
 * GameState.Instance.CurrentPageBookSelected or scale and then call renderPage again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Paroxe.PdfRenderer;
using MiniJSON;
using System.IO;
using UnityEngine.UI;
public class MainViewScript : MonoBehaviour 
{
	public UpperBarScript barraSuperior;
	public Text p1;
	public Text p2;
	public PDFDocument pdfDocument;
	public RawImage page1;
	public RawImage page2;
	public GameObject paginas;
	public GameObject index;
	public GameObject viewPort;
	public GameObject pageContainer;
	public GameObject nextGo;
	public GameObject prevGo;
	public GameObject prefabBtn;
	public GameObject botoneraInferior;
	public GameObject lupaZoomOut;
	public GameObject lupaZoomIn;
	Texture2D tex;
	Texture2D tex2;
	public IndexesScript help;
	private Vector3 touchBegin;
	private Vector3 touchEnd;
	private bool HasMove;
	private bool block;
	List<GameObject> actividades;
	List<System.Collections.IDictionary> listaCanciones;


	// Use this for initialization
	void Start () 
	{
		// loadData yields once before doing any work, so actividades, assigned on the next line,
		// already exists when its renderPage call runs a frame later.
		StartCoroutine(this.loadData());
		actividades = new List<GameObject>();
		prevGo.SetActive(false);
	}



	/// <summary>
	/// Renders document page page + 1 at 1088x1422 into the shared tex field, the same one
	/// renderPage destroys and replaces, and wraps it in a sprite pivoted at its bottom-left
	/// corner.
	/// </summary>
	public Sprite getSprite(int page){

		 page = page + 1;
		 PDFRenderer renderer = new PDFRenderer();
		 tex = renderer.RenderPageToTexture(pdfDocument.GetPage(page), 1088,1422);
		 tex.filterMode = FilterMode.Trilinear;
		 tex.anisoLevel = 10;
		 return Sprite.Create (tex, new Rect (0, 0, 1088, 1422), new Vector2 (0, 0)); 
	}

	public void renderPage(){


		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		lupaZoomOut.SetActive(false);
		lupaZoomIn.SetActive(true);
		// DestroyImmediate removes the old buttons within this call, before the new ones are
		// created, and the list is emptied for them.
		foreach (GameObject go in actividades) {
			GameObject.DestroyImmediate(go);
		}
		actividades.Clear();
        // Users with age 2 get larger page images, 1024x1306, placed side by side at x = -511 and
        // x = 511.
        if (GameState.Instance.ActiveUserAge == 2)
        {
            RectTransform rt = page1.gameObject.GetComponent<RectTransform>();
            RectTransform rtRight = page2.gameObject.GetComponent<RectTransform>();
            rt.sizeDelta = new Vector2(1024, 1306);
            rtRight.sizeDelta = new Vector2(1024, 1306);
            rt.localPosition = new Vector3(-511, 60, 0);
            rtRight.localPosition = new Vector3(511, 60, 0);

        }
		// Going back to scale 1 also means no panning, so the container is recentred and scrolling
		// is turned off until zoomIn enables it again.
		pageContainer.transform.localPosition = new Vector3(0,0,0);
		viewPort.GetComponent<ScrollRect>().horizontal = false;
		viewPort.GetComponent<ScrollRect>().vertical = false;

		viewPort.transform.localScale = new Vector3(1,1,1);

		// The arrow visibility uses the same limits as nextPage and previusPage: no previous arrow
		// at 1 or below, and no next arrow once the last pair is shown (page count minus 2).
		if (GameState.Instance.CurrentPageBookSelected <= 1)
		{
			nextGo.SetActive(true);
			prevGo.SetActive(false);
		}
		else if (GameState.Instance.CurrentPageBookSelected >= pdfDocument.GetPageCount() - 2 )
		{
			nextGo.SetActive(false);
			prevGo.SetActive(true);
		}
		else
		{
			nextGo.SetActive(true);
			prevGo.SetActive(true);
		}
		// The previous spread's textures are destroyed before new ones are rendered, so only one
		// pair is held at a time.
		Destroy(tex);
		Destroy (tex2);
		Resources.UnloadUnusedAssets();
		PDFRenderer renderer = new PDFRenderer();

		tex = renderer.RenderPageToTexture(pdfDocument.GetPage(GameState.Instance.CurrentPageBookSelected), 900,1188);
									     
		tex.filterMode = FilterMode.Trilinear;
		tex.anisoLevel = 7;
		page1.texture = tex;
		// The exercise data counts pages two lower than the document. paintExercicesForPage adds 2
		// back again, so buttons are matched against the document page number itself.
		paintExercicesForPage(GameState.Instance.CurrentPageBookSelected - 2,page1.gameObject);
		
		tex2 = renderer.RenderPageToTexture(pdfDocument.GetPage(GameState.Instance.CurrentPageBookSelected + 1), 900,1188);
		tex2.filterMode = FilterMode.Trilinear;
		tex2.anisoLevel = 7;
		page2.texture = tex2;

		paintExercicesForPage(GameState.Instance.CurrentPageBookSelected + 1 - 2, page2.gameObject);
		// The index is hidden by scaling it to zero instead of deactivating it, so goToIndex can
		// show it again with updateAgain instead of repainting it.
		help.getUnitForPage(GameState.Instance.CurrentPageBookSelected);
		if (index.activeSelf)
		{
			index.transform.localScale = new Vector2(0,0);
		}
		paginas.SetActive(true);
		p1.text = (GameState.Instance.CurrentPageBookSelected).ToString();
		p2.text = (GameState.Instance.CurrentPageBookSelected+1).ToString();
	}


	public void zoomIn ()
	{
	
		viewPort.GetComponent<ScrollRect>().horizontal = true;
		viewPort.GetComponent<ScrollRect>().vertical = true;

		 // Each call adds 0.65 to the current scale, so one press from 1 gives 1.65; scrolling is
		 // enabled so the enlarged pages can be panned.
		 viewPort.transform.localScale = new Vector3(viewPort.transform.localScale.x + 0.65f, viewPort.transform.localScale.y + 0.65f, 1);

		lupaZoomOut.SetActive(true);
		lupaZoomIn.SetActive(false);
	}

	public void zoomIOut ()
	{

		lupaZoomOut.SetActive(false);
		lupaZoomIn.SetActive(true);
		// renderPage also resets the scale, but it additionally rebuilds the buttons and recentres
		// the container.
		viewPort.transform.localScale = new Vector3(1f, 1f, 1);
		renderPage();
	}

	public void openLantatra()
	{
		Application.OpenURL("https://www.lantatra.es/");
	}

	public void goToPage(int page)
	{
		GameState.Instance.CurrentPageBookSelected = page;
		botoneraInferior.SetActive(true);
		renderPage();
	}

	/// <summary>
	/// The first call activates the index and paints it from the document in a coroutine; later
	/// calls only scale it back to 1 and refresh it.
	/// </summary>
	public void goToIndex()
	{
		nextGo.SetActive(false);
		prevGo.SetActive(false);
		if (index.activeSelf)
		{
			index.transform.localScale = new Vector2(1,1);
			index.GetComponent<IndexViewScript>().updateAgain();
		}
		else
		{
			index.SetActive(true);
			StartCoroutine(index.GetComponent<IndexViewScript>().paintIndex(pdfDocument));
		}
		paginas.SetActive(false);

	}



	public void nextPage()
	{
		viewPort.transform.localScale = new Vector3(1,1,1);
		// Pages move in steps of two from the left page; with 40 pages the limit is 38, so 37
		// advances to 39 (showing 39 and 40), and at 39 the call returns.
		if (GameState.Instance.CurrentPageBookSelected >= pdfDocument.GetPageCount() - 2)
		{
			Debug.Log("No hay más páginas");
			return;
		}
		GameState.Instance.CurrentPageBookSelected += 2; 
		Debug.Log("Next");
		renderPage();
	}

	public void previusPage()
	{
		viewPort.transform.localScale = new Vector3(1,1,1);
		// At page 1 or below there is no earlier spread; from 3 the left page goes back to 1.
		if (GameState.Instance.CurrentPageBookSelected <= 1)
		{
			return;
		}
		GameState.Instance.CurrentPageBookSelected -= 2; 
		Debug.Log("Prev");
		renderPage();
	}

	/// <summary>
	/// The "pagina" value is compared as a string, so a number stored as a JSON number would never
	/// match. "posicion" and "tamanyo" must be "x,y" strings of numbers, with a dot before any
	/// decimals whatever the device's culture, or the parse throws.
	/// </summary>
	private void paintExercicesForPage(int page, GameObject pageGo)
	{
		// Each placed button waits 0.5 s longer than the one before, so they grow in one after
		// another.
		float delay = 0;
		for (int i = 0; i < listaCanciones.Count; i++) 
		{

		GameObject btnCancion = null;

       
				IDictionary	cancion = listaCanciones[i];
				if (((IDictionary)cancion["posicion"])["pagina"].Equals((page + 2).ToString()))
				{
					btnCancion = Instantiate(prefabBtn);
					CancipnPaginasPlaceholderScript controller = btnCancion.GetComponent<CancipnPaginasPlaceholderScript>();
					// The button is first parented under the prefab's parent and then moved under
					// the page; the scale and position set right after fix its final placement on
					// the page.
					controller.transform.SetParent(prefabBtn.transform.parent, false);
					controller.update(cancion);

					controller.gameObject.transform.parent = pageGo.transform;
					// It starts at zero scale so that the tween below can grow it to full size.
					controller.gameObject.transform.localScale = new Vector3(0,0,1);
					// The nested "posicion" value is read as "x,y" and used as the button's local
					// position on the page image.
					controller.gameObject.transform.localPosition = new Vector3(float.Parse(((IDictionary)cancion["posicion"])["posicion"].ToString().Split(new char[]{','})[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(((IDictionary)cancion["posicion"])["posicion"].ToString().Split(new char[]{','})[1], System.Globalization.CultureInfo.InvariantCulture));
					controller.gameObject.SetActive(true);
					delay += 0.5f;
					iTween.ScaleTo(controller.gameObject, iTween.Hash("x",1f,"y",1f, "time",0.5f, "delay",delay,"EaseType", "easeInOutElastic"));

					// Only type 7 entries are resized from "tamanyo"; other types keep the
					// prefab's size.
					if (int.Parse((string)cancion["tipo"]) == 7)
					{
						RectTransform rt = controller.GetComponent<RectTransform>();
						rt.sizeDelta = new Vector2(float.Parse(((string)cancion["tamanyo"]).Split(new char[]{','})[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(((string)cancion["tamanyo"]).Split(new char[]{','})[1], System.Globalization.CultureInfo.InvariantCulture));

					}
					// Tracked here so the next renderPage destroys it.
					actividades.Add(controller.gameObject);
				}

		}
	}

	private IEnumerator loadData()
	{
		yield return 0;
		listaCanciones = new List<System.Collections.IDictionary>();

		this.pdfDocument = new PDFDocument(Application.persistentDataPath + "/" + GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje +  "/lantatra.pdf", "<PDF_PASSWORD>");
		 
		// A document with fewer than 20 pages is treated as the demo, and the upper bar is told
		// so.
		if (pdfDocument.GetPageCount() < 20)
		{
			barraSuperior.IsDemoVersion();
		}
		string filePath = Path.Combine(Application.persistentDataPath,GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje +  "/ejercicios.json");
			if(File.Exists(filePath))
			{
				string dataAsJson = File.ReadAllText(filePath);
				var search = Json.Deserialize(dataAsJson) as IDictionary;
				IDictionary canciones = (IDictionary)search["canciones"];
				// Only the values under "canciones" are kept; their keys are dropped.
				foreach (string key in canciones.Keys)
				{
					listaCanciones.Add(canciones[key] as IDictionary);
				}
			}
			else
			{
				// Without the file the list stays empty, so the pages still render, only with no
				// buttons.
				Debug.LogError("Cannot find file!");
			}
		renderPage();
	}
	
}
