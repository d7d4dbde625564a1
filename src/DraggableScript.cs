using UnityEngine;
using System.Collections;

/// <summary>
/// An element that is dragged onto containers. On release it tells the drag game whether it lies
/// on a container that its data names, or goes back to where it started.
/// </summary>
public class DraggableScript : ElementScript {

	private const int kZMax = 10;

	private ElementDraggable draggable;
	private GameObject placeHolderPrefab;
	private bool isPlacedOnContainer;

	public AudioSource audioSourceSound;
	public bool selected;
	public bool stiked;
	public Vector2 stikedPosition;

	public ElementDraggable Draggable {
		get {
			return draggable;
		}
		set {
			draggable = value;
		}
	}

	public GameObject PlaceHolderPrefab {
		get {
			return placeHolderPrefab;
		}
		set {
			placeHolderPrefab = value;
		}
	}

	public bool IsPlacedOnContainer {
		get {
			return isPlacedOnContainer;
		}
		set {
			isPlacedOnContainer = value;
		}
	}

	public void showDraggable()
	{
		showDraggableAtPosition(new Vector3(draggable.PosInitialX, draggable.PosInitialY, draggable.PosInitialZ));
	}

	/// <summary>
	/// Shows it at the position, which becomes its start.
	/// </summary>
	public void showDraggableAtPosition(Vector3 position)
	{
		Prefab.GetComponent<tk2dSprite>().SortingOrder = draggable.PosInitialZ * -1;
		Prefab.transform.localPosition = new Vector3(position.x, position.y, 0);
		draggable.PosInitialX = position.x;
		draggable.PosInitialY = position.y;
		draggable.PosInitialZ = (int)position.z;
	}

	public void showLabel()
	{
		if (draggable.Label != null && draggable.Label.Count > 0) {
			showLabel(draggable);
		}
	}

	/// <summary>
	/// Plays its success sound for the active language, from the card's folder.
	/// </summary>
	public void playSound()
	{
		if (audioSourceSound == null || !draggable.SuccessSound.ContainsKey(GameState.Instance.ActiveUserLanguaje)) {
			return;
		}
		WWW www = new WWW(("file://" + Card.FolderLocation + "/" + draggable.SuccessSound[GameState.Instance.ActiveUserLanguaje]).Replace(" ", "%20"));
		audioSourceSound.clip = www.GetAudioClip(false);
		audioSourceSound.Play();
	}

	public void effectMoveToInitialPosition(float time)
	{
		iTween.MoveTo(gameObject, iTween.Hash("x", draggable.PosInitialX, "y", draggable.PosInitialY, "z", (float)draggable.PosInitialZ, "time", time, "easeType", iTween.EaseType.easeOutElastic));
	}

	public void onDown()
	{
		if (GameState.Instance.getGamePaused() || GameState.Instance.getGameOver()) {
			return;
		}
		selected = true;
		Prefab.GetComponent<tk2dSprite>().SortingOrder = kZMax + 1;
	}

	/// <summary>
	/// The container under the draggable decides: one that its data names is right, another (or
	/// none) is wrong. The drag game gets the answer and whether it was dropped on a container;
	/// elsewhere a wrong drop goes back to where it started.
	/// </summary>
	public void onRelease()
	{
		if (!selected) {
			return;
		}
		selected = false;
		stiked = false;
		Prefab.GetComponent<tk2dSprite>().SortingOrder = draggable.PosInitialZ * -1;
		GameObject container = null;
		// Puzzle and Count containers have their colliders off, so the container's sprite box
		// around its position is used instead.
		foreach (GameObject item in MainController.GetComponent<ViewerController>().currentPage.ListContainersPrefabs) {
			Vector3 size = item.GetComponent<tk2dSprite>().GetUntrimmedBounds().size;
			if (item.activeInHierarchy && Mathf.Abs(transform.position.x - item.transform.position.x) <= size.x / 2f
				&& Mathf.Abs(transform.position.y - item.transform.position.y) <= size.y / 2f) {
				container = item;
			}
		}
		SeleccionArrastreScript game = MainController.GetComponent<SeleccionArrastreScript>();
		bool correct = container != null && draggable.ListContainersIds.Contains(container.GetComponent<ContainerScript>().Container.Id);
		if (correct) {
			isPlacedOnContainer = true;
			transform.position = new Vector3(container.transform.position.x, container.transform.position.y, transform.position.z);
		}
		if (game != null) {
			game.StartCoroutine(game.selectedIsCorrect(correct, gameObject, container != null));
		} else if (!correct) {
			effectMoveToInitialPosition(0.5f);
		}
	}
}
