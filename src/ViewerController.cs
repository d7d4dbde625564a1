using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Base of every exercise viewer. initCard reads the card in GameState.CurrentCard from its card
/// file: the card's values, its images as a sprite collection, and its pages, each element made
/// from its prefab ("Prefabs/Viewer/{Kind}Prefab") under the object named kPagesContainerName.
/// Update shows each page once, goes to the next page when the page's goals are met or its Forward
/// button is tapped, and sets game over after the last page.
/// </summary>
public class ViewerController : MonoBehaviour {

	protected const string kPagesContainerName = "PagesContainer";

	/// <summary>
	/// Seconds added to the counter for each success.
	/// </summary>
	private const int kCounterTimeToAddWhenSuccess = 5;

	//--------------------------------------
	// INSPECTOR MEMBERS
	//--------------------------------------

	public GameObject counterPrefab;
	public GameObject infoBoxPrefab;
	public AudioSource audioSourceSuccess;
	public AudioSource audioSourceFail;
	public AudioSource audioSourceBounce;
	public AudioSource audioSourceMulti;

	//--------------------------------------
	// PROTECTED MEMBERS
	//--------------------------------------

	protected Card card;
	protected List<Page> listPages = new List<Page>();
	protected GameObject controller;
	protected tk2dSpriteCollectionData spriteCollectionData;
	protected int stars;
	protected bool successSplashShowing;
	protected bool infoShow;
	protected GameObject exitoSplashPrefab;
	protected GameObject pageGO;
	protected int wordsToShowAhorcado;
	protected GameObject buttonNextPage;

	public Page currentPage;
	public bool buttonNextPageTapped;

	private List<GameObject> listTouchedTouchablesPrefabs = new List<GameObject>();

	public Card Card {
		get {
			return card;
		}
		set {
			card = value;
		}
	}

	protected bool SuccessSplashShowing {
		get {
			return successSplashShowing;
		}
		set {
			successSplashShowing = value;
		}
	}

	protected bool HasScroll { get; set; }

	protected bool HasObjetivoUnico { get; set; }

	//--------------------------------------
	// CARD AND PAGES
	//--------------------------------------

	/// <summary>
	/// Reads the current card from its card file and builds its sprite collection and pages.
	/// </summary>
	protected void initCard()
	{
		card = GameState.Instance.CurrentCard;
		controller = gameObject;
		successSplashShowing = false;
		infoShow = false;
		GameState.Instance.setGameOver(false);
		GameState.Instance.setGamePaused(false);

		PList cardFile = new PList(Path.Combine(card.FolderLocation, UtilitiesViewers.kCardFileName));
		UtilitiesViewers.fill(card, cardFile);
		wordsToShowAhorcado = card.NumWords;

		spriteCollectionData = loadSpriteCollection(Directory.GetFiles(card.FolderLocation));
		int background = spriteCollectionData.GetSpriteIdByName(UtilitiesViewers.stringWithoutExtension(card.ImageBackGround));
		HasScroll = background >= 0 && spriteCollectionData.spriteDefinitions[background].size.x > UtilitiesViewers.getDesignResolutionWidth();

		pageGO = new GameObject(kPagesContainerName);
		listPages = new List<Page>();
		if (cardFile.ContainsKey("Pages")) {
			foreach (object pageData in (List<object>)cardFile["Pages"]) {
				listPages.Add(createPage((Dictionary<object, object>)pageData, listPages.Count + 1));
			}
		}
		card.NumPages = listPages.Count;
	}

	/// <summary>
	/// Every image of the files as a sprite, named by its file name without extension.
	/// </summary>
	public static tk2dSpriteCollectionData loadSpriteCollection(IEnumerable<string> files)
	{
		tk2dSpriteCollectionData data = new GameObject("SpriteCollectionData").AddComponent<tk2dSpriteCollectionData>();
		List<tk2dSpriteDefinition> definitions = new List<tk2dSpriteDefinition>();
		foreach (string file in files) {
			string extension = Path.GetExtension(file).ToLower();
			if (extension != ".png" && extension != ".jpg" && extension != ".jpeg") {
				continue;
			}
			Texture2D texture = new Texture2D(0, 0);
			texture.LoadImage(File.ReadAllBytes(file));
			texture.name = Path.GetFileNameWithoutExtension(file);
			tk2dSpriteDefinition definition = new tk2dSpriteDefinition();
			definition.name = texture.name;
			definition.size = new Vector2(texture.width, texture.height);
			definition.texture = texture;
			definitions.Add(definition);
		}
		data.spriteDefinitions = definitions.ToArray();
		return data;
	}

	private Page createPage(Dictionary<object, object> pageData, int numPage)
	{
		Page page = new Page();
		page.NumPage = numPage;
		page.PageContainer = new GameObject("Page" + numPage);
		page.PageContainer.transform.SetParent(pageGO.transform, false);
		if (pageData.ContainsKey("ElementCellDefault")) {
			page.ElementCellDefault = read<ElementCelda>((Dictionary<object, object>)pageData["ElementCellDefault"]);
		}

		createElements<StaticScript, ElementStatic>(page, pageData, "Statics", "StaticPrefab", page.ListStaticsPrefabs, (script, element) => {
			script.Static = element;
			FreeStaticPrefabScript free = script.GetComponent<FreeStaticPrefabScript>();
			if (free != null) {
				free.Static = element;
				free.Card = card;
			}
		});
		createElements<TouchableScript, ElementTouchable>(page, pageData, "Touchables", "TouchablePrefab", page.ListTouchablesPrefabs, (script, element) => script.Touchable = element);
		createElements<DraggableScript, ElementDraggable>(page, pageData, "Draggables", "DraggablePrefab", page.ListDraggablesPrefabs, (script, element) => {
			script.Draggable = element;
			PuzzleDraggableScript piece = script.GetComponent<PuzzleDraggableScript>();
			if (piece != null) {
				piece.Prefab = script.gameObject;
				piece.Draggable = element;
				piece.MainController = controller;
			}
		});
		createElements<ContainerScript, ElementContainer>(page, pageData, "Containers", "ContainerPrefab", page.ListContainersPrefabs, (script, element) => script.Container = element);
		createElements<ButtonScript, ElementButton>(page, pageData, "Buttons", "ButtonPrefab", page.ListButtonsPrefabs, (script, element) => script.Button = element);
		createElements<PositionScript, ElementPosition>(page, pageData, "Positions", "PositionPrefab", page.ListPositionsPrefabs, (script, element) => script.Position = element);
		createElements<ObjectiveScript, ElementObjective>(page, pageData, "Objectives", "ObjectivePrefab", page.ListObjectivesPrefabs, (script, element) => script.Objective = element);

		foreach (Dictionary<object, object> data in elements(pageData, "Cells")) {
			GameObject cell = Instantiate(Resources.Load("Prefabs/Viewer/CeldaPrefab", typeof(GameObject))) as GameObject;
			cell.transform.SetParent(page.PageContainer.transform, false);
			ElementCelda celda = read<ElementCelda>(data);
			setImage(cell, celda);
			cell.transform.localPosition = new Vector3(celda.PosInitialX, celda.PosInitialY, 0);
			page.ListCellsPrefabs.Add(cell);
		}
		foreach (Dictionary<object, object> data in elements(pageData, "MatrixCells")) {
			MatrixCellScript script = createElement<MatrixCellScript>(page, "MatrixCellPrefab");
			script.Prefab = script.gameObject;
			script.Card = card;
			script.MainController = controller;
			script.MatrixCell = new ElementMatrixCell(data);
			setImage(script.gameObject, script.MatrixCell);
			page.ListMatrixCellPrefabs.Add(script.gameObject);
		}
		if (pageData.ContainsKey("Matrix")) {
			page.Matrix = new MatrixScript((Dictionary<object, object>)pageData["Matrix"]);
		}

		// The goals: the page's own number, else a single objective's touchables (at least one) or
		// one for each of several objectives, and one for each draggable that has a container to go to.
		if (pageData.ContainsKey("SuccessGoals")) {
			page.SuccessGoals = System.Convert.ToInt32(pageData["SuccessGoals"]);
		} else {
			page.SuccessGoals = page.ListObjectivesPrefabs.Count;
			if (page.ListObjectivesPrefabs.Count == 1) {
				page.SuccessGoals = System.Math.Max(1, page.ListObjectivesPrefabs[0].GetComponent<ObjectiveScript>().Objective.ListTouchablesIds.Count);
			}
			foreach (GameObject draggable in page.ListDraggablesPrefabs) {
				if (draggable.GetComponent<DraggableScript>().Draggable.ListContainersIds.Count > 0) {
					page.SuccessGoals++;
				}
			}
		}
		return page;
	}

	private static List<object> elements(Dictionary<object, object> pageData, string key)
	{
		return pageData.ContainsKey(key) ? (List<object>)pageData[key] : new List<object>();
	}

	/// <summary>
	/// The page's elements under the key: each read from its dictionary, handed to the script of a
	/// copy of its prefab, given its image and listed.
	/// </summary>
	private void createElements<T, TElement>(Page page, Dictionary<object, object> pageData, string key, string prefabName, List<GameObject> list, System.Action<T, TElement> hand)
		where T : MonoBehaviour where TElement : Element, new()
	{
		foreach (Dictionary<object, object> data in elements(pageData, key)) {
			T script = createElement<T>(page, prefabName);
			TElement element = read<TElement>(data);
			hand(script, element);
			setImage(script.gameObject, element);
			list.Add(script.gameObject);
		}
	}

	private static T read<T>(Dictionary<object, object> data) where T : Element, new()
	{
		T element = new T();
		UtilitiesViewers.fill(element, data);
		return element;
	}

	/// <summary>
	/// A copy of the element's prefab in the page, with the card, this controller and the sprite
	/// collection handed to its script.
	/// </summary>
	private T createElement<T>(Page page, string prefabName) where T : MonoBehaviour
	{
		GameObject prefab = Instantiate(Resources.Load("Prefabs/Viewer/" + prefabName, typeof(GameObject))) as GameObject;
		prefab.transform.SetParent(page.PageContainer.transform, false);
		T script = prefab.GetComponent<T>();
		ElementScript elementScript = script as ElementScript;
		if (elementScript != null) {
			elementScript.Prefab = prefab;
			elementScript.Card = card;
			elementScript.MainController = controller;
		}
		ContainerScript container = script as ContainerScript;
		if (container != null) {
			container.Prefab = prefab;
			container.Card = card;
			container.MainController = controller;
		}
		PositionScript position = script as PositionScript;
		if (position != null) {
			position.Prefab = prefab;
			position.Card = card;
			position.MainController = controller;
		}
		return script;
	}

	/// <summary>
	/// Gives the element's sprite the card's collection and the element's image, where it has one.
	/// </summary>
	private void setImage(GameObject prefab, Element element)
	{
		tk2dSprite sprite = prefab.GetComponent<tk2dSprite>();
		if (sprite == null) {
			return;
		}
		sprite.Collection = spriteCollectionData;
		if (element.ImageName.Length > 0) {
			sprite.SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(element.ImageName));
		}
	}

	/// <summary>
	/// Makes the first page the current one and hides the others.
	/// </summary>
	protected void initPages()
	{
		selectRandomPages(0);
		currentPage = listPages[0];
		currentPage.Showing = true;
		foreach (Page page in listPages) {
			page.PageContainer.SetActive(page == currentPage);
		}
	}

	/// <summary>
	/// Keeps numPages pages drawn at random, in their order; 0, or as many as there are, keeps all.
	/// </summary>
	protected void selectRandomPages(int numPages)
	{
		List<Page> kept = new List<Page>(listPages);
		while (numPages > 0 && kept.Count > numPages) {
			Page dropped = kept[Random.Range(0, kept.Count)];
			kept.Remove(dropped);
			Destroy(dropped.PageContainer);
		}
		listPages = kept;
	}

	public Page getCurrentPage()
	{
		return currentPage;
	}

	public List<GameObject> getListTouchedTouchablesPrefabs()
	{
		return listTouchedTouchablesPrefabs;
	}

	public tk2dSpriteCollectionData getSpriteCollectionData()
	{
		return spriteCollectionData;
	}

	public int getCounterTimeToAddWhenSuccess()
	{
		return kCounterTimeToAddWhenSuccess;
	}

	//--------------------------------------
	// PAGE FLOW
	//--------------------------------------

	public virtual void Update()
	{
		if (currentPage == null || successSplashShowing || GameState.Instance.getGameOver()) {
			return;
		}
		if (!currentPage.Showed) {
			currentPage.PageContainer.SetActive(true);
			currentPage.Showed = true;
			showElements();
			return;
		}
		bool goalsMet = currentPage.SuccessGoals > 0 && currentPage.SuccessCounter >= currentPage.SuccessGoals;
		if (buttonNextPageTapped) {
			buttonNextPageTapped = false;
			goToNextPage();
		} else if (goalsMet) {
			if (buttonNextPage != null && listPages.IndexOf(currentPage) < listPages.Count - 1) {
				buttonNextPage.SetActive(true);
			} else {
				goToNextPage();
			}
		}
	}

	/// <summary>
	/// Hides the current page and shows the next; after the last page the game is over and the
	/// result splash is shown.
	/// </summary>
	private void goToNextPage()
	{
		int index = listPages.IndexOf(currentPage);
		buttonNextPage = null;
		if (index + 1 >= listPages.Count) {
			GameState.Instance.setGameOver(true);
			if (!successSplashShowing) {
				showExitoSplash();
			}
			return;
		}
		currentPage.Showing = false;
		currentPage.PageContainer.SetActive(false);
		currentPage = listPages[index + 1];
		currentPage.Showing = true;
	}

	protected virtual void showElements()
	{
	}

	protected virtual void showExitoSplash()
	{
	}

	//--------------------------------------
	// INFO BOX
	//--------------------------------------

	/// <summary>
	/// Shows the card's title, description and narration in the info box, which pauses the game.
	/// </summary>
	protected void showInfoBox()
	{
		InfoBoxScript infoBox = infoBoxPrefab.GetComponent<InfoBoxScript>();
		string language = GameState.Instance.ActiveUserLanguaje.ToUpper();
		infoBox.setTitle(localized(card.Title, language));
		infoBox.setDescription(localized(card.Description, language));
		string narration = localized(card.Narration, language);
		infoBox.setTitleNarration(narration.Length > 0 ? "file://" + card.FolderLocation + "/" + narration : string.Empty);
		infoBox.showInfoBox();
		pauseCounter();
	}

	private static string localized(Dictionary<object, object> texts, string language)
	{
		return texts != null && texts.ContainsKey(language) ? texts[language].ToString() : string.Empty;
	}

	/// <summary>
	/// Closes the info box. The first close starts the counter and, on a scroll card, the
	/// viewer's scroll preview.
	/// </summary>
	protected void hideInfoBox()
	{
		StartCoroutine(infoBoxPrefab.GetComponent<InfoBoxScript>().hide());
		if (!infoShow) {
			infoShow = true;
			startCounter();
			if (HasScroll) {
				StartCoroutine("doScroll");
			}
		} else {
			resumeCounter();
		}
	}

	//--------------------------------------
	// COUNTER
	//--------------------------------------

	private CounterScript counter()
	{
		return counterPrefab == null ? null : counterPrefab.GetComponent<CounterScript>();
	}

	protected void initCounter(int seconds, bool timeCounter, bool startNow)
	{
		CounterScript counterScript = counter();
		if (counterScript != null) {
			counterScript.initCounter(seconds, timeCounter, startNow);
		}
	}

	protected void startCounter()
	{
		CounterScript counterScript = counter();
		if (counterScript != null) {
			counterScript.startCounter();
		}
	}

	protected void pauseCounter()
	{
		CounterScript counterScript = counter();
		if (counterScript != null) {
			counterScript.pauseCounter();
		}
	}

	protected void resumeCounter()
	{
		CounterScript counterScript = counter();
		if (counterScript != null) {
			counterScript.resumeCounter();
		}
	}

	//--------------------------------------
	// RESULT AND SOUNDS
	//--------------------------------------

	/// <summary>
	/// Stars from the fails against the goals: none gives 3, under half 2, as many or more 0,
	/// otherwise 1.
	/// </summary>
	protected int starsForFails(int fails, int goals)
	{
		if (fails <= 0) {
			stars = 3;
		} else if (fails < goals * 0.5f) {
			stars = 2;
		} else if (fails >= goals) {
			stars = 0;
		} else {
			stars = 1;
		}
		return stars;
	}

	/// <summary>
	/// After the delay, shows the result splash with these stars; it stores the score.
	/// </summary>
	protected IEnumerator showExitoSplashWithStarsAndDelay(int stars, float delay)
	{
		successSplashShowing = true;
		yield return new WaitForSeconds(delay);
		exitoSplashPrefab = Instantiate(Resources.Load("Prefabs/Viewer/ExitoSplashPrefab", typeof(GameObject))) as GameObject;
		ExitoScript exito = exitoSplashPrefab.GetComponent<ExitoScript>();
		exito.starts = stars;
		StartCoroutine(exito.showExito());
		StartCoroutine(stopAllStaticsAudios());
	}

	protected void showExitoSplashDelayed()
	{
		if (!successSplashShowing) {
			successSplashShowing = true;
			StartCoroutine(showExitoSplashAfter(1.5f));
		}
	}

	private IEnumerator showExitoSplashAfter(float delay)
	{
		yield return new WaitForSeconds(delay);
		showExitoSplash();
	}

	/// <summary>
	/// Stops the sound of every static of every page.
	/// </summary>
	protected IEnumerator stopAllStaticsAudios()
	{
		foreach (Page page in listPages) {
			foreach (GameObject prefab in page.ListStaticsPrefabs) {
				if (prefab != null && prefab.GetComponent<StaticScript>().audioSourceStatic != null) {
					prefab.GetComponent<StaticScript>().audioSourceStatic.Stop();
				}
			}
		}
		yield return 0;
	}

	/// <summary>
	/// Plays the element's sound for the active language, from the card's folder.
	/// </summary>
	public IEnumerator loadSoundType(Element element, Dictionary<object, object> sounds)
	{
		string language = GameState.Instance.ActiveUserLanguaje;
		object sound = sounds.ContainsKey(language) ? sounds[language] : sounds.ContainsKey(language.ToUpper()) ? sounds[language.ToUpper()] : null;
		if (sound == null || audioSourceMulti == null) {
			yield break;
		}
		WWW www = new WWW(("file://" + card.FolderLocation + "/" + sound).Replace(" ", "%20"));
		yield return www;
		audioSourceMulti.clip = www.GetAudioClip(false);
		audioSourceMulti.Play();
	}
}
