/*
 * Runs a memory round. The current page's cards are shuffled and tweened into a grid, and each
 * card's touchable image is shown while the game is paused. After a short countdown, every card
 * switches to its cell image and has its collider enabled, which lets play begin. Start fixes the
 * order: card and page setup, background, the main counter, the success target and the info box,
 * then ReverseCards, which reveals the cards and arms the countdown. Update ticks that countdown
 * and starts the main counter at its end unless the info box is open; it also plays countdown
 * audio under ten. randomList sets the stagger order for layout, reveal and flip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class MemoryObjectiveScript : ViewerController {

	/// <summary>
	/// Seconds the cards stay revealed before flipping; ReverseCards passes it to
	/// initCounterToReverse.
	/// </summary>
	private const float kTimeToReverse = 2.0f;
	private const int kNumMoves3Stars = 30;
	private const int kPagesToShow = 0;

	public GameObject sprBackground;
	public AudioSource audioSourceFlipCards;
	public AudioSource audioSourceCountDown;
	public AudioClip audioClipShowCards;
	public AudioClip audioClioReverseCards;

	/// <summary>
	/// Remaining reverse-countdown time. Update lowers it by the time elapsed since lastTime.
	/// </summary>
	private float counter;
	private float endTime;
	private float lastTime;
	private bool counterToReverseStarted;
	/// <summary>
	/// Card count DeleteRandomCards trims a page down to, read from Card.NumCouples in Start.
	/// </summary>
	private int couples;
	/// <summary>
	/// Sum of every page's SuccessGoals at the moment calculateMaxSuccess runs. Three stars need
	/// exactly this many successes.
	/// </summary>
	private int maxSuccessFor3Stars;
	public ElementObjective objetivo;

	/// <summary>
	/// The current page's own card list, shuffled in place by showMemoryTouchables.
	/// </summary>
	List<GameObject> randomList = new List<GameObject>();

	// Use this for initialization
	void Start()
    {
		initCard ();
		initPages ();
		couples = Card.NumCouples;
		showBackground ();
		initCounter (60, true, false);
		calculateMaxSuccess ();
		showInfoBox ();
		// Started last, so the reveal begins after the info box has been shown.
		StartCoroutine (ReverseCards ());
	}

	IEnumerator showInfoBoxWithDelay (float time) {
		yield return new WaitForSeconds(time);
		audioSourceFlipCards.Pause();
		showInfoBox();
	}

	/// <summary>
	/// currentPage is index 0 of the copied list, and the indexer throws if the list is empty.
	/// Marking it Showing stops showElements from hiding its container.
	/// </summary>
	void initPages () {
		selectRandomPages (kPagesToShow);

    	listPages = new List<Page> (listPages);

		currentPage = listPages [0];
	    currentPage.Showing = true;
	}

	public override void Update () {
		// The reverse countdown runs before the pause check below, so it keeps ticking while
		// showRealImageCards has the game paused. lastTime starts at 0, so the first tick
		// subtracts the whole Time.time. For example, a start at 5 s with 2 s sets counter to 7,
		// and a tick at 5.02 leaves 1.98.
		if (counterToReverseStarted) {
			counter -= Time.time - lastTime;
			lastTime = Time.time;
			if (counter <= 0) {
				counterToReverseStarted = false;
				showReverseCards ();
				// While the info box is open, the main counter stays stopped here and is left to
				// clickInfoBox.
				if (!infoBoxPrefab.activeInHierarchy) {
					startCounter();
				}
			}
		}

        // Once showExitoSplash has set this flag, every frame stops here, so the game-over branch
        // below stops repeating.
        if (SuccessSplashShowing) {
			return;
		}

		if (GameState.Instance.getGameOver ()) {
			pauseCounter ();
			stopAudioCountDown ();
			showExitoSplashDelayed (); 
			return;
		}
        if (GameState.Instance.getGamePaused())
        {
			return;
		}

        // The countdown sound plays while the main counter reads below 10. The isPlaying checks in
        // both helpers keep per-frame calls from restarting the clip.
        if (counterPrefab != null && counterPrefab.GetComponent<CounterScript>().isActiveAndEnabled) {
			if (counterPrefab.GetComponent<CounterScript>().getCounter () < 10) {
				playAudioCountDown ();
			} else {
				stopAudioCountDown ();
			}
		}

		base.Update ();
	}

	public void initCounterToReverse (float startTime, bool visible) {
		int minutes = (int)startTime;
		counter = Time.time + startTime;
		counterToReverseStarted = true;
	}

	void showRealImageCards () {

		const float kTimeRealBetweenTwoCards = 0.12f;
		int i = 0;

		// The game stays paused until showReverseCards unpauses it. Card i starts its reveal after
		// 0.12 * i seconds, so card 11 waits 1.32 s.
		GameState.Instance.setGamePaused (true);
		foreach (GameObject prefab in randomList) 			
		{
			StartCoroutine(prefab.GetComponent<TouchableScript>().showTouchableImageWithDelay(kTimeRealBetweenTwoCards*i));
			i++;
		}
	}

	public void showReverseCards () {

		const float kTimeReverseBetweenTwoCards = 0.06f;
		int i = 0;

		foreach (GameObject prefab in randomList) 			
		{
			prefab.GetComponent<BoxCollider>().enabled = true;
			StartCoroutine(prefab.GetComponent<TouchableScript>().showCeldaImageWithDelay(kTimeReverseBetweenTwoCards*i));
			i++;
		}

		playSoundReverseCards (0);
		// Unpauses once the last flip delay has passed; with 12 cards that is 0.06 * 12 = 0.72 s.
		// The colliders were enabled above, before the flips finish.
		StartCoroutine(unPauseGame(kTimeReverseBetweenTwoCards * randomList.Count));
	}

    IEnumerator unPauseGame (float delay) {
		yield return new WaitForSeconds (delay);
        GameState.Instance.setGamePaused(false);
	}

	void showBackground () {

		// The background is only set when the card names an image. The extension is stripped to
		// get the sprite name, and sorting order -1 keeps it behind the cards, which use 2.
		if (card.ImageBackGround.Length > 0) {
			sprBackground.GetComponent<tk2dSprite>().SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(card.ImageBackGround));
			sprBackground.GetComponent<tk2dSprite> ().GetComponent<MeshRenderer> ().enabled = true;
			sprBackground.GetComponent<tk2dSprite> ().SortingOrder = -1;
		}

		if (HasScroll) {
			sprBackground.AddComponent<BoxCollider>();
		}
	}

	/// <summary>
	/// StartCoroutine runs the layout up to its first yield at once, and the rest spreads over
	/// later frames. showObjective marks the correct cards, and SuccessGoals becomes the
	/// objective's id count before the container is shown.
	/// </summary>
	protected override void showElements () {

		Debug.Log ("Recorriendo item pagina: " + currentPage.NumPage + ".ListTouchables.Count: " + currentPage.ListTouchablesPrefabs.Count);
		if(!currentPage.Showing)
		{
			currentPage.PageContainer.SetActive(false);
		}

		StartCoroutine(showMemoryTouchables (currentPage));

		showObjective ();
		objetivo = currentPage.ListObjectivesPrefabs[0].GetComponent<ObjectiveScript>().Objective;

		currentPage.SuccessGoals = objetivo.ListTouchablesIds.Count;
		currentPage.PageContainer.SetActive(true);
	}

	/// <summary>
	/// Only the first objective prefab is used, and its collider is switched off. Each touchable
	/// whose Id string-equals any objective id is flagged CorrectOne, while an objective without
	/// ids only logs an error.
	/// </summary>
	void showObjective () {
		
		objetivo = currentPage.ListObjectivesPrefabs[0].GetComponent<ObjectiveScript>().Objective;
		currentPage.ListObjectivesPrefabs[0].gameObject.GetComponent<BoxCollider>().enabled = false;
		
		if(objetivo.ListTouchablesIds.Count > 0 )
		{
			foreach (GameObject touchablePrefab in currentPage.ListTouchablesPrefabs)
			{
				foreach (string element in objetivo.ListTouchablesIds)
				{
					if(touchablePrefab.GetComponent<TouchableScript>().Touchable.Id.Equals(element))
					{
						touchablePrefab.GetComponent<TouchableScript>().CorrectOne = true;
					}
				}
			}
		}
		else
		{
			Debug.Log("*** ATENCION!!! HAY UN OBJETIVO SIN TOUCHABLE ASOCIADOS. ESTO ES UN ERROR. ***");
		}
	}

	/// <summary>
	/// Lays cards out in Card.NumColumnas columns. The step is the first card's untrimmed sprite
	/// size plus 10%, starting from the first card's cell position. With 4 columns and 100-unit
	/// sprites the step is 110, so the fifth card returns to the start x, 110 lower. Each card
	/// flies in from (512, -800), with the delay growing 0.15 s per card.
	/// </summary>
	IEnumerator showMemoryTouchables (Page page) {

		int elements = page.ListTouchablesPrefabs.Count ;
		int elementsInRow = Card.NumColumnas;

		Debug.Log ("Numero de tocables -> " + currentPage.ListTouchablesPrefabs.Count);

		tk2dSprite sprReference = page.ListTouchablesPrefabs [0].GetComponent<tk2dSprite> ();

		float sprReferenceWidth = sprReference.GetUntrimmedBounds().size.x;
		float sprReferenceHeight = sprReference.GetUntrimmedBounds().size.y;

		float offsetX = (sprReferenceWidth * 1.1f);
		float offsetY = (sprReferenceHeight * 1.1f);

		float width = (elementsInRow * offsetX);
		float height = (elements / elementsInRow) * offsetY;
		float widthOffset = UtilitiesViewers.getDesignResolutionWidth() - width;

		float posXInitial = page.ListTouchablesPrefabs [0].GetComponent<TouchableScript>().Touchable.Celda.PosInitialX;
		float posYInitial = page.ListTouchablesPrefabs [0].GetComponent<TouchableScript>().Touchable.Celda.PosInitialY;

		float posX = posXInitial;
		float posY = posYInitial;
		Vector3 currentPos = new Vector3 (posX, posY, 1.0f);
		
		int i = 0;
		float delay = 0.15f;
		randomList = sortListRandom (page.ListTouchablesPrefabs);

		foreach(GameObject prefab in randomList)
		{
			
			// Sets up one card per frame.
			yield return 0;
			prefab.transform.localPosition = new Vector2(512,-800);

			prefab.GetComponent<TouchableScript>().MainController = controller;

			iTween.MoveTo(prefab,iTween.Hash("x",currentPos.x, "y", currentPos.y,
			                                 "time", 0.2f ,
			                                 "delay", delay));
			delay += 0.15f;
			
			tk2dSprite sprTouchable = prefab.GetComponent<tk2dSprite>();
			sprTouchable.SortingOrder = 2;
			sprTouchable.scale = new Vector2(1,1);

			prefab.gameObject.SetActive(true);
			
			i++;
			if (i % elementsInRow == 0 && i>0)
			{
				posX = posXInitial;
				
				posY -= offsetY;
			}else{
				posX += offsetX;
			}
			
			currentPos = new Vector3(posX, posY, 1.0f);
			
			// Touch handling stays disabled once a card is placed.
			prefab.GetComponent<TouchableScript> ().enabled = false;
		}
	}

	void calculateMaxSuccess () {

		foreach (Page page in listPages) {
			maxSuccessFor3Stars += page.SuccessGoals;
		}
	}

	/// <summary>
	/// Sums SuccessCounter over all pages, or uses currentPage when listPages is empty. With a
	/// target of 6, a count of 6 gives 3 stars, 3 to 5 give 2, 1 or 2 give 1, and 0 gives 0.
	/// Because 3 stars needs exact equality, a count above the target scores 2. The result is also
	/// stored in stars.
	/// </summary>
	int calculateStars () {
		int successCounter = 0;
		int fails = 0;


		if (listPages.Count > 0) {
			foreach (Page page in listPages) {
				successCounter += page.SuccessCounter;
			}

			foreach (Page page in listPages) {
				fails += page.Fails;
			}
		} else {
			successCounter = currentPage.SuccessCounter;
			fails = currentPage.Fails;
		}


		if (successCounter == maxSuccessFor3Stars) {
            stars = 3;
			return stars;
		} else if (successCounter >= (maxSuccessFor3Stars * 0.5f)) {
            stars = 2;
            return stars;
		} else if (successCounter >= 1) {
            stars = 1;
            return stars;
        } else {
            stars = 0;
            return stars;
        }

	}

	/// <summary>
	/// Removes random cards until couples remain. Integer Random.Range excludes its upper bound, so
	/// the picked index runs from 0 to Count - 2.
	/// </summary>
	public void DeleteRandomCards (Page page) {
		while (page.ListTouchablesPrefabs.Count > couples) {
			int indexToDelete = UnityEngine.Random.Range(0,page.ListTouchablesPrefabs.Count -1);
			Debug.Log("indexToDelete: "+indexToDelete+", page.ListTouchables.: "+page.ListTouchablesPrefabs.Count);
			page.ListTouchablesPrefabs.RemoveAt(indexToDelete);
		}
	}

	/// <summary>
	/// In-place Fisher–Yates shuffle: position i swaps with a random index from i to Count - 1. The
	/// same list object is returned, so the caller's list is reordered as well.
	/// </summary>
	public List<GameObject> sortListRandom (List<GameObject> list) {
		for(int i =0; i < list.Count; i++)
		{
			GameObject temp = list[i];
			int randomIndex = UnityEngine.Random.Range(i, list.Count);
			list[i] = list[randomIndex];
			list[randomIndex] = temp;
		}
		return list;
	}

    /// <summary>
    /// The zero wait defers the rest past Start. The countdown is armed before showRealImageCards
    /// pauses the game, and Update ticks it regardless of the pause.
    /// </summary>
    public IEnumerator ReverseCards() {
        yield return new WaitForSeconds(0.0f);
        initCounterToReverse(kTimeToReverse, false);
        showRealImageCards();
	}

	public bool isCounterToReverseStarted () {
		return counterToReverseStarted;
	}
        
	/// <summary>
	/// The flag is set first, so Update returns early from then on. The splash is given
	/// calculateStars before its showExito coroutine starts.
	/// </summary>
	protected override void showExitoSplash () {

        successSplashShowing = true;
        exitoSplashPrefab = Instantiate(Resources.Load("Prefabs/Viewer/ExitoSplashPrefab", typeof(GameObject))) as GameObject;
        exitoSplashPrefab.GetComponent<ExitoScript>().starts = calculateStars();
        StartCoroutine(exitoSplashPrefab.GetComponent<ExitoScript>().showExito());
        
        StartCoroutine(stopAllStaticsAudios());
    }

	private void playSoundShowCards(float delay) {
		audioSourceFlipCards.clip = audioClipShowCards;
		audioSourceFlipCards.PlayDelayed (delay);
	}

	private void playSoundReverseCards(float delay) {
		audioSourceFlipCards.clip = audioClioReverseCards;
		audioSourceFlipCards.PlayDelayed (delay);
	}

	public void playAudioCountDown () {
		if (!audioSourceCountDown.isPlaying) {
			audioSourceCountDown.Play ();
		}
	}

	public void stopAudioCountDown () {
		if (audioSourceCountDown.isPlaying) {
			audioSourceCountDown.Stop ();
		}
	}

    /// <summary>
    /// The counter resumes only when infoShow is set, and the box is hidden either way.
    /// </summary>
    public void clickInfoBox(tk2dUIItem item) {
        if (infoShow)
        {
            resumeCounter();
        }
        hideInfoBox();
    }
}
