/*
 * Runs a pairs memory game on top of GeneralControllerScript. It picks Card.NumCouples touchables
 * from the first page, clones each one to make pairs, deals them shuffled into a grid and turns
 * them. Play starts from the info box: ReverseCards waits a second and shows the faces with the
 * game paused, then Update counts kTimeToReverse seconds down before turning them back and
 * unpausing. randomList, filled by showMemoryTouchables, is the shared card order that every flip,
 * lock and unlock walks.
 */
using System;
using System.Collections;
using System.Collections.Generic;//Importamos para poder utilizar listas
using System.Linq;

using UnityEngine;

public class MemoryScript : GeneralControllerScript {

    private const float kTimeToReverse              = 2f;
    private const int kNumMoves3Stars               = 30;
    private const int kPagesToShow                  = 0;
	
	public AudioSource audioSourceFlipCards;
	public AudioSource audioSourceCountDown;
	public AudioSource audioSourceShowCards;
	
	public AudioClip audioClipShowCards;
	public AudioClip audioClioReverseCards;
    
    private float                   counter;
    private float                   endTime;
    private float                   lastTime;
    private bool                    counterToReverseStarted = false;
	private int 					couples;
    private List<GameObject>        randomList = new List<GameObject>();

    private int                     maxSuccessFor3Stars;
    
    // Use this for initialization
	void Start () 
	{
		initCard ();
		initPages ();
		
		couples = Card.NumCouples;
		
		showElements ();
		
		playSoundShowCards (0.0f);
		
		calculateMaxSuccess ();

        // The info box waits out the deal at 0.2 s per card, so 6 couples (12 cards) give 2.4 s.
        StartCoroutine(showInfoBoxWithDelay(0.2f * couples * 2));
    }

    IEnumerator   showInfoBoxWithDelay(float time) {
        yield return new WaitForSeconds(time);
        audioSourceFlipCards.Pause();
        showInfoBox();
    }
	
	private void    initPages()
	{
		selectRandomPages(kPagesToShow);
		
		listPages = new List<Page> (listPages);
		
		currentPage = listPages[0];
		currentPage.Showing = true;
	}

	// Update is called once per frame
	public override void Update () 
	{
        // The flip-back countdown runs before the splash, game-over and pause checks because
        // showRealImageCards pauses the game while the faces are up. Placed after the pause check,
        // it would never reach zero.
        if (counterToReverseStarted)
        {
            counter -= Time.time - lastTime;
            lastTime = Time.time;
            if (counter <= 0)
            {
                Debug.Log("showReverseCards");
                counterToReverseStarted = false;
                showReverseCards();
                if (!infoBoxPrefab.activeInHierarchy)
                {
                    startCounter();
                }
            }
			
		}
        if (SuccessSplashShowing)
            return;

        if (GameState.Instance.getGameOver())
		{
			pauseCounter();
			stopAudioCountDown();
            showExitoSplash();
			return;
		}

		if (GameState.Instance.getGamePaused())
			return;
		
		if((counterPrefab != null) && (counterPrefab.GetComponent<CounterScript>().isActiveAndEnabled))
			if(counterPrefab.GetComponent<CounterScript>().getCounter() >= 10)
				stopAudioCountDown();
        base.Update();
	}
	
	public void initCounterToReverse(float startTime, bool visible) {
		// Update lowers counter by the time elapsed since lastTime, and the cards turn back once
		// it is zero or below.
		counter = Time.time + startTime;
		counterToReverseStarted = true;
	}
	
	private void    showRealImageCards()
	{
        Debug.Log("ESTOY EN showRealImageCards");
		float        offset = 0.12f;
		int          indexTouchable = 0;
		
		// The pause blocks normal play while the faces are visible. unPauseGame lifts it after the
		// flip back.
		GameState.Instance.setGamePaused(true);
		
		foreach(GameObject prefab in randomList) {
			StartCoroutine(prefab.GetComponent<TouchableScript>().showTouchableImageWithDelay(offset * indexTouchable));
			indexTouchable++;
		}
	}
	
	public void    showReverseCards() {
        Debug.Log("ESTOY EN SHOWREVERSECARDS");
		float        offset = 0.06f;
		int          indexTouchable = 0;
		
		foreach(GameObject prefab in randomList) {
			StartCoroutine(prefab.GetComponent<TouchableScript>().showCeldaImageWithDelay(offset * indexTouchable));
			indexTouchable++;
		}
		
		playSoundReverseCards (0.0f);
		
		// Unpauses once the last staggered flip has started: 12 cards at 0.06 s give 0.72 s.
		StartCoroutine(unPauseGame(offset * randomList.Count));
	}
	
	IEnumerator unPauseGame(float delay) {
		yield return new WaitForSeconds(delay);
		GameState.Instance.setGamePaused(false);
	}
	
	private void    showElements()
	{	
		if (card.ImageBackGround.Length > 0) 
		{
			sprBackground.SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(card.ImageBackGround));
			sprBackground.SortingOrder = 0;
			sprBackground.GetComponent<MeshRenderer>().enabled = true;
		}
		
		if(!(currentPage.Showing))
			currentPage.PageContainer.SetActive(false);
		
			
		// This goal count is provisional. showMemoryTouchables sets it to half the card count
		// before its first yield, so calculateMaxSuccess in Start already sees the pair count.
		currentPage.SuccessGoals = currentPage.ListTouchablesPrefabs.Count;
		createParityCards(currentPage);
		StartCoroutine(showMemoryTouchables(currentPage));
		// Runs on the randomList that showMemoryTouchables filled synchronously before its first
		// yield, so every dealt card is covered.
		showReverseCards();
	}
	
	private void createParityCards(Page page)
	{
		List<GameObject> listAux = new List<GameObject>();
		
		// Shuffles, then keeps the first couples entries, so a random subset becomes the pairs.
		// GetRange throws if the page has fewer touchables than couples.
		page.ListTouchablesPrefabs = sortListRandom(page.ListTouchablesPrefabs);
		page.ListTouchablesPrefabs = page.ListTouchablesPrefabs.GetRange(0, couples);
		foreach(GameObject touchable in page.ListTouchablesPrefabs)
		{
			GameObject     touchableAux = GameObject.Instantiate(touchable);
			// Each clone gets its own ElementTouchable, copied field by field, so a card and its
			// twin carry the same image, sounds, solution and cell without sharing one data
			// object.
			ElementTouchable    elem = new ElementTouchable();
			
			elem.ImageName = touchable.GetComponent<TouchableScript>().Touchable.ImageName;
			elem.PosInitialX = touchable.GetComponent<TouchableScript>().Touchable.PosInitialX;
			elem.PosInitialY = touchable.GetComponent<TouchableScript>().Touchable.PosInitialY;
			elem.PosInitialZ = touchable.GetComponent<TouchableScript>().Touchable.PosInitialZ;
			elem.DictSound = touchable.GetComponent<TouchableScript>().Touchable.DictSound;
			elem.DictSolution = touchable.GetComponent<TouchableScript>().Touchable.DictSolution;
			elem.Celda = touchable.GetComponent<TouchableScript>().Touchable.Celda;
		
			touchableAux.GetComponent<TouchableScript>().Touchable = elem;
			touchableAux.GetComponent<TouchableScript>().Prefab = touchableAux;
			touchableAux.GetComponent<TouchableScript>().Card = this.Card;
			touchableAux.GetComponent<TouchableScript>().MainController = this.gameObject;
			
			
			listAux.Add(touchableAux);
		}
		
		// Clones are appended after the loop, which gives 2 x couples cards: 6 couples give 12.
		foreach(GameObject newTouchable in listAux)
			page.ListTouchablesPrefabs.Add(newTouchable);
	}
	
	private IEnumerator showMemoryTouchables(Page page)
	{
		int             elements = page.ListTouchablesPrefabs.Count;
		int             elementsInRow = Card.NumColumnas;

		tk2dSprite      sprReference = page.ListTouchablesPrefabs[0].GetComponent<tk2dSprite> ();
		
		float sprReferenceWidth = sprReference.GetUntrimmedBounds ().size.x;
		float sprReferenceHeight = sprReference.GetUntrimmedBounds ().size.y;

		float offsetX = sprReferenceWidth + card.Increment;
		float offsetY = sprReferenceHeight + card.Increment;
		float width = elementsInRow * offsetX;
		float height = (elements/elementsInRow) * offsetY;
		
		float widthOffset = UtilitiesViewers.getDesignResolutionWidth() - width;


		page.SuccessGoals = elements / 2;

        
        // The grid origin is the Celda position of whichever card ended up first after the
        // shuffle.
        float   posXInitial = page.ListTouchablesPrefabs[0].GetComponent<TouchableScript>().Touchable.Celda.PosInitialX;
		float   posYInitial = page.ListTouchablesPrefabs[0].GetComponent<TouchableScript>().Touchable.Celda.PosInitialY;
		
		float   posX = posXInitial;
		float   posY = posYInitial;
		
		Vector3 currentPos = new Vector3(posX, posY, 1f);
		
		int     i = 0;
				
		randomList = sortListRandom(page.ListTouchablesPrefabs);
        
		float delay = 0.15f;
		foreach(GameObject prefab in randomList)
		{
			yield return 0;
			
			// Each card starts at (512, -800) and slides to its cell, 0.15 s after the previous
			// one.
			prefab.transform.localPosition = new Vector2(512,-800);
			prefab.GetComponent<TouchableScript>().MainController = gameObject;
			iTween.MoveTo(prefab,iTween.Hash("x",currentPos.x,"y",currentPos.y, "time",0.2f,"delay",delay));
			delay += 0.15f;

			tk2dSprite sprTouchable = prefab.GetComponent<tk2dSprite> ();
			sprTouchable.SortingOrder = 2;
			sprTouchable.scale = new Vector2(1f,1f);


			prefab.gameObject.SetActive(true);
			
			i++;
			
            // Wraps after NumColumnas cards. With 4 columns, after the fourth card x returns to
            // the origin and y drops by one card height plus Increment.
            if ((i % elementsInRow) == 0 && i > 0)
			{
				posX = posXInitial;
				posY -= offsetY;
			}
			else 
			{
				posX += offsetX;
			}
			
			currentPos = new Vector3(posX, posY, 1f);
			
			// Script and collider stay off until unlockCards runs from clickInfoBox, so cards
			// cannot be tapped during the deal.
			prefab.GetComponent<TouchableScript>().enabled = false;
			prefab.GetComponent<BoxCollider>().enabled = false;
			StartCoroutine(prefab.GetComponent<TouchableScript>().loadSound());
		}
	}

	private void calculateMaxSuccess()
	{
		foreach (Page page in listPages)
		{
			maxSuccessFor3Stars += page.SuccessGoals;
		}
	}

	private int    calculateStars()
	{
		
		int     successPts = 0;
		int     failPts = 0;
		
		if (listPages.Count > 0) 
		{
			foreach (Page page in listPages)
			{
				successPts += page.SuccessCounter;
			}
			foreach (Page page in listPages)
			{
				failPts += page.Fails;
			}
		} 
		else
		{
			successPts = currentPage.SuccessCounter;
			failPts = currentPage.Fails;
		}
		
		
		// Fails decide first: none gives 3 stars, more fails than successes gives 1, and fails of
		// at least half the successes give 2. Only with fewer fails does the success total count:
		// 6 successes and 2 fails against a maxSuccessFor3Stars of 6 give 3.
		if(failPts == 0)
			return (3);
		
		if(failPts > successPts)
			return(1);
		
		if(failPts >= (successPts * 0.5f))
			return(2);
		
		
		if(successPts == maxSuccessFor3Stars) {
			stars = 3;
			return stars;
		}

		if(successPts >= (maxSuccessFor3Stars * 0.5f) ) {
			stars = 2;
			return stars;
		}

		if(successPts >= 1) {
			stars = 1;
			return stars;
		}

		stars = 0;
		return stars;
	}
	
	public void		DeleteRandomCards(Page page)
	{
		// Removes random entries until couples remain. A list already at or below couples is left
		// as it is.
		while(page.ListTouchablesPrefabs.Count > couples)
		{
			int ind = UnityEngine.Random.Range(0,page.ListTouchablesPrefabs.Count);
			page.ListTouchablesPrefabs.RemoveAt(ind);
		}
	}
	
	public List<GameObject> sortListRandom(List<GameObject> list)
	{
		// In-place Fisher-Yates shuffle: each position swaps with a random index from itself to
		// the end, since the int Random.Range excludes its max. The same list object is returned.
		for(int pos = 0; pos < list.Count; pos++)
	    {
	       GameObject copia = list[pos];
	       int aleatorio = UnityEngine.Random.Range(pos, list.Count);
	       list[pos] = list[aleatorio];
	       list[aleatorio] = copia;
	    }
		return list;
	}
	
	public IEnumerator ReverseCards()
	{
		yield return new WaitForSeconds(1.0f);
		// The countdown is armed before the faces show, so Update starts counting kTimeToReverse
		// seconds as the reveal begins.
		initCounterToReverse(kTimeToReverse, false);
		showRealImageCards();
	}
	
	public bool isCounterToReverseStarted()
	{
		return counterToReverseStarted;	
	}
	
	private void  playSoundShowCards(float delay)
	{
		audioSourceShowCards.PlayDelayed(delay);
	}
	
	private void  playSoundReverseCards(float delay)
	{
		audioSourceFlipCards.clip = audioClioReverseCards;
		audioSourceFlipCards.PlayDelayed(delay);
	}
	
	public void playAudioCountDown()
	{
		if( !audioSourceCountDown.isPlaying)
			audioSourceCountDown.Play();
	}
	
	public void stopAudioCountDown()
	{
		if(audioSourceCountDown.isPlaying)
			audioSourceCountDown.Stop();
	}
	
	public void clickInfoBox(tk2dUIItem item)
	{
		// While infoShow is false, closing the box starts play by revealing the cards and enabling
		// their colliders. Otherwise closing it only resumes the game counter.
		if (!infoShow)
		{
			StartCoroutine(ReverseCards());
			unlockCards();
		}
		else
		{
			resumeCounter();
		}
		
		hideInfoBox();
	}

	protected override void    showExitoSplash() {
        StartCoroutine(showExitoSplashWithStarsAndDelay(calculateStars(), 1.5f));
	}
	
	private void lockCards()
	{
		foreach(GameObject prefab in randomList)
		{
			prefab.GetComponent<BoxCollider>().enabled = false;
		}
	}
	
	private void unlockCards()
	{
		foreach(GameObject prefab in randomList)
		{
			prefab.GetComponent<BoxCollider>().enabled = true;
		}
	}
}
