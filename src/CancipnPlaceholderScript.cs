/*
 * Shows one notebook sheet as a list entry with zero to three stars, a background tint and a
 * thumbnail, and opens that sheet's card scene when clicked. update stores the sheet's dictionary,
 * draws the given star count and loads the thumbnail named after "ficha" from the miniaturas
 * folder under streaming assets. updateAfterModify later re-reads the star count from DBManager
 * for the same ficha and redraws the stars and the tint. clickSong resolves the notebook and the
 * card from "ficha", records them on GameState, and loadCard then picks a scene from the card's
 * type. update must run first, because every other method reads the stored dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Security.Cryptography;

public class CancipnPlaceholderScript : MonoBehaviour {

	/// <summary>
	/// The three stars are shown for scores of 1, 2 and 3 respectively; update and
	/// updateAfterModify switch them on and off.
	/// </summary>
	public GameObject estrella1;
	public GameObject estrella2;
	public GameObject estrella3;

	public Image mini;


	private IDictionary gameData;
	
	protected Card card;
	
	
	public void update(IDictionary data, int stars)
	{
		
		gameData = data;

		// Stars not named in a case keep their current state. A count outside 0 to 3 changes no
		// star, but the tint below still follows stars > 0.
		switch(stars) {
		case 0:
			

			estrella1.gameObject.SetActive (false);
			estrella2.gameObject.SetActive (false);
			estrella3.gameObject.SetActive (false);

			break;
		case 1:
			
			
			estrella1.gameObject.SetActive (true);
			
			break;
		case 2:
			
			
			estrella1.gameObject.SetActive (true);
			estrella2.gameObject.SetActive (true);
			
			break;
		case 3:
			
			
			estrella1.gameObject.SetActive (true);
			estrella2.gameObject.SetActive (true);
			estrella3.gameObject.SetActive (true);
			
			break;
			
		}

		// Any count above zero gives the first color and zero gives the second. GetComponent
		// requires an Image on this same GameObject.
		if (stars > 0) {

			this.gameObject.GetComponent<Image> ().color = new Color (78f/255f, 148f/255f, 202f/255f);

		} else {
			
			this.gameObject.GetComponent<Image> ().color = new Color (249f/255f, 180f/255f, 59f/255f);
			
		}





		// A ficha of "N12F3" reads <streaming assets>/miniaturas/N12F3.png. The cast throws if
		// "ficha" is not a string.
		string path = Application.streamingAssetsPath +"/miniaturas/"+ (string) gameData["ficha"] + ".png";
		
		mini.sprite = LoadSprite (path);
		
	}


	/// <summary>
	/// LoadImage decodes PNG or JPG bytes and resizes the 1×1 texture to the image's own size. The
	/// sprite covers the whole texture and is pivoted at its centre. The method returns null for an
	/// empty path or a missing file, which leaves mini without a sprite.
	/// </summary>
	Sprite LoadSprite(string path)
	{
		Debug.Log("path: "+path);
		if (string.IsNullOrEmpty( path )) return null;
		
		if (File.Exists(path)) 
		{
			byte[] bytes = File.ReadAllBytes(path); 
			Texture2D texture2D = new Texture2D(1, 1);  
			texture2D.LoadImage(bytes);
			Sprite sprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f));
			return sprite;
		}
		else
		{
			Debug.Log("Falllo no existe la imagen");
		}
		return null;
	}


    /// <summary>
    /// Takes the notebook code as the part of "ficha" before the first 'F' and the sheet code as
    /// the full ficha, and reads Stars from the stored score. Unlike update, every case here sets
    /// all three stars.
    /// </summary>
    public void updateAfterModify(){

		DBManager manager = new DBManager ();

		int stars = manager.getScore (((string)gameData["ficha"]).Split('F')[0],  gameData["ficha"].ToString()).Stars;

		switch(stars) {
		case 0:
			
			
			estrella1.gameObject.SetActive (false);
			estrella2.gameObject.SetActive (false);
			estrella3.gameObject.SetActive (false);
			
			break;
		case 1:
			
			
			estrella1.gameObject.SetActive (true);
			estrella2.gameObject.SetActive (false);
			estrella3.gameObject.SetActive (false);
			
			break;
		case 2:
			
			
			
			estrella1.gameObject.SetActive (true);
			estrella2.gameObject.SetActive (true);


			estrella3.gameObject.SetActive (false);
			
			
			break;
		case 3:
			
			
			estrella1.gameObject.SetActive (true);
			estrella2.gameObject.SetActive (true);
			estrella3.gameObject.SetActive (true);
			
			break;
			
		}

		if (stars > 0) {

			this.gameObject.GetComponent<Image> ().color = new Color (78f/255f, 148f/255f, 202f/255f);

		} else {
			
			this.gameObject.GetComponent<Image> ().color = new Color (249f/255f, 180f/255f, 59f/255f);
			
		}

		
	}


    public void clickSong(){


		GameState.Instance.CurrentNotebookCode = gameData["ficha"].ToString().Split('F')[0];
		
		GameState.Instance.CurrentSheetCode = gameData["ficha"].ToString();
		
		Notebook notebook = NotebooksController.getNotebookByID(GameState.Instance.CurrentNotebookCode);

        Debug.Log(" GameState.Instance.CurrentNotebookCode: " + GameState.Instance.CurrentNotebookCode);

		GameState.Instance.CurrentNotebookFolder = notebook.FolderLocation;

        Debug.Log(" GameState.Instance.CurrentNotebookFolder: " + GameState.Instance.CurrentNotebookFolder);

        List<Card> listFromWorkbook = UtilitiesViewers.getCardsForWorkBook(notebook);
		
		// The last card whose FolderName equals the ficha wins. With no match, card keeps its
		// earlier value, which is null on a first click.
		foreach (Card card in listFromWorkbook){
			if((gameData["ficha"].Equals(card.FolderName))){
				this.card = card;
			}
		}
		
		GameState.Instance.CurrentCard = this.card;
		
		
		StartCoroutine(loadCard());


	}


	/// <summary>
	/// Uses the same exact, case-sensitive mapping from Type to scene as the other card loaders.
	/// Puzzle opens Arrastre, and an unmatched type loads nothing.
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
	
	
	IEnumerator loadCardFromFadeScene (string sceneName)
	{
		yield return 0; 

		// Sets FromPopUp before a single-mode load that replaces the open scenes. The activity
		// entry's loader in CancipnPaginasPlaceholderScript does not set this flag.
		GameState.Instance.FromPopUp = true;

		SceneManager.LoadSceneAsync (sceneName );
		
	} 
	
}
