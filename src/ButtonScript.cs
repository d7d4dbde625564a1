using UnityEngine;
using System.Collections;

/// <summary>
/// A button of a card page. A tap plays its sound, and does its action: "Paint" picks its colour
/// in the paint game, "Forward" goes to the next page.
/// </summary>
public class ButtonScript : ElementScript {

	private ElementButton button;

	public ViewerController viewerController;

	public ElementButton Button {
		get {
			return button;
		}
		set {
			button = value;
		}
	}

	public void showButton()
	{
		Prefab.GetComponent<tk2dSprite>().SortingOrder = button.PosInitialZ * -1;
		Prefab.transform.localPosition = new Vector3(button.PosInitialX, button.PosInitialY, 0);
		Prefab.SetActive(true);
	}

	public void showLabel()
	{
		showLabel(button);
	}

	/// <summary>
	/// Grows the prefab a little, or brings it back to its size.
	/// </summary>
	public void effectScale(GameObject prefab, bool b)
	{
		float scale = b ? 1.2f : 1f;
		iTween.ScaleTo(prefab, iTween.Hash("x", scale, "y", scale, "time", 0.2f, "easetype", iTween.EaseType.easeOutSine));
	}

	public void onRelease()
	{
		if (GameState.Instance.getGamePaused() || GameState.Instance.getGameOver()) {
			return;
		}
		ViewerController viewer = viewerController != null ? viewerController : MainController.GetComponent<ViewerController>();
		if (button.AutoSound.ContainsKey(GameState.Instance.ActiveUserLanguaje)) {
			viewer.StartCoroutine(viewer.loadSoundType(button, button.AutoSound));
		}
		if (button.Action.Equals("Paint")) {
			MainController.GetComponent<PintarSeleccionScript>().ColorSelected = button.Color;
		} else if (button.Action.Equals("Forward")) {
			viewer.buttonNextPageTapped = true;
		}
	}
}
