/*
 * Runs a listen-and-match instrument game. Each level deals random cards from a pool chosen by the
 * active user's age. It shows the first card in slot 0 as a face-up reference and hides the other
 * slots behind a question mark. It then spawns draggable copies of every dealt card. Drops are
 * matched to slots by position and graded by comparing audio clips. Update shows the correct
 * button once every unknown slot is filled. The correction coroutine replays right answers, clears
 * wrong ones and re-deals the same level after a fully correct round.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class ControllerJuegoPreludiScript : MonoBehaviour {
	public Image pestanyaFacil,pestanyaMed,pestanyaSup;
	public Image reproducirFondo, reproducirSnd;
	public Image pestanyaImg;
	public Text facilTxt,medTxt,supTxt,reproducirTxt,corregirTxt,tituloTxt;

	/// <summary>
	/// Slots the player fills. The code indexes 0 to 4 directly, so at least five are needed, and
	/// each level uses slot 0 as the reference card.
	/// </summary>
	public List<GameObject> placeholders;
	/// <summary>
	/// Option cards spawned by paintOptions; each level change destroys and clears them before
	/// dealing again.
	/// </summary>
	public List<GameObject> arrastrables;
	public GameObject pestanyaEfecto;
	public GameObject Thumnailcontainer1;
	public GameObject Thumnailcontainer2;
	public GameObject prefabArrastrable;
	public GameObject corregirBtn;
	public Sprite interroganteSpr;

	public AudioSource falloLetra,superAcierto;

	/// <summary>
	/// Card pools: the first is used when ActiveUserAge is below 2, the second otherwise. shuffle
	/// reorders them in place.
	/// </summary>
	public List<cartaJuego> instumentos1;
	public List<cartaJuego> instrumentos2;
	public List<cartaJuego> soluciones1;
	public List<cartaJuego> soluciones2;


	/// <summary>
	/// Set while reproducirAsync or the correction pass plays sounds; the three level handlers
	/// return immediately while it is true.
	/// </summary>
	bool bloqueado;
	/// <summary>
	/// Current level, 0 to 2, used to re-deal the same level after a fully correct correction.
	/// </summary>
	int level;
	/// <summary>
	/// Duration in seconds of the panel scale-in and scale-out tweens.
	/// </summary>
	float tiempoMov=0.5f;


	// Use this for initialization
	void Start () {

		// Grows the panel to full size after half a second.
		iTween.ScaleTo(pestanyaEfecto, iTween.Hash("x", 1f, "y", 1f, "time", tiempoMov,"Delay",0.5f));

		// Deals the easy level first. It shuffles instumentos1 or instrumentos2 in place, so the
		// lists referenced below are already reordered.
		facilTocado ();
		// These assignments share the list objects rather than copying them, so later shuffles
		// also reorder soluciones1 and soluciones2.
		soluciones1 = instumentos1;
		soluciones2 = instrumentos2;

		//Colores
		pestanyaImg.color = IndexesScript.getPestanyaColor (); 
		reproducirSnd.color = IndexesScript.getColorJuego1 ();
		reproducirFondo.color = IndexesScript.getColorJuego2 ();
		//Textos
		reproducirTxt.text = Utilities.getLocalizedMessage("reproTxt");
		facilTxt.text = Utilities.getLocalizedMessage("facilTxt");
		medTxt.text = Utilities.getLocalizedMessage("medioTxt");
		supTxt.text = Utilities.getLocalizedMessage("dificilTxt");
		corregirTxt.text = Utilities.getLocalizedMessage("corregirTxt");
		tituloTxt.text = Utilities.getLocalizedMessage("juegoTxt3");
	}



	public void reproducir(){
		StartCoroutine (reproducirAsync ());
	}

	IEnumerator reproducirAsync(){
		bloqueado = true;
		yield return 0;
		// Plays each active slot in order, enlarging it to 1.1 and waiting 4.6 s per slot. On
		// easy, with three active slots, level changes stay blocked for about 13.8 s.
		for (int i = 0; i < 5; i++) {
			if (placeholders [i].activeSelf) {
				iTween.ScaleTo (placeholders [i].gameObject, iTween.Hash ("x", 1.1f, "y", 1.1f, "time", 0.15f));
				placeholders [i].GetComponent<PlaceholderJuegoPreludiScript> ().sonido.Play ();
				yield return new WaitForSeconds (4.6f);
				iTween.ScaleTo (placeholders [i].gameObject, iTween.Hash ("x", 1f, "y", 1f, "time", 0.15f));
			}
		}
		bloqueado = false;
	}

	/// <summary>
	/// Easy level: slots 0 to 2 active, 3 and 4 hidden, so the dealt list needs at least three
	/// cards.
	/// </summary>
	public void facilTocado(){
		if (bloqueado)
			return;
		level = 0;
		foreach (GameObject g in arrastrables)
			DestroyImmediate (g);
		arrastrables.Clear ();
		pestanyaFacil.color = new Color (1, 1, 1, 1);
		pestanyaMed.color = new  Color (0.7f, 0.7f, 0.7f, 1);
		pestanyaSup.color = new  Color (0.7f, 0.7f, 0.7f, 1);
		List<cartaJuego> solucion = null;
		if (GameState.Instance.ActiveUserAge < 2) {
			solucion=shuffle (instumentos1);
		} else {
			solucion=shuffle (instrumentos2);
		}

		for (int i = 0; i < 5; i++) {
			if (i > 2) {
				placeholders [i].SetActive (false);
			} else {
				placeholders [i].SetActive (true);

				// Slot 0 shows its card face up and is marked correct, so correction accepts it.
				// The other active slots show a tinted question mark, store their expected card
				// and start unsolved.
				if(i==0){
					placeholders [i].GetComponent<PlaceholderJuegoPreludiScript>().instrumento.sprite = solucion[i].img;
					placeholders [i].GetComponent<PlaceholderJuegoPreludiScript>().instrumento.SetNativeSize();
					placeholders [i].GetComponent<Image>().color = IndexesScript.getColorJuego2 ();
					placeholders [i].GetComponent<PlaceholderJuegoPreludiScript>().acierto = true;
				}else{

					placeholders [i].GetComponent<PlaceholderJuegoPreludiScript>().instrumento.sprite = interroganteSpr;
					placeholders [i].GetComponent<PlaceholderJuegoPreludiScript>().instrumento.SetNativeSize();
					placeholders [i].GetComponent<PlaceholderJuegoPreludiScript>().instrumento.color = IndexesScript.getColorJuego2 ();
					placeholders [i].GetComponent<PlaceholderJuegoPreludiScript> ().solucionado = false;
					placeholders [i].GetComponent<PlaceholderJuegoPreludiScript>().acierto = false;
					placeholders [i].GetComponent<PlaceholderJuegoPreludiScript> ().solucion = solucion[i];
					placeholders [i].GetComponent<Image>().color = IndexesScript.getColorJuego1 ();
				}
				// Every active slot, the reference included, gets its card's clip so reproducir
				// can play the whole sequence.
				placeholders [i].GetComponent<PlaceholderJuegoPreludiScript>().sonido.clip=solucion[i].sndClip;
			}
		}
		// The same dealt list becomes the draggable options, so every dealt card, the reference
		// one included, is offered.
		paintOptions (solucion);
	}
	/// <summary>
	/// Medium level: same dealing as facilTocado with slots 0 to 3 active, so at least four cards
	/// are needed.
	/// </summary>
	public void medTocado(){
		if (bloqueado)
			return;
		level = 1;
		foreach (GameObject g in arrastrables)
			DestroyImmediate (g);
		arrastrables.Clear ();
		pestanyaMed.color = new Color (1, 1, 1, 1);
		pestanyaFacil.color = new Color (0.7f, 0.7f, 0.7f, 1);
		pestanyaSup.color =new  Color (0.7f, 0.7f, 0.7f, 1);
		List<cartaJuego> solucion=null;

		if (GameState.Instance.ActiveUserAge < 2) {
			solucion=shuffle (instumentos1);
		} else {
			solucion=shuffle (instrumentos2);
		}

		for (int i = 0; i < 5; i++) {
			if (i > 3) {
				placeholders [i].SetActive (false);
			} else {
				placeholders [i].SetActive (true);

				if(i==0){
					placeholders [i].GetComponent<PlaceholderJuegoPreludiScript>().instrumento.sprite = solucion[i].img;
					placeholders [i].GetComponent<PlaceholderJuegoPreludiScript>().instrumento.SetNativeSize();
					placeholders [i].GetComponent<Image>().color = IndexesScript.getColorJuego2 ();
					placeholders [i].GetComponent<PlaceholderJuegoPreludiScript>().acierto = true;
				}else{

					placeholders [i].GetComponent<PlaceholderJuegoPreludiScript>().instrumento.sprite = interroganteSpr;
					placeholders [i].GetComponent<PlaceholderJuegoPreludiScript>().instrumento.SetNativeSize();
					placeholders [i].GetComponent<PlaceholderJuegoPreludiScript>().instrumento.color = IndexesScript.getColorJuego2 ();
					placeholders [i].GetComponent<PlaceholderJuegoPreludiScript> ().solucion = solucion[i];
					placeholders [i].GetComponent<PlaceholderJuegoPreludiScript> ().solucionado = false;
					placeholders [i].GetComponent<PlaceholderJuegoPreludiScript>().acierto = false;
					placeholders [i].GetComponent<Image>().color = IndexesScript.getColorJuego1 ();
				}
				placeholders [i].GetComponent<PlaceholderJuegoPreludiScript>().sonido.clip=solucion[i].sndClip;
			}
		}
		paintOptions (solucion);
	}
	/// <summary>
	/// Hard level: all five slots are active, so the dealt list needs at least five cards.
	/// </summary>
	public void supTocado(){
		if (bloqueado)
			return;
		level = 2;
		foreach (GameObject g in arrastrables)
			DestroyImmediate (g);
		arrastrables.Clear ();
		pestanyaSup.color = new  Color (1, 1, 1, 1);
		pestanyaMed.color = new  Color (0.7f, 0.7f, 0.7f, 1);
		pestanyaFacil.color = new Color (0.7f, 0.7f, 0.7f, 1);
		List<cartaJuego> solucion=null;
		if (GameState.Instance.ActiveUserAge < 2) {
			solucion=shuffle (instumentos1);
		} else {
			solucion=shuffle (instrumentos2);
		}
		for (int i = 0; i < 5; i++) {
			placeholders [i].SetActive (true);
			if(i==0){
				placeholders [i].GetComponent<PlaceholderJuegoPreludiScript>().instrumento.sprite = solucion[i].img;
				placeholders [i].GetComponent<PlaceholderJuegoPreludiScript>().instrumento.SetNativeSize();
				placeholders [i].GetComponent<Image>().color = IndexesScript.getColorJuego2 ();
				placeholders [i].GetComponent<PlaceholderJuegoPreludiScript>().acierto = true;
			}else{
				placeholders [i].GetComponent<PlaceholderJuegoPreludiScript>().instrumento.sprite = interroganteSpr;
				placeholders [i].GetComponent<PlaceholderJuegoPreludiScript>().instrumento.SetNativeSize();
				placeholders [i].GetComponent<PlaceholderJuegoPreludiScript> ().solucion = solucion[i];
				placeholders [i].GetComponent<PlaceholderJuegoPreludiScript> ().solucionado = false;
				placeholders [i].GetComponent<PlaceholderJuegoPreludiScript>().acierto = false;
				placeholders [i].GetComponent<PlaceholderJuegoPreludiScript>().instrumento.color = IndexesScript.getColorJuego2 ();
				placeholders [i].GetComponent<Image>().color = IndexesScript.getColorJuego1 ();
			}
			placeholders [i].GetComponent<PlaceholderJuegoPreludiScript>().sonido.clip=solucion[i].sndClip;
		}
		paintOptions (solucion);
	}

	/// <summary>
	/// Reorders juego in place with a Fisher–Yates pass, then instantiates one draggable per card.
	/// The slots already hold their own card references, so this reorder only changes the order in
	/// which the options appear.
	/// </summary>
	void paintOptions(List<cartaJuego> juego){
		// Stays hidden until Update finds every active unknown slot filled.
		corregirBtn.SetActive (false);
		for(int i=0;i<juego.Count;i++){
			cartaJuego temp = juego[i];
			// Random.Range with int bounds excludes the upper bound, so the pick lies in i to
			// Count-1.
			int indiceAleatorio = Random.Range(i, juego.Count);
			juego[i] = juego[indiceAleatorio];
			juego[indiceAleatorio] = temp;
		}
		// More than six options split into two rows: with eight cards, six go to
		// Thumnailcontainer1 and two to Thumnailcontainer2. Six or fewer all go to the first
		// container.
		if (juego.Count > 6) {
			Debug.Log ("Entro y creo hay: " + juego.Count);
			for (int i = 0; i < 6; i++) {
				Debug.Log ("Entro y creo fila 1: " + i);
				GameObject g = Instantiate (prefabArrastrable);
				g.GetComponent<PlaceholderJuegoPreludiScript> ().instrumento.sprite = juego [i].img;
				g.GetComponent<PlaceholderJuegoPreludiScript> ().instrumento.SetNativeSize ();
				g.GetComponent<PlaceholderJuegoPreludiScript>().sonido.clip=juego[i].sndClip;
				g.GetComponent<Image> ().color = IndexesScript.getColorJuego2 ();
				// Passing false keeps the prefab's local layout instead of preserving its world
				// position.
				g.transform.SetParent (Thumnailcontainer1.transform, false);
				g.SetActive (true);
				arrastrables.Add (g);
			}
			for (int i = 6; i < juego.Count; i++) {
				Debug.Log ("Entro y creo fila 2: " + i);
				GameObject g = Instantiate (prefabArrastrable);
				g.GetComponent<PlaceholderJuegoPreludiScript> ().instrumento.sprite = juego [i].img;
				g.GetComponent<PlaceholderJuegoPreludiScript> ().instrumento.SetNativeSize ();
				g.GetComponent<PlaceholderJuegoPreludiScript>().sonido.clip=juego[i].sndClip;
				g.GetComponent<Image> ().color = IndexesScript.getColorJuego2 ();
				g.transform.SetParent (Thumnailcontainer2.transform, false);
				g.SetActive (true);
				arrastrables.Add (g);
			}
		} else {
			for (int i = 0; i < juego.Count; i++) {
				Debug.Log ("Entro y creo fila XX: " + i);
				GameObject g = Instantiate (prefabArrastrable);
				g.GetComponent<PlaceholderJuegoPreludiScript> ().instrumento.sprite = juego [i].img;
				g.GetComponent<PlaceholderJuegoPreludiScript> ().instrumento.SetNativeSize ();
				g.GetComponent<PlaceholderJuegoPreludiScript>().sonido.clip=juego[i].sndClip;
				g.GetComponent<Image> ().color = IndexesScript.getColorJuego2 ();
				g.transform.SetParent (Thumnailcontainer1.transform, false);
				g.SetActive (true);
				arrastrables.Add (g);
			}
		}
	}

	public void close(){
		StartCoroutine (closeActivity ());
	}


	IEnumerator closeActivity(){
		// Shrinks the panel to zero, waits the tween time plus 0.2 s, then unloads the scene by
		// name.
		iTween.ScaleTo (pestanyaEfecto, iTween.Hash ("x", 0f, "y", 0f, "time", tiempoMov));
		yield return new WaitForSeconds (tiempoMov + 0.2f);
		SceneManager.UnloadScene ("JuegoPreludi1Scene");
	}

	/// <summary>
	/// Recomputed every frame: the correct button shows only when no active slot from index 1 on is
	/// unsolved. Slot 0 is skipped as the reference. The correction pass sets solucionado false on
	/// wrong slots, which hides the button again.
	/// </summary>
	void Update(){
		bool nuevoBtn = true;
		for (int i = 1; i < 5; i++) {
			if (placeholders [i].activeSelf == true && placeholders [i].GetComponent<PlaceholderJuegoPreludiScript> ().solucionado == false)
				nuevoBtn = false;
		}
		if (nuevoBtn)
			corregirBtn.SetActive (true);
		else
			corregirBtn.SetActive (false);
	}

	/// <summary>
	/// Receives the dragged clone when a drag ends. Each slot from index 1 whose area contains the
	/// clone's position takes the clone's sprite and becomes solved. It is graded by comparing its
	/// expected card's clip with the clone's clip, so matching depends on clips, not sprites. A
	/// drop outside every slot changes nothing.
	/// </summary>
	public void checkArrastrables(GameObject arrastrable){
		bool found=false;
		for (int i = 1; i < placeholders.Count; i++) {
			Vector2 point = arrastrable.transform.position;
			if (IsPointInRT (point, placeholders [i])) {
				Debug.Log ("DEntro de alguno");
				placeholders [i].GetComponent<PlaceholderJuegoPreludiScript> ().instrumento.sprite = arrastrable.GetComponent<PlaceholderJuegoPreludiScript> ().instrumento.sprite;
				placeholders [i].GetComponent<PlaceholderJuegoPreludiScript> ().instrumento.SetNativeSize ();
				placeholders [i].GetComponent<PlaceholderJuegoPreludiScript> ().solucionado = true;
				if (placeholders [i].GetComponent<PlaceholderJuegoPreludiScript> ().solucion.sndClip.Equals (arrastrable.GetComponent<PlaceholderJuegoPreludiScript> ().sonido.clip)) {
					placeholders [i].GetComponent<PlaceholderJuegoPreludiScript> ().acierto = true;
					Debug.Log ("Acierto");
				} else {
					placeholders [i].GetComponent<PlaceholderJuegoPreludiScript> ().acierto = false;
					Debug.Log ("Fallo");
				}
				placeholders [i].GetComponent<Image> ().color = IndexesScript.getColorJuego2 ();
				// A white tint shows the real instrument image instead of the question-mark tint.
				placeholders [i].GetComponent<PlaceholderJuegoPreludiScript> ().instrumento.color = new Color (1, 1, 1);
				found = true;
			}
		}
	}

	/// <summary>
	/// Hit box centred on the slot's position, with half-extents of a quarter of its rect size,
	/// extended 100 units upward. For a 200×120 slot at (500, 300) it accepts x from 450 to 550 and
	/// y from 270 to 430.
	/// </summary>
	private bool IsPointInRT(Vector2 point , GameObject aux) {
		float x1 = aux.transform.position.x - aux.GetComponent<RectTransform>().rect.width/4;
		float x2 = aux.transform.position.x + aux.GetComponent<RectTransform>().rect.width/4;
		float y2 = aux.transform.position.y + aux.GetComponent<RectTransform>().rect.height/4;
		float y1 = aux.transform.position.y - aux.GetComponent<RectTransform>().rect.height/4;
		if (point.x >= x1 && point.x <= x2 && point.y >= y1 && point.y <= y2+100)
			return true;
		else
			return false;
	}

	public void corregir(){
		StartCoroutine (coroutineCorregir ());
	}

	/// <summary>
	/// Walks every active slot in order, slot 0 included. Wrong slots flash, play falloLetra and
	/// revert to the unsolved question-mark state. Right slots replay their clip for 4.6 s. Each
	/// active slot then waits another 0.9 s.
	/// </summary>
	IEnumerator coroutineCorregir(){
		bool bien=true;
		StopCoroutine ("playAudioIE");
		bloqueado = true;
		for (int i = 0; i < placeholders.Count; i++) {
			if (placeholders [i].activeSelf == true) {
				if (placeholders [i].GetComponent<PlaceholderJuegoPreludiScript> ().acierto == false) {
					iTween.ScaleTo (placeholders [i].gameObject, iTween.Hash ("x", 1.1f, "y", 1.1f, "time", 0.15f));
					falloLetra.Play ();
					yield return new WaitForSeconds (0.6f);

					placeholders [i].GetComponent<PlaceholderJuegoPreludiScript> ().instrumento.sprite = interroganteSpr;
					placeholders [i].GetComponent<PlaceholderJuegoPreludiScript> ().instrumento.SetNativeSize ();
					placeholders [i].GetComponent<PlaceholderJuegoPreludiScript> ().instrumento.color = IndexesScript.getColorJuego2 ();
					placeholders [i].GetComponent<Image> ().color = IndexesScript.getColorJuego1 ();
					placeholders [i].GetComponent<PlaceholderJuegoPreludiScript> ().solucionado = false;
					iTween.ScaleTo (placeholders [i].gameObject, iTween.Hash ("x", 1f, "y", 1f, "time", 0.15f));
					bien = false;
				} else {
					iTween.ScaleTo (placeholders [i].gameObject, iTween.Hash ("x", 1.1f, "y", 1.1f, "time", 0.15f));
					placeholders [i].GetComponent<PlaceholderJuegoPreludiScript> ().sonido.Play ();
					yield return new WaitForSeconds (4.6f);
					iTween.ScaleTo (placeholders [i].gameObject, iTween.Hash ("x", 1f, "y", 1f, "time", 0.15f));
				}
				yield return new WaitForSeconds (0.9f);
			}
		}

		// Level buttons unlock here, before the success sound and its 2.9 s wait.
		bloqueado = false;
		// Only when no active slot was wrong does the game play superAcierto and re-deal the level
		// stored in level.
		if (bien) {
			superAcierto.Play ();
			yield return new WaitForSeconds (2.9f);
			switch (level) {
			case 0:
				facilTocado ();
				break;
			case 1:
				medTocado ();
				break;
			case 2:
				supTocado ();
				break;
			default:
				break;
			}
		}

	}

	/// <summary>
	/// Shuffles the given list in place with the same Fisher–Yates pass, then returns a new list of
	/// its first numRespuestas() entries, so the source must hold at least that many cards.
	/// </summary>
	public List<cartaJuego> shuffle(List<cartaJuego> instrumentos){
		List<cartaJuego> ret = new List<cartaJuego>();
		for(int i=0;i<instrumentos.Count;i++){
			cartaJuego temp = instrumentos[i];
			int indiceAleatorio = Random.Range(i, instrumentos.Count);
			instrumentos[i] = instrumentos[indiceAleatorio];
			instrumentos[indiceAleatorio] = temp;
		}
		for (int i = 0; i < IndexesScript.numRespuestas(); i++) {
			ret.Add (instrumentos[i]);
		}
		return ret;
	}
}
