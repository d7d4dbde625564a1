/*
 * Runs a drag-and-drop exercise, in either drag ("Arrastre") or puzzle mode, on top of
 * ViewerController. For each page, showElements works out the page's goal count, clears the
 * shuffle positions, and then shows the background, containers, buttons, statics and draggables in
 * that order. Draggables are either all shown, optionally shuffled among their own starting spots,
 * or shown as a carousel where the shared index picks the one visible piece. The selectedIsCorrect
 * coroutine handles each drop: a correct drop raises the page's SuccessCounter, and a wrong drop
 * onto a container raises its Fails. calculateStars later turns the fail totals across all pages
 * into a 0–3 star score for the success splash.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class SeleccionArrastreScript : ViewerController
{

    #region VARIABLES PUBLICAS

    //Prefab correspondiente al sprite de fondo según el archivo de ejercicio .XML 
    public tk2dSprite sprBackground;


    #endregion

    #region VARIABLES PRIVADAS 

    private const int kPagesToShow = 0;

    public int Fails { get => fails; set => fails = value; }

    /// <summary>
    /// Holds the last button on the page whose AutoSound map has an entry for the active user
    /// language; it is played when the info box is closed.
    /// </summary>
    Element elementAutoSound;

    /// <summary>
    /// Overwritten with each container's and static's sorting order, so it ends up holding the
    /// order of the last one shown.
    /// </summary>
    private int zOrder = 0;
    private int fails = 0;
    /// <summary>
    /// Starts at 0 and is only ever increased, by calculateMaxFails, which adds each page's
    /// allowance.
    /// </summary>
    private int maxFailsFor3Stars;
 
    /// <summary>
    /// Filled by createDraggable with each draggable's initial position and emptied by the random
    /// shuffle, which removes each spot as it hands it out.
    /// </summary>
    private List<Vector3> listAvailablePositions = new List<Vector3>();
    private List<GameObject> listContainersUsed = new List<GameObject>();

#endregion

    private List<GameObject> listPlaceHoldersSprites = new List<GameObject>();

    /// <summary>
    /// Position of the visible draggable in carousel mode; showDraggables, nextDraggable and
    /// previousDraggable all read and change it.
    /// </summary>
    int index = 0;
 
    void Start()
    {
       // calculateMaxFails walks listPages and reads each page's SuccessGoals, so it runs after
       // the card and pages are set up.
       initCard();

        initPages();

        //No hace falta tenerlo en el ámbito global
        counterPrefab.SetActive(false);
        counterPrefab = null;
        calculateMaxFails();

        showInfoBox();
    }



    public override void Update()
    {
        // While the success splash is showing, the base per-frame processing is skipped entirely.
        if (SuccessSplashShowing) return;
        base.Update();
    }


    /// <summary>
    /// Puzzle counts one goal per container of the current page. Arrastre with consumable
    /// draggables counts only the draggables that list at least one target container; for example,
    /// 5 draggables, 2 of them with empty lists, gives 3. Arrastre without consumables counts
    /// containers. Any other type gives 0.
    /// </summary>
    public int getNumGoals(Page itemPagina)
    {
        int goals = 0;

        if (card.Type.Equals("Puzzle")) goals = currentPage.ListContainersPrefabs.Count;
        if (card.Type.Equals("Arrastre"))
        {
            if (card.DraggablesConsumibles)
            {
                foreach (GameObject draggable in itemPagina.ListDraggablesPrefabs)
                {
                    if (draggable.GetComponent<DraggableScript>().Draggable.ListContainersIds.Count > 0)
                    {

                        goals++;
                    }
                }
            }
            else
            {
                goals = itemPagina.ListContainersPrefabs.Count;


            }

        }

        return goals;
    }




    protected override void showElements()
    {

        // The goal count is set before anything is shown, so it is ready before drops start adding
        // to SuccessCounter.
        currentPage.SuccessGoals = getNumGoals(currentPage);
        // Positions are collected again by createDraggable for this page, so they must be cleared
        // first or earlier pages' spots would be handed out in the shuffle.
        listAvailablePositions.Clear();
        showBackground();
        showContainers();
        showButtons();
        showStatics();
        showDraggables();
    }


    private void showBackground()
    {
        // The background is set only when the card names an image. The extension is stripped to
        // match the sprite name in the collection, and sorting order -1 draws it behind everything
        // else.
        if (card.ImageBackGround.Length > 0)
        {
            sprBackground.SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(card.ImageBackGround));
            sprBackground.SortingOrder = -1;
            sprBackground.GetComponent<MeshRenderer>().enabled = true;
        }

    }



    /// <summary>
    /// Wires the draggable to the controller and places it at its initial X/Y with z 0. The same
    /// point is recorded as a slot for the shuffle. The label is shown only when the label list
    /// exists and is not empty.
    /// </summary>
    private void createDraggable(GameObject prefab)
    {
        prefab.GetComponent<DraggableScript>().MainController = controller;

        Vector3 posInit = new Vector3(prefab.GetComponent<DraggableScript>().Draggable.PosInitialX, prefab.GetComponent<DraggableScript>().Draggable.PosInitialY, 0);
        listAvailablePositions.Add(posInit);
        prefab.transform.localPosition = posInit;
        prefab.GetComponent<DraggableScript>().showDraggable();

        if(prefab.GetComponent<DraggableScript>().Draggable.Label != null)
        if (prefab.GetComponent<DraggableScript>().Draggable.Label.Count > 0)
        {
            prefab.GetComponent<DraggableScript>().showLabel();
        }
    }

    private void showDraggables()
    {
        // In carousel mode, every draggable is created and then hidden, and one chosen at random
        // is made visible.
        if (card.DraggablesCarousel)
        {

            foreach (GameObject prefab in currentPage.ListDraggablesPrefabs)
            {
                createDraggable(prefab);
                prefab.SetActive(false);
            }

            // Random.Range with int arguments excludes the maximum, so any draggable can be the
            // first one shown.
            index = UnityEngine.Random.Range(0, currentPage.ListDraggablesPrefabs.Count);
            GameObject prefabSelected = currentPage.ListDraggablesPrefabs[index];
            prefabSelected.SetActive(true);
        }
        else
        {


            foreach (GameObject prefab in currentPage.ListDraggablesPrefabs)
            {
                createDraggable(prefab);
            }

            // Puzzle cards are always shuffled, even when DraggableRandom is false.
            if (card.DraggableRandom || card.Type.Equals("Puzzle"))
            {
                showDraggablesAtRandomPositionsAtPage(currentPage);
            }

        }
    }

    private void showContainers()
    {
        foreach (GameObject prefab in currentPage.ListContainersPrefabs)
        {
            prefab.GetComponent<ContainerScript>().showContainer();
            zOrder = prefab.GetComponent<tk2dSprite>().SortingOrder;
        }
    }

    private void showStatics()
    {
        foreach (GameObject prefab in currentPage.ListStaticsPrefabs)
        {
            prefab.GetComponent<StaticScript>().showStatics();
            zOrder = prefab.GetComponent<tk2dSprite>().SortingOrder;
        }
    }

    private void showButtons()
    {

        foreach (GameObject prefab in currentPage.ListButtonsPrefabs)
        {
            prefab.GetComponent<ButtonScript>().MainController = controller;
            prefab.GetComponent<ButtonScript>().showButton();


            // If several buttons have a sound for the language, the last one in the list wins.
            if (prefab.GetComponent<ButtonScript>().Button.AutoSound.ContainsKey(GameState.Instance.ActiveUserLanguaje))
            {
                elementAutoSound = prefab.GetComponent<ButtonScript>().Button;
            }

        }
    }



    /// <summary>
    /// Hides the current piece unless it already sits on a container, so placed pieces stay
    /// visible, then advances with wrap-around. With 4 draggables, index 3 becomes 4 and then 0. An
    /// empty list makes the first indexing throw.
    /// </summary>
    public void nextDraggable()
    {
        GameObject prefab = currentPage.ListDraggablesPrefabs[index];
        if (!prefab.GetComponent<DraggableScript>().IsPlacedOnContainer)
        {
            prefab.SetActive(false);
        }

        index++;
        if (index == currentPage.ListDraggablesPrefabs.Count)
        {
            index = 0;
        }
        prefab = currentPage.ListDraggablesPrefabs[index];
        prefab.SetActive(true);
    }

    /// <summary>
    /// Mirror of nextDraggable: index 0 becomes -1, which wraps to Count - 1.
    /// </summary>
    public void previousDraggable()
    {
        GameObject prefab = currentPage.ListDraggablesPrefabs[index];
        if (!prefab.GetComponent<DraggableScript>().IsPlacedOnContainer)
        {
            prefab.SetActive(false);
        }

        index--;
        if (index == -1)
        {
            index = currentPage.ListDraggablesPrefabs.Count - 1;
        }
        prefab = currentPage.ListDraggablesPrefabs[index];
        prefab.SetActive(true);
    }

    private void showDraggablesAtRandomPositionsAtPage(Page pageItem)
    {
        bool gotPosition = false;
        // This local shadows the carousel field of the same name, so shuffling leaves the carousel
        // position untouched.
        int index;
        int numPrefabs = 0;
        foreach (GameObject prefab in pageItem.ListDraggablesPrefabs)
        {
            Debug.Log("pageItem.ListDraggables: " + pageItem.ListDraggablesPrefabs.Count + ", listAvailablePositions.Count: " + listAvailablePositions.Count);
            // Int Random.Range never returns Count, so the clamp below does not run; each pick is
            // removed so no two draggables get the same spot. This needs at least as many
            // positions as draggables, and createDraggable adds one per draggable.
            index = UnityEngine.Random.Range(0, listAvailablePositions.Count);
            if (index == listAvailablePositions.Count)
            {
                index = listAvailablePositions.Count - 1;
            }
            prefab.GetComponent<DraggableScript>().showDraggableAtPosition(listAvailablePositions[index]);
            listAvailablePositions.RemoveAt(index);
            gotPosition = true;
            numPrefabs++;
        }

    }

   

    private void duplicateElement(GameObject draggable)
    {
        // The clone stays where the wrong drop left it, under the same parent, with dragging,
        // clicking and its collider disabled, so it cannot be picked up. The original gets its
        // sprite reset from ImageName and goes back to its start with dragging re-enabled.
        GameObject dupDraggable = Instantiate(draggable);

        dupDraggable.GetComponent<tk2dUIDragItem>().enabled = false;
        dupDraggable.GetComponent<tk2dUIItem>().enabled = false;
        dupDraggable.GetComponent<BoxCollider>().enabled = false;

        dupDraggable.transform.parent = draggable.transform.parent;

        draggable.gameObject.GetComponent<tk2dSprite>().SetSprite(UtilitiesViewers.stringWithoutExtension(draggable.GetComponent<DraggableScript>().Draggable.ImageName));
        Vector3 posInit = new Vector3(draggable.GetComponent<DraggableScript>().Draggable.PosInitialX, draggable.GetComponent<DraggableScript>().Draggable.PosInitialY, 0);
        draggable.transform.localPosition = posInit;
        draggable.GetComponent<tk2dUIDragItem>().enabled = true;

    }

    /// <summary>
    /// A coroutine with no waits, so all of its work happens in its first step. The correct flag
    /// decides between the success and failure paths. movedToContainer separates a wrong container
    /// from a drop outside any container.
    /// </summary>
    public System.Collections.IEnumerator selectedIsCorrect(bool correct, GameObject draggable, bool movedToContainer)
    {
        if (correct)
        {
            
            currentPage.SuccessCounter++;
            draggable.GetComponent<tk2dUIDragItem>().enabled = true;
            draggable.GetComponent<DraggableScript>().audioSourceSound.Stop();

            playAudioSuccess();

            if (draggable.GetComponent<DraggableScript>().Draggable.SuccessSound.ContainsKey(GameState.Instance.ActiveUserLanguaje))
            {
                draggable.GetComponent<DraggableScript>().playSound();
            }

            // The draggable's label is shown once it is placed correctly.
            draggable.GetComponent<DraggableScript>().txtLabel.gameObject.SetActive(true);
            if (Card.Type.Equals("Puzzle"))
            {
                // In a puzzle, a correctly placed piece is hidden.
                draggable.SetActive(false);
            }


            if (!card.DraggablesConsumibles)
            {
            }
            else
            {
                // Consumable draggables are locked after a correct drop by disabling drag, item
                // and collider; non-consumable ones stay draggable.
                draggable.GetComponent<tk2dUIDragItem>().enabled = false;
                draggable.GetComponent<tk2dUIItem>().enabled = false;
                draggable.GetComponent<BoxCollider>().enabled = false;
                Debug.Log("Deshabilito todo");
            }   
        }
        else
        {
            if (movedToContainer)
            {
                playAudioFail();
           
                currentPage.Fails++;
                if (card.ErrorEnabled)
                {
                   
                    // It exits early here because duplicateElement has already sent the original
                    // back, so the ReturnDraggable step is skipped.
                    duplicateElement(draggable);
                    yield break;
                }
                else
                {
                    Debug.Log("Fallos en la pagina: " + currentPage.Fails);
                }

            }
            else
            {
                // A drop outside any container counts no fail; the bounce plays only when the
                // draggable's own sound is not playing.
                if (!draggable.GetComponent<DraggableScript>().audioSourceSound.isPlaying)
                   playAudioBounce();

            }
            
            // This return applies to wrong container drops when ErrorEnabled is off, and to drops
            // outside containers.
            if (card.ReturnDraggable)
            {
                 draggable.GetComponent<DraggableScript>().effectMoveToInitialPosition(0.5f);
            }

        }

        yield break;

    }

   

    /// <summary>
    /// Allows 20% of each page's goals, truncated, and sums over pages. For example, 7 goals gives
    /// 1.4, which becomes 1. 3 goals gives 0, raised to 1 when that page has more than 3
    /// draggables.
    /// </summary>
    private void calculateMaxFails()
    {
        int percentErrores = 0;
        foreach (Page item in listPages)
        {
            percentErrores = (int)(item.SuccessGoals * 0.20f);
            if (percentErrores == 0 && item.ListDraggablesPrefabs.Count > 3)
            {
                percentErrores = 1;
            }

            maxFailsFor3Stars += percentErrores;

        }
    }

    /// <summary>
    /// Compares total fails against total draggables over all pages, and also stores the result in
    /// stars. With 10 draggables: 0 fails gives 3 stars, 1–4 gives 2 (below 5), 5–9 gives 1, and 10
    /// or more gives 0.
    /// </summary>
    private int calculateStars()
    {
        int fails = 0;
        int arrastrables = 0;
        int aciertos = 0;
        foreach (Page item in listPages)
        {
            fails += item.Fails;
            arrastrables += item.ListDraggablesPrefabs.Count;
        }

        Debug.Log("Fallos totales: " + fails + ", arrastravles: " + arrastrables + ", aciertos: " + aciertos);
        if (fails <= 0) {
            stars = 3;

            return stars;
        }
        if (fails < arrastrables * 0.5f)
        {
            stars = 2;
            return stars;
        }
        if (fails >= arrastrables)
        {
            stars = 0;
        }
        else
        {
            stars = 1;
        }


        return stars;
    }

    protected override void showExitoSplash()
    {
            // Computes the stars first, then hands them to the base splash coroutine with a 1.5
            // delay.
            StartCoroutine(showExitoSplashWithStarsAndDelay(calculateStars(), 1.5f));
    }

    public List<GameObject> getListContainersUsed()
    {
        return listContainersUsed;
    }

    #region Esconder la informacion de la pagina

    public void clickInfoBoxNew()
    {
        // A parameterless entry point for callers without a tk2dUIItem; clickInfoBox ignores its
        // argument.
        clickInfoBox(null);
    }

    public void clickInfoBox(tk2dUIItem item)
    {
        hideInfoBox();
        checkElementsAutoSound();
    }

    void checkElementsAutoSound()
    {
      // Only acts if showButtons registered a button; it passes that button and its AutoSound map
      // to loadSoundType in a coroutine.
      if(elementAutoSound!= null)
        {
             Debug.Log("checkElementsAutoSound" + elementAutoSound.AutoSound[GameState.Instance.ActiveUserLanguaje.ToUpper()]);
            StartCoroutine(loadSoundType(elementAutoSound,elementAutoSound.AutoSound));
        }
        
    }

    #endregion

    /// <summary>
    /// Each of these three plays its AudioSource from the base controller, and selectedIsCorrect
    /// chooses which one to play.
    /// </summary>
    public void playAudioSuccess() {
        Debug.Log("playAudioSuccess...");
        audioSourceSuccess.Play();
    }

    public void playAudioFail()
    {        
        Debug.Log("playAudioFail...");        
        audioSourceFail.Play();
    }

    public void playAudioBounce()
    {
        Debug.Log("playAudioBounce...");
        audioSourceBounce.Play();
    }

}
