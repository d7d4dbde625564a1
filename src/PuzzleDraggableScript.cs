/*
 * Handles one draggable puzzle piece: it places the piece at its stored start position, and on
 * release it tests whether the piece landed inside a free container on the current page. A correct
 * container counts a success, shows the container's substitute image and destroys the piece. A
 * wrong container or empty space counts a fail and plays a sound. Prefab, Draggable and
 * MainController must be set through their properties before use, and Start must have found the
 * viewer controller before onRelease runs. Containers already in PuzzleScript's used list are
 * never treated as targets.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using SQLite4Unity3d;

public class PuzzleDraggableScript : MonoBehaviour {
	
	/// <summary>
	/// Sorting-order ceiling; a picked-up piece is drawn at kZMax + 1 (11) so it sits above other
	/// sprites.
	/// </summary>
	private const int kZMax = 10;
	private const int kZStandard = 5;

	private const float kSizeScale = 1.0f;

	public tk2dSprite sustitucion;

    private GameObject prefab;
    private ElementDraggable draggable;
    private GameObject mainController;
	private ViewerController viewerController;
	private GameObject containerWhereDragged;
    
	/// <summary>
	/// Resets sprite and object scale to 1, then puts the prefab back at the start coordinates
	/// stored in the ElementDraggable data, z included.
	/// </summary>
	public void showDraggable()
	{
        tk2dSprite aux = prefab.GetComponent<tk2dSprite>();
		aux.scale = new Vector2(kSizeScale, kSizeScale);
		gameObject.transform.localScale = new Vector2 (kSizeScale, kSizeScale);

        prefab.transform.localPosition = new Vector3(draggable.PosInitialX, draggable.PosInitialY, draggable.PosInitialZ);
	}

	/// <summary>
	/// Unlike showDraggable, this overwrites the stored start position, so later returns to start
	/// use the new spot. Z is truncated to int when stored, so a z of 2.7 is saved as 2.
	/// </summary>
	public void showDraggableAtPosition(Vector3 position) 
	{
		tk2dSprite aux = prefab.GetComponent<tk2dSprite>();
		aux.scale = new Vector2(kSizeScale, kSizeScale);
		gameObject.transform.localScale = new Vector2 (kSizeScale, kSizeScale);		

		prefab.transform.localPosition = position;
        draggable.PosInitialX = position.x;
        draggable.PosInitialY = position.y;
        draggable.PosInitialZ = (int)position.z;
	}

	/// <summary>
	/// Tweens this object to the stored start coordinates over time seconds with an elastic
	/// ease-out, rather than jumping there like showDraggable.
	/// </summary>
	public void effectMoveToInitialPosition(float time){
        float x = draggable.PosInitialX;
        float y = draggable.PosInitialY;
        float z = draggable.PosInitialZ;

		iTween.MoveTo(gameObject, iTween.Hash("x", x, "y", y, "z",z, "time", time, "easeType", iTween.EaseType.easeOutElastic));
	}

	// Use this for initialization
	void Start () {

		// onRelease reads the current page through viewerController, so this object must exist in
		// the scene when the script starts.
		GameObject mainControllerAux = GameObject.Find("SeleccionArrastreController");
        viewerController = mainControllerAux.GetComponent<ViewerController>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// On pick-up, raises the piece above everything else in sorting order and pulls it to z = -4
    /// so it draws in front while dragged.
    /// </summary>
    public void onDown()
    {
        gameObject.transform.localScale = new Vector2(kSizeScale, kSizeScale);
        gameObject.GetComponent<tk2dSprite>().SortingOrder = kZMax + 1;
        gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -4f);
    }

    public void onRelease()
    {
        Debug.Log("onRelease...");

        // Release logic runs only while the tk2d drag item is enabled; otherwise nothing is
        // counted.
        if(prefab.GetComponent<tk2dUIDragItem>().enabled == true)
        {
            bool isRight = false;
            bool isError = false;

            List<GameObject> listContainersPrefabs = viewerController.getCurrentPage().ListContainersPrefabs;

            // The loop stops at the first container that contains the piece's position: a correct
            // one returns, a wrong one breaks, so a release is judged against one container at
            // most.
            foreach (GameObject containerPrefab in listContainersPrefabs)
            {
                if (checkForContainer(containerPrefab))
                {
                    // Stored so checkForRightContainerWithErrorEnabled can check this container
                    // later.
                    containerWhereDragged = containerPrefab;
                    
                    //Mostramos dónde ha aterrizado el draggable
                    StartCoroutine(movedToRightContainer(containerPrefab));

                    if (checkForRightContainer(containerPrefab))
                    {
                        isRight = true;
                        viewerController.getCurrentPage().SuccessCounter = viewerController.getCurrentPage().SuccessCounter + 1;
                        Debug.Log("puzzleAux.SuccessCounter: " + viewerController.getCurrentPage().SuccessCounter);

                        containerPrefab.GetComponent<ContainerScript>().showSustitucionImage();
			            // The piece is destroyed at once; the success sound is then played through
			            // the main controller.
			            DestroyImmediate(gameObject);

			            mainController.GetComponent<PuzzleScript>().playAudioSuccess();
                        return;
                    }
                    else
                    {
                        Debug.Log("Esta en un contenedor y NOOO es el que toca");
                        isError = true;
                        break;
                    }
                }
            }

			// Fallo en algun sitio
			if(isRight == false)
			{
				Debug.Log("Fallo!!!");
				gameObject.transform.localScale = new Vector2(kSizeScale, kSizeScale);
            	gameObject.GetComponent<tk2dSprite>().SortingOrder = kZMax + 1;
            	gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -4f);

				if(isError)
				{
					mainController.GetComponent<PuzzleScript>().playAudioFail();
				}
				else
				{
					mainController.GetComponent<PuzzleScript>().playAudioBounce();
				}

				mainController.GetComponent<PuzzleScript>().Fails = mainController.GetComponent<PuzzleScript>().Fails + 1;
			}
        }
    }

    /// <summary>
    /// Chooses where a landed piece goes: nowhere if the card makes elements disappear, its stored
    /// final position if one is set, otherwise the container's local position. The move happens
    /// before the 0.15 s wait.
    /// </summary>
    IEnumerator movedToRightContainer(GameObject container)
    {
        if(mainController.GetComponent<PuzzleScript>().Card.DisapearDraggableElement)
        {
            // Do Nothing
        }
        else if (hasFinalPosition())
        {
            moveToFinalPosition();
        }
        else
        {
            moveToPosition(container.transform.localPosition);
        }
        
        yield return new WaitForSeconds(0.15f);
    }

    private void moveToFinalPosition()
    {
        prefab.transform.localPosition = new Vector3(draggable.PosFinalX, draggable.PosFinalY, draggable.PosFinalZ);
    }

    /// <summary>
    /// A final position of exactly (0, 0, 0) counts as "none set"; any non-zero axis counts as set.
    /// </summary>
    private bool hasFinalPosition()
    {
        if (draggable.PosFinalX == 0 && draggable.PosFinalY == 0 && draggable.PosFinalZ == 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    private void moveToInitialPosition()
    {
        prefab.transform.localPosition = new Vector3(draggable.PosInitialX, draggable.PosInitialY, draggable.PosInitialZ);
    }

    private void moveToPosition(Vector3 pos)
    {
        prefab.transform.localPosition = pos;
    }

	/// <summary>
	/// Hit test: the piece's world position must lie inside the container's untrimmed sprite bounds
	/// centred on the container, edges included. For a container at x = 100 with width 40, x from
	/// 80 to 120 passes. A hit on a container already in the used list returns false.
	/// </summary>
	private bool checkForContainer(GameObject containerPrefab)
	{
		tk2dSprite containerPrefabAux = containerPrefab.GetComponent<tk2dSprite>();

		string idCont = containerPrefab.GetComponent<ContainerScript>().Container.Id;

		float minPosX = containerPrefab.transform.position.x - (containerPrefabAux.GetUntrimmedBounds().size.x / 2.0f); // Izquierda
		float maxPosX = containerPrefab.transform.position.x + (containerPrefabAux.GetUntrimmedBounds().size.x / 2.0f); // Derecha
		float maxPosY = containerPrefab.transform.position.y + (containerPrefabAux.GetUntrimmedBounds().size.y / 2.0f); // Arriba
		float minPosY = containerPrefab.transform.position.y - (containerPrefabAux.GetUntrimmedBounds().size.y / 2.0f); // Abajo

		if(prefab.transform.position.x <= maxPosX)
		{
            if (prefab.transform.position.x >= minPosX)
            {
                if (prefab.transform.position.y <= maxPosY)
                {
                    if (prefab.transform.position.y >= minPosY)
                    {
                        /** Comprobar que este container no esta ya en la lista de containers usados */
                        foreach (GameObject container in mainController.GetComponent<PuzzleScript>().getListContainersUsed())
                        {
                            if (container == containerPrefab)
                            {
                                return false;
                            }
                        }

                        return true;
                    }
                }
            }
        }

        return false;
	}

	/// <summary>
	/// Correct when the container's Id matches any of the ids listed for this draggable; the first
	/// match returns true, and an empty list always gives false.
	/// </summary>
	private bool checkForRightContainer(GameObject containerPrefab)
	{
		Debug.Log("checkForRightContainer, dragable container: " + containerPrefab.GetComponent<ContainerScript>().Container.Id
				+ ", lista de este: " + draggable.ListContainersIds.Count);
		
		// Recorremos los containers que tienen asociado ese elemento draggable
		foreach(string idcont in draggable.ListContainersIds)
		{
			Debug.Log("dragable container: " + containerPrefab.GetComponent<ContainerScript>().Container.Id
				+ ", lista de este: " +  draggable.ListContainersIds);
			// Si este draggable pertenece a uno de estos 
			if(idcont.Equals(containerPrefab.GetComponent<ContainerScript>().Container.Id))
			{
				Debug.Log("Soltado en el contenedor correcto!!!");
				return true;				
			}
			Debug.Log("Soltado en el contenedor incorrecto: " + idcont + ", cont id " 
					+ containerPrefab.GetComponent<ContainerScript>().Container.Id);
		}
		return false;
	}
    /// <summary>
    /// Same id test, run on the container recorded by the last release, so it needs onRelease to
    /// have landed on a container first.
    /// </summary>
    public bool checkForRightContainerWithErrorEnabled()
    {
        // Recorremos los containers que tienen asociado ese elemento draggable
        foreach (string idcont in draggable.ListContainersIds)
        {
            if (idcont.Equals(containerWhereDragged.GetComponent<ContainerScript>().Container.Id))
            {
               return true;
            }
        }
        return false;
    }

    #region Setter Getter
    /// <summary>
    /// Drag target; its position, sprite and drag item are what the methods above read and move.
    /// </summary>
    public GameObject Prefab
    {
        get
        {
            return prefab;
        }

        set
        {
            prefab = value;
        }
    }

    public ElementDraggable Draggable
    {
        get
        {
            return draggable;
        }

        set
        {
            draggable = value;
        }
    }

    /// <summary>
    /// Object holding the PuzzleScript used for sounds, fail counts and the used-container list.
    /// </summary>
    public GameObject MainController
    {
        get
        {
            return mainController;
        }

        set
        {
            mainController = value;
        }
    }

    public GameObject ContainerWhereDragged
    {
        get
        {
            return containerWhereDragged;
        }

        set
        {
            containerWhereDragged = value;
        }
    }
    #endregion
}
