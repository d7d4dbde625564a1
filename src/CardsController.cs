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
	
	}

	/// <summary>
	/// Only removes an existing object named "SpriteCollection" so a stale one does not linger;
	/// nothing is built here.
	/// </summary>
	public void createAtlas() {
		if (GameObject.Find("SpriteCollection")!=null) {
			Destroy(GameObject.Find("SpriteCollection"));
		}
	}

	/// <summary>
	/// Fills listCards from the notebook whose code is in GameState; createCardsPrefabs reads
	/// GameState.Instance.ListCards instead, not this list.
	/// </summary>
	public void createCards() {
		currentNotebook = NotebooksController.getNotebookByID(GameState.Instance.CurrentNotebookCode);
		Debug.Log("CurrenNoteBook:" + currentNotebook.NotebookID);
		listCards = UtilitiesViewers.getCardsForWorkBook(currentNotebook);
		Debug.Log("Se han creado "+listCards.Count+ " fichas.");
	}

	public void createCardsPrefabs() {
		foreach (Card card in GameState.Instance.ListCards) {

			GameObject cardPrefab;

			cardPrefab = Instantiate(Resources.Load("Prefabs/Cards/CardPrefab", typeof(GameObject))) as GameObject;

            tk2dSprite background = cardPrefab.transform.Find("sprBackground").GetComponent<tk2dSprite>();
			background.SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(card.Image));
			// Collider is resized to the sprite bounds so taps match the visible card.
			background.gameObject.GetComponent<BoxCollider>().size = new UnityEngine.Vector3(background.GetBounds().size.x, background.GetBounds().size.y, background.GetBounds().size.z);
			// Cards start at zero scale so they stay invisible until something scales them up.
			cardPrefab.transform.localScale = new Vector2(0f,0f);
			listCardsPrefabs.Add(cardPrefab);
			CardItemController cardController = cardPrefab.GetComponent<CardItemController>();
			cardController.Card = card;

		}
	}


	// Update is called once per frame
	void Update () {
	
	}


}
