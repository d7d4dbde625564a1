using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using System;


public class LoadingSceneScript : MonoBehaviour
{
	
	// UI text
	public Text loadingTxt;
	public GameObject spinner;

	

	/// <summary>
	/// Inicio de la aplicación
	/// </summary>
	private void Start ()
	{

		UnityEngine.Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// A 300 s linear loop per half turn keeps the spinner moving slowly for as long as loading
		// lasts.
		iTween.RotateBy(spinner, iTween.Hash("z",-180f,"time",300f,"easetype", "linear", "looptype", iTween.LoopType.loop));
		StartCoroutine (loadAll());

	}


	IEnumerator loadAll(){

		tk2dSystem.CurrentPlatform = "2x";
		DBManager managerDB = new DBManager ();
		// Tables and seed rows must exist before the language and active player are read below.
		yield return StartCoroutine (managerDB.CreateDatabase());

		// -1 matches no unit, so the first index visit always counts as a unit change.
		GameState.Instance.ActiveUserUnit = -1; // -1 para que cuando acceda por primera vez desde el indice se cumpla esta condicion
		GameState.Instance.ActiveUserAge = 3; //Por defecto edad 3
		GameState.Instance.HasInternet = false; //Por defecto = false
		GameState.Instance.ActiveUserLanguaje = managerDB.getLanguaje();
		// Relies on CreateDatabase having seeded ActiveUser; an empty table would make this throw.
		GameState.Instance.ActiveUserID = managerDB.GetActiveUserFromBD().identifier;
		GameState.Instance.SaveStars = true; //si lo ponemos a false no almacena los registros.
		GameState.Instance.ShowStars = true;
		Debug.Log ("Consuktamos si hay internet "+GameState.Instance.ActiveUserLanguaje);

		loadingTxt.text = Utilities.getLocalizedMessage("loading");
				
		StartCoroutine(checkInternetConnection( (bool isConnected) => {

			if(isConnected){
				GameState.Instance.HasInternet =true; 
			}

			// The next scene loads whether or not the check succeeded; only HasInternet differs.
			SceneManager.LoadScene("AgeSelectorScene");

		}));



	}


	/// <summary>
	/// Any request error, including no network, reports false.
	/// </summary>
	private IEnumerator checkInternetConnection(Action<bool> action){
		WWW www = new WWW("https://google.com");
		yield return www;
		if (www.error != null) {
			
			action(false);
			
		} else {
			action(true);
		}
	}
}
