/*
 * Shows one card's title in a notebook's card list and opens that card's scene when clicked.
 * itemUpdate writes the card title in the active user's language, upper-cased. clickCard records
 * the parent notebook's ID and the card on GameState, and loadCard maps the card's Type to a scene
 * and loads it. Both the card field, which the Card property also exposes, and parentNotebook must
 * be set before a click.
 */
using UnityEngine;
using System.Collections;

public class CardItemController : MonoBehaviour {
	/// <summary>
	/// The card, used for the title and scene choice; the Card property sets it.
	/// </summary>
	public Card notebook;
	/// <summary>
	/// This field hides Object.name, so inside this class name refers to the text mesh.
	/// </summary>
	public tk2dTextMesh name;
	public Notebook parentNotebook;
	public tk2dSprite cardSprite;

	public Card Card {
		get { return notebook; }
		set { notebook = value; }
	}
	
	/// <summary>
	/// Reads and writes the card's FolderName directly, so it throws while notebook is null.
	/// </summary>
	public string CardName {
		get { return notebook.FolderName; }
		set { notebook.FolderName = value; }
	}
	
	string getCardTitle(){
		if (notebook == null) {
			Debug.Log ("***ESTO ES UN ERROR *** No se encuentra la card para extraer el titulo del infobox.");
			return string.Empty;
		}
		// The new dictionary is replaced at once by the card's Title. A null Title makes
		// ContainsKey throw.
		System.Collections.Generic.Dictionary<object,object> newtitle = new System.Collections.Generic.Dictionary<object, object>();			
		newtitle = (System.Collections.Generic.Dictionary<object,object>)notebook.Title;			
		if(newtitle.ContainsKey(GameState.Instance.ActiveUserLanguaje)){
			return newtitle[GameState.Instance.ActiveUserLanguaje].ToString();
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Yields one frame after setting the text, so a caller that yields on this coroutine resumes
	/// on the next frame.
	/// </summary>
	public IEnumerator itemUpdate(){
		name.text = getCardTitle().ToUpper();
		yield return 0;
	}

	public void clickCard(){

		// Sets only the notebook code and the card, not the sheet code or notebook folder that the
		// list-entry scripts also set.
		GameState.Instance.CurrentNotebookCode = parentNotebook.NotebookID;


		GameState.Instance.CurrentCard = notebook;


		StartCoroutine(loadCard());
	}


	/// <summary>
	/// Logs the type, waits 0.1 seconds, then uses the same exact mapping as the other loaders. An
	/// unmatched type loads nothing.
	/// </summary>
	public IEnumerator loadCard()
	{
		Debug.Log (" Load card de tipo: " + notebook.Type);
		yield return new WaitForSeconds(0.1f);


		if ((notebook.Type.Equals("Arrastre"))) {

				StartCoroutine(loadCardFromFadeScene("Arrastre"));

		} else if ((notebook.Type.Equals("Texto"))) {

				StartCoroutine(loadCardFromFadeScene("Texto"));
				
		} else if ((notebook.Type.Equals("Translation"))) {

			StartCoroutine(loadCardFromFadeScene("SeleccionOrdenadoTexto"));

		} else if ((notebook.Type.Equals("Seleccion"))) {

			StartCoroutine(loadCardFromFadeScene("SeleccionObjetivos"));

		} else if ((notebook.Type.Equals("Memory"))) {

			StartCoroutine(loadCardFromFadeScene("Memory"));

		} else if (notebook.Type.Equals("MemoryObjective")) {
			StartCoroutine(loadCardFromFadeScene("MemoryObjective"));

		} else if ((notebook.Type.Equals("Difference"))) {

			StartCoroutine(loadCardFromFadeScene("Differences"));

		} else if ((notebook.Type.Equals("Pintar"))) {

			StartCoroutine(loadCardFromFadeScene("Paint"));
				
		} else if ((notebook.Type.Equals("Count"))) {

			StartCoroutine(loadCardFromFadeScene("Contar"));

		} else if ((notebook.Type.Equals("Ahorcado"))) {

			StartCoroutine(loadCardFromFadeScene("Ahorcado"));

		} else if ((notebook.Type.Equals("Crucigrama"))) {
			StartCoroutine(loadCardFromFadeScene("Crucigrama"));
			
		} else if ((notebook.Type.Equals("Laberinto"))) {
			StartCoroutine(loadCardFromFadeScene("Laberinto"));
			
		} else if ((notebook.Type.Equals("Wordsearch"))) {
			StartCoroutine(loadCardFromFadeScene("SopaLetrasScene"));
			
		} else if ((notebook.Type.Equals("Puzzle"))) {
			StartCoroutine(loadCardFromFadeScene("Arrastre"));
		} else if (notebook.Type.Equals("Libre")) {
			StartCoroutine(loadCardFromFadeScene("Libre"));
		} else if (notebook.Type.Equals("Trazo")) {
			StartCoroutine(loadCardFromFadeScene("Trazo"));
		} else if (notebook.Type.Equals("SelectPaint")) {
			StartCoroutine(loadCardFromFadeScene("PintarSeleccion"));
		}
	}


	/// <summary>
	/// Waits one frame, then loads by name through Application.LoadLevel, replacing the open
	/// scenes, rather than through SceneManager.LoadSceneAsync.
	/// </summary>
	IEnumerator loadCardFromFadeScene (string sceneName)
	{
		yield return 0;
		Application.LoadLevel (sceneName);
	} 
}
