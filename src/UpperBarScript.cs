/*
 * Two components drive navigation in the book view. UpperBarScript keeps a row of unit buttons in
 * step with GameState.Instance.ActiveUserUnit: handlers write the unit, checkColor and the polling
 * in Update recolor the pressed button and the shared frame images from per-age color tables, and
 * desselect resets everything first and then reapplies demo dimming. Its other handlers open
 * scenes, prefabs or local pages chosen by age and language. CancionesControllerScript builds one
 * thumbnail for each entry whose tipo is "10" in a per-age, per-language JSON file, reads each
 * entry's stars from DBManager, and can wipe the user's records and refresh the thumbnails.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using MiniJSON;
using UnityEngine.UI;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine.SceneManagement;

public class UpperBarScript : MonoBehaviour {

	public Image colorSuperior;
	public Image colorInferior;
	public Image colorFondo;
	public Image m1;
	public Image m2;
	public Image m3;
	public Image m4;
	public Image m5;
	public Image m6;
	public GameObject metronomoScreen;
	public GameObject botoneraInferior;
	public GameObject btnJuego;
	public GameObject marcosUno;
	public GameObject marcosDos;
	public GameObject initElement;
	public RawImage indexBtn;
	/// <summary>
	/// Both lists are indexed by unit number. IsDemoVersion touches entries 2 to 9 and touchedIndex
	/// uses minis[10], so minis needs at least 11 entries and textos at least 10.
	/// </summary>
	public List<Text> textos;
	public List<Image> minis;
	public Sprite sir1;
	public Sprite sir2;
	public Image help;

	/// <summary>
	/// This is the last unit Update has seen; it starts at 0. While it differs from GameState,
	/// Update reacts on the next frame and copies the new value.
	/// </summary>
	private int activeunit;
	public FadeScript fadeController;
	public MainViewScript parent;
	/// <summary>
	/// Once this is true, desselect calls IsDemoVersion after every reset so the locked buttons
	/// stay dimmed.
	/// </summary>
	public bool isDemo;
	private bool metronomeActive;

	// Use this for initialization
	void Start () {

		// Ages other than 1 and 2 leave the help sprite and both frame objects unchanged.
		switch (GameState.Instance.ActiveUserAge) {
		case 1:
			help.sprite = sir1;
			marcosUno.SetActive (false);
			marcosDos.SetActive (false);
			break;
		case 2:
			help.sprite = sir2;
			marcosUno.SetActive (true);
			marcosDos.SetActive (true);
			break;
		}
		// checkColor resets all buttons, colors initElement for the current unit and spreads that
		// color to the frame images and background. minis[0] then copies the resulting background
		// color.
		checkColor (initElement);
		minis[0].color = colorFondo.color;
		// For ages above 1, the buttons for units 7 to 9 are hidden, which matches the age-2 color
		// tables that stop at unit 6.
		if (GameState.Instance.ActiveUserAge > 1) {
			for (int i = 7; i<10; i++) {
				minis[i].gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Dims units 2 to 9 to half-transparent white and disables their Button component so they
	/// ignore clicks, while units 0 and 1 stay usable. Setting isDemo makes every later desselect
	/// repeat this.
	/// </summary>
	public void IsDemoVersion(){
		isDemo = true;
		for (int i = 2; i<10; i++) {
			minis [i].color = new Color (1f, 1f, 1f, 0.5f);
			minis[i].gameObject.GetComponent<Button>().enabled=false;
		}
		for (int i = 2; i<10; i++) {
			textos[i].color = new Color (1f, 1f, 1f, 0.5f);
		}
	}

	public void goMetronomo(){
		// A time of zero makes iTween scale the metronome screen to full size at once instead of
		// animating it.
		iTween.ScaleTo(metronomoScreen,iTween.Hash("x", 1f, "y", 1f, "time", 0f));
	}
		
	// Update is called once per frame
	void Update () {
		// Update polls GameState every frame but only works when the unit changes, so a handler
		// that writes ActiveUserUnit gets its highlight on the next frame.
		if (activeunit != GameState.Instance.ActiveUserUnit) {
			activeunit = GameState.Instance.ActiveUserUnit;
			if (activeunit > 0) {
				// The game button shows only for units above 0. Unit 0 and the index (-1) hide it.
				btnJuego.SetActive (true);
			} else {
				btnJuego.SetActive (false);
			}
			// -1 means the index is showing; touchedIndex draws that state, so nothing is
			// recolored here.
			if (activeunit == -1)
				return;
			desselect ();
			// The mini at index activeunit takes the unit's color; for example, unit 3 at age 1
			// uses case 3. At age 2, units 7 to 9 have no case and keep the base color desselect
			// gave them.
			if (GameState.Instance.ActiveUserAge == 1) {
				switch (GameState.Instance.ActiveUserUnit) {
				case -1:
					minis [activeunit].color = new Color (0.66274509803922f, 0.650980392156863f, 0.576470588235294f, 1);
					break;
				case 0:
					minis [activeunit].color = new Color (0.941176470588235f, 0.572549019607843f, 0.149019607843137f, 1);
					break;
				case 1:
					minis [activeunit].color = new Color (0.168627450980392f, 0.501960784313726f, 0.643137254901961f, 1);
					break;
				case 2:
					minis [activeunit].color = new Color (0.796078431372549f, 0.694117647058824f, 0.145098039215686f, 1);
					break;
				case 3:
					minis [activeunit].color = new Color (0.709803921568627f, 0f, 0.349019607843137f, 1);
					break;
				case 4:
					minis [activeunit].color = new Color (0.831372549019608f, 0.592156862745098f, 0.494117647058824f, 1);
					break;
				case 5:
					minis [activeunit].color = new Color (0.776470588235294f, 0.580392156862745f, 0.105882352941176f, 1);
					break;
				case 6:
					minis [activeunit].color = new Color (0.576470588235294f, 0.482352941176471f, 0.611764705882353f, 1);
					break;
				case 7:
					minis [activeunit].color = new Color (0.603921568627451f, 0.105882352941176f, 0.184313725490196f, 1);
					break;
				case 8:
					minis [activeunit].color = new Color (0.576470588235294f, 0.509803921568627f, 0.117647058823529f, 1);
					break;
				case 9:
					minis [activeunit].color = new Color (0.780392156862745f, 0.749019607843137f, 0.686274509803922f, 1);
					break;
				}
			} else {
				switch (GameState.Instance.ActiveUserUnit) {
				case -1:
					minis [activeunit].color = new Color (0.66274509803922f, 0.650980392156863f, 0.576470588235294f, 1);
					break;
				case 0:
					minis [activeunit].color = new Color (0.611764705882353f, 0.709803921568627f, 0.788235294117647f, 1);
					break;
				case 1:
					minis [activeunit].color = new Color (0.611764705882353f, 0.709803921568627f, 0.788235294117647f, 1);
					break;
				case 2:
					minis [activeunit].color = new Color (0.968627450980392f, 0.721568627450981f, 0.52156862745098f, 1);
					break;
				case 3:
					minis [activeunit].color = new Color (0.458823529411765f, 0.717647058823529f, 0.678431372549019f, 1);
					break;
				case 4:
					minis [activeunit].color = new Color (0.815686274509804f, 0.768627450980392f, 0.43921568627451f, 1);
					break;
				case 5:
					minis [activeunit].color = new Color (0.403921568627451f, 0.329411764705882f, 0.650980392156863f, 1);
					break;
				case 6:
					minis [activeunit].color = new Color (0.207843137254902f, 0.572549019607843f, 0.258823529411765f, 1);
					break;
				}
			}
			textos [activeunit].color = new Color (1, 1, 1, 1);

			// The six frame images and the background all follow the selected button's color.
			m1.color = m2.color= m3.color= m4.color= m5.color= m6.color= colorFondo.color= minis [activeunit].color;
			textos [activeunit].color = new Color (1, 1, 1, 1);
		}
	}

	/// <summary>
	/// Resets every label to translucent black, every mini to one base color and the index button
	/// to dim before any highlight is drawn. The demo dimming is reapplied last because the reset
	/// would otherwise undo it.
	/// </summary>
	public void desselect(){
		foreach(Text t in textos){
			t.color = new Color (0, 0, 0, 0.3f);
		}
		foreach (Image i in minis) {
			i.color = new Color (0.94509803921f, 0.925490196078f, 0.82352941176f, 1f);
		}
		indexBtn.color=new Color (0f, 0f, 0f, 0.3f);
		if (isDemo) {
			IsDemoVersion ();
		}
	}

	public void touched(GameObject tocado){
		// Maps the pressed button's label to a unit: "P" gives 0, "A" gives 9, and anything else
		// has its spaces removed and is parsed, so " 4 " gives 4. A label that is not a number
		// makes int.Parse throw.
		if (tocado.GetComponentInChildren<Text> ().text.Equals ("P")) {
			GameState.Instance.ActiveUserUnit = 0;
		} else if (tocado.GetComponentInChildren<Text> ().text.Equals ("A")) {
			GameState.Instance.ActiveUserUnit = 9;
		} else {
			GameState.Instance.ActiveUserUnit = int.Parse(tocado.GetComponentInChildren<Text>().text.Replace(" ", string.Empty));
		}  
		// checkColor runs with the new unit already in GameState while the activeunit field still
		// holds the previous one; Update replaces the field on the next frame.
		checkColor (tocado);
		IndexesScript d = new IndexesScript ();
		// The page for the unit comes from IndexesScript and is stored in GameState before the
		// parent view turns to it.
		GameState.Instance.CurrentPageBookSelected = d.getPageForUnit (GameState.Instance.ActiveUserUnit);
		parent.goToPage (GameState.Instance.CurrentPageBookSelected);
	}

	/// <summary>
	/// Colors the given object's Image from the same per-age tables Update uses, keyed by
	/// GameState's unit rather than the activeunit field. A unit without a case leaves the Image as
	/// it was after desselect, and that color still spreads to the frame images and background.
	/// </summary>
	private void checkColor(GameObject tocado){
		desselect ();
		if (GameState.Instance.ActiveUserAge == 1) {
			switch (GameState.Instance.ActiveUserUnit) {
			case -1:
				tocado.GetComponent<Image> ().color = new Color (0.66274509803922f, 0.650980392156863f, 0.576470588235294f, 1);
				break;
			case 0:
				tocado.GetComponent<Image> ().color = new Color (0.941176470588235f, 0.572549019607843f, 0.149019607843137f, 1);
				break;
			case 1:
				tocado.GetComponent<Image> ().color = new Color (0.168627450980392f, 0.501960784313726f, 0.643137254901961f, 1);
				break;
			case 2:
				tocado.GetComponent<Image> ().color = new Color (0.796078431372549f, 0.694117647058824f, 0.145098039215686f, 1);
				break;
			case 3:
				tocado.GetComponent<Image> ().color = new Color (0.709803921568627f, 0f, 0.349019607843137f, 1);
				break;
			case 4:
				tocado.GetComponent<Image> ().color = new Color (0.831372549019608f, 0.592156862745098f, 0.494117647058824f, 1);
				break;
			case 5:
				tocado.GetComponent<Image> ().color = new Color (0.776470588235294f, 0.580392156862745f, 0.105882352941176f, 1);
				break;
			case 6:
				tocado.GetComponent<Image> ().color = new Color (0.576470588235294f, 0.482352941176471f, 0.611764705882353f, 1);
				break;
			case 7:
				tocado.GetComponent<Image> ().color = new Color (0.603921568627451f, 0.105882352941176f, 0.184313725490196f, 1);
				break;
			case 8:
				tocado.GetComponent<Image> ().color = new Color (0.576470588235294f, 0.509803921568627f, 0.117647058823529f, 1);
				break;
			case 9:
				tocado.GetComponent<Image> ().color = new Color (0.780392156862745f, 0.749019607843137f, 0.686274509803922f, 1);
				break;
			}
		} else {
			switch (GameState.Instance.ActiveUserUnit) {
			case -1:
				tocado.GetComponent<Image> ().color = new Color (0.66274509803922f, 0.650980392156863f, 0.576470588235294f, 1);
				break;
			case 0:
				tocado.GetComponent<Image> ().color = new Color (0.611764705882353f, 0.709803921568627f, 0.788235294117647f, 1);
				break;
			case 1:
				tocado.GetComponent<Image> ().color = new Color (0.611764705882353f, 0.709803921568627f, 0.788235294117647f, 1);
				break;
			case 2:
				tocado.GetComponent<Image> ().color = new Color (0.968627450980392f, 0.721568627450981f, 0.52156862745098f, 1);
				break;
			case 3:
				tocado.GetComponent<Image> ().color = new Color (0.458823529411765f, 0.717647058823529f, 0.678431372549019f, 1);
				break;
			case 4:
				tocado.GetComponent<Image> ().color = new Color (0.815686274509804f, 0.768627450980392f, 0.43921568627451f, 1);
				break;
			case 5:
				tocado.GetComponent<Image> ().color = new Color (0.403921568627451f, 0.329411764705882f, 0.650980392156863f, 1);
				break;
			case 6:
				tocado.GetComponent<Image> ().color = new Color (0.207843137254902f, 0.572549019607843f, 0.258823529411765f, 1);
				break;
			}
		}
		m1.color = m2.color= m3.color= m4.color= m5.color= m6.color= colorFondo.color= tocado.GetComponent<Image> ().color;
		// The highlighted label is the one for the activeunit field. When that field is -1, the
		// index button is lit instead.
		if (activeunit != -1) {
			textos [activeunit].color = new Color (1, 1, 1, 1);
		} else {
			indexBtn.color = new Color (1, 1, 1, 1);
		}
	}

	public void touchedIndex(GameObject tocado){
		// Hides the lower bar and sets GameState's unit and the activeunit field to -1 together,
		// so Update sees no change and does not recolor.
		botoneraInferior.SetActive (false);
		Debug.Log ("Tocado index ");
		desselect ();
		GameState.Instance.ActiveUserUnit = -1;
		activeunit = -1;
		// minis[10] takes the background color before checkColor replaces it with the -1 color.
		minis[10].color = colorFondo.color;
		indexBtn.color=new Color (1, 1, 1, 1);
		checkColor (tocado);
		parent.goToIndex ();
	}
		
	public void goToWeb(){
		// Opens an external site in the system browser.
		Application.OpenURL ("www.zalridor.com/lantatra/");
	}

	public void goBack(){
		// goToScene is started as a coroutine, so it runs over several frames instead of returning
		// at once.
		StartCoroutine(fadeController.goToScene ("AgeSelectorScene"));
	}
		
	public void goPentagrama(){
		// Additive loading keeps the current scene loaded under the new one.
		SceneManager.LoadScene("PentagramaScene", LoadSceneMode.Additive);
	}
	public void goInteractivas(){
		if (GameState.Instance.ActiveUserAge == 1) {
			// Age 1 gets one game scene and other ages get another. Both load asynchronously on
			// top of the current scene.
			SceneManager.LoadSceneAsync ("JuegoNotas", LoadSceneMode.Additive);
		} else {
			SceneManager.LoadSceneAsync ("JuegoTest", LoadSceneMode.Additive);
		}
	}
	public void goToIndex(){
		// Page 2 is the fixed index page here.
		GameState.Instance.CurrentPageBookSelected = 2;
		parent.goToPage (GameState.Instance.CurrentPageBookSelected);
	}
	public void goTeoria(){
		// Builds a file URL to a local HTML page under streaming assets, chosen by age and
		// language. A language containing "VAL" picks the vlc folder unless it also contains "ES";
		// otherwise "EN" picks the English folder, and any other language falls back to the cst
		// folder.
		string url = "file:///" + Application.streamingAssetsPath + "/teoria_sir_1/cst/index.html";
		if (GameState.Instance.ActiveUserAge == 1) {
			if (GameState.Instance.ActiveUserLanguaje.Contains ("VAL")) {
				url = "file:///"+Application.streamingAssetsPath + "/teoria_sir_1/vlc/index.html";
				if (GameState.Instance.ActiveUserLanguaje.Contains ("ES")) {
					url = "file:///"+Application.streamingAssetsPath + "/teoria_sir_1/cst/index.html";
				}
			} else if (GameState.Instance.ActiveUserLanguaje.Contains ("EN")) {
				url = "file:///"+Application.streamingAssetsPath + "/teoria_eng_1/cst/index.html";
			} else {
				url = "file:///"+Application.streamingAssetsPath + "/teoria_sir_1/cst/index.html";
			}
			
		} else {
			if (GameState.Instance.ActiveUserLanguaje.Contains ("VAL")) 			{
				url = "file:///"+Application.streamingAssetsPath + "/teoria_casval_lantatra2/vlc/index.html";
				if (GameState.Instance.ActiveUserLanguaje.Contains ("ES")) {
					url = "file:///"+Application.streamingAssetsPath + "/teoria_casval_lantatra2/cst/index.html";
				}
			} else if (GameState.Instance.ActiveUserLanguaje.Contains ("EN")) {
				url = "file:///"+Application.streamingAssetsPath + "/teoria_ingles_lantatra2/cst/index.html";
			} else {
				url = "file:///"+Application.streamingAssetsPath + "/teoria_casval_lantatra2/cst/index.html";
			}
		}      

		// Spaces in the streaming assets path are encoded as %20 so the string is a valid URL for
		// OpenURL.
		url = url.Replace (" ", "%20");

		Application.OpenURL (url);
	}

	public void goLeyenda(){
		if (GameState.Instance.ActiveUserAge == 1) {
			// The legend prefab is loaded from Resources by age and shown as a new instance, so
			// each call creates another copy.
			GameObject ley = Instantiate (Resources.Load ("Prefabs/Leyenda1", typeof(GameObject))) as GameObject;
			ley.SetActive (true);
		} else {
			GameObject ley = Instantiate (Resources.Load ("Prefabs/Leyenda2", typeof(GameObject))) as GameObject;
			ley.SetActive (true);
		}
	}
}

public class CancionesControllerScript : MonoBehaviour {

	public GameObject m_ThumbnailItemPrefab;
	public GameObject parentLayout;
    public GameObject lastElement;
	public Text titleTxt;
	public Text btnReiniciar;

	/// <summary>
	/// Holds the JSON entries whose tipo is "10", in the dictionary's key order.
	/// </summary>
	private List<IDictionary> listaCanciones;
	/// <summary>
	/// Holds the thumbnails created in Start so borrarProgreso can refresh them.
	/// </summary>
	private List<GameObject> miniaturas;

	void Start () {
		GameState.Instance.FromPopUp = false;
		listaCanciones = new List<IDictionary> ();
		miniaturas = new List<GameObject> ();
		titleTxt.text=  Utilities.getLocalizedMessage ("actividadesInteractivas");
		btnReiniciar.text=  Utilities.getLocalizedMessage ("btnReiniciar");

		DBManager dB = new DBManager ();

        // The path is persistentDataPath/{age}_{language}/ejercicios.json; for example, age 2 with
        // language EN reads 2_EN/ejercicios.json.
        string filePath = Path.Combine(Application.persistentDataPath, GameState.Instance.ActiveUserAge+"_"+GameState.Instance.ActiveUserLanguaje+"/ejercicios.json");
        if (File.Exists(filePath)) {
			string dataAsJson = File.ReadAllText(filePath);
			IDictionary rss = (IDictionary)Json.Deserialize(dataAsJson);
			IDictionary categorias =(IDictionary)rss ["canciones"];
                        
			foreach (string key in categorias.Keys) {

				Debug.Log ("cancion: " + ((IDictionary)categorias [key]) ["tipo"]);

				// Equals compares against the string "10", so tipo must be stored as a JSON
				// string. A numeric 10 is deserialized as a number and does not match.
				if (((IDictionary)categorias [key]) ["tipo"].Equals ("10")) {
					listaCanciones.Add ((IDictionary)categorias [key]);

				}
			} 

			for (int i = 0; i < listaCanciones.Count; i++) {

				CancipnPlaceholderScript obj = null;
				IDictionary pElement = listaCanciones [i];
				if (pElement ["tipo"].Equals ("10")) {

					obj = Instantiate (m_ThumbnailItemPrefab.gameObject).GetComponent<CancipnPlaceholderScript> ();
					obj.transform.SetParent (parentLayout.transform, false);
					obj.gameObject.SetActive (true);
					// The score lookup gets the part of ficha before the first 'F' and the whole
					// ficha, so "3F2" gives "3" and "3F2". Only its Stars value is passed to the
					// thumbnail.
					obj.update (pElement, dB.getScore (((string)pElement ["ficha"]).Split (new char[] { 'F' }) [0], pElement ["ficha"].ToString ()).Stars);
					miniaturas.Add(obj.gameObject);
				}
			}
            // The closing element is added after every thumbnail so it sits last in the layout.
            GameObject last = Instantiate(lastElement);
            last.transform.SetParent(parentLayout.transform, false);
            last.SetActive(true);
        } else {
            // Without the file, no thumbnails and no closing element are built, and miniaturas
            // stays empty.
            Debug.LogError("Cannot find file!");
		}
	}

	public void borrarProgreso(){
		Debug.Log ("Borrar progreso");
		DBManager dB = new DBManager ();
		// Deletes the user's stored records, then each thumbnail reloads its own state through
		// updateAfterModify.
		dB.deleteRecordsUser ();
		foreach (GameObject g in miniaturas) {
			g.GetComponent<CancipnPlaceholderScript> ().updateAfterModify ();
		}
	}

	public void goBack(){
		GameState.Instance.FromPopUp = false;
		// Resets FromPopUp before this scene is unloaded by name, so the flag is already false
		// when control returns to whatever remains loaded.
		SceneManager.UnloadScene ("ActividadesInteractivasScene"); 

	}

}
