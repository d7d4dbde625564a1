using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Spot the differences: each difference touched counts once; when all of the page's are found
/// the page is done. Fewer fails, more stars.
/// </summary>
public class DifferencesScript : ViewerController {

	private List<string> found = new List<string>();

	private void Start()
	{
		initCard();
		initPages();
		showInfoBox();
	}

	public IEnumerator selectedIsCorrect(string id)
	{
		if (!found.Contains(id)) {
			found.Add(id);
			currentPage.SuccessCounter++;
			if (audioSourceSuccess != null) {
				audioSourceSuccess.Play();
			}
		}
		yield return 0;
	}

	public override void Update()
	{
		if (SuccessSplashShowing) {
			return;
		}
		if (GameState.Instance.getGameOver()) {
			showExitoSplash();
			return;
		}
		base.Update();
	}

	protected override void showElements()
	{
		if (currentPage.SuccessGoals == 0) {
			currentPage.SuccessGoals = currentPage.ListTouchablesPrefabs.Count;
		}
		foreach (GameObject item in currentPage.ListTouchablesPrefabs) {
			item.GetComponent<TouchableScript>().MainController = controller;
			item.GetComponent<TouchableScript>().showTouchable();
		}
	}

	public void clickInfoBox(tk2dUIItem item)
	{
		hideInfoBox();
	}

	private int calculateStars()
	{
		int fails = 0;
		foreach (Page page in listPages) {
			fails += page.Fails;
		}
		stars = fails == 0 ? 3 : fails <= 2 ? 2 : 1;
		return stars;
	}

	protected override void showExitoSplash()
	{
		StartCoroutine(showExitoSplashWithStarsAndDelay(calculateStars(), 0.5f));
	}
}
