using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The crossword. Each clue of the page (a static or touchable with a solution) gets a row of
/// cells, one a letter, from its final position rightwards ("DERECHA" as its ResultPosition) or
/// downwards. Touching a clue selects its cells and releases the previous clue's.
/// </summary>
public class CrucigramaScript : ViewerController {

	private GameObject selectedTouchable;

	private void Start()
	{
		initCard();
		initPages();
		showInfoBox();
	}

	protected override void showElements()
	{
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
			cell.transform.localPosition = new Vector3(clue.PosFinalX + (across ? size.x * i : 0), clue.PosFinalY - (across ? 0 : size.y * i), 0);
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
		StartCoroutine(touchable.GetComponent<StaticScript>() != null
			? touchable.GetComponent<StaticScript>().selectCeldasCrucigrama()
			: touchable.GetComponent<TouchableScript>().selectCeldasCrucigrama());
	}
}
