using UnityEngine;
using System.Collections.Generic;

public class CardsController : MonoBehaviour {

	// Variables


	protected Notebook currentNotebook;
	/// <summary>
	/// Must be assigned before createCardsPrefabs runs; each card image name, minus extension, is
	/// looked up in this collection.
	/// </summary>
	protected tk2dSpriteCollectionData spriteCollectionData;
	protected List<Card> listCards = new List<Card>();
	protected List<GameObject> listCardsPrefabs = new List<GameObject>();

	// Funciones
	void Start () {
		createCards();
		createAtlas();
		createCardsPrefabs();
	}

	/// <summary>
	/// Removes an existing object named "SpriteCollection" so a stale one does not linger, then
	/// builds the collection of the cards' images.
	/// </summary>
	public void createAtlas() {
		if (GameObject.Find("SpriteCollection")!=null) {
			Destroy(GameObject.Find("SpriteCollection"));
		}
		List<string> images = new List<string>();
		foreach (Card card in listCards) {
			images.Add(System.IO.Path.Combine(card.FolderLocation, card.Image));
		}
		spriteCollectionData = ViewerController.loadSpriteCollection(images);
	}

	/// <summary>
	/// Fills listCards, which createCardsPrefabs reads, from the notebook whose code is in
	/// GameState.
	/// </summary>
	public void createCards() {
		currentNotebook = NotebooksController.getNotebookByID(GameState.Instance.CurrentNotebookCode);
		Debug.Log("CurrenNoteBook:" + currentNotebook.NotebookID);
		listCards = UtilitiesViewers.getCardsForWorkBook(currentNotebook);
		Debug.Log("Se han creado "+listCards.Count+ " fichas.");
	}

	public void createCardsPrefabs() {
		foreach (Card card in listCards) {

			GameObject cardPrefab;

			cardPrefab = Instantiate(Resources.Load("Prefabs/Cards/CardPrefab", typeof(GameObject))) as GameObject;

            tk2dSprite background = cardPrefab.transform.Find("sprBackground").GetComponent<tk2dSprite>();
			background.SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(card.Image));
			// Collider is resized to the sprite bounds so taps match the visible card.
			background.gameObject.GetComponent<BoxCollider>().size = new UnityEngine.Vector3(background.GetBounds().size.x, background.GetBounds().size.y, background.GetBounds().size.z);
			// Cards start at zero scale and grow in, side by side in card order.
			cardPrefab.transform.SetParent(transform, false);
			cardPrefab.transform.localPosition = new Vector3(listCardsPrefabs.Count * background.GetBounds().size.x, 0f, 0f);
			cardPrefab.transform.localScale = new Vector2(0f,0f);
			iTween.ScaleTo(cardPrefab, iTween.Hash("x", 1f, "y", 1f, "time", 0.3f, "easeType", iTween.EaseType.easeInSine));
			listCardsPrefabs.Add(cardPrefab);
			CardItemController cardController = cardPrefab.GetComponent<CardItemController>();
			cardController.Card = card;
			cardController.parentNotebook = currentNotebook;
			StartCoroutine(cardController.itemUpdate());

		}
	}


	// Update is called once per frame
	void Update () {
	
	}


}
