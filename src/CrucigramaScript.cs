using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The crossword. Each clue of the page (a static or touchable with a solution) gets a row of
/// cells, one a letter, from its final position rightwards ("DERECHA" as its ResultPosition) or
/// downwards; where two words cross they share the cell. Touching a clue selects its cells and
/// releases the previous clue's; the keyboard's letters fill its cells from the marker on. A word
/// spelled right counts once as a success, a word completed wrongly as a fail.
/// </summary>
public class CrucigramaScript : ViewerController {

	public KeyboardScript keyboardController;

	private GameObject selectedTouchable;
	private int indexLetter;
	private int clues;
	private List<GameObject> pageCells = new List<GameObject>();
	private List<GameObject> solved = new List<GameObject>();

	private void Start()
	{
		initCard();
		initPages();
		showInfoBox();
	}

	void OnEnable()
	{
		KeyboardScript.onKeyPressed += onKeyPressed;
	}

	void OnDisable()
	{
		KeyboardScript.onKeyPressed -= onKeyPressed;
	}

	protected override void showElements()
	{
		pageCells.Clear();
		selectedTouchable = null;
		indexLetter = 0;
		foreach (GameObject item in currentPage.ListStaticsPrefabs) {
			StaticScript staticScript = item.GetComponent<StaticScript>();
			staticScript.MainController = controller;
			staticScript.showStatics();
			staticScript.listCeldasCrucigrama = createCells(staticScript.Static, staticScript.Static.getLocalizedSolution(), staticScript.Static.ResultPosition);
		}
		foreach (GameObject item in currentPage.ListTouchablesPrefabs) {
			TouchableScript touchable = item.GetComponent<TouchableScript>();
			touchable.MainController = controller;
			touchable.showTouchable();
			touchable.listCeldasCrucigrama = createCells(touchable.Touchable, touchable.Touchable.getLocalizedSolution(), touchable.Touchable.ResultPosition);
		}
		currentPage.SuccessGoals = new List<GameObject>(pageClues()).Count;
		clues += currentPage.SuccessGoals;
	}

	private List<GameObject> cellsOf(GameObject clue)
	{
		return clue.GetComponent<StaticScript>() != null ? clue.GetComponent<StaticScript>().listCeldasCrucigrama : clue.GetComponent<TouchableScript>().listCeldasCrucigrama;
	}

	private bool spells(GameObject clue)
	{
		string word = string.Empty;
		foreach (GameObject cell in cellsOf(clue)) {
			word += cell.GetComponent<CeldaCrucigrama>().letra;
		}
		string solution = clue.GetComponent<StaticScript>() != null ? clue.GetComponent<StaticScript>().Static.getLocalizedSolution() : clue.GetComponent<TouchableScript>().Touchable.getLocalizedSolution();
		return word.ToUpper().Equals(solution.ToUpper());
	}

	/// <summary>The statics and touchables of the page that have cells.</summary>
	private IEnumerable<GameObject> pageClues()
	{
		foreach (GameObject clue in currentPage.ListStaticsPrefabs) {
			if (cellsOf(clue).Count > 0) yield return clue;
		}
		foreach (GameObject clue in currentPage.ListTouchablesPrefabs) {
			if (cellsOf(clue).Count > 0) yield return clue;
		}
	}

	/// <summary>
	/// One cell a letter, from "Prefabs/Viewer/CeldaCrucigramaPrefab", each a cell's width (or
	/// height) further on.
	/// </summary>
	private List<GameObject> createCells(Element clue, string word, string direction)
	{
		List<GameObject> cells = new List<GameObject>();
		ElementCelda celda = currentPage.ElementCellDefault;
		for (int i = 0; i < word.Length; i++) {
			GameObject cell = Instantiate(Resources.Load("Prefabs/Viewer/CeldaCrucigramaPrefab", typeof(GameObject))) as GameObject;
			cell.transform.SetParent(currentPage.PageContainer.transform, false);
			tk2dSprite sprite = cell.GetComponent<tk2dSprite>();
			if (celda != null) {
				sprite.SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(celda.ImageName));
			}
			Vector3 size = sprite.GetBounds().size;
			bool across = direction != null && direction.ToUpper().Equals("DERECHA");
			Vector3 position = new Vector3(clue.PosFinalX + (across ? size.x * i : 0), clue.PosFinalY - (across ? 0 : size.y * i), 0);
			GameObject crossing = pageCells.Find(c => c.transform.localPosition.x == position.x && c.transform.localPosition.y == position.y);
			if (crossing != null) {
				Destroy(cell);
				cell = crossing;
			} else {
				cell.transform.localPosition = position;
				pageCells.Add(cell);
			}
			cells.Add(cell);
		}
		return cells;
	}

	public void clickInfoBox(tk2dUIItem item)
	{
		hideInfoBox();
	}

	public void onReleaseTouchableCrucigrama(GameObject touchable)
	{
		if (selectedTouchable != null) {
			StartCoroutine(selectedTouchable.GetComponent<StaticScript>() != null
				? selectedTouchable.GetComponent<StaticScript>().unselectCeldasCrucigrama()
				: selectedTouchable.GetComponent<TouchableScript>().unselectCeldasCrucigrama());
		}
		selectedTouchable = touchable;
		indexLetter = 0;
		if (!keyboardController.showing) {
			keyboardController.show();
		}
		StartCoroutine(touchable.GetComponent<StaticScript>() != null
			? touchable.GetComponent<StaticScript>().selectCeldasCrucigrama()
			: touchable.GetComponent<TouchableScript>().selectCeldasCrucigrama());
	}

	/// <summary>
	/// A letter goes into the chosen word's cell at the marker, and the marker moves on; "" moves
	/// it back and clears that cell; "ENTER" closes the keyboard. With no clue of the page chosen a
	/// key types nothing.
	/// </summary>
	public void onKeyPressed(string letter)
	{
		List<GameObject> cells = selectedTouchable != null ? cellsOf(selectedTouchable) : new List<GameObject>();
		if (letter.Length == 0) {
			if (indexLetter > 0) {
				if (indexLetter < cells.Count) {
					cells[indexLetter].GetComponent<CeldaCrucigrama>().hideMarcador();
				}
				indexLetter--;
				cells[indexLetter].GetComponent<CeldaCrucigrama>().setLetra(string.Empty);
				cells[indexLetter].GetComponent<CeldaCrucigrama>().showMarcador();
			}
		} else if (letter.ToUpper().Equals("ENTER")) {
			keyboardController.hide();
		} else if (indexLetter < cells.Count) {
			cells[indexLetter].GetComponent<CeldaCrucigrama>().setLetra(letter);
			cells[indexLetter].GetComponent<CeldaCrucigrama>().hideMarcador();
			indexLetter++;
			if (indexLetter < cells.Count) {
				cells[indexLetter].GetComponent<CeldaCrucigrama>().showMarcador();
			} else if (!spells(selectedTouchable)) {
				currentPage.Fails++;
			}
			foreach (GameObject clue in pageClues()) {
				if (!solved.Contains(clue) && spells(clue)) {
					solved.Add(clue);
					currentPage.SuccessCounter++;
				}
			}
		}
	}

	/// <summary>
	/// Fails against the clues of all pages.
	/// </summary>
	private int calculateStars()
	{
		int fails = 0;
		foreach (Page page in listPages) {
			fails += page.Fails;
		}
		return starsForFails(fails, clues);
	}

	protected override void showExitoSplash()
	{
		StartCoroutine(showExitoSplashWithStarsAndDelay(calculateStars(), 1.5f));
	}
}
