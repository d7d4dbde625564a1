/*
 * Runs one page-based "select in order" activity. When shown, each page's touchable pieces are
 * shuffled and, unless they are images, laid out in rows. The player must tap the pieces in
 * ascending OrderSolution. Each correct tap removes the piece from the page's touchable list and
 * animates it into an answer row that starts to the right of the page's first static. Wrong taps
 * and taps on pieces whose OrderSolution is -1 add to that page's Fails. The Fails of all pages
 * are then turned into a 0–3 star rating for the success splash.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SeleccionOrdenadoScript : ViewerController{

    private const int kPagesToShow = 0;
    private int zOrder;
	private int fails;
	public tk2dSprite sprBackground;
    /// <summary>
    /// Next free x in the answer row (the left edge for the next correct piece), with y and z taken
    /// from the first static.
    /// </summary>
    private Vector3 lastPosition;
    /// <summary>
    /// Start of the answer row; its y moves down each time the row wraps.
    /// </summary>
    private Vector3 firstPosition;
	private int index;
	List<Vector3> listAvailablePositions = new List<Vector3>();
	List<GameObject> listContainersUsed = new List<GameObject>();
	List<GameObject> listPlaceHoldersSprites = new List<GameObject>();
    private Element elementAutoSound;
    private int maxFailsFor3Stars;

    /// <summary>
    /// calculateMaxFails reads the SuccessGoals values already stored on each page.
    /// </summary>
    void Start(){
        initCard();
        initPages();
        counterPrefab.SetActive(false);
        counterPrefab = null;
        calculateMaxFails();
        showInfoBox();
    }

    /// <summary>
    /// While the success splash is showing, the base per-frame logic is skipped entirely.
    /// </summary>
    public override void Update () {
		if(SuccessSplashShowing)
            return;
        base.Update ();
	}
		
    /// <summary>
    /// This counter is separate from the per-page Fails that calculateStars adds up.
    /// </summary>
    public 	int Fails {
		get {
			return fails;
		}
		set {
			fails = value;
		}
	}

    /// <summary>
    /// Returns 0 for card types other than "Puzzle" and "Arrastre". With consumable draggables,
    /// only draggables that list at least one container id count as goals.
    /// </summary>
    public int getNumGoals(Page itemPagina) {   //puzle seleccion en orden
        int itemsInPage = 0;
        if (card.Type.Equals("Puzzle"))
            itemsInPage = itemPagina.ListContainersPrefabs.Count;

        if (card.Type.Equals("Arrastre")) {
            if (card.DraggablesConsumibles) {   // al arrastrar, se pueden consumibles ?
                foreach (GameObject draggable in itemPagina.ListDraggablesPrefabs) {
                    if(draggable.GetComponent<DraggableScript>().Draggable.ListContainersIds.Count > 0)
                        itemsInPage ++;
                }
            }
            else
                itemsInPage = itemPagina.ListContainersPrefabs.Count;
        }
        return itemsInPage;
	}

    #region private methods 
    /// <summary>
    /// Needs at least one static and one position prefab on the page, because both are read at
    /// index 0. lastPosition must be set before any correct tap, and firstPosition before
    /// showTouchables, which starts its first row at firstPosition.x.
    /// </summary>
    protected override void showElements() {
        listAvailablePositions.Clear();
        showBackground();
        showButtons();
        showStatics();
        // x is the first static's right edge (centre plus half its collider width) plus PaddingX.
        lastPosition = new Vector3(
            card.PaddingX + currentPage.ListStaticsPrefabs[0].GetComponent<StaticScript>().Prefab.transform.position.x + currentPage.ListStaticsPrefabs[0].GetComponent<StaticScript>().Prefab.GetComponent<BoxCollider>().size.x * 0.5f,
            currentPage.ListStaticsPrefabs[0].GetComponent<StaticScript>().Prefab.transform.localPosition.y,
            currentPage.ListStaticsPrefabs[0].GetComponent<StaticScript>().Prefab.transform.localPosition.z);

		firstPosition = new Vector3(
			currentPage.ListPositionsPrefabs[0].GetComponent<PositionScript>().Position.PosInitialX - card.PaddingX, 
			currentPage.ListPositionsPrefabs[0].GetComponent<PositionScript>().Position.PosInitialY, 
			currentPage.ListPositionsPrefabs[0].GetComponent<PositionScript>().Position.PosInitialZ);
        showTouchables();
	}

    /// <summary>
    /// Adds to maxFailsFor3Stars without resetting it. Example: SuccessGoals 7 gives (int)1.4 = 1;
    /// SuccessGoals 4 gives 0, which is raised to 1 if the page has more than 3 draggables.
    /// </summary>
    private void calculateMaxFails() {
        // maximo de fallos (para 3 estrellas) = 20% de la página en piezas a ordenar, sumado para todas las páginas
        int currentFails = 0;
        foreach (Page pagina in listPages) {
            currentFails = (int)(pagina.SuccessGoals * 0.2f);
            if(currentFails == 0 && pagina.ListDraggablesPrefabs.Count > 3)
                currentFails = 1;   //al menos 1 fallo en los casos de las que en 20 % es 0 
            maxFailsFor3Stars += currentFails;
        }
    }
    /// <summary>
    /// With maxFailsFor3Stars = 2: 2 fails gives 3 stars, 4 gives 2, 6 gives 1 (limit 4*1.5), 7
    /// gives 0. With a limit of 0 on 3 pages: 0 fails gives 3 stars, 1–3 give 2, 4 gives 1, 5 gives
    /// 0.
    /// </summary>
    private int calculateStars() {  // rango estrellas: [0 , 3]
        int currentFails = 0;
        foreach (Page pagina in listPages) {
            currentFails += pagina.Fails;   //Fails guardados en cada página
        }
        if(currentFails <= maxFailsFor3Stars) {
            stars = 3;
            return stars;
        }
        int minFailsForNextLevel = maxFailsFor3Stars*2;
        if(minFailsForNextLevel == 0)
            minFailsForNextLevel = listPages.Count;

        if(currentFails <= minFailsForNextLevel ){
            stars = 2;
            return stars;
        }

        if(currentFails <= (minFailsForNextLevel * 1.5f) ){
            stars = 1;
            return stars;
        }
        
        stars = 0;
        return stars;
    }
    protected override void showExitoSplash(){
        StartCoroutine(showExitoSplashWithStarsAndDelay(calculateStars(),1.5f));
    }
        

	private void showBackground() {
		// The sprite is drawn at sorting order -1 so that it stays behind the page elements.
		if (card.ImageBackGround.Length > 0) {
			sprBackground.SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(card.ImageBackGround));
			sprBackground.SortingOrder = -1;
			sprBackground.GetComponent<MeshRenderer> ().enabled = true;
		}
	}


	private void showStatics() {
		foreach (GameObject prefabStatic in currentPage.ListStaticsPrefabs) {
			prefabStatic.GetComponent<StaticScript>().showStatics();
			// zOrder ends up holding the sorting order of the last static shown.
			zOrder = prefabStatic.GetComponent<tk2dSprite>().SortingOrder;
		}
	}


	private void showTouchables() {	
		float posX = firstPosition.x;
		float maxSize = 0f; 
        foreach (GameObject prefabTouchable in currentPage.ListTouchablesPrefabs) {	
			prefabTouchable.GetComponent<TouchableScript>().showTouchable();
			zOrder = prefabTouchable.GetComponent<tk2dBaseSprite>().SortingOrder;
		}

        // los tocables se disponen de forma irregular
        List<GameObject> originalList = new List<GameObject>(currentPage.ListTouchablesPrefabs);
        List<GameObject> listIrregular = new List<GameObject>();
        int aleatorio;
        do{
            aleatorio = UnityEngine.Random.Range(0, originalList.Count);
            listIrregular.Add(originalList[aleatorio]);
            originalList.RemoveRange(aleatorio,1);
        }while(originalList.Count > 0);
		int success = 0;
        float lastY = 0f;
        foreach (GameObject touchable in listIrregular) {
			// Every piece with an OrderSolution of -1 or less is a distractor and is not counted
			// as a goal.
			if (touchable.GetComponent<TouchableScript> ().Touchable.OrderSolution > -1)
				success++;
            
            if (!card.SonImagenes) {
                // When a piece would pass RowSize, it and the pieces after it move down by a
                // further piece height plus PaddingY, and posX resets to 0.
                if ((touchable.GetComponent<BoxCollider>().size.x + posX + card.PaddingX) > card.RowSize + card.PaddingX) {
                    lastY += touchable.GetComponent<BoxCollider>().size.y + card.PaddingY;
                    maxSize = touchable.GetComponent<BoxCollider>().size.x + posX + card.PaddingX;
                    posX = 0;
                } 
            
                // The piece is centred half its width past posX + PaddingX. Example: posX 0,
                // PaddingX 10, width 100 gives centre 60 and the next posX 110.
                touchable.transform.position = new Vector3 (
                    touchable.GetComponent<BoxCollider>().size.x * 0.5f + posX + card.PaddingX,
                    touchable.transform.position.y - lastY,
                    touchable.transform.position.z);
                posX = touchable.transform.position.x + touchable.GetComponent<BoxCollider>().size.x * 0.5f;
            }
                
		}
		if (maxSize == 0f)
			maxSize = posX;
        // Later used as the per-page base for the 20% fail allowance.
        currentPage.SuccessGoals = success;
	}

	private void showButtons() {
        foreach (GameObject buttonPrefab in currentPage.ListButtonsPrefabs) {
            buttonPrefab.GetComponent<ButtonScript>().MainController = controller;
            buttonPrefab.GetComponent<ButtonScript>().showButton();
            // If several buttons have auto sound for the active language, the last one wins.
            if (buttonPrefab.GetComponent<ButtonScript>().Button.AutoSound.ContainsKey(GameState.Instance.ActiveUserLanguaje)) {
                elementAutoSound = buttonPrefab.GetComponent<ButtonScript>().Button;
            }
		}
	}




	/// <summary>
	/// Does all its work on the first step and yields nothing, so it only runs when it is
	/// enumerated, for example by StartCoroutine.
	/// </summary>
	public IEnumerator selectedIsCorrect(GameObject touchable) {
		if (touchable.GetComponent<TouchableScript>().Touchable.OrderSolution == -1) {
			playAudioFail();
            currentPage.Fails ++;
			iTween.ShakeScale(touchable, iTween.Hash("x", 0.8f, "y", 0.8f, "easetype", iTween.EaseType.easeOutElastic, "time", 0.5f));
		}else{
			bool correct = true;
            Debug.Log("Tocables: "+ currentPage.ListTouchablesPrefabs.Count + ", firstPosition.x: " + firstPosition.x );
			// A tap is correct only if no remaining touchable has a smaller non -1 OrderSolution.
			// Correct pieces are removed, so this means the tapped piece is the lowest one left.
			// Example: with 0, 1 and 2 remaining, tapping 1 fails.
			foreach (GameObject prefab in currentPage.ListTouchablesPrefabs) {
					Debug.Log ("Paso: " + touchable.GetComponent<TouchableScript>().Touchable.OrderSolution + ", prefa: " + prefab.GetComponent<TouchableScript> ().Touchable.OrderSolution);
				if ((prefab.GetComponent<TouchableScript>().Touchable.OrderSolution < touchable.GetComponent<TouchableScript>().Touchable.OrderSolution) 
					                                                                                   && prefab.GetComponent<TouchableScript>().Touchable.OrderSolution != -1) {
					correct = false;
					Debug.Log ("Error");
				}
			}
			if (correct) {
				playAudioSuccess();
                currentPage.ListTouchablesPrefabs.Remove(touchable);
                currentPage.SuccessCounter ++;
				// Wrap test for the answer row. The row moves down by the piece height plus
				// PaddingY, and x restarts 64 to the left of firstPosition.x.
				if (lastPosition.x + touchable.GetComponent<BoxCollider>().size.x > 64 + card.RowSize) {
					firstPosition.y = firstPosition.y - (touchable.GetComponent<BoxCollider>().size.y + card.PaddingY);
					lastPosition.x = firstPosition.x - 64;
				} 
				iTween.MoveTo (touchable, iTween.Hash ("x", lastPosition.x + touchable.GetComponent<BoxCollider> ().size.x * 0.5f, 
					"y", firstPosition.y, "easetype", iTween.EaseType.easeOutElastic, "time", 0.5f));
				// Advances the row past this piece plus PaddingX so that the next correct piece
				// sits after it.
				lastPosition = new Vector3(lastPosition.x + touchable.GetComponent<BoxCollider>().size.x  + card.PaddingX, 
					firstPosition.y, lastPosition.z);
				// Disabling the collider stops the placed piece from being tapped again.
				touchable.GetComponent<BoxCollider>().enabled = false;
			}else {
				playAudioFail();
				currentPage.Fails ++;
				iTween.ShakeScale(touchable, iTween.Hash("x", 0.8f, "y", 0.8f, "easetype", iTween.EaseType.easeOutElastic, "time", 0.5f));
			}
		}
		yield break;
	}

	/// <summary>
	/// Returns the live list, not a copy.
	/// </summary>
	public List<GameObject> getListContainersUsed(){
		return listContainersUsed;
	}

    #endregion

    #region delegates

    /// <summary>
    /// Passes null because clickInfoBox does not use its item argument.
    /// </summary>
    public void clickInfoBoxNew(){
        clickInfoBox (null);
    }

    public void clickInfoBox(tk2dUIItem item) {
        // The auto sound starts only after the info box is closed.
        hideInfoBox();
        checkElementsAutoSound();
    }

    #endregion
    private void checkElementsAutoSound() {
		// Set by showButtons only when a button has auto sound for the active user language.
		if (elementAutoSound != null)
            StartCoroutine(loadSoundType(elementAutoSound,elementAutoSound.AutoSound));
    }
    public void playAudioSuccess(){
        Debug.Log("playAudioSuccess...");
        audioSourceSuccess.Play();
    }
    public void playAudioFail(){
        Debug.Log("playAudioFail...");
        audioSourceFail.Play();
    }
    public void playAudioBounce(){
        Debug.Log("playAudioBounce...");
        audioSourceBounce.Play();
    }
}
