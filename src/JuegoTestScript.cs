/*
 * Runs a five-question multiple-choice quiz for the active user's unit. getPreguntas reads
 * questions from a plist for the user's language, keeps those whose "unidad" matches the unit, and
 * Start shuffles them. pintarSiguientePregunta shows the question at index with its four answers
 * in random order, the one showing "op1" being correct; tocadoOpcion records a choice and
 * comprobar scores it and advances index. After the fifth check a result panel shows a good image
 * when at least two answers were right and a bad one otherwise. The contestado flag stops choosing
 * and checking between a check and the next question.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnityEngine.UI;
using System;
using System.IO;

/// <summary>
/// Serializable so a sprite and clip pair can be set in the Inspector.
/// </summary>
[Serializable]
public class cartaJuego{
	public Sprite img;
	public AudioClip sndClip;
}

public class JuegoTestScript: MonoBehaviour{

	public GameObject option1,option2,option3,option4;
	public GameObject info,exito;
	public GameObject siguienteBtn, corregirBtn, reproducirBtn;
	public GameObject sndExitoMal, sndExitoBien;
	public Text titulo, aciertosTxtLb, aciertosTxt, erroresTxtLb, erroresTxt, preguntasTxtLb, preguntasTxt;
	public Text pregunta,numPregunta, siguienteLbl, corregirLbl;
	public Text tornarJugarTxtLb;

	public Text siTxtLb;

	/// <summary>
	/// Each entry is a plist dictionary read through the keys "pregunta", "sonido", "op1" to "op4"
	/// and "unidad".
	/// </summary>
	private List<IDictionary<object,object>> preguntas;
	/// <summary>
	/// index is the zero-based number of the current question and is raised at each check.
	/// </summary>
	private int index, aciertos, fallos;
	/// <summary>
	/// The last option tapped, and the option that shows "op1".
	/// </summary>
	private GameObject elementTocado, elementoCorrecto;
	private bool contestado;
	public Image ninyos;
	public Sprite bien, mal;
	public AudioSource aciertoSnf, falloSnd, siguienteSnd;
	private string letterCorrect = string.Empty;

	void Start () {
		preguntas = new List<IDictionary<object, object>> ();


		titulo.text = Utilities.getLocalizedMessage ("unitatTxt") + " " + GameState.Instance.ActiveUserUnit;

		siguienteLbl.text = Utilities.getLocalizedMessage ("siguienteLbl");
		corregirLbl.text = Utilities.getLocalizedMessage ("corregirLbl");
		aciertosTxtLb.text = Utilities.getLocalizedMessage ("aciertosTxt");
		erroresTxtLb.text = Utilities.getLocalizedMessage ("fallosTxt");
		preguntasTxtLb.text = Utilities.getLocalizedMessage ("preguntaTxt");

		tornarJugarTxtLb.text = Utilities.getLocalizedMessage ("tornarJugarTxtLb");
		siTxtLb.text = Utilities.getLocalizedMessage ("siTxtLb");

		getPreguntas ();
		erroresTxt.text = aciertosTxt.text = "0";
		// The quiz is fixed at five questions, so the unit needs at least five in the plist.
		preguntasTxt.text = "1/5";
		Debug.Log ("preguntas: " + preguntas.Count);
		// Fisher–Yates shuffle of the questions kept for this unit.
		for (int t = 0; t < preguntas.Count; t++)
		{
			IDictionary<object, object> tmp = preguntas[t];
			int r = UnityEngine.Random.Range(t, preguntas.Count);
			preguntas[t] = preguntas[r];
			preguntas[r] = tmp;
		}


		pintarSiguientePregunta ();
	}

	public void tocadoOpcion(GameObject tocado){
		Debug.Log ("contestado: "+contestado);
		// Ignored after a check; otherwise only the tapped option is highlighted and the check
		// button appears.
		if (!contestado) {
			corregirBtn.SetActive (true);
			desseleccionar ();
			elementTocado = tocado;
			elementTocado.GetComponent<OptionButtonTestScript> ().fondo.color = new Color (169.0f / 255.0f, 166.0f / 255.0f, 147.0f / 255.0f, 1);
			Debug.Log ("Modifico la opcion tocada: "+contestado);
		}
	}

	public void pintarSiguientePregunta(){
		siguienteSnd.Play ();
		contestado = false;
		desseleccionar ();
		siguienteBtn.SetActive(false);
		corregirBtn.SetActive (false);
		numPregunta.text = (index + 1).ToString () + ".";
		pregunta.text = (string)preguntas [index]["pregunta"];

		// The play button shows only for a question with a sound.
		reproducirBtn.SetActive (((string)preguntas [index]["sonido"]).Length >= 1);

		// A random order of 1 to 4 picks which "opN" each button shows. Example: {3,1,4,2} puts
		// op1 on option2, which becomes the correct one.
		int[] tmp = new int[]{1,2,3,4};
		for (int t = 0; t < tmp.Length; t++)
		{
			int ttmp = tmp[t];
			int r = UnityEngine.Random.Range(t, tmp.Length);
			tmp[t] = tmp[r];
			tmp[r] = ttmp;
		}

		option1.GetComponent<OptionButtonTestScript> ().contestacion.text = (string) preguntas [index]["op"+tmp[0]];
		if (tmp [0] == 1) {
			option1.GetComponent<OptionButtonTestScript> ().isCorrect = true;
			elementoCorrecto = option1;
		} else
			option1.GetComponent<OptionButtonTestScript> ().isCorrect = false;
		
		option2.GetComponent<OptionButtonTestScript> ().contestacion.text = (string) preguntas [index]["op"+tmp[1]];
		if (tmp [1] == 1) {
			option2.GetComponent<OptionButtonTestScript> ().isCorrect = true;
			elementoCorrecto = option2;
		} else
			option2.GetComponent<OptionButtonTestScript> ().isCorrect = false;
		
		option3.GetComponent<OptionButtonTestScript> ().contestacion.text = (string) preguntas [index]["op"+tmp[2]];
		if (tmp [2] == 1) {
			option3.GetComponent<OptionButtonTestScript> ().isCorrect = true;
			elementoCorrecto = option3;
		} else
			option3.GetComponent<OptionButtonTestScript> ().isCorrect = false;
		
		option4.GetComponent<OptionButtonTestScript> ().contestacion.text = (string) preguntas [index]["op"+tmp[3]];
		if (tmp [3] == 1) {
			option4.GetComponent<OptionButtonTestScript> ().isCorrect = true;
			elementoCorrecto = option4;
		} else
			option4.GetComponent<OptionButtonTestScript> ().isCorrect = false;

	}
	public void desseleccionar(){
		option1.GetComponent<OptionButtonTestScript> ().fondo.color = new Color (234.0f / 255.0f, 226.0f / 255.0f, 193.0f / 255.0f, 1);
		option2.GetComponent<OptionButtonTestScript> ().fondo.color = new Color (234.0f / 255.0f, 226.0f / 255.0f, 193.0f / 255.0f, 1);
		option3.GetComponent<OptionButtonTestScript> ().fondo.color = new Color (234.0f / 255.0f, 226.0f / 255.0f, 193.0f / 255.0f, 1);
		option4.GetComponent<OptionButtonTestScript> ().fondo.color = new Color (234.0f / 255.0f, 226.0f / 255.0f, 193.0f / 255.0f, 1);
	}
	public void comprobar(){
		// An answer is checked once; a second tap before the next question does nothing.
		if (contestado)
			return;
		desseleccionar ();
		// Raised before the end test, so the fifth check leaves index at 5.
		index++;
		// The check button only shows after a tap, so elementTocado is set here.
		if (elementTocado.Equals (elementoCorrecto)) {
			aciertos++;
			elementTocado.GetComponent<OptionButtonTestScript> ().fondo.color = new Color (165.0f / 255.0f, 199.0f / 255.0f, 21.0f / 255.0f, 1);
			aciertoSnf.Play ();
		} else {
			fallos++;
			elementTocado.GetComponent<OptionButtonTestScript> ().fondo.color = new Color (255.0f / 255.0f, 0.0f / 255.0f, 0.0f / 255.0f, 1);
			// A wrong answer turns red and the correct option is shown green.
			elementoCorrecto.GetComponent<OptionButtonTestScript> ().fondo.color = new Color (165.0f / 255.0f, 199.0f / 255.0f, 21.0f / 255.0f, 1);
			falloSnd.Play ();
		}
		aciertosTxt.text = aciertos + "";
		erroresTxt.text = fallos + "";
		if (index == 5) {
			// Example: one right of five shows the bad image; two or more show the good one.
			if (aciertos < 2) {
				ninyos.sprite = mal;
				sndExitoMal.SetActive (true);
			} else {
				ninyos.sprite = bien;
				sndExitoBien.SetActive (true);
			}
			exito.SetActive (true);
		}else{
			siguienteBtn.SetActive(true);
			preguntasTxt.text = (index+1) + "/5";
		}
		// Set last so further taps on options and on the check are ignored until the next question
		// resets it.
		contestado = true;
	}

	public void goBack(){
		UnityEngine.SceneManagement.SceneManager.UnloadScene ("JuegoTest");
	}

	/// <summary>
	/// Unloads and loads the scene again so Start runs with fresh counts and a new shuffle.
	/// </summary>
	public void repeat(){
		UnityEngine.SceneManagement.SceneManager.UnloadScene ("JuegoTest");
		UnityEngine.SceneManagement.SceneManager.LoadSceneAsync ("JuegoTest", UnityEngine.SceneManagement.LoadSceneMode.Additive);
	}

	public void toggleInfo(){
		if (info.activeSelf)
			info.SetActive (false);
		else
			info.SetActive (true);
	}

	public void closeExisto(){
		exito.SetActive (false);
	}

	void getPreguntas(){
		// The file is read from persistentDataPath/2_<language>/juegoTest.plist; the FileInfo only
		// supplies the name.
		string saveFilePath = Application.persistentDataPath + "/2_" + GameState.Instance.ActiveUserLanguaje;
		FileInfo theSourceFile = new FileInfo("juegoTest.plist");

		string theFilePath = saveFilePath + "/" + theSourceFile.Name;
		PList anyPlist = new PList (theFilePath);
		var myDictList = (List<object>)anyPlist["Preguntas"];
		Shuffle (myDictList);
		for (int i = 0; i < myDictList.Count; i++) {
			Dictionary<object, object> unidad = (Dictionary<object, object>)myDictList [i];
			// Entries without "unidad" are skipped; the value is stored as a string and parsed as
			// an int.
			if (unidad.ContainsKey ("unidad")) {
				int uni = int.Parse((string)unidad ["unidad"]);
				if (uni == GameState.Instance.ActiveUserUnit) {
					preguntas.Add (unidad);
				}
			}
		}

	}

	/// <summary>
	/// In-place Fisher–Yates; it stops one short of the end because that swap would be with itself,
	/// and an empty list skips the loop.
	/// </summary>
	public  void Shuffle<T>(IList<T> ts) {
		var count = ts.Count;
		var last = count - 1;
		for (var i = 0; i < last; ++i)
		{
			var r = UnityEngine.Random.Range(i, count);
			var tmp = ts[i];
			ts[i] = ts[r];
			ts[r] = tmp;
		}
	}
}
