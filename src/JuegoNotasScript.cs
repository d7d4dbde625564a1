/*
 * Runs a note-ordering exercise: a row of placeholder slots is filled with random notes from the
 * active unit's note set, a few are blanked, and the player drags note tiles into the blanks
 * before checking. Start sets localized labels, builds the unit's note list in updateText and
 * deals an easy round. Each difficulty selector sets how many slots show and how many are blanked,
 * then paintGame deals a new round. The block flag is shared by the playback and checking
 * coroutines, so selectors, play and check are ignored while either runs. Update shows the check
 * button only when no visible slot still shows the unknown sprite.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class JuegoNotasScript : MonoBehaviour {
	public GameObject level1;
	public GameObject level2;
	public GameObject level3;
	public GameObject info;
	public GameObject corregirBtn;
	public GameObject arrastrableContainer;
	public GameObject exito;
	public Text titulo;
	public Text medioTxt;
	public Text facilTxt;
	public Text dificilTxt;
	public Text reproTxt;
	public Text corregirTxt;
	public Text titul2;
	public Text tornaJugartxt;
	public Text infoTxt;

	public Text siTxtLb;

	public FadeScript fadeController;
	public List<Image> pestanyas;
	public List<Text> textos;
	public List<GameObject> contenedores;
	public List<GameObject> arrastrables;
	/// <summary>
	/// Slots in the order they are played and checked; only active ones take part.
	/// </summary>
	public List<GameObject> ordenReproduccion;
	/// <summary>
	/// Note names for the active unit. An index into this list also picks the matching entry in
	/// images and sonidos, so those lists must be kept in the same order.
	/// </summary>
	public List<string> notas;
	public List<Sprite> images;
	public List<Sprite> imagesArrastrables;
	public List<AudioClip> sonidos;
	public AudioSource fail;
	public AudioSource falloLetra;
	/// <summary>
	/// Sprite that marks a blank or unknown slot; comparisons against it decide which slots count
	/// as blank.
	/// </summary>
	public Sprite incog;
	private int localUnit;
	/// <summary>
	/// Number of visible slots for the current difficulty: 3, 5 or 7.
	/// </summary>
	private int level;
	/// <summary>
	/// Number of slots blanked per round: 1, 2 or 3.
	/// </summary>
	private int bujeros;
	/// <summary>
	/// True while playAudioIE or coroutineCorregir runs; the public entry points that test it
	/// return early.
	/// </summary>
	private bool block;
	public AudioSource snfDentro;
	// Use this for initialization
	void Start () {
		localUnit = GameState.Instance.ActiveUserUnit;
		medioTxt.text = Utilities.getLocalizedMessage("medioTxt");
		facilTxt.text = Utilities.getLocalizedMessage("facilTxt");
		dificilTxt.text = Utilities.getLocalizedMessage("dificilTxt");
		reproTxt.text = Utilities.getLocalizedMessage("reproTxt");
		corregirTxt.text = Utilities.getLocalizedMessage("corregirTxt");
		titul2.text = Utilities.getLocalizedMessage("juegoTxt");
		tornaJugartxt.text = Utilities.getLocalizedMessage("tornarJugarTxtLb");
		siTxtLb.text = Utilities.getLocalizedMessage("siTxtLb");
		updateText ();
		easySel ();
	}

	/// <summary>
	/// Rebuilds notas from scratch, each unit adding one note to the previous unit's set; units 0
	/// and 1 share a set, as do 8 and 9, and any other value leaves notas empty. The title shows a
	/// letter name when the language contains "EN" and solfège names otherwise.
	/// </summary>
	void updateText(){
		notas = new List<string>();
		switch (localUnit) {
		case 0:
		case 1:
			if(GameState.Instance.ActiveUserLanguaje.Contains("EN"))
				titulo.text = Utilities.getLocalizedMessage("unitatTxt")+ " 1: B";
			else
				titulo.text = Utilities.getLocalizedMessage("unitatTxt")+ " 1: si";
			notas.Add("si");
			// The offset is added to the current local x, so each call to updateText moves the
			// tile container further right.
			arrastrableContainer.transform.localPosition = new Vector3 (arrastrableContainer.transform.localPosition.x + 97  ,arrastrableContainer.transform.localPosition.y, 0);
			break;
		case 2:
			if(GameState.Instance.ActiveUserLanguaje.Contains("EN"))
				titulo.text = Utilities.getLocalizedMessage("unitatTxt")+ " 2: A";
			else
				titulo.text = Utilities.getLocalizedMessage("unitatTxt")+ " 2: si, la";
			notas.Add("si");
			notas.Add("la");
			arrastrableContainer.transform.localPosition = new Vector3 (arrastrableContainer.transform.localPosition.x + 97  ,arrastrableContainer.transform.localPosition.y, 0);
			break;
		case 3:
			if(GameState.Instance.ActiveUserLanguaje.Contains("EN"))
				titulo.text = Utilities.getLocalizedMessage("unitatTxt")+ " 3: G";
			else
				titulo.text = Utilities.getLocalizedMessage("unitatTxt")+ " 3: si, la, sol";
			notas.Add("si");
			notas.Add("la");
			notas.Add("sol");
			arrastrableContainer.transform.localPosition = new Vector3 (arrastrableContainer.transform.localPosition.x + 97  ,arrastrableContainer.transform.localPosition.y, 0);
			break;
		case 4:
			if(GameState.Instance.ActiveUserLanguaje.Contains("EN"))
				titulo.text = Utilities.getLocalizedMessage("unitatTxt")+ " 4: C'";
			else
				titulo.text = Utilities.getLocalizedMessage("unitatTxt")+ " 4: si, la, sol, do";
			notas.Add("si");
			notas.Add("la");
			notas.Add("sol");
			notas.Add("do");
			arrastrableContainer.transform.localPosition = new Vector3 (arrastrableContainer.transform.localPosition.x + 194  ,arrastrableContainer.transform.localPosition.y, 0);
			break;
		case 5:
			if(GameState.Instance.ActiveUserLanguaje.Contains("EN"))
				titulo.text = Utilities.getLocalizedMessage("unitatTxt")+ " 5: E";
			else
				titulo.text = Utilities.getLocalizedMessage("unitatTxt")+ " 5: si, la, sol, do, mi";
			notas.Add("si");
			notas.Add("la");
			notas.Add("sol");
			notas.Add("do");
			notas.Add("mi");
			arrastrableContainer.transform.localPosition = new Vector3 (arrastrableContainer.transform.localPosition.x + 97  ,arrastrableContainer.transform.localPosition.y, 0);
			break;
		case 6:
			if(GameState.Instance.ActiveUserLanguaje.Contains("EN"))
				titulo.text = Utilities.getLocalizedMessage("unitatTxt")+ " 6: F";
			else
				titulo.text = Utilities.getLocalizedMessage("unitatTxt")+ " 6: si, la, sol, do, mi, fa";
			notas.Add("si");
			notas.Add("la");
			notas.Add("sol");
			notas.Add("do");
			notas.Add("mi");
			notas.Add("fa");
			arrastrableContainer.transform.localPosition = new Vector3 (arrastrableContainer.transform.localPosition.x + 194  ,arrastrableContainer.transform.localPosition.y, 0);
			break;
		case 7:
			if(GameState.Instance.ActiveUserLanguaje.Contains("EN"))
				titulo.text = Utilities.getLocalizedMessage("unitatTxt")+ " 7: D";
			else
				titulo.text = Utilities.getLocalizedMessage("unitatTxt")+ " 7: si, la, sol, do, mi, fa, re";
			notas.Add("si");
			notas.Add("la");
			notas.Add("sol");
			notas.Add("do");
			notas.Add("mi");
			notas.Add("fa");
			notas.Add("re");
			arrastrableContainer.transform.localPosition = new Vector3 (arrastrableContainer.transform.localPosition.x + 97  ,arrastrableContainer.transform.localPosition.y, 0);
			break;
		case 8:
		case 9:
			if(GameState.Instance.ActiveUserLanguaje.Contains("EN"))
				titulo.text = Utilities.getLocalizedMessage("unitatTxt")+ " 8: C";
			else
				titulo.text = Utilities.getLocalizedMessage("unitatTxt")+ " 8: si, la, sol, do, mi, fa, re, do'";
			notas.Add("si");
			notas.Add("la");
			notas.Add("sol");
			notas.Add("do");
			notas.Add("mi");
			notas.Add("fa");
			notas.Add("re");
			// "do2" keeps the upper do apart from "do"; units 8 and 9 leave the container where it
			// is.
			notas.Add("do2");
			break;
		}
	}

	public void goBack(){
		UnityEngine.SceneManagement.SceneManager.UnloadScene ("JuegoNotas");
	}

	/// <summary>
	/// Dims every tab label to 30% black and greys every tab background; each selector then
	/// re-highlights its own tab.
	/// </summary>
	void desselect(){
		foreach(Text aux in textos){
			aux.color = new Color(0,0,0,0.3f);
		}
		foreach(Image aux in pestanyas){
			aux.color = new Color(179.0f/255.0f, 179.0f/255.0f, 179.0f/255.0f, 1);
		}
	}

	public void playAudio(){
		if (block)
			return;
		// Started by name because StopCoroutine with a string only stops coroutines started that
		// way, which paintGame and coroutineCorregir rely on.
		StartCoroutine ("playAudioIE");
	}

	/// <summary>
	/// Each active slot is pulsed to 1.1 scale, plays its clip, waits 0.18 s, scales back and waits
	/// 0.9 s, so a note takes about 1.08 s. Blanked slots still sound, since blanking only swaps
	/// the sprite and keeps the clip.
	/// </summary>
	IEnumerator playAudioIE(){
		block = true;
		for (int i = 0; i < ordenReproduccion.Count; i++) {
			if(ordenReproduccion[i].activeSelf){
				iTween.ScaleTo(ordenReproduccion[i].gameObject, iTween.Hash("x", 1.1f, "y", 1.1f,"time", 0.15f));
				ordenReproduccion[i].GetComponent<PlaceholderJuegoNotasScript>().sonido.Play();
				yield return new WaitForSeconds (0.18f);
				iTween.ScaleTo(ordenReproduccion[i].gameObject, iTween.Hash("x", 1.0f, "y", 1.0f,"time", 0.15f));
				yield return new WaitForSeconds (0.9f);
			}
		}
		block = false;
		yield return 0;
	}

	public void paintGame(){
		//Limpiar parrafo
		StopCoroutine ("playAudioIE");
		// The stopped coroutine never reaches its own reset, so block has to be cleared here.
		block = false;
		corregirBtn.SetActive (false);
		// Resets every slot to an empty, non-droppable unknown slot; only the first level slots
		// stay active.
		for(int i = 0; i < contenedores.Count ; i++){
			contenedores[i].GetComponent<PlaceholderJuegoNotasScript>().letsArrastrable = false;
			contenedores[i].GetComponent<PlaceholderJuegoNotasScript>().letra = string.Empty;
			contenedores[i].GetComponent<PlaceholderJuegoNotasScript>().letraArrastrada = string.Empty;
			contenedores[i].GetComponent<PlaceholderJuegoNotasScript>().numImage = -1;
			contenedores[i].GetComponent<PlaceholderJuegoNotasScript>().updateNota(incog, null);
			contenedores[i].transform.localScale = new Vector3(1f,1f,1f);
			if(i < level)
				contenedores[i].SetActive(true);
			else
				contenedores[i].SetActive(false);
		}

//		Random
		for (int j = 0; j < level; j++) {
			// Notes may repeat. letra and letraArrastrada get the same value, so a prefilled slot
			// already counts as correct, and numImage lets coroutineCorregir restore its sprite.
			int dindex = Random.Range(0, notas.Count);
			contenedores[j].GetComponent<PlaceholderJuegoNotasScript>().letra = notas[dindex];
			contenedores[j].GetComponent<PlaceholderJuegoNotasScript>().letraArrastrada = notas[dindex];
			contenedores[j].GetComponent<PlaceholderJuegoNotasScript>().updateNota(images[dindex], sonidos[dindex]);
			contenedores[j].GetComponent<PlaceholderJuegoNotasScript>().numImage = dindex;

		}
//		Posicines buecoes
		int hechas = 0;
		// Coin-flips random visible slots until bujeros distinct slots are blanked; the sprite
		// check skips slots already blanked. Clearing letraArrastrada makes the slot wrong until a
		// tile is dropped on it. Example: easy gives level 3 and bujeros 1, so one of three slots
		// becomes droppable.
		do {
			int aux = Random.Range(0,2);
			int dindex = Random.Range(0, level);
			if(aux == 1 && contenedores[dindex].GetComponent<PlaceholderJuegoNotasScript>().imgletra.sprite != incog){
				contenedores[dindex].GetComponent<PlaceholderJuegoNotasScript>().letsArrastrable = true;
				contenedores[dindex].GetComponent<PlaceholderJuegoNotasScript>().imgletra.sprite = incog;
				contenedores[dindex].GetComponent<PlaceholderJuegoNotasScript>().letraArrastrada = string.Empty;
				hechas ++;
			}
		} while (hechas < bujeros);
		for(int i = 0; i < arrastrables.Count; i++){
			// Above unit 2, one tile is shown for each note in notas and the rest are hidden.
			if(localUnit > 2){
				if(i < notas.Count ){
					arrastrables[i].SetActive(true);
					arrastrables[i].GetComponent<ArrastrableJuegoNotasSript>().nota = notas[i];
					arrastrables[i].GetComponent<ArrastrableJuegoNotasSript>().letra.sprite = imagesArrastrables[i];
				}
				else
					arrastrables[i].SetActive(false);
			}else{
				// For units 0 to 2, tiles si, la and sol are always offered whatever the unit's
				// note count, and indexes 3 to 7 are hidden, so arrastrables needs at least eight
				// entries. This branch writes the same tiles on every pass of the loop.
				arrastrables[0].SetActive(true);
				arrastrables[0].GetComponent<ArrastrableJuegoNotasSript>().nota = notas[0];
				arrastrables[0].GetComponent<ArrastrableJuegoNotasSript>().letra.sprite = imagesArrastrables[0];

				arrastrables[1].SetActive(true);
				arrastrables[1].GetComponent<ArrastrableJuegoNotasSript>().nota = "la";
				arrastrables[1].GetComponent<ArrastrableJuegoNotasSript>().letra.sprite = imagesArrastrables[1];

				arrastrables[2].SetActive(true);
				arrastrables[2].GetComponent<ArrastrableJuegoNotasSript>().nota = "sol";
				arrastrables[2].GetComponent<ArrastrableJuegoNotasSript>().letra.sprite = imagesArrastrables[2];

				arrastrables[3].SetActive(false);
				arrastrables[4].SetActive(false);
				arrastrables[5].SetActive(false);
				arrastrables[6].SetActive(false);
				arrastrables[7].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Easy: three slots, one blank, tab 0. The tab indexes must match the order of pestanyas and
	/// textos.
	/// </summary>
	public void easySel(){
		if (block)
			return;
		level = 3;
		desselect ();
		pestanyas [0].color = new Color(1f, 1f, 1f, 1);
		textos [0].color = new Color(26.0f/255.0f, 26.0f/255.0f, 26.0f/255.0f, 1);
		bujeros = 1;
		paintGame ();
	}
	/// <summary>
	/// Medium: five slots, two blanks, tab 1.
	/// </summary>
	public void medSel(){
		if (block)
			return;
		level = 5;
		desselect ();
		pestanyas [1].color = new Color(1f, 1f, 1f, 1);
		textos [1].color = new Color(26.0f/255.0f, 26.0f/255.0f, 26.0f/255.0f, 1);
		bujeros = 2;
		paintGame ();
	}
	/// <summary>
	/// Hard: seven slots, three blanks, tab 2.
	/// </summary>
	public void hardSel(){
		if (block)
			return;
		level = 7;
		desselect ();
		pestanyas [2].color = new Color(1f, 1f, 1f, 1);
		textos [2].color = new Color(26.0f/255.0f, 26.0f/255.0f, 26.0f/255.0f, 1);
		bujeros = 3;
		paintGame ();
	}
	public void toggleInfo(){
		if (info.activeSelf)
			info.SetActive (false);
		else
			info.SetActive (true);
	}
	/// <summary>
	/// Called with a dropped tile. Each droppable slot whose hit area contains the tile's world
	/// position takes the tile's sprite and note, replacing an earlier drop; if several match, all
	/// are filled. The fail sound plays only when none match, and the tile itself is not moved
	/// here.
	/// </summary>
	public void checkArrastrables(GameObject arrastrable){
		bool right = false;
		foreach(GameObject aux in contenedores){
			Vector2 rtpos = arrastrable.transform.position;
			if (aux.GetComponent<PlaceholderJuegoNotasScript>().letsArrastrable && IsPointInRT (rtpos, aux)) {
				aux.GetComponent<PlaceholderJuegoNotasScript>().imgletra.sprite = arrastrable.GetComponent<ArrastrableJuegoNotasSript>().letra.sprite;
				aux.GetComponent<PlaceholderJuegoNotasScript>().letraArrastrada = arrastrable.GetComponent<ArrastrableJuegoNotasSript>().nota;
				right = true;
				snfDentro.Play ();
			}
		}
		if (!right)
			fail.Play ();
		
	}

	/// <summary>
	/// Hit box centred on the slot's world position with a quarter of the rect width and height on
	/// each side, plus 100 extra units above. Example: a 200×200 rect at (500, 300) accepts x
	/// 450–550 and y 250–450.
	/// </summary>
	bool IsPointInRT(Vector2 point, GameObject aux)
	{
		float l, r, t, b;
		l = aux.transform.position.x - aux.GetComponent<RectTransform> ().rect.width / 4;
		r = aux.transform.position.x + aux.GetComponent<RectTransform> ().rect.width / 4;
		t = aux.transform.position.y + aux.GetComponent<RectTransform> ().rect.height / 4;
		b = aux.transform.position.y - aux.GetComponent<RectTransform> ().rect.height / 4;
		if (point.x >= l && point.x <= r && point.y >= b && point.y <= (t + 100))
			return true;
		
		return false;

	}

	// Update is called once per frame
	void Update () {
		// Checked every frame; hidden slots are skipped, so only visible unknown slots hide the
		// check button.
		bool activeReapeat = true;
		for (int i = 0; i < contenedores.Count; i++) {
			if(contenedores[i].GetComponent<PlaceholderJuegoNotasScript>().imgletra.sprite == incog && contenedores[i].activeSelf){
				activeReapeat = false;
			}
		}
		corregirBtn.SetActive (activeReapeat);
		
	}

	public void corregir(){
		if (block)
			return;
		// Set before starting so a second tap during the check does nothing; the coroutine clears
		// it at the end.
		block = true;
		StartCoroutine (coroutineCorregir());

	}
	/// <summary>
	/// A slot is right when letra equals letraArrastrada, which holds for prefilled slots. A wrong
	/// slot gets the error sound and the unknown sprite again while staying droppable, which hides
	/// the check button until it is refilled; a right slot shows images[numImage] and plays its
	/// note.
	/// </summary>
	IEnumerator coroutineCorregir(){
		bool bien = true;
		StopCoroutine ("playAudioIE");
		for(int i = 0 ; i < ordenReproduccion.Count ; i++){
			if(ordenReproduccion[i].activeSelf){
				if(!(ordenReproduccion[i].GetComponent<PlaceholderJuegoNotasScript>().letra.Equals(ordenReproduccion[i].GetComponent<PlaceholderJuegoNotasScript>().letraArrastrada))){
					iTween.ScaleTo(ordenReproduccion[i].gameObject, iTween.Hash("x", 1.1f, "y", 1.1f,"time", 0.15f));
					falloLetra.Play ();
					yield return new WaitForSeconds (0.18f);
					ordenReproduccion[i].GetComponent<PlaceholderJuegoNotasScript>().imgletra.sprite = incog;
					iTween.ScaleTo(ordenReproduccion[i].gameObject, iTween.Hash("x", 1.0f, "y", 1.0f,"time", 0.15f));
					bien = false;
				}else{
					ordenReproduccion[i].GetComponent<PlaceholderJuegoNotasScript>().imgletra.sprite = images[ordenReproduccion[i].GetComponent<PlaceholderJuegoNotasScript>().numImage];
					iTween.ScaleTo(ordenReproduccion[i].gameObject, iTween.Hash("x", 1.1f, "y", 1.1f,"time", 0.15f));
					ordenReproduccion[i].GetComponent<PlaceholderJuegoNotasScript>().sonido.Play();
					yield return new WaitForSeconds (0.18f);
					iTween.ScaleTo(ordenReproduccion[i].gameObject, iTween.Hash("x", 1.0f, "y", 1.0f,"time", 0.15f));

				}
				yield return new WaitForSeconds (0.9f);
			}
		}
		// After a pause past the last note, a fully correct row deals a new round at the same
		// difficulty and shows the success panel.
		yield return new WaitForSeconds (0.9f);
		if(bien){
			paintGame();
			exito.SetActive(true);
		}

		block = false;
	}
	/// <summary>
	/// Only hides the panel; the next round was already dealt by coroutineCorregir.
	/// </summary>
	public void closeExisto(){
		exito.SetActive (false);
	}
}
