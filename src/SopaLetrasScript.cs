using UnityEngine;

/// <summary>
/// The word search. Its pages show the words, whose taps show their highlight and description,
/// and the card's Forward buttons lead from page to page; after the last one the result screen
/// shows three stars.
/// </summary>
public class SopaLetrasScript : ViewerController
{
	private void Start()
	{
		initCard();
		initPages();
		showInfoBox();
	}

	protected override void showElements()
	{
		foreach (GameObject item in currentPage.ListTouchablesPrefabs) {
			item.GetComponent<TouchableScript>().MainController = controller;
			item.GetComponent<TouchableScript>().showTouchable();
		}
		foreach (GameObject item in currentPage.ListStaticsPrefabs) {
			item.GetComponent<StaticScript>().MainController = controller;
			item.GetComponent<StaticScript>().showStatics();
		}
		foreach (GameObject item in currentPage.ListButtonsPrefabs) {
			item.GetComponent<ButtonScript>().MainController = controller;
			item.GetComponent<ButtonScript>().showButton();
		}
	}

	public void clickInfoBox(tk2dUIItem item)
	{
		hideInfoBox();
	}

	protected override void showExitoSplash()
	{
		stars = 3;
		StartCoroutine(showExitoSplashWithStarsAndDelay(stars, 0.25f));
	}
}
