/*
 * Fades a full-screen sprite's alpha to cover and uncover scene changes, with a box collider
 * blocking taps while it is shown. The goToScene variants fade to opaque over fadeTime and then
 * load the scene asynchronously. goToSceneGame starts the load before fading. When the new level
 * loads, OnLevelWasLoaded fades back to transparent. Update moves alpha each frame while canFade
 * is set and disables the collider once alpha reaches 0 or 1.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.SceneManagement;

public class FadeScript : MonoBehaviour {
	
	public tk2dTiledSprite fadeSprite;
	private bool canFade = false;
	/// <summary>
	/// Stops a second transition from starting. It is cleared when the next level loads.
	/// </summary>
	private bool moving = false;
	private int zOrder = -1000;
	private float alpha = 1.0f;
	private int fadeDir = 1;
	private float fadeTime = 0.5f;
	
	// Use this for initialization
	void Start () {
		gameObject.GetComponent<BoxCollider> ().enabled = true;
		fadeSprite.color = new Color(fadeSprite.color.r, fadeSprite.color.g, fadeSprite.color.b, 1f);
		gameObject.GetComponent<tk2dCameraAnchor> ().AnchorCamera = GameObject.Find ("MainCamera").gameObject.GetComponent<Camera> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (canFade) {
			// With fadeTime 0.5, a direction of 1 raises alpha by twice deltaTime per frame, so a
			// full fade takes half a second. A direction of -1 lowers it.
			alpha += fadeDir * (Time.deltaTime / fadeTime);
			alpha = Mathf.Clamp01(alpha);
			
			fadeSprite.color = new Color(fadeSprite.color.r, fadeSprite.color.g, fadeSprite.color.b, alpha);
			
			if (fadeSprite.color.a <= 0 || fadeSprite.color.a >= 1) {
				canFade = false;
				gameObject.GetComponent<BoxCollider> ().enabled = false;

			}
		}
	}
	public void beginFade(int direction) {
		fadeDir = direction;
		canFade = true;
		// Taps stay blocked for the whole fade, until Update turns the collider off at its end.
		gameObject.GetComponent<BoxCollider> ().enabled = true;
	}
	
	public IEnumerator goToScene(string sceneName) {
		if (moving) yield break;
		
		moving = true;
		alpha = 0f;
		beginFade(1);
		yield return new WaitForSeconds(fadeTime);
        
		SceneManager.LoadSceneAsync(sceneName);
	}
	/**
	 * Cargar primero el siguiente escenario y luego en enmascarar
	 **/ 
	public IEnumerator goToSceneGame(string sceneName) {
		if (moving) yield break;
		
		SceneManager.LoadSceneAsync(sceneName);
		moving = true;
		alpha = 0f;
		beginFade(1);
		yield return new WaitForSeconds(fadeTime);
	}
	
	public IEnumerator goToScene(string sceneName, AudioSource sonido) {
		if (moving) yield break;
		
		alpha = 0f;
		beginFade(1);
		yield return new WaitForSeconds(fadeTime);
		
		SceneManager.LoadSceneAsync(sceneName,LoadSceneMode.Single);
	}

	void OnLevelWasLoaded() {
		moving = false;
		alpha = 1.0f;
		beginFade(-1);
	}
}
