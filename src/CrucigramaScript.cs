using UnityEngine;
using System.Collections;

/// <summary>
/// The crossword: a touched word's cells are selected, and the previous word's released.
/// </summary>
public class CrucigramaScript : MonoBehaviour {

	private GameObject selectedTouchable;

	public void onReleaseTouchableCrucigrama(GameObject touchable)
	{
		if (selectedTouchable != null) {
			unselect(selectedTouchable);
		}
		selectedTouchable = touchable;
		StaticScript staticScript = touchable.GetComponent<StaticScript>();
		if (staticScript != null) {
			StartCoroutine(staticScript.selectCeldasCrucigrama());
		}
	}

	private void unselect(GameObject touchable)
	{
		StaticScript staticScript = touchable.GetComponent<StaticScript>();
		if (staticScript != null) {
			StartCoroutine(staticScript.unselectCeldasCrucigrama());
		}
	}
}
