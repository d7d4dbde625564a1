/*
 * Shows an activity-type icon for one list entry and, when the entry is clicked, opens the
 * activity it describes. update stores the entry's dictionary and picks an icon by the "tipo" code
 * and the active user's age. clickSong must come after update, because it reads that stored
 * dictionary and branches on the same code. Some types pass the dictionary to GameState and load a
 * scene additively, some instantiate a Resources prefab and run its loadData coroutine, and one
 * opens a file under streaming assets. Type 10 resolves a card from a notebook and loads that
 * card's scene through loadCard.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Security.Cryptography;

public class CancipnPaginasPlaceholderScript : MonoBehaviour {

    public RawImage tipoActividad;

	//GAME IDS---
	public List<Texture> tip1;
	/// <summary>
	/// tip1 through tip10 are each indexed by the active user's age minus one, so age 1 takes
	/// element 0 and age 3 takes element 2. A list needs at least as many entries as the highest
	/// age. There is no list for code 6.
	/// </summary>
	public List<Texture> tip2;
	public List<Texture> tip3;
	public List<Texture> tip4;
	public List<Texture> tip5;
	public List<Texture> tip7;
	public List<Texture> tip8;
	public List<Texture> tip9;
	public List<Texture> tip10;

    /// <summary>
    /// Holds the entry passed to update. clickSong reads "tipo", "subTitulo" and "ficha" from it,
    /// so it is null until update has run.
    /// </summary>
    private IDictionary gameData;

    /// <summary>
    /// Set only by the type 10 branch of clickSong; loadCard reads its Type.
    /// </summary>
    protected Card card;


    public void update(IDictionary data)
    {

		gameData = data;

		// "tipo" must hold a numeric string: int.Parse throws on any other text and the cast
		// throws if the value is not a string. Type 6 leaves the icon unchanged.
		switch(int.Parse((string)gameData["tipo"])) {
		case 1:

			// ActiveUserAge is used as a 1-based index, so an age of 0 gives index -1 and throws
			// ArgumentOutOfRangeException.
			tipoActividad.texture = tip1[GameState.Instance.ActiveUserAge-1];

			break;
		case 2:

			tipoActividad.texture = tip2[GameState.Instance.ActiveUserAge-1];

			break;
		case 3:
			
			tipoActividad.texture = tip3[GameState.Instance.ActiveUserAge-1];
			
			break;
		case 4:

			tipoActividad.texture = tip4[GameState.Instance.ActiveUserAge-1];

			break;
		case 5:
			
			tipoActividad.texture = tip5[GameState.Instance.ActiveUserAge-1];
			
			break;
		case 7:
			
			tipoActividad.texture = tip7[GameState.Instance.ActiveUserAge-1];
			
			break;
		case 8:
			
			tipoActividad.texture = tip8[GameState.Instance.ActiveUserAge-1];
			
			break;
		case 9:
			
			tipoActividad.texture = tip9[GameState.Instance.ActiveUserAge-1];
			
			break;
		case 10:

			tipoActividad.texture = tip10[GameState.Instance.ActiveUserAge-1];

			break;
		}
	
    }


    public void clickSong(){

		// Parses "tipo" the same way as update. Any code without a case, 6 among them, does
		// nothing on click.
		switch(int.Parse((string)gameData["tipo"])) {
		case 1:

			// The dictionary is placed on GameState before the load starts. The load is additive,
			// so the current scene stays loaded.
			GameState.Instance.GameData = gameData;

			SceneManager.LoadSceneAsync ("VideoKaraokeScene", UnityEngine.SceneManagement.LoadSceneMode.Additive);

			break;
		case 2:
			
			GameState.Instance.GameData = gameData;
			
			SceneManager.LoadSceneAsync ("VideoPentagramaScene", UnityEngine.SceneManagement.LoadSceneMode.Additive);
			
			break;
		case 3:
			
			// The coroutine is started on this component, not on the new object, so it stops if
			// this object is disabled or destroyed.
			GameObject placeHolder3 = Instantiate(Resources.Load("Prefabs/Orquesta", typeof(GameObject))) as GameObject;
			placeHolder3.SetActive (true);
			StartCoroutine (placeHolder3.GetComponent<OrquestaScript> ().loadData (gameData));
			
			break;
		case 4:

			GameObject placeHolder4 = Instantiate(Resources.Load("Prefabs/ImagenPentagrama", typeof(GameObject))) as GameObject;
			placeHolder4.SetActive (true);
			StartCoroutine (placeHolder4.GetComponent<ImagenPentagramaScript> ().loadData (gameData));
			
			break;
		// Codes 5 and 8 open the same prefab and differ only in the icon that update picks.
		case 5:
		case 8:
			
			GameObject placeHolder5 = Instantiate(Resources.Load("Prefabs/Imagenes", typeof(GameObject))) as GameObject;
			placeHolder5.SetActive (true);
			StartCoroutine (placeHolder5.GetComponent<ImagenesActivityScript> ().loadData (gameData));
			
			break;
		case 7:
			
 
			// subTitulo is appended straight after the streaming assets path, so it needs its own
			// leading slash. Spaces anywhere in the URL become %20, and no other character is
			// escaped.
			Application.OpenURL(("file:///"+Application.streamingAssetsPath + (string)gameData["subTitulo"]).Replace(" ", "%20"));
			
			
			break;
		case 9:
			
			GameState.Instance.GameData = gameData;
			
			SceneManager.LoadSceneAsync ("VideopentagramaMultipleScene", UnityEngine.SceneManagement.LoadSceneMode.Additive);
			
			break;


		case 10:

			// The notebook code is the part of "ficha" before its first 'F'. A ficha of "N12F3"
			// gives "N12", and a ficha without an 'F' gives the whole string.
			GameState.Instance.CurrentNotebookCode = gameData["ficha"].ToString().Split('F')[0];

			GameState.Instance.CurrentSheetCode = gameData["ficha"].ToString();

			Notebook notebook = NotebooksController.getNotebookByID(GameState.Instance.CurrentNotebookCode);


			GameState.Instance.CurrentNotebookFolder = notebook.FolderLocation;

			List<Card> listFromWorkbook = UtilitiesViewers.getCardsForWorkBook(notebook);

			// The loop does not stop at a match, so if folder names repeat, the last match wins.
			// With no match, card keeps its earlier value, which is null on a first click.
			foreach (Card card in listFromWorkbook){
				if((gameData["ficha"].Equals(card.FolderName))){
					this.card = card;
				}
			}

			GameState.Instance.CurrentCard = this.card;


			StartCoroutine(loadCard());



			break;

		}

    }

	/// <summary>
	/// Waits 0.1 seconds, then maps card.Type to a scene name by exact, case-sensitive comparison.
	/// Puzzle reuses the Arrastre scene, and an unmatched type loads nothing.
	/// </summary>
	public IEnumerator loadCard()
	{

		yield return new WaitForSeconds(0.1f);


		if ((card.Type.Equals("Arrastre"))) {
			
			StartCoroutine(loadCardFromFadeScene("Arrastre"));
			
		} else if ((card.Type.Equals("Texto"))) {
			
			StartCoroutine(loadCardFromFadeScene("Texto"));
			
		} else if ((card.Type.Equals("Translation"))) {
			
			StartCoroutine(loadCardFromFadeScene("SeleccionOrdenadoTexto"));
			
		} else if ((card.Type.Equals("Seleccion"))) {
			
			StartCoroutine(loadCardFromFadeScene("SeleccionObjetivos"));
			
		} else if ((card.Type.Equals("Memory"))) {
			
			StartCoroutine(loadCardFromFadeScene("Memory"));
			
		} else if (card.Type.Equals("MemoryObjective")) {
			StartCoroutine(loadCardFromFadeScene("MemoryObjective"));

		} else if ((card.Type.Equals("Difference"))) {
			
			StartCoroutine(loadCardFromFadeScene("Differences"));
			
		} else if ((card.Type.Equals("Pintar"))) {
			
			StartCoroutine(loadCardFromFadeScene("Paint"));
			
		} else if ((card.Type.Equals("Count"))) {
			
			StartCoroutine(loadCardFromFadeScene("Contar"));
			
		} else if ((card.Type.Equals("Ahorcado"))) {
			
			StartCoroutine(loadCardFromFadeScene("Ahorcado"));
			
		} else if ((card.Type.Equals("Crucigrama"))) {
			StartCoroutine(loadCardFromFadeScene("Crucigrama"));
			
		} else if ((card.Type.Equals("Laberinto"))) {
			StartCoroutine(loadCardFromFadeScene("Laberinto"));
			
		} else if ((card.Type.Equals("Wordsearch"))) {
			StartCoroutine(loadCardFromFadeScene("SopaLetrasScene"));
			
		} else if ((card.Type.Equals("Puzzle"))) {
			StartCoroutine(loadCardFromFadeScene("Arrastre"));
			
		} else if (card.Type.Equals("Libre")) {
			StartCoroutine(loadCardFromFadeScene("Libre"));
			
		} else if (card.Type.Equals("Trazo")) {
			StartCoroutine(loadCardFromFadeScene("Trazo"));
			
		} else if (card.Type.Equals("SelectPaint")) {
			StartCoroutine(loadCardFromFadeScene("PintarSeleccion"));
		}
	}


	/// <summary>
	/// Waits one frame, then loads in single mode, which unloads every open scene, including scenes
	/// that were added additively.
	/// </summary>
	IEnumerator loadCardFromFadeScene (string sceneName)
	{
		yield return 0;        
		SceneManager.LoadSceneAsync (sceneName );
        
	} 



}
