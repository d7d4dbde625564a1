/*
 * One answer box in a counting exercise. setNumber drops a number into it and records whether that
 * number passes, and corregir later colours it and marks it solved or frees it. Each frame it
 * reads the first touch, or the mouse as finger 10. Pressing an occupied, unsolved box lifts its
 * number out as a new draggable copy, which follows the pointer and is handed to
 * ContarScript.releaseNumber on release. The ocupied flag is shared between these paths, and
 * showError uses it to skip clearing a box that has been refilled.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ResultadoPrefabScript : MonoBehaviour {
    
	public int number;
	public int identifier; // cada cajita esta identificada por su posición
	public int numCells;

	public GameObject numeroGmaeObject;

	// Numero final puesto correctamente
	public bool solved;
	
	public AudioSource audioSourceDestroy;
    public ContarScript contarController;

    private int numberColocado;

    private Color rojo;
    private Color verde;

    public bool ocupied;

    private bool tocando;
    private bool resultPass;
    private bool vamosAMover;
    private GameObject numeroMovil;


    private int idSpriteLleno = 36;
    private int idSpriteVacio = 3;
    // Use this for initialization
    void Start () {

        rojo = new Color(252f / 255f, 96f / 255f, 96f / 255f, 1); ;
        verde = new Color(127f / 255f, 232f / 255f, 88f / 255f, 1);

    }

    /// <summary>
    /// The number's sprite is looked up by the number's decimal text, so 7 uses sprite "7".
    /// </summary>
    public void setNumber(bool result, int number)
    {
        resultPass = result;

        string idSpriteNumber = number.ToString();
        numeroGmaeObject.GetComponent<tk2dSprite>().SetSprite(idSpriteNumber);
        
		numeroGmaeObject.SetActive(true);
        
		ocupied = true;

        numberColocado = number;
        
		audioSourceDestroy.Play();
    }

    /// <summary>
    /// Returns true only for a passing number. A wrong one frees the box at once and clears it
    /// after 1 s, unless a new number has been placed in it by then.
    /// </summary>
    public bool corregir()
    {
        if (resultPass)
        {
            // Lo ha colocado bien
            GetComponent<tk2dSprite>().color = verde;
            
			solved = true;

            return true;
        }
        else
        {
            ocupied = false;
            GetComponent<tk2dSprite>().color = rojo;
            StartCoroutine(showError(1f));
        }

        return false;
    }

    /// <summary>
    /// After the delay, a box that is occupied again is left alone; otherwise the number is hidden
    /// and the box gets the same empty colour used when a number is lifted out.
    /// </summary>
    private IEnumerator showError(float delay)
    {
        yield return new WaitForSeconds(delay);
        if (ocupied)
            yield break;

        numeroGmaeObject.SetActive(false);

        GetComponent<tk2dSprite>().color = new Color((float)171f / 255f, (float)231f / 255f, (float)244f / 255f, 1);
    }


    /// <summary>
    /// Passes the dragged copy to the counting controller, which decides where it lands.
    /// </summary>
    IEnumerator release()
    {
        Debug.Log("Release");
        if(numeroMovil != null)
        {
            StartCoroutine(contarController.releaseNumber(numeroMovil));
        }

        yield return null; 
        
    }
	
	// Update is called once per frame
	void Update () {

        // Only the first touch is read. On a mouse press frame both Began and Moved fire, because
        // GetMouseButton is also true on that frame.
        if (Input.touchCount > 0)
        {
            HandleTouch(Input.touches[0].fingerId, Camera.main.ScreenToWorldPoint(Input.touches[0].position), Input.touches[0].phase);
        }
        else if (Input.touchCount == 0)
        {
            if (Input.GetMouseButtonDown(0))
            {
                HandleTouch(10, Camera.main.ScreenToWorldPoint(Input.mousePosition), TouchPhase.Began);

            }

            if (Input.GetMouseButton(0))
            {
                HandleTouch(10, Camera.main.ScreenToWorldPoint(Input.mousePosition), TouchPhase.Moved);

            }

            if (Input.GetMouseButtonUp(0))
            {
                HandleTouch(10, Camera.main.ScreenToWorldPoint(Input.mousePosition), TouchPhase.Ended);

            }
        }
	}

    /// <summary>
    /// Every box receives all input; only the box under the press sets vamosAMover, so only that
    /// box acts on later Moved and Ended phases.
    /// </summary>
    private void HandleTouch(int touchFingerId, Vector3 touchPosition, TouchPhase touchPhase)
    {
        switch (touchPhase)
        {

            case TouchPhase.Began:

                if (GetComponent<BoxCollider>().bounds.Contains(touchPosition) && solved == false && ocupied == true)
                {

                    // Clone prefab
                    numeroMovil = (GameObject)Instantiate(Resources.Load("Prefabs/Viewer/PrefabNumeroArrastreContar", typeof(GameObject)));

                    numeroMovil.GetComponent<PrefabNumeroArrastreContarScript>().showWithNumberAndPosition(numberColocado, gameObject.transform.position);

                    // Seguimos el dedo
                    vamosAMover = true;

                    contarController.playAudioDown();


                    // The box is emptied as soon as its number is picked up, so it can take a new
                    // number before the drag ends.
                    ocupied = false;
                    numeroGmaeObject.SetActive(false);
                    GetComponent<tk2dSprite>().color = new Color((float)171 / (float)255, (float)231 / (float)255, (float)244 / (float)255, 1);

                }

                break;

            case TouchPhase.Moved:

                // Mientras seguimos el dedo
                if (!vamosAMover)
                {
                    return;
                }

                // movemos la imagen arrastrada 
                numeroMovil.transform.position = new Vector2(touchPosition.x, touchPosition.y);

                break;

            case TouchPhase.Ended:

                if (!vamosAMover)
                {
                    return;
                }
                // Cleared before release so later Moved and Ended phases are ignored until a new
                // press starts a drag.
                vamosAMover = false;
                //Esperamos a ver si lo suelta sobre el arbol
                StartCoroutine(release());

                break;
        }

    }

    private void playSoundDestroy()
    {
        audioSourceDestroy.Play();
    }
	
}
