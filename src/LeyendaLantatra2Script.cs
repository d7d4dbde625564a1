/*
 * Fills a legend panel's labels with localized text and animates the panel in by scaling it from
 * zero to full size with iTween. Closing runs the reverse: it shrinks the panel, waits, and then
 * destroys the whole GameObject. Both animations last tiempoMov seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LeyendaLantatra2Script : MonoBehaviour
{

	public GameObject pestanyaEfecto;
	private float tiempoMov = .5f;
	public Text tituloTxt;
	public Text indexTxt;
	public Text pintarTxt;
	public Text metronomoTxt;
	public Text juegoTxt;
	public Text retrocederTxt;
	public Text zoomTxt;
	public Text avanzarTxt;
	public Text teoriaTxt;
	public Text mapaMuniTxt;
	public Text karaokeTxT;
	public Text radioTxt;
	public Text masTxt;
	public Text notasTxt;

	// Use this for initialization
	void Start ()
	{
		// Starting at zero scale lets the ScaleTo at the end of Start grow the panel to full size.
		pestanyaEfecto.transform.localScale = new Vector3 (0, 0, 0);
		indexTxt.text = Utilities.getLocalizedMessage ("indexTxt");
		pintarTxt.text = Utilities.getLocalizedMessage ("pintarTxt");
		metronomoTxt.text = Utilities.getLocalizedMessage ("metronomoTxt3");
		juegoTxt.text = Utilities.getLocalizedMessage ("juegoTxt3");
		retrocederTxt.text = Utilities.getLocalizedMessage ("retrocederTxt");
		zoomTxt.text = Utilities.getLocalizedMessage ("zoomTxt");
		avanzarTxt.text = Utilities.getLocalizedMessage ("avanzarTxt");
		teoriaTxt.text = Utilities.getLocalizedMessage ("teoriaTxt");
		tituloTxt.text = Utilities.getLocalizedMessage ("leyendaTxtLB");
		karaokeTxT.text = Utilities.getLocalizedMessage ("karaokeTxT");
		radioTxt.text = Utilities.getLocalizedMessage ("radioTxt");
		masTxt.text = Utilities.getLocalizedMessage ("masTxt");
		notasTxt.text = Utilities.getLocalizedMessage ("notasTxt");
		// Users with ActiveUserAge above 1 get the map label; age 1 or lower get the orchestra
		// text in the same field.
		if (GameState.Instance.ActiveUserAge > 1) {
			mapaMuniTxt.text = Utilities.getLocalizedMessage ("mapaMuniTxt");
		} else {
			mapaMuniTxt.text = Utilities.getLocalizedMessage ("orquestaTxt");
		}

		iTween.ScaleTo (pestanyaEfecto, iTween.Hash ("x", 1f, "y", 1f, "time", tiempoMov));
	}
	public void closeActivityLineat ()
	{
		// Runs as a coroutine because closing must wait for the shrink animation before destroying
		// the object.
		StartCoroutine (closeActivity ());
	}
	IEnumerator closeActivity ()
	{

		iTween.ScaleTo (pestanyaEfecto, iTween.Hash ("x", 0f, "y", 0f, "time", tiempoMov));
		// Waiting 0.2 s past the animation (0.7 s with the default 0.5) lets the shrink finish
		// before Destroy removes the panel.
		yield return new WaitForSeconds (tiempoMov + .2f);
		Destroy (gameObject);
	}

}
