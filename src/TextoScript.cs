using UnityEngine;
using System.Collections;

/// <summary>
/// Runs a fill-in-the-words page on top of ViewerController. Start builds the card and pages,
/// reparents the pages container under the background, and records the container's resting height.
/// Tapping a field selects it, highlights it and opens the on-screen keyboard; keyboard events,
/// subscribed in OnEnable and removed in OnDisable, write letters into the selected field and
/// scroll the page so the field stays above the keyboard. corregirPalabras marks each field green
/// or red against its solution and plays one result sound, and at game over calculateStars turns
/// the total failures over all pages into zero to three stars.
/// </summary>
public class TextoScript : ViewerController 
{
    public KeyboardScript keyboardController;

    public GameObject sprBackground;
    public GameObject btnCorregir;
    [HideInInspector] 
    public GameObject selectedTouchable;
    public GameObject containerPage;
    public AudioSource audioSourceResalte;

    private System.Collections.Generic.List<GameObject> listPlaceHoldersSprites = new System.Collections.Generic.List<GameObject>();
    private int zOrder;
    private bool backgroundScrolling;
    /// <summary>
    /// Resting y of containerPage, taken in Start and used to scroll back once the field no longer
    /// needs lifting.
    /// </summary>
    private float posYContainer;

    private bool boolerror;

    // Use this for initialization
    void Start()
    {
        initCard();

        initPages();

        // Parenting the pages to the background makes them move together with any background
        // scroll.
        GameObject.Find(kPagesContainerName).transform.parent = sprBackground.transform;

        showBackground();
        
   
        showInfoBox();

        // Read after the pages and info box are set up, so it records the laid-out resting
        // position.
        posYContainer = containerPage.transform.localPosition.y;

        keyboardController.blockMayusc();

        btnCorregir.SetActive(true);


    }

    void OnEnable()
    {
        Debug.Log("Pongo el listener...");
        // The keyboard events are static, so removing them in OnDisable keeps a disabled viewer
        // from receiving keys.
        KeyboardScript.onKeyPressed += KeyboardController_onKeyPressed;
        KeyboardScript.onHide += KeyboardController_onHide;
        KeyboardScript.onShow += KeyboardController_onShow;
        KeyboardScript.onCompleteShow += KeyboardController_onCompleteShow;
        KeyboardScript.onCompleteHide += KeyboardController_onCompleteHide;

    }

    void OnDisable()
    {
        Debug.Log("Quito el listener...");
        KeyboardScript.onKeyPressed -= KeyboardController_onKeyPressed;
        KeyboardScript.onHide -= KeyboardController_onHide;
        KeyboardScript.onShow -= KeyboardController_onShow;
        KeyboardScript.onCompleteShow -= KeyboardController_onCompleteShow;
        KeyboardScript.onCompleteHide -= KeyboardController_onCompleteHide;
    }


    public void corregirPalabras()
    {
    
        // The keyboard is closed first so that the last edit is finished before the check.
        if(keyboardController.showing)
        {
            keyboardController.hide();
        }

        Debug.Log("vamos a corregirPalabras");
        bool fail = false;
        foreach (GameObject touchable1 in currentPage.ListTouchablesPrefabs)
        {
            
            if (touchable1.GetComponent<TouchableScript>().txtLabel.text.Equals(touchable1.GetComponent<TouchableScript>().solutionText))
            {
                // This green and the red below are the same values KeyboardController_onHide tests
                // for, so a marked result keeps its colour after the keyboard closes.
                touchable1.GetComponent<tk2dSprite>().color = new Color(0.49803922f, 0.9098039f, 0.34509805f, 1);
                 currentPage.SuccessCounter += 1;
            }
            else
            {
                touchable1.GetComponent<tk2dSprite>().color = new Color(0.9882353f, 0.3764706f, 0.3764706f, 1);
                currentPage.Fails += 1;
               // SuccessCounter goes up for a wrong field as well, so after a check it equals the
               // number of fields checked.
               currentPage.SuccessCounter += 1;
                fail = true;
            }
        }

        // One result sound for the whole page, once every field is checked.
        if (fail)
        {
            playAudioFail();
        }
        else
        {
            playAudioSuccess();
        }
    }

   public override void Update()
    {
        // Once the success splash is up, neither the game-over check nor the base update runs
        // again.
        if (SuccessSplashShowing)
        {
            return;
        }

        if (GameState.Instance.getGameOver())
        {
            // Returning right after asking for the splash skips base.Update on the game-over
            // frame.
            showExitoSplash();
            return;
        }

        base.Update();
    }

    
    private void showBackground()
    {
        // An empty background name leaves the background sprite unset and hidden.
        if (card.ImageBackGround.Length > 0)
        {
            sprBackground.GetComponent<tk2dSprite>().SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(card.ImageBackGround));
            sprBackground.GetComponent<tk2dSprite>().GetComponent<MeshRenderer>().enabled = true;
            // Order -1 keeps the background behind elements at order 0 and above.
            sprBackground.GetComponent<tk2dSprite>().SortingOrder = -1;
        }

        if(HasScroll)
        {
            // Only scrolling cards give the background a collider, which doScroll and
            // onCompleteScroll toggle.
            sprBackground.AddComponent<BoxCollider>();
        }
    }


    protected override void showElements()
    {
        showTouchables();
       
        showStatics();
        
       showButtons();
       showDraggables();
        
    }

    private void showDraggables()
    {
        foreach (GameObject dragablePrefab1 in currentPage.ListDraggablesPrefabs)
        {
            dragablePrefab1.GetComponent<DraggableScript>().MainController = controller;
            dragablePrefab1.GetComponent<DraggableScript>().showDraggable();
            dragablePrefab1.transform.localScale = new Vector2(1, 1);
        }
    }

    private void showStatics()
    {
        foreach (GameObject staticPrefab1 in currentPage.ListStaticsPrefabs)
        {
            
            staticPrefab1.GetComponent<StaticScript>().MainController = controller;
            staticPrefab1.GetComponent<StaticScript>().showStatics();
        }
    }

    private void showTouchables()
    {

        foreach (GameObject touchable1 in currentPage.ListTouchablesPrefabs)
        {
            
            touchable1.GetComponent<TouchableScript>().MainController = controller;
            touchable1.GetComponent<TouchableScript>().showTouchable();
        }
        // Every field on the page is a goal, so the goal count equals the number of fields.
        currentPage.SuccessGoals = currentPage.ListTouchablesPrefabs.Count;
    }


    private void showButtons()
    {

        foreach (GameObject button in currentPage.ListButtonsPrefabs)
        {
            
            button.GetComponent<ButtonScript>().MainController = controller;
            button.GetComponent<ButtonScript>().showButton();
        }
    }

    /// <summary>
    /// A one-second pause, then a three-step pan: right by half the design width, left by the full
    /// width, right by half again. With a width of 1024 that is +512, -1024 and +512, which puts
    /// the background back where it started.
    /// </summary>
    IEnumerator doScroll()
    {
        yield return new WaitForSeconds(1f);
        // Background touches are off while the pan runs and come back in onCompleteScroll.
        sprBackground.GetComponent<BoxCollider>().enabled = false;
        iTween.MoveBy(sprBackground, iTween.Hash("x", UtilitiesViewers.getDesignResolutionWidth() * 0.5, "y", 0f, "time", 1f, "easeType", iTween.EaseType.linear,
            "oncompletetarget", gameObject, "oncomplete", "scrollToRight"));
    }


    void scrollToRight()
    {
        iTween.MoveBy(sprBackground, iTween.Hash("x", -UtilitiesViewers.getDesignResolutionWidth(), "y", 0f, "time", 2f, "easeType", iTween.EaseType.linear, "oncompletetarget",
            gameObject, "oncomplete", "scrollToCenter", "delay", 0.5f));
    }

    void scrollToCenter()
    {
        iTween.MoveBy(sprBackground, iTween.Hash("x", UtilitiesViewers.getDesignResolutionWidth() * 0.5f, "y", 0f, "time", 1f, "easeType", iTween.EaseType.linear,
            "oncompletetarget", gameObject, "oncomplete", "onCompleteScroll", "delay", 0.5f));
    }

    void onCompleteScroll()
    {
        sprBackground.GetComponent<BoxCollider>().enabled = true;
        // The end of the pan also unpauses the game.
        GameState.Instance.setGamePaused(false);
    }



    private void activateContainers()
    {
        
        Debug.Log("activateContainers");
        foreach (GameObject touchable1 in currentPage.ListTouchablesPrefabs)
        {
            touchable1.SetActive(true);
        }
    }

    public void onReleaseTouchableCrucigrama(GameObject touchablePrefab)
    {
        // if the user is inserting a word, we have to block the invocation of this method
        if(keyboardController.isMoving())
        {
            return;
        }

        selectedTouchable = touchablePrefab;
        // Light blue marks the field being edited; KeyboardController_onHide turns it white again
        // unless a check coloured it.
        selectedTouchable.GetComponent<tk2dSprite>().color = new Color(0.85490197f, 0.9372549f, 0.96862745f, 1); 
        iTween.ScaleTo(touchablePrefab, iTween.Hash("x", 1.2f, "y", 1.2f, "z", touchablePrefab.transform.localScale.z, "easetype", iTween.EaseType.easeOutElastic, "time", 0.5f));
        // The second tween waits for the 0.5 s bounce to end, then settles the field back to scale
        // 1 in 0.2 s.
        iTween.ScaleTo(touchablePrefab, iTween.Hash("x", 1f, "y", 1f, "z", touchablePrefab.transform.localScale.z, "easetype", iTween.EaseType.linear, "time", 0.2f, "delay", 0.5f));
        // With the keyboard already open, tapping another field just moves the selection without
        // replaying the highlight sound.
        if(!keyboardController.showing)
        {
            audioSourceResalte.Play();
            keyboardController.show();
        }
    }

    private void checkForScroll()
    {
        float scrollValue;

        Vector3 stPos = selectedTouchable.transform.position;
        float posYnew = stPos.y;
        // A field whose world y is below 300 would be covered by the keyboard; at y 250 the
        // container rises by 384 - 250 + 20 = 154.
        if(posYnew < 300f)
        {
            scrollValue = 384f - posYnew + 20f;
            Debug.Log("scrollValue: " + scrollValue);
            scrollContainer(scrollValue);
        }
        else
        {
            // Otherwise the container moves by the gap between its resting and current height,
            // which returns it to rest.
            scrollContainer(posYContainer - containerPage.transform.localPosition.y);
        }
    }

    private void scrollContainer(float value)
    {
        // MoveBy is relative, so each call adds to whatever offset the container already has.
        iTween.MoveBy(containerPage, iTween.Hash("x", 0f, "y", value, "z", 0f, "easetype", iTween.EaseType.easeInSine, "time", 0.3f));
    }

    public void clickInfoBoxNew()
    {
        // Entry point without a UI item argument; clickInfoBox ignores its argument anyway.
        clickInfoBox(null);
    }

    public void clickInfoBox(tk2dUIItem item)
    {
        hideInfoBox();
    }

    public void playAudioSuccess()
    {
        audioSourceSuccess.Play();
    }

    public void playAudioFail()
    {
        Debug.Log("REPRODUCE SONIDO FALLO");
        audioSourceFail.Play();
    }

    public bool isBackgroundScrolling()
    {
        return backgroundScrolling;
    }

    public void setBackgroundScrolling(bool value)
    {
        backgroundScrolling = value;
    }

    public bool isObjetivoUnicoCard()
    {
        return HasObjetivoUnico;
    }

    protected override void showExitoSplash()
    {
        // Stars are worked out when the splash is asked for, and the splash shows them after 1.5
        // s.
        StartCoroutine(showExitoSplashWithStarsAndDelay(calculateStars(), 1.5f));
    }

    private void KeyboardController_onKeyPressed(string letter)
    {
        onKeyPressed(letter);
    }

    private void KeyboardController_onHide()
    {
        checkForScroll();

        Color colorUnselected = new Color(0.9882353f, 0.3764706f, 0.3764706f, 1);
        Color colorViewing = new Color(0.49803922f, 0.9098039f, 0.34509805f, 1);
        // Colors are compared field by field and exactly, so only the literal red and green set by
        // corregirPalabras survive; any other tint becomes white.
        if (selectedTouchable.GetComponent<tk2dSprite>().color != colorUnselected && selectedTouchable.GetComponent<tk2dSprite>().color != colorViewing)
        {
            selectedTouchable.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 1f);
        }
    }

    private void KeyboardController_onShow()
    {
        checkForScroll();
    }

    private void KeyboardController_onCompleteShow()
    {

    }

    private void KeyboardController_onCompleteHide()
    {

    }

    public void onKeyPressed(string letter)
    {
        Debug.Log("onKeyPressed: " + letter);
        // An empty key string means delete: the index steps back, an underscore is written, and
        // the index steps back again.
        if(letter.Length == 0)
        {
            //aqui tengo que borrar
            selectedTouchable.GetComponent<TouchableScript>().indexLetter--;
            selectedTouchable.GetComponent<TouchableScript>().setText("_");
            selectedTouchable.GetComponent<TouchableScript>().indexLetter--;
        }
        else if(letter.Equals("ENTER") || letter.Equals("enter"))
        {
            keyboardController.hide();
        }
        else
        {
            selectedTouchable.GetComponent<TouchableScript>().setText(letter);
        }
    }

    private int calculateStars()
    {
        int fails = 0;
        int goals = 0;

        // Failures and goals are summed over every page, not just the current one.
        foreach (Page page in listPages)
        {
            fails += page.Fails;
            goals += page.ListTouchablesPrefabs.Count;
        }

        // Example with 10 fields: 0 failures gives 3 stars, 3 (under 5) gives 2, 7 gives 1, and 10
        // or more gives 0. A card with no fields and no failures still gets 3.
        if (fails <= 0)
        {
            stars = 3;
            return stars;
        }
        // Half the goals is a float, so with 5 fields 2 failures still count as under half (2 <
        // 2.5).
        if (fails < goals * 0.5f)
        {
            stars = 2;
            return stars;
        }
        if (fails >= goals)
        {
            stars = 0;
            return stars;
        }

        stars = 1;
        return stars;
    }
}
