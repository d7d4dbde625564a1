using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Spot the differences: a difference is a touchable Id of the page, usually marked on both
/// pictures. Each one found is circled on both and counted once a page; when all are found the
/// page is done. Finding them all gives three stars.
/// </summary>
public class DifferencesScript : ViewerController {

	private List<string> found = new List<string>();

	private void Start()
	{
		initCard();
		initPages();
		showInfoBox();
	}

	public override void Update()
	{
		if (SuccessSplashShowing) {
			return;
		}
		base.Update();
	}

	protected override void showElements()
	{
		found.Clear();
		List<string> ids = new List<string>();
		foreach (GameObject item in currentPage.ListTouchablesPrefabs) {
			item.GetComponent<TouchableScript>().MainController = controller;
			item.GetComponent<TouchableScript>().CorrectOne = true;
			item.GetComponent<TouchableScript>().showTouchable();
			if (!ids.Contains(item.GetComponent<TouchableScript>().Touchable.Id)) {
				ids.Add(item.GetComponent<TouchableScript>().Touchable.Id);
			}
		}
		currentPage.SuccessGoals = ids.Count;
	}

	public IEnumerator selectedIsCorrect(string id)
	{
		if (!found.Contains(id)) {
			found.Add(id);
			foreach (GameObject item in currentPage.ListTouchablesPrefabs) {
				if (item.GetComponent<TouchableScript>().Touchable.Id.Equals(id)) {
					item.GetComponent<TouchableScript>().showCircleAnimation();
				}
			}
			if (audioSourceSuccess != null) {
				audioSourceSuccess.Play();
			}
			currentPage.SuccessCounter++;
		}
		yield return 0;
	}

	public void clickInfoBox(tk2dUIItem item)
	{
		hideInfoBox();
	}

	protected override void showExitoSplash()
	{
		stars = 3;
		StartCoroutine(showExitoSplashWithStarsAndDelay(stars, 0.5f));
	}
}
