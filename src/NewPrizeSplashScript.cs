/*
 * Shows a prize splash with a sound and switches its texts to Spanish when the default language is
 * ES. A click plays a closing sound, collapses the box and the background to zero scale, and
 * destroys the splash a quarter of a second later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class NewPrizeSplashScript : MonoBehaviour {

	public AudioSource audioSourceShow;
	public AudioSource audioSourceHide;

	public tk2dTextMesh txtTitle;
	public tk2dTextMesh txtDescription;
	public tk2dTextMesh txtDescription2;

	const string msgDescriptionEs = "Nueva prenda de ropa desbloqueada.";
	const string msgDescription2Es = "¡Corre a probártela!";
	const string msgTitleEs = "¡Nuevo premio!";

	// Use this for initialization
	void Start () {
		// Any other language keeps the texts already set on the text meshes.
		if (UtilitiesViewers.getDefaultLanguage().Equals("ES")) {
			txtDescription.text = msgDescriptionEs;
			txtDescription2.text = msgDescription2Es;
			txtTitle.text = msgTitleEs;
		}
		playShowSound ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	private void playShowSound() {
		audioSourceShow.Play();
	}


	private void playHideSound() {
		audioSourceHide.Play();
	}

	public void onClick() {
		playHideSound ();
		StartCoroutine( closeScreen ());
	}

	public IEnumerator closeScreen() {
		gameObject.transform.Find("sprCaja").transform.localScale = new Vector3 (0f, 0f, 0f);
		gameObject.transform.Find("backgroundLayer").transform.localScale = new Vector3 (0f, 0f, 0f);
		yield return new WaitForSeconds(0.25f);
		Destroy (gameObject);
	}
}
