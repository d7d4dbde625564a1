/*
 * Shows a result screen. showExito activates the prefab and optionally saves the star count. It
 * then animates up to three stars and writes a rating message in Spanish, English or Valencian
 * with a matching sound. After four seconds it loads the main viewer scene. The public starts
 * count is shared by saving, the star animation and the message, and onRelease leaves at once
 * without the wait.
 */
using System;
using UnityEngine;
using System.Collections;

public class ExitoScript : MonoBehaviour
{

	//--------------------------------------
	// PRIVATE MEMBERS
	//--------------------------------------

	public tk2dTextMesh texto;
	public AudioSource audioSourceExito;
	public AudioSource audioSourceFallo;

	public GameObject	exitoPrefab;

	public GameObject estrellas0Go;
	public GameObject estrella1;
	public GameObject estrella2;
	public GameObject estrella3;



	/// <summary>
	/// The star count runs from 1 to 3; values below 1 are raised to 1 only inside
	/// selectLanguageImage.
	/// </summary>
	public int starts;

	PList hsPlist;
	
	private int minis;
	
	private float timeToShow = 1.0f;

	//--------------------------------------
	// UNITY
	//--------------------------------------

	void Start()
	{

	}

	/// <summary>
	/// Pauses the game before leaving, so nothing keeps running during the one-frame wait.
	/// </summary>
	public void onRelease()
	{
		Debug.Log("On release del exito...");
		GameState.Instance.setGamePaused(true);
		StartCoroutine(goToMainView());
	}

	IEnumerator goToMainView()
	{
		Debug.Log("On release del exito... "+starts);

		yield return 0;
		Application.LoadLevel("PrinvipalViewerScene");
	}

	void goNext(int num)
	{
	}
	
	/// <summary>
	/// Any code containing EN gives English. A code containing VAL gives Valencian unless it also
	/// contains ES. Every other code falls back to Spanish; for example, "VAL" gives VAL and "FR"
	/// gives ES.
	/// </summary>
	public void selectLanguageImage()
	{
		string idioma = "ES";
		
		if (GameState.Instance.ActiveUserLanguaje.Contains("EN")) {
			idioma = "EN";
		} else if (GameState.Instance.ActiveUserLanguaje.Contains("VAL")) {
			if (GameState.Instance.ActiveUserLanguaje.Contains("ES")) {
				idioma = "ES";
			} else {
				idioma = "VAL";
			}
		}
		
		if(starts < 1) {
			starts = 1;
		}
		
		Debug.Log(" selectLanguageImage(): "+starts);

		// One star plays the fail sound, two or three the success sound. A count above 3 matches
		// no case, so the text stays as it was and no sound plays.
		switch (starts) {
		case 0:
		case 1:
			if (idioma =="ES")
			{
				texto.text = "PUEDES MEJORAR.";
			}
			if (idioma =="EN")
			{
				texto.text = "YOU CAN DO IT BETTER.";
			}
			if (idioma =="VAL")
			{
				texto.text = "POTS MILLORAR.";
			}
			playSoundFallo();

			break;
		case 2:
			if (idioma =="ES")
			{
				texto.text = "¡BIEN HECHO!";
			}
			if (idioma =="EN")
			{
				texto.text = "WELL DONE!";
			}
			if (idioma =="VAL")
			{
				texto.text = "BEN FET!";
			}
			playSoundExito();
			break;
		case 3:
			if (idioma =="ES")
			{
				texto.text = "¡INMEJORABLE!";
			}
			if (idioma =="EN")
			{
				texto.text = "GREAT!";
			}
			if (idioma =="VAL")
			{
				texto.text = "IMMILLORABLE!";
			}	
			playSoundExito();
			break;
		
		}

		texto.text = texto.text.ToUpper();
	}

	private void saveDB()
	{
		DBManager dbManager = new DBManager();

		RecordScore record = new RecordScore();
		record.UserID = GameState.Instance.ActiveUserID;
		record.Workbook = GameState.Instance.CurrentNotebookCode;
		record.Sheet = GameState.Instance.CurrentCard.FolderName;
		record.Stars = starts;
		record.Level = GameState.Instance.ActiveUserAge;

		dbManager.SaveRecordScore(record);

		Debug.Log("starts: " + starts);
	}

	/// <summary>
	/// saveDB and showWithStars run before selectLanguageImage raises starts, so a count of 0 is
	/// saved as 0. The stars coroutine runs alongside the four-second wait.
	/// </summary>
	public IEnumerator showExito()
	{
		Debug.Log(" showExito()");

		exitoPrefab.SetActive (true);
				
		if(GameState.Instance.SaveStars)
		{
			saveDB();
		}
		
		if (GameState.Instance.ShowStars) {
			StartCoroutine(showWithStars());
		}

		selectLanguageImage();

		yield return new WaitForSeconds(4);

		StartCoroutine(goToMainView());

		yield return 0;
	}

	private void playSoundExito()
	{
		Debug.Log(" playSoundExito()");

		audioSourceExito.Play ();
	}

	private void playSoundFallo()
	{
		Debug.Log(" playSoundFallo()");

		audioSourceFallo.Play ();
	}

	/// <summary>
	/// Stars appear 0.3 s apart. A count of 0 or 1 shows one star, and a count outside 0 to 3 shows
	/// none.
	/// </summary>
	IEnumerator showWithStars()
	{
		Debug.Log(" showWithStars()");

		int numStars = starts;
				
		switch (numStars) {
		case 0:
		case 1:
			yield return new WaitForSeconds(0.3f);
			StartCoroutine(enableEstrellaWithEffect(estrella1.GetComponent<tk2dSprite>(),0.5f));
			break;
		case 2:
			yield return new WaitForSeconds(0.3f);
			StartCoroutine(enableEstrellaWithEffect(estrella1.GetComponent<tk2dSprite>(),0.5f));
			yield return new WaitForSeconds(0.3f);
			StartCoroutine(enableEstrellaWithEffect(estrella2.GetComponent<tk2dSprite>(),0.5f));
			break;
		case 3:
			yield return new WaitForSeconds(0.3f);
			StartCoroutine(enableEstrellaWithEffect(estrella1.GetComponent<tk2dSprite>(),0.5f));
			yield return new WaitForSeconds(0.3f);
			StartCoroutine(enableEstrellaWithEffect(estrella2.GetComponent<tk2dSprite>(),0.5f));
			yield return new WaitForSeconds(0.3f);
			StartCoroutine(enableEstrellaWithEffect(estrella3.GetComponent<tk2dSprite>(),0.5f));
			break;
		}
		yield return null;
	}

	/// <summary>
	/// The delay argument is used as the tween's duration; each star scales up to 1 with an elastic
	/// ease.
	/// </summary>
	IEnumerator enableEstrellaWithEffect(tk2dSprite estrella,float delay)
	{
		iTween.ScaleTo(estrella.gameObject, iTween.Hash("x", 1f, "y", 1f,"z",1f, "time", delay,"easeType",iTween.EaseType.easeOutElastic));
		yield return null;
	}
}
