/*
 * Runs a colour-by-objective page viewer. Start sets up the card and pages, parents the pages
 * under the background and shows the info box; each page's showElements then lays out the first
 * objective, its touchables, the palette buttons and the statics. Touchables whose ids appear in
 * the current objective are flagged CorrectOne, and selectedIsCorrect records each answer, counts
 * successes and, on multi-objective pages, draws the next random objective through
 * getNewRandomObjetivo. Update keeps the page's success goal equal to the touchable count of the
 * first objective. Per-page fails are summed and compared with an allowance computed at start to
 * decide the stars passed to the success splash.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

public class PintarSeleccionScript :  ViewerController
{
	// Everything inherits from ViewerController
	
	public GameObject	sprBackground;
	public GameObject	objetivosCounter;
	
    /// <summary>
    /// Goal count for the page; it starts at 6, but showObjective overwrites it with the touchable
    /// id count of the page's first objective.
    /// </summary>
    private int kNumObjetivosToShow = 6; 
	/// <summary>
	/// Overwritten with each button's and touchable's sorting order, so it ends as the order of the
	/// last one laid out.
	/// </summary>
	private int zOrder;

	private Color colorSelected;
	/// <summary>
	/// Data of the objective currently asked for; first taken from the page's first objective, then
	/// replaced by each random pick.
	/// </summary>
	private ElementObjective objetivo;
	/// <summary>
	/// The objective prefab on screen; null until getNewRandomObjetivo has run once.
	/// </summary>
	private GameObject	objetivoPrefab;
	/// <summary>
	/// Sum of the per-page fail allowances from calculateMaxFails; calculateStars may replace a
	/// zero here with the page count.
	/// </summary>
	private int				maxFailsFor3Stars = 0;
	private int				fails = 0;
	private bool			backgroundScrolling = false;

    /// <summary>
    /// Candidate positions, rebuilt for each page from the touchables and then the buttons; random
    /// placement takes entries out of it.
    /// </summary>
    private List<UnityEngine.Vector3> listAvailablePositions = new List<UnityEngine.Vector3>();

	public GameObject selectedButton;
	
	/// <summary>
	/// Buttons whose action is Paint, with their parsed colour stored on the button data.
	/// </summary>
	private List<GameObject> paletaList = new List<GameObject>();

    void Start ()
	{
      initCard();
      initPages();

      // Parenting the pages container to the background makes its contents follow every background
      // move, including the scroll tweens.
      GameObject.Find(kPagesContainerName).transform.parent = sprBackground.transform;
		showBackground();
        calculateMaxFails();
		showInfoBox();
	}

	public override void Update ()
    {
        // Once the splash is up, both the base update and the goal recalculation stop.
        if (SuccessSplashShowing) return;
        
        base.Update();
        // Runs every frame, so SuccessGoals always mirrors the latest kNumObjetivosToShow.
        calculateGoals();
    }
	
    override protected void showElements()
    {
      setSelectionType();
      
    	// Cleared before touchables and buttons add their positions, so positions from an earlier
    	// page never carry over.
    	listAvailablePositions.Clear();
      showObjective();
      showTouchables();
      showButtons();
      showStatics();
      // The first page waits for the info box; later pages show their first objective on their own.
      if (currentPage.NumPage > 1) StartCoroutine(showFirstObjetivo(0.5f));
    }
    
    private void calculateGoals()
    {
      currentPage.SuccessGoals = kNumObjetivosToShow;
    }
    
    private void showBackground()
    {
        // The sprite is left alone when the card names no background image; otherwise the
        // extension is stripped to get the sprite name, and order -1 draws it below sprites at the
        // default order.
        if (card.ImageBackGround.Length > 0) {
            sprBackground.GetComponent<tk2dSprite>().SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(card.ImageBackGround));
            sprBackground.GetComponent<tk2dSprite>().GetComponent<MeshRenderer>().enabled = true;
            sprBackground.GetComponent<tk2dSprite>().SortingOrder = -1;
        }
        // Scroll cards get a background collider, which doScroll disables during the tween chain
        // and onCompleteScroll enables again.
        if (HasScroll) {
            sprBackground.AddComponent<BoxCollider>();
        }
    }
    
    //Botones que te identifican el color a pintar
    private void showButtons()
    {
      foreach (GameObject button in currentPage.ListButtonsPrefabs)
      {
        button.GetComponent<ButtonScript>().showButton();
        zOrder = button.GetComponent<tk2dSprite>().SortingOrder;
        button.GetComponent<ButtonScript>().viewerController = this;
        button.GetComponent<ButtonScript>().MainController = controller;
        // Each button's initial position joins the pool after the touchables' positions.
        UnityEngine.Vector3 pos = new UnityEngine.Vector3 (button.GetComponent<ButtonScript>().Button.PosInitialX, button.GetComponent<ButtonScript>().Button.PosInitialY, 0);
        listAvailablePositions.Add(pos);
        // With scroll, buttons are hidden here, and activateContainers reactivates only
        // touchables.
        if (HasScroll) button.SetActive(false);

        //Mostramos el texto
        if ((button.GetComponent<ButtonScript>().Button.Label != null) && (button.GetComponent<ButtonScript>().Button.Label.Count > 0))
        {
          button.GetComponent<ButtonScript>().showLabel();
        }
        // ActionValue contiene el color de la paleta en hexadecimal
        if (button.GetComponent<ButtonScript>().Button.Action.Equals("Paint"))
        {
          // The hex string is upper-cased before UtilitiesViewers.hexToColor converts it, and the
          // colour is kept on the button data.
          String hexColor = button.GetComponent<ButtonScript>().Button.ActionValue;
          hexColor = hexColor.ToUpper();
          Color color = UtilitiesViewers.hexToColor(hexColor);
          
          button.GetComponent<ButtonScript>().Button.Color = color;
          paletaList.Add(button);
        }
      }
    }
    
    private void showTouchables()
    {
      foreach (GameObject touchable in currentPage.ListTouchablesPrefabs)
      {
        touchable.GetComponent<TouchableScript>().showTouchable();
        zOrder = touchable.GetComponent<tk2dSprite>().SortingOrder;
        touchable.GetComponent<TouchableScript>().viewerController = this;
        touchable.GetComponent<TouchableScript>().MainController = controller;
        
        UnityEngine.Vector3 pos = new Vector3 (touchable.GetComponent<TouchableScript>().Touchable.PosInitialX, touchable.GetComponent<TouchableScript>().Touchable.PosInitialY, 0);
        // Hidden on scroll cards until activateContainers runs with the first objective.
        if (HasScroll) touchable.SetActive(false);
        listAvailablePositions.Add(pos);

        //Mostramos el texto
        if ((touchable.GetComponent<TouchableScript>().Touchable.Label != null) && (touchable.GetComponent<TouchableScript>().Touchable.Label.Count > 0))
        {
          touchable.GetComponent<TouchableScript>().showLabel();
        }
      }
        if (card.TouchablesRandom)
        {
            showTouchablesAtRandomPositionsAtPage();
        }
    }

    private void showObjective()
    {
      // Reads the first objective prefab, so each page needs at least one; its id count becomes
      // the goal, e.g. three ids give SuccessGoals 3 on the next Update.
      objetivo = currentPage.ListObjectivesPrefabs[0].GetComponent<ObjectiveScript>().Objective;
      kNumObjetivosToShow = objetivo.ListTouchablesIds.Count;
      currentPage.ListObjectivesPrefabs[0].gameObject.GetComponent<BoxCollider>().enabled = false;
      //Comprobamos que el objetivo tenga touchables asociados
      if (objetivo.ListTouchablesIds.Count > 0)
      {
        // Every touchable is matched against every id; touchables not listed keep whatever
        // CorrectOne value they already had.
        foreach (GameObject touchable in currentPage.ListTouchablesPrefabs)
        {
          foreach (String identifier in objetivo.ListTouchablesIds)
          {
            if (touchable.GetComponent<TouchableScript>().Touchable.Id.Equals(identifier))
            {
              touchable.GetComponent<TouchableScript>().CorrectOne = true;
            }
          }
        }
      }
      else
      {
        Debug.Log("*** ATENCION!!! HAY UN OBJETIVO SIN TOUCHABLE ASOCIADOS. ESTO ES UN ERROR. ***");
      }
    }
    
    private void showStatics()
    {
      foreach (GameObject st in currentPage.ListStaticsPrefabs)
      {
        st.GetComponent<StaticScript>().MainController = controller;
        st.GetComponent<StaticScript>().showStatics();
        // Only z changes, to 1, which is farther along z than the objective at -2 and the current
        // objective's touchables at -5.
        st.transform.localPosition = new Vector3(st.transform.localPosition.x, st.transform.localPosition.y, 1);
      }
    }
    
	public void hideSelectedImage()
	{
	}

    /// <summary>
    /// After one second the background moves by plus half the design width, then minus the full
    /// width, then plus half again, each step starting the next through iTween's oncomplete. The
    /// net move is zero: with a width of 1024 the steps are +512, -1024 and +512.
    /// </summary>
    private IEnumerator doScroll()
    {
        yield return new WaitForSeconds(1f);
        // The collider stays off for the whole chain until onCompleteScroll.
        sprBackground.GetComponent<BoxCollider>().enabled = false;
        iTween.MoveBy(sprBackground, iTween.Hash("x", UtilitiesViewers.getDesignResolutionWidth() * 0.5, "y", 0f, "time", 1f,"easeType", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete","scrollToRight"));
    }
    
    /// <summary>
    /// iTween calls these chained steps by their method-name strings on gameObject, so the names
    /// passed to oncomplete must match them exactly.
    /// </summary>
    private void scrollToRight()
    {
        iTween.MoveBy(sprBackground, iTween.Hash("x", -UtilitiesViewers.getDesignResolutionWidth(), "y", 0f, "time", 2f,"easeType", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete","scrollToCenter", "delay", 0.5f));
    }
    
    private void scrollToCenter()
    {
        iTween.MoveBy(sprBackground, iTween.Hash("x", UtilitiesViewers.getDesignResolutionWidth() * 0.5f, "y", 0f, "time", 1f,"easeType", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete","onCompleteScroll", "delay", 0.5f));
    }
    
    private void onCompleteScroll() {
        sprBackground.GetComponent<BoxCollider>().enabled = true;
        StartCoroutine(showFirstObjetivo (0f));
      // The game is unpaused only after the first objective coroutine has been started.
      GameState.Instance.setGamePaused(false);
    }

	private void activateContainers(){
        UnityEngine.Debug.Log("activateContainers");
		foreach (GameObject p in currentPage.ListTouchablesPrefabs) {
			p.SetActive(true);
		}
	}

    /// <summary>
    /// There is no yield before the end of this iterator, so all its work runs on the first step;
    /// it must be started with StartCoroutine or enumerated, because a plain call does nothing.
    /// </summary>
    public IEnumerator selectedIsCorrect (bool correct, bool wasPainted)
	{
		//Feedback para Correcto - Incorrecto
		if (!correct) {
			// Fails go on the current page, which calculateStars sums; the Fails property of this
			// class is not touched.
			currentPage.Fails+=1;
			playAudioFail();
		}
		else {
			playAudioSuccess();
			// A correct tap on an already painted touchable plays the success sound but adds no
			// success.
			if(!wasPainted){
				currentPage.SuccessCounter +=1;
			}
            #region Proximo Objetivo
			// Single-objective pages stop here; only multi-objective pages track solved objectives
			// and move on.
			if (!HasObjetivoUnico) {
                // Check every objective to mark them as solved if the touchable is already painted
                UnityEngine.Debug.Log("HasObjetivoUnico");
                bool nextObjective = true;
                #region El objetivo tiene que tener todos sus elementos resueltos
                // With MarkAllObjectives, the objective is done only once every listed touchable
                // has its tk2dUIItem disabled; e.g. ids A, B and C with only A and B disabled give
                // 2 of 3, so the objective stays.
                if (card.MarkAllObjectives)
                {
                    nextObjective = false;
                    int numObjetivos = objetivoPrefab.GetComponent<ObjectiveScript>().Objective.ListTouchablesIds.Count;
                    int resueltos = 0;
                    foreach (string indetifier in objetivoPrefab.GetComponent<ObjectiveScript>().Objective.ListTouchablesIds)
                    {
                        foreach(GameObject touchablePrefab in currentPage.ListTouchablesPrefabs)
                        {
                            if(touchablePrefab.GetComponent<TouchableScript>().Touchable.Id.Equals(indetifier))
                            {
                                // Every matching touchable gets its check shown, solved or not.
                                touchablePrefab.GetComponent<TouchableScript>().showCheck();
                                if(touchablePrefab.gameObject.GetComponent<tk2dUIItem>().enabled == false){
                                    resueltos ++;
                                }
                            }
                        }
                    }
                    if(resueltos == numObjetivos){
                        nextObjective = true;
                    }
                }
                #endregion
                if (nextObjective && objetivosCounter.activeInHierarchy)
                {
                    objetivosCounter.GetComponent<ObjetivosCounterScript>().addObjetivoConseguido();
                }
                // If it's not the last objective show another one
                if (currentPage.SuccessGoals > currentPage.SuccessCounter) 
				{
                    // A new objective is drawn only while successes are below the page goal and
                    // the current objective counts as done.
                    if(nextObjective){
    					objetivoPrefab.GetComponent<ObjectiveScript>().Found = true;
    					StartCoroutine(getNewRandomObjetivo());
                    }
                    
				}
			}
			#endregion
		}
      yield break;
	}

	public IEnumerator getNewRandomObjetivo ()
	{
		// Hides the previous objective; skipped on the first call, when none exists yet.
		if (objetivoPrefab) objetivoPrefab.SetActive(false);
		
		// The int Range excludes its upper bound, so any remaining objective can be picked.
		int randomIndex = UnityEngine.Random.Range (0, currentPage.ListObjectivesPrefabs.Count);
		objetivoPrefab = currentPage.ListObjectivesPrefabs[randomIndex];
		
		// The index is chosen before this wait, and the element at that index is removed after it.
		yield return new WaitForSeconds(1.1f);		

		objetivoPrefab.SetActive(true);
		objetivoPrefab.GetComponent<ObjectiveScript>().showObjectiveWithFirstTimeScaleEffect();
		objetivoPrefab.GetComponent<tk2dSprite>().SortingOrder = 5;	
      objetivoPrefab.transform.position = new Vector3(objetivoPrefab.GetComponent<ObjectiveScript>().Objective.PosInitialX, objetivoPrefab.GetComponent<ObjectiveScript>().Objective.PosInitialY,-2);//Como lo ponian inicialmente en el prefab, pero alejandolo. Con estos valores, lo ponemos de forma dura.
		
		objetivo = objetivoPrefab.GetComponent<ObjectiveScript>().Objective;
		
		objetivoPrefab.GetComponent<ObjectiveScript>().playSound();
		
      // CorrectOne is cleared on all touchables first, so only the new objective's touchables
      // count as correct.
      foreach (GameObject touchable in currentPage.ListTouchablesPrefabs)
      {
        touchable.GetComponent<TouchableScript>().CorrectOne = false;
      }
		
      foreach (GameObject prefab in currentPage.ListTouchablesPrefabs)
      {
        foreach (String indetifier in objetivoPrefab.GetComponent<ObjectiveScript>().Objective.ListTouchablesIds)
        {
          if (prefab.GetComponent<TouchableScript>().Touchable.Id.Equals(indetifier))
          {
            // Matching touchables move to z -5, lower than the objective's -2.
            prefab.transform.localPosition = new Vector3(prefab.transform.localPosition.x, prefab.transform.localPosition.y, - 5);
            prefab.GetComponent<TouchableScript>().CorrectOne = true;
          }
        }
      }
		// The pick leaves the page list, so later picks on this page can't repeat it.
		currentPage.ListObjectivesPrefabs.Remove(currentPage.ListObjectivesPrefabs[randomIndex]);
		yield return 0;
	}
	
	#region Objetivo unico
	
	private void showTouchablesAtRandomPositionsAtPage()
	{
		int randomIndex;
		int numShows = 0;
      foreach (GameObject touchable in currentPage.ListTouchablesPrefabs)
      {
        // The upper bound of the int Range is exclusive, so any remaining position can be picked.
        // Each position is removed once used; showTouchables runs this before the buttons add
        // theirs, so the touchables share out their own positions.
        randomIndex = UnityEngine.Random.Range (0, listAvailablePositions.Count);
        // Sets the world position, keeping the stored z of 0.
        touchable.transform.position = new UnityEngine.Vector3 (listAvailablePositions[randomIndex].x, listAvailablePositions[randomIndex].y, listAvailablePositions[randomIndex].z);
        listAvailablePositions.RemoveAt(randomIndex);
        numShows ++;
      }
	}

	
	private IEnumerator resetObjetivosCounter(float delay)
	{
		yield return new WaitForSeconds(delay);
		// Skipped when the counter object is inactive in the hierarchy.
		if (objetivosCounter.activeInHierarchy)
		{
			objetivosCounter.GetComponent<ObjetivosCounterScript>().initWithTotalObjetivos(currentPage.SuccessGoals);
		}
	}
	
	
	private void removeIndexFromObjectivesList(List<int> listIndexes)
	{
      UnityEngine.Debug.Log("removeIndexFromObjectivesList");
		// Objects are collected first because removing by index inside the loop would shift later
		// indexes: for indexes 1 and 3 in a list of five, removing 1 first would turn the old 3
		// into 2.
		List<GameObject> objectsToRemove = new List<GameObject>();
      foreach (int index in listIndexes)
      {
        objectsToRemove.Add(currentPage.ListObjectivesPrefabs[index]);
      }
		foreach (GameObject obj in objectsToRemove)
		{	
			currentPage.ListObjectivesPrefabs.Remove(obj);
			Destroy(obj);
		}
	}
	
	#endregion
	
      /// <summary>
      /// Null until the first objective has been picked.
      /// </summary>
      public GameObject getObjetivoPrefab()
      {
        return objetivoPrefab;
      }

	private IEnumerator showFirstObjetivo(float delay)
	{
		yield return new WaitForSeconds(delay);
		// Even with a delay of 0, the counter is set to the page goal only after a frame.
		StartCoroutine(resetObjetivosCounter(0f));
		StartCoroutine(getNewRandomObjetivo());
      activateContainers();
	}

	public void clickInfoBox (tk2dUIItem item)
	{
        // infoShow is read before hideInfoBox runs, and the first objective starts only when it is
        // false.
        if (!infoShow) StartCoroutine(showFirstObjetivo(0.5f));
		hideInfoBox();
	}

	/// <summary>
	/// Adds up a per-page allowance of 20% of SuccessGoals, rounded down, as the pages hold it when
	/// Start calls this. An even-numbered page, counting from 1, with a zero allowance and more
	/// than three touchables gets 1 instead. E.g. goals of 6 give 1 and goals of 4 give 0, or 1 on
	/// page 2 with five touchables.
	/// </summary>
	private void calculateMaxFails ()
	{
		int i = 1;
        // This local hides the fails field, which stays unchanged.
        int fails = 0;
		foreach (Page page in listPages)
		{
			fails = (int)(page.SuccessGoals * 0.2f);
            if (fails == 0 && page.ListTouchablesPrefabs.Count > 3 && i % 2 == 0) {
                fails = 1;
            }
			i++;
			maxFailsFor3Stars += fails;
		}
	}

	/// <summary>
	/// Compares all pages' fails with maxFailsFor3Stars: up to it gives 3 stars, up to twice it
	/// gives 2, up to three times gives 1, and more gives 0. E.g. an allowance of 2 with 5 fails
	/// gives 1 star.
	/// </summary>
	private int calculateStars() 
	{
		int totalFails = 0;
		foreach (Page page in listPages)
		{
			totalFails += page.Fails;
		}

        UnityEngine.Debug.Log("Fallos totales: " + totalFails);

		if (totalFails <= maxFailsFor3Stars)
           {
              stars = 3;
              return stars;
           }
        // A zero allowance is replaced in the field by the page count, so the lower tiers are not
        // all zero; e.g. 3 pages and 4 fails give 2 stars.
        if (maxFailsFor3Stars == 0) {
            maxFailsFor3Stars = listPages.Count;
        }
		if (totalFails <= maxFailsFor3Stars * 2)
		{
			stars = 2;
			return stars;
		}
		if (totalFails <= maxFailsFor3Stars * 3)
		{
			stars = 1;
			return stars;
		}
        stars = 0;
        return stars;
	}

	private IEnumerator showSplashWithDelay (float time)
	{
		yield return new WaitForSeconds(time);
      // After the delay, the splash is loaded from Resources, spawned and given the star count.
      exitoSplashPrefab = (GameObject)Instantiate(Resources.Load("Prefabs/Viewer/ExitoSplashPrefab", typeof(GameObject)));
      exitoSplashPrefab.GetComponent<ExitoScript>().starts = calculateStars();
      StartCoroutine(exitoSplashPrefab.GetComponent<ExitoScript>().showExito());
      StartCoroutine(stopAllStaticsAudios());
	}

    override protected void showExitoSplash()
    {
      // The flag is set at once, while the splash appears one second later.
      successSplashShowing = true;
      StartCoroutine(showSplashWithDelay(1f));
	}

	public void playAudioSuccess()
	{
		audioSourceSuccess.Play ();
	}
	
	public void playAudioFail()
	{
		audioSourceFail.Play ();
	}

	/// <summary>
	/// Kept apart from the per-page fails that decide the stars.
	/// </summary>
	public int Fails {
		get {
			return fails;
		}
		set {
			fails = value;
		}
	}

	public Color ColorSelected {
		get {
			return colorSelected;
		}
		set {
			colorSelected = value;
		}
	}

	public bool isBackgroundScrolling()
	{
		return backgroundScrolling;
	}

	public void setBackgroundScrolling(bool value)
	{
		backgroundScrolling = value;
	}
	
	public bool isObjetivoUnicoCard ()
	{
		return HasObjetivoUnico;
	}

	/// <summary>
	/// Pages with zero or one objective prefab count as single-objective, which turns off the
	/// next-objective logic in selectedIsCorrect.
	/// </summary>
	private void setSelectionType()
	{
		if (currentPage.ListObjectivesPrefabs.Count > 1)
		{
			HasObjetivoUnico = false;
		} else
		{
			HasObjetivoUnico = true;
		}
	}

}
