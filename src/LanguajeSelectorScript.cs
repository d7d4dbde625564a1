/*
 * Runs the language and region selection screen. It shows the current choice on load and swaps
 * region highlights and submenus as regions are touched. A language button stores its code in
 * GameState, saves it through DBManager and loads the age selector scene. While no language has
 * been chosen, Update hides the back button and shows a fixed title.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LanguajeSelectorScript : MonoBehaviour {

    public GameObject atrasBtn;

	public GameObject imgGrande;
	public GameObject menu;
	public GameObject menuEsp;
	public List<GameObject> listaProvincias;
	public List<Image> listaBotones;
	public Text titulo;
	public Text tituloCartela;
	public Sprite spriteSelec;
	public Sprite spriteUnsel;
	public Sprite btnVal;
	public Sprite btnEsp;
	public Sprite btnEng;
	public Sprite prelucioIMG;
	public Sprite preludiIMG;
	public Sprite provinciaSel;
	public Sprite provinciaUnSel;

	public Image valenciano;
	public Image espanyol;
	public Image english;
	public Image english2;

	private string postPos = string.Empty;

	// Use this for initialization
	void Start () {
		// ES_VAL is tested before VAL because Contains("VAL") also matches ES_VAL; in the reverse
		// order, the Spanish-Valencian choice would show the Valencian button.
		if (GameState.Instance.ActiveUserLanguaje.Contains ("ES_VAL")) {
			espanyol.sprite = btnEsp;
			imgGrande.GetComponent<Image>().sprite = prelucioIMG;
		} else if (GameState.Instance.ActiveUserLanguaje.Contains ("VAL")) {
			valenciano.sprite = btnVal;
			imgGrande.GetComponent<Image>().sprite = preludiIMG;
		} else if (GameState.Instance.ActiveUserLanguaje.Contains ("EN")) {
			english.sprite = btnEng;
			english2.sprite = btnEng;
		}

		imgGrande.GetComponent<Image> ().SetNativeSize ();
		menu.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {

        // Runs every frame, so the back button and the title follow the language as soon as
        // GameState changes.
        if (GameState.Instance.ActiveUserLanguaje.Equals("undefined")) {
            atrasBtn.SetActive(false);
            titulo.text = "Escoge versión";
        } else {
            atrasBtn.SetActive(true);
            titulo.text = Utilities.getLocalizedMessage("Titulo_Escoje_Idioma");
        }
	}

	public void tocadaProvincia(GameObject tocado) {
		Debug.Log ("tocadaProvincia");
		foreach (GameObject go in listaProvincias) {
				go.GetComponent<Image> ().sprite = provinciaUnSel;
			
		}
		tocado.GetComponent<Image> ().sprite = provinciaSel;
		menu.SetActive (false);
		menuEsp.SetActive (true);
	}

	/// <summary>
	/// Unlike tocadaProvincia, this hides the touched region's image and moves the large image onto
	/// it, rather than swapping sprites.
	/// </summary>
	public void tocadaProvinciaAndalucia(GameObject tocado) {
		Debug.Log ("tocadaProvincia");
		foreach (GameObject go in listaProvincias) {
			go.GetComponent<Image> ().enabled = true;
			
		}
		tocado.GetComponent<Image> ().enabled = false;
		imgGrande.transform.position = tocado.transform.position;
		imgGrande.SetActive(true);
		menu.SetActive(true);
		tituloCartela.text = "Tutti crescendo";
		menu.SetActive (true);
		menuEsp.SetActive (false);
	}

	public void espanyolSeleccionado(){
		GameState.Instance.ActiveUserLanguaje = "ES_ES";
        goBack();
	}

	/// <summary>
	/// Re-enables every region image, which tocadaProvinciaAndalucia may have hidden, before
	/// marking the touched one as selected.
	/// </summary>
	public void tocadaValenciaProvincia(GameObject tocado) {
		Debug.Log ("tocadaValenciaProvincia");
		postPos = "_VAL";
		foreach (GameObject go in listaProvincias) {
			go.GetComponent<Image> ().enabled = true;
		}
		menu.SetActive(true);
		menuEsp.SetActive (false);
		tocado.GetComponent<Image> ().sprite = provinciaSel;
	}

	public void valBtn(Image tocado){
		GameState.Instance.ActiveUserLanguaje = "VAL";
		imgGrande.GetComponent<Image> ().sprite = preludiIMG;
		imgGrande.GetComponent<Image> ().SetNativeSize ();
        goBack();
	}

	public void castBtn(Image tocado){
		GameState.Instance.ActiveUserLanguaje = "ES_VAL";
		imgGrande.GetComponent<Image> ().sprite = prelucioIMG;
		imgGrande.GetComponent<Image> ().SetNativeSize ();
        goBack();
	}

	public void englBtn(Image tocado){
		GameState.Instance.ActiveUserLanguaje = "EN";
        goBack();
	}

	public void goBack(){
		DBManager dbaux = new DBManager();
		dbaux.updateLanguaje();
		SceneManager.LoadScene ("AgeSelectorScene");
	}
}
