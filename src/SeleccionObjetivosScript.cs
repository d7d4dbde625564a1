/*
 * Runs a touch-to-select game over the pages of a card, marking which touchables count as correct
 * for the objective on show and scoring each selection. Start loads the card and pages, parents
 * the pages container to the background, prepares the background and fail limit, then shows the
 * info box. Whenever a page's elements are shown, showElements picks the single-objective or
 * multi-objective path by counting objectives. In multi mode getNewRandomObjetivo draws and
 * removes one objective at a time, and selectedIsCorrect updates Fails and SuccessCounter, then
 * draws the next one. Update stops while the success splash shows, opens the star-rated splash on
 * game over, and otherwise recomputes SuccessGoals every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SeleccionObjetivosScript : ViewerController
{

		/// <summary>
		/// Starts at 6 but is overwritten by calculateGoals every frame, by showObjective, and by
		/// showElements (objective count), and is copied into currentPage.SuccessGoals.
		/// </summary>
		public int kNumObjetivosToShow = 6;
		/// <summary>
		/// Starts at 1; calculateMaxFails adds each page's allowance on top of it.
		/// </summary>
		int maxFailsFor3Stars = 1;
		public GameObject sprBackground;
		public GameObject objetivosCounter;

		//------ VARIABLES PRIVADAS------
		int zOrder;
		/// <summary>
		/// Objective being matched now; set by showObjective, calculateGoals and
		/// getNewRandomObjetivo.
		/// </summary>
		ElementObjective objetivo;
		/// <summary>
		/// Objective on show in multi-objective mode; null until the first draw, and the previous
		/// one is hidden when a new one is drawn.
		/// </summary>
		GameObject objetivoPrefab;
		int fails;
		bool backgroundScrolling;
		/// <summary>
		/// Reset to 0 when a later page starts and after each drawn objective; in mark-all mode it
		/// is compared with the objective's id count. Readable and writable through CountCorrect.
		/// </summary>
		int countCorrect;
		/// <summary>
		/// Set by selectedIsCorrect; gates the on-screen counter increment and the drawing of the
		/// next objective.
		/// </summary>
		bool nextObjective;

		//List
		List<Vector3> listAvailablePositions = new List<Vector3>();
		List<GameObject> listPlaceHoldersSprites = new List<GameObject> ();
	

		/// <summary>
		/// initCard and initPages run first because showBackground reads card and calculateMaxFails
		/// reads listPages.
		/// </summary>
		private void Start ()
		{
				//
				// Init
				//
				initCard ();
				initPages ();

				//
				// Containers --> background 
				GameObject.Find (kPagesContainerName).transform.parent = sprBackground.transform;
				//
				// Background
				//
				showBackground ();
				//
				// Max Fails
				//
				calculateMaxFails ();

				// Shown last; clicking the box calls clickInfoBox, which starts the first
				// objective.
				showInfoBox ();
		}

		/// <summary>
		/// The splash check comes before the game-over check, so the success splash is requested
		/// until SuccessSplashShowing turns true and nothing else runs meanwhile.
		/// </summary>
		public override void Update ()
		{
				// Si se está mostrando el splash de éxito en ViewerController, paramos el juego.
				if (SuccessSplashShowing) {
						return;
				}

				if (GameState.Instance.getGameOver ()) {
						showExitoSplash ();
						return;
				}
	
				base.Update ();


				//
				// Goals
				//
				calculateGoals ();
				
		}

		/// <summary>
		/// Single mode: the goal is the objective's id count when MarkAllObjectives is set, else 1.
		/// For example, 3 ids with mark-all gives a goal of 3. Because this runs every frame, it
		/// overrides values written elsewhere.
		/// </summary>
		void calculateGoals ()
		{
				if (HasObjetivoUnico) {
						// A page without objectives has no objective to take the goal from.
						if (currentPage.ListObjectivesPrefabs.Count == 0) {
								return;
						}
						objetivo = currentPage.ListObjectivesPrefabs [0].GetComponent<ObjectiveScript> ().Objective;
			
						if (card.MarkAllObjectives) {
								kNumObjetivosToShow = objetivo.ListTouchablesIds.Count;
						} else {
								kNumObjetivosToShow = 1;
						}
			
						currentPage.SuccessGoals = kNumObjetivosToShow;
				} else {
						// kNumObjetivosToShow was set to the objective count before any draw
						// removed entries. So a page that began with 4 objectives keeps a goal of
						// 4 as the list shrinks.
						currentPage.SuccessGoals = kNumObjetivosToShow;
			
				}
		}

		//
		// Background
		//
		private void showBackground ()
		{
				// The background is replaced only when the card names an image; the name is looked
				// up without its extension in spriteCollectionData.
				if (card.ImageBackGround.Length > 0) {
						sprBackground.GetComponent<tk2dSprite> ().SetSprite (spriteCollectionData, UtilitiesViewers.stringWithoutExtension (card.ImageBackGround));
						sprBackground.GetComponent<tk2dSprite> ().GetComponent<MeshRenderer> ().enabled = true;
						// Queremos que el fondo ESTE detrás del resto de elementos
						sprBackground.GetComponent<tk2dSprite> ().SortingOrder = -1;
				}
				// Si la tarjeta es de tipo SCROLL añadimos una colison para que el fondo no se pueda "arestar".
				if (HasScroll) {
						// The collider exists only on scroll cards; doScroll disables it and
						// onCompleteScroll re-enables it, so both need HasScroll.
						sprBackground.AddComponent<BoxCollider> ();
				}
		}

		//
		// Touchables
		//
		private void showTouchables ()
		{
				// Each touchable is shown, wired to this viewer and the main controller, and its
				// initial position is recorded for possible shuffling.
				foreach (GameObject prefab in currentPage.ListTouchablesPrefabs) {
						prefab.GetComponent<TouchableScript> ().showTouchable ();
						zOrder = prefab.GetComponent<tk2dSprite> ().SortingOrder;
						prefab.GetComponent<TouchableScript> ().viewerController = this;
						prefab.GetComponent<TouchableScript> ().MainController = controller;

						// Add the position to the list
						Vector3 position = new Vector3 (prefab.GetComponent<TouchableScript> ().Touchable.PosInitialX, prefab.GetComponent<TouchableScript> ().Touchable.PosInitialY, 0);
						listAvailablePositions.Add (position);

						// Si es la carta scroll
						// El touchable lo ocultamos. Lo mostraremos en el nuevo fondo del scroll
						if (HasScroll) {
								// Scroll-card touchables stay hidden here; activateContainers
								// reactivates every touchable of the page when the first objective
								// appears.
								prefab.SetActive (false);
						}

						//
						// LABELS
						//
						if (prefab.GetComponent<TouchableScript> ().Touchable.Label != null && prefab.GetComponent<TouchableScript> ().Touchable.Label.Count > 0) {
								prefab.GetComponent<TouchableScript> ().showLabel ();
						}
				}

				Debug.Log ("card.TouchablesRandom" + card.TouchablesRandom);

				// Shuffling happens after the loop so every touchable position is collected first.
				// Button positions are added later, in showButtons, so they never take part.
				if (card.TouchablesRandom) {
						Debug.Log ("card.TouchablesRandom" + card.TouchablesRandom);
						showTouchablesAtRandomPositionsAtPage (currentPage);
				}
		}

		
		//
		// Objective
		//
		private void showObjective ()
		{
				// A single-objective page with no objectives shows nothing and leaves the
				// touchables' CorrectOne flags as they were.
				if (currentPage.ListObjectivesPrefabs.Count == 0) {
						return;
				}
				GameObject prefabObjective = currentPage.ListObjectivesPrefabs [0].GetComponent<ObjectiveScript> ().Prefab;
				objetivo = currentPage.ListObjectivesPrefabs [0].GetComponent<ObjectiveScript> ().Objective;
				currentPage.ListObjectivesPrefabs [0].GetComponent<ObjectiveScript> ().showObjective ();
				currentPage.ListObjectivesPrefabs [0].GetComponent<ObjectiveScript> ().playSound ();
				// Si la carta selecciona todos, los objetivos son los del número de draggables
				kNumObjetivosToShow = objetivo.ListTouchablesIds.Count;
				// Disabling the objective's collider keeps it from receiving hits.
				currentPage.ListObjectivesPrefabs [0].gameObject.GetComponent<BoxCollider> ().enabled = false;

				// Marks every touchable whose Id matches any objective id. For example, ids {a, c}
				// over touchables a, b, c mark a and c.
				if (objetivo.ListTouchablesIds.Count > 0) {
						foreach (GameObject prefabTouchable in currentPage.ListTouchablesPrefabs) {
								foreach (string identifier in objetivo.ListTouchablesIds) {
										if (prefabTouchable.GetComponent<TouchableScript> ().Touchable.Id.Equals (identifier)) {
												prefabTouchable.GetComponent<TouchableScript> ().CorrectOne = true;
										}
								}
						}
				} else {
						Debug.Log ("*** ATENCION!!! HAY UN OBJETIVO SIN TOUCHABLE ASOCIADOS. ESTO ES UN ERROR. ***");
				}
		}

		private void showStatics ()
		{
				// Statics are put at z 1, apart from the -2 and -5 that getNewRandomObjetivo gives
				// objectives and correct touchables.
				foreach (GameObject prefab in currentPage.ListStaticsPrefabs) {
						prefab.GetComponent<StaticScript> ().MainController = controller;
						prefab.GetComponent<StaticScript> ().showStatics ();
						prefab.transform.localPosition = new Vector3 (prefab.transform.localPosition.x, prefab.transform.localPosition.y, 1);
				}
		}

		private void showButtons ()
		{
				// Same setup as touchables; these positions are appended after the shuffle has
				// already run for this page.
				foreach (GameObject prefab in currentPage.ListButtonsPrefabs) {
						//Mostramos boton
						prefab.GetComponent<ButtonScript> ().showButton ();
						zOrder = prefab.GetComponent<tk2dSprite> ().SortingOrder;
						prefab.GetComponent<ButtonScript> ().viewerController = this;
						prefab.GetComponent<ButtonScript> ().MainController = controller;
						// Add the position to the list
						Vector3 position = new Vector3 (prefab.GetComponent<ButtonScript> ().Button.PosInitialX, prefab.GetComponent<ButtonScript> ().Button.PosInitialY, 0);
						listAvailablePositions.Add (position);

						// Si es la carta scroll
						// El touchable lo ocultamos. Lo mostraremos en el nuevo fondo del scroll
						if (HasScroll) {
								prefab.SetActive (false);
						}

						//
						// LABELS
						//
						if (prefab.GetComponent<ButtonScript> ().Button.Label != null && prefab.GetComponent<ButtonScript> ().Button.Label.Count > 0) {
								prefab.GetComponent<ButtonScript> ().showLabel ();
						}

						// Add the action to the button
						if (prefab.GetComponent<ButtonScript> ().Button.Action.Equals ("Forward")) {
								string pageId = prefab.GetComponent<ButtonScript> ().Button.ActionValue;
								buttonNextPage = prefab.gameObject; 
								buttonNextPageTapped = false;
								buttonNextPage.SetActive (false);
						}
				}
		}

		
		/// <summary>
		/// The selection type must be set first because the branch below and calculateGoals read
		/// HasObjetivoUnico. In multi mode only pages after the first start the objective here,
		/// after 0.5 s; on the first page the info box click starts it.
		/// </summary>
		protected override void showElements ()
		{
				setSelectionType ();

				listAvailablePositions.Clear ();
				showTouchables ();
		
				if (HasObjetivoUnico) {
						showObjective ();
				} else {
						kNumObjetivosToShow = currentPage.ListObjectivesPrefabs.Count;
						if (currentPage.NumPage > 1) {
								countCorrect = 0;
								StartCoroutine (showFirstObjetivo (0.5f));
						}
				}

				showStatics ();
				showButtons ();

		}

		/// <summary>
		/// Chained through iTween oncomplete names on this gameObject, so those strings must match
		/// the method names. The moves are +W/2 over 1 s, then -W over 2 s, then +W/2 over 1 s, so
		/// the background ends where it began; with W = 1024 that is +512, -1024, +512.
		/// </summary>
		private IEnumerator doScroll ()
		{
				yield return new WaitForSeconds (1);
		
				sprBackground.GetComponent<BoxCollider> ().enabled = false;
				iTween.MoveBy (sprBackground, iTween.Hash ("x", UtilitiesViewers.getDesignResolutionWidth () * 0.5, "y", 0f, "time", 1f, "easeType", iTween.EaseType.linear, "oncompletetarget", this.gameObject, "oncomplete", "scrollToRight"));
		

		}

		private void scrollToRight ()
		{
		

				iTween.MoveBy (sprBackground, iTween.Hash ("x", -(UtilitiesViewers.getDesignResolutionWidth ()), "y", 0f, "time", 2f, "easeType", iTween.EaseType.linear, "oncompletetarget", this.gameObject, "oncomplete", "scrollToCenter", "delay", 0.5f));
		
		}
	
		private void scrollToCenter ()
		{
		
				iTween.MoveBy (sprBackground, iTween.Hash ("x", (UtilitiesViewers.getDesignResolutionWidth () * 0.5f), "y", 0f, "time", 1f, "easeType", iTween.EaseType.linear, "oncompletetarget", this.gameObject, "oncomplete", "onCompleteScroll", "delay", 0.5f));
		
		
		}

		private void onCompleteScroll ()
		{
				// Restores the collider, shows the first objective at once and unpauses the game.
				sprBackground.GetComponent<BoxCollider> ().enabled = true;
				StartCoroutine (showFirstObjetivo (0f));
				GameState.Instance.setGamePaused (false);
		
		}

		private void activateContainers ()
		{
				Debug.Log ("activateContainers");
				// Reactivates all touchables, including those hidden on scroll cards.
				foreach (GameObject prefabTouchable in currentPage.ListTouchablesPrefabs) {

						prefabTouchable.SetActive (true);
				}

		}
		//
		// Touchable pressed
		//
		public IEnumerator selectedIsCorrect (bool correct)
		{
				// A wrong choice only counts a page fail and plays the fail sound. In single mode
				// a right choice adds one success. In multi mode without mark-all a right choice
				// adds one success and advances; with mark-all it advances only once countCorrect
				// equals the objective's id count.
				audioSourceMulti.Pause ();

				if (!correct) {
						currentPage.Fails++;
						playAudioFail ();
						yield break;
				} else {
						playAudioSuccess ();
				currentPage.SuccessGoals = kNumObjetivosToShow;

						if (!HasObjetivoUnico) {
								nextObjective = true;
								if (card.MarkAllObjectives) {
										nextObjective = false;
										int numObjetivos = objetivoPrefab.GetComponent<ObjectiveScript> ().Objective.ListTouchablesIds.Count;
										int resueltos = 0;

										foreach (string indetifier in objetivoPrefab.GetComponent<ObjectiveScript> ().Objective.ListTouchablesIds) {

												foreach (GameObject touchablePrefab in currentPage.ListTouchablesPrefabs) {
														if (touchablePrefab.GetComponent<TouchableScript> ().Touchable.Id.Equals (indetifier)) {
												}
										}

										}

										// For example, an objective with 2 ids needs countCorrect
										// at 2 before the page success counter moves.
										if (countCorrect == numObjetivos) {
												currentPage.SuccessCounter++;
												nextObjective = true;
										}
									
								} else {
										currentPage.SuccessCounter++;
								}

								if (nextObjective && objetivosCounter.activeInHierarchy) {
										objetivosCounter.GetComponent<ObjetivosCounterScript> ().addObjetivoConseguido ();
								}

				// For example, with a goal of 4 and a counter of 2 a new objective is drawn; at 4
				// none is drawn.
				if (currentPage.SuccessGoals > currentPage.SuccessCounter && nextObjective) {
										countCorrect = 0;


										objetivoPrefab.GetComponent<ObjectiveScript> ().Found = true;
										StartCoroutine (getNewRandomObjetivo ());
								}
								//-------------------
								// HAY UN OBJETIVO
								//-------------------
						} else {
								// Single mode counts each correct selection as one success.
								currentPage.SuccessCounter++;
								Debug.Log ("SuccessCounter   -------------->    ");
						}

				}
				yield break;
		}

		//
		// Notificar pregunta
		//
		public IEnumerator getNewRandomObjetivo ()
		{
				if (objetivoPrefab) {
						objetivoPrefab.SetActive (false);
				}

				// The integer Random.Range excludes its upper bound, giving an index from 0 to
				// Count-1. The drawn prefab is removed at the end, so each objective is drawn at
				// most once per page.
				int randomIndex = Random.Range (0, currentPage.ListObjectivesPrefabs.Count);
				objetivoPrefab = currentPage.ListObjectivesPrefabs [randomIndex];
		
				// The new objective appears 1.1 s after the previous one was hidden.
				yield return new WaitForSeconds (1.1f);

		objetivoPrefab.SetActive(true);
				objetivoPrefab.GetComponent<ObjectiveScript> ().showObjectiveWithFirstTimeScaleEffect ();

				// Update prefab and sprite
				objetivoPrefab.GetComponent<tk2dSprite> ().SortingOrder = 5;
				objetivoPrefab.transform.position = new Vector3 (objetivoPrefab.GetComponent<ObjectiveScript> ().Objective.PosInitialX, objetivoPrefab.GetComponent<ObjectiveScript> ().Objective.PosInitialY, -2);
				objetivo = objetivoPrefab.GetComponent<ObjectiveScript> ().Objective;
		
				// Flags are cleared before marking so touchables of the previous objective stop
				// counting as correct.
				foreach (GameObject touchable in currentPage.ListTouchablesPrefabs) {
						touchable.GetComponent<TouchableScript> ().CorrectOne = false;
				}
		
				foreach (GameObject prefab in currentPage.ListTouchablesPrefabs) {
						foreach (string identifier in objetivoPrefab.GetComponent<ObjectiveScript> ().Objective.ListTouchablesIds) {
								if (prefab.GetComponent<TouchableScript> ().Touchable.Id.Equals (identifier)) {
										prefab.GetComponent<TouchableScript> ().CorrectOne = true;
										prefab.transform.localPosition = new Vector3 (prefab.transform.localPosition.x, prefab.transform.localPosition.y, -5);
								}
								
						}
				}

				objetivoPrefab.GetComponent<ObjectiveScript> ().playSound ();
				currentPage.ListObjectivesPrefabs.Remove (currentPage.ListObjectivesPrefabs [randomIndex]);
		
				yield return 0;
		}

		//
		// TOUCHABLES RANDOM POSITIONS
		//
		private void showTouchablesAtRandomPositionsAtPage (Page pageItem)
		{
				// Each touchable takes a random remaining position, which is then removed so no
				// two share one. For example, [p0, p1, p2] with index 1 gives p1 and leaves [p0,
				// p2].
				bool foundOne = false;
				int randomIndex;
				int count = 0;

				foreach (GameObject prefab in pageItem.ListTouchablesPrefabs) {
                		Debug.Log("pageItem.ListDraggables: "+pageItem.ListTouchablesPrefabs.Count  +", listAvailablePositions.Count: "+listAvailablePositions.Count);
						randomIndex = Random.Range (0, listAvailablePositions.Count);
						if (randomIndex == listAvailablePositions.Count) {
								randomIndex = listAvailablePositions.Count - 1;
						}
						prefab.transform.position = new Vector3 (listAvailablePositions [randomIndex].x, listAvailablePositions [randomIndex].y, listAvailablePositions [randomIndex].z);
						// Delete the position
						listAvailablePositions.RemoveAt (randomIndex);
						foundOne = true;
						count++;
				}	
		}

	
		private IEnumerator resetObjetivosCounter (float delay)
		{
				yield return new WaitForSeconds (delay);
				// Initializes the on-screen counter with the page goal, only when the counter is
				// active.
				if (objetivosCounter.activeInHierarchy) {
						objetivosCounter.GetComponent<ObjetivosCounterScript> ().initWithTotalObjetivos (currentPage.SuccessGoals);
				}
		}

		private List<int> populateRandomDraggablesIndexList ()
		{
				Debug.Log ("populateRandomDraggablesIndexList");
				List<int> listIndexes = new List<int> ();
				int random;
				bool val = true;
				bool existe = false;
				// Collects distinct random indexes until there are ListDraggablesPrefabs.Count
				// minus kNumObjetivosToShow of them; a repeat is rejected by a linear scan and the
				// flag is cleared for the next try.
				while (listIndexes.Count != currentPage.ListDraggablesPrefabs.Count - kNumObjetivosToShow) {

						random = Random.Range (0, currentPage.ListDraggablesPrefabs.Count - 1);
						foreach (int num in listIndexes) {
								if (num == random) {
										existe = true;
								}
						}
						if (!existe) {
								listIndexes.Add (random);
						} else {
								existe = false;
						}
		
				}
		
				return listIndexes;
		}

		private void removeIndexFromObjectivesList (List<int> listIndexes)
		{
				Debug.Log ("removeIndexFromObjectivesList");
				

				// Prefabs are gathered before any removal because removing shifts indexes. For
				// indexes [0, 2] over [A, B, C], removing A first would leave index 2 out of
				// range.
				List<GameObject> listObjetivosPrefab = new List<GameObject> ();
				foreach (int i in listIndexes) {
						listObjetivosPrefab.Add (currentPage.ListObjectivesPrefabs [i]);
				}
		
				foreach (GameObject prefab in listObjetivosPrefab) {
						currentPage.ListObjectivesPrefabs.Remove (prefab);
						Destroy (prefab);
				}
		}

		public GameObject getObjetivoPrefab ()
		{
				return objetivoPrefab;
		}

		//
		// Show First Objetivo
		//
		private IEnumerator showFirstObjetivo (float delay)
		{
				// After the delay, single mode does nothing; multi mode initializes the counter,
				// draws the first objective and reactivates the touchables.
				yield return new WaitForSeconds (delay);
				if (HasObjetivoUnico) {
			
				} else {
						StartCoroutine (resetObjetivosCounter (0f));
						StartCoroutine (getNewRandomObjetivo ());
						activateContainers (); 
				}
		}

		//
		// INFO BOX 
		//
		public void clickInfoBoxNew ()
		{
				clickInfoBox (null);
		}

		public void clickInfoBox (tk2dUIItem item)
		{
				// infoShow is checked before hideInfoBox runs.
				if (!infoShow) {
						StartCoroutine (showFirstObjetivo (0.5f));
				}

				// OCULTAR INFO BOX
				hideInfoBox ();
		}


		// MAX FAILS PARA CALCULAR LAS ESRELLAS
		void calculateMaxFails ()
		{
				// Each page allows 20% of its SuccessGoals, truncated: a goal of 7 gives 1 and a
				// goal of 3 gives 0. countPair starts at 1, so on the 2nd, 4th and later even
				// pages a 0 becomes 1 when the page has more than 3 touchables.
				int successGoals = 0;
				int countPair = 1;
		
				foreach (Page page in listPages) {
			// El 20% de los aciertos para la página
					successGoals = (int)(page.SuccessGoals * 0.2f);
					if (successGoals == 0 && page.ListTouchablesPrefabs.Count > 3 && countPair % 2 == 0) {
							successGoals = 1;
					}
					countPair++;
					maxFailsFor3Stars += (successGoals);				
				}
		}

		int calculateStars ()
		{
				
				int totalFails = 0;

				int totalSuccess = 0;
		
				// The success total counts touchables across all pages. With 10 touchables: 0
				// fails gives 3 stars, 1 to 4 give 2, 5 to 9 give 1, and 10 or more give 0.
				foreach (Page page in listPages) {
						totalSuccess += page.ListTouchablesPrefabs.Count;
						totalFails += page.Fails;
				}
		
				
				Debug.Log ("Fallos totales: " + totalFails.ToString ());
				Debug.Log ("totalSuccess totales: " + totalSuccess.ToString ());
				
				if (totalFails <= 0) {
						stars = 3;
				} else if (totalFails < totalSuccess * 0.5f) {
						stars = 2;
				} else if (totalFails >= totalSuccess) {
						stars = 0;
				} else {
						stars = 1;
				}

				return stars;
		}

		public void playAudioSuccess ()
		{
				audioSourceSuccess.Play ();
		}

		public void playAudioFail ()
		{
				Debug.Log ("REPRODUCE SONIDO FALLO");
				audioSourceFail.Play ();
		}

		public int Fails {
				get {
						return fails;
				}
				set {
						fails = value;
				}
		}

		public int CountCorrect {
				get {
						return countCorrect;
				}
				set {
						countCorrect = value;
				}
		}


		public bool isBackgroundScrolling ()
		{
				return backgroundScrolling;
		}

		public void setBackgroundScrolling (bool value)
		{
				backgroundScrolling = value;
		}

		/// <summary>
		/// Tarjeta con un solo objetivo
		/// </summary>
		/// <returns><c>true</c> is carta objetivo unico; otherwise, <c>false</c>.</returns>
		public bool isObjetivoUnicoCard ()
		{
				return HasObjetivoUnico;
		}

		/// <summary>
		/// A page with zero or one objective counts as a single-objective page; with zero, no
		/// objective is shown and the page keeps its own goal.
		/// </summary>
		private void setSelectionType ()
		{
				if (currentPage.ListObjectivesPrefabs.Count > 1) {
						HasObjetivoUnico = false;
				} else {
						HasObjetivoUnico = true;
				}
		}

		protected override void showExitoSplash ()
		{

				// calculateStars is called twice; both calls read the same page data and also set
				// stars. The splash opens after 1.5 s.
				Debug.Log ("showExitoSplash del memory : " + calculateStars ());
				StartCoroutine (showExitoSplashWithStarsAndDelay (calculateStars (), 1.5f));
		}
}
