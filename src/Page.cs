/*
 * Holds the objects of one viewer page grouped by role, along with its matrix, page number,
 * default cell, container object, show flags, and success and fail counters. Everything is plain
 * get and set storage with no checks. AllElements is the only method that combines the lists. The
 * lists are protected, so subclasses can reach them directly.
 */
using System.Collections.Generic;

using UnityEngine;

public class Page {

	/// <summary>
	/// Each list starts empty rather than null, so callers can add to it without calling a setter
	/// first.
	/// </summary>
	protected List<GameObject> listCellsPrefabs = new List<GameObject>();
	protected List<GameObject> listStaticsPrefabs  = new List<GameObject>();
	protected List<GameObject> listContainersPrefabs  = new List<GameObject>();
	protected List<GameObject> listDraggablesPrefabs  = new List<GameObject>();
	protected List<GameObject> listButtonsPrefabs  = new List<GameObject>();
	protected List<GameObject> listTouchablesPrefabs  = new List<GameObject>();
	protected List<GameObject> listPositionsPrefabs  = new List<GameObject>();
	protected List<GameObject> listObjectivesPrefabs  = new List<GameObject>();
	protected List<GameObject> listMatrixCellPrefabs  = new List<GameObject>();

	protected MatrixScript matrix;
	/// <summary>
	/// Page numbering starts at 1.
	/// </summary>
	private int numPage = 1;
	private ElementCelda elementCellDefault;
	private bool showing;
	private bool showed;
	private GameObject pageContainer;
	/// <summary>
	/// Counters are stored as given; nothing here compares them or keeps them in range.
	/// </summary>
	private int successGoals;
	private int successCounter;
	private int fails;
	
	public List<GameObject> ListCellsPrefabs {
		get {
			return listCellsPrefabs;
		}
		set {
			// Replaces the list instance, so lists fetched earlier no longer belong to the page.
			listCellsPrefabs = value;
		}
	}

	public List<GameObject> ListStaticsPrefabs {
		get {
			return listStaticsPrefabs;
		}
		set {
			listStaticsPrefabs = value;
		}
	}

	public List<GameObject> ListContainersPrefabs {
		get {
			return listContainersPrefabs;
		}
		set {
			listContainersPrefabs = value;
		}
	}

	public List<GameObject> ListDraggablesPrefabs {
		get {
			return listDraggablesPrefabs;
		}
		set {
			listDraggablesPrefabs = value;
		}
	}

	public List<GameObject> ListButtonsPrefabs {
		get {
			return listButtonsPrefabs;
		}
		set {
			listButtonsPrefabs = value;
		}
	}

	public List<GameObject> ListTouchablesPrefabs {
		get {
			return listTouchablesPrefabs;
		}
		set {
			listTouchablesPrefabs = value;
		}
	}

	public List<GameObject> ListPositionsPrefabs {
		get {
			return listPositionsPrefabs;
		}
		set {
			listPositionsPrefabs = value;
		}
	}

	public List<GameObject> ListObjectivesPrefabs {
		get {
			return listObjectivesPrefabs;
		}
		set {
			listObjectivesPrefabs = value;
		}
	}

	public List<GameObject> ListMatrixCellPrefabs {
		get {
			return listMatrixCellPrefabs;
		}
		set {
			listMatrixCellPrefabs = value;
		}
	}

	public MatrixScript Matrix {
		get {
			return matrix;
		}
		set {
			matrix = value;
		}
	}

	public int NumPage {
		get {
			return numPage;
		}
		set {
			numPage = value;
		}
	}

	public bool Showing
	{
		get {
			return showing;
		}
		set {
			showing = value;
		}
	}

	public bool Showed
	{
		get {
			return showed;
		}
		set {
			showed = value;
		}
	}

	public GameObject PageContainer {
		get {
			return pageContainer;
		}
		set {
			pageContainer = value;
		}
	}

	public ElementCelda ElementCellDefault {
		get {
			return elementCellDefault;
		}
		set {
			elementCellDefault = value;
		}
	}

	public int SuccessCounter {
		get {
			return successCounter;
		}
		set {
			successCounter = value;
		}
	}

	public int SuccessGoals {
		get {
			return successGoals;
		}
		set {
			successGoals = value;
		}
	}

	public int Fails {
		get {
			return fails;
		}
		set {
			fails = value;
		}
	}

	public List<GameObject> AllElements()
	{
		// Returns a new list, so adding to or removing from it leaves the page's lists unchanged,
		// though the GameObjects themselves are shared.
		List<GameObject> aux = new List<GameObject>();
		
		// The order is statics, containers, draggables, buttons, touchables, positions,
		// objectives; cells and matrix cells are left out. A GameObject held in two lists appears
		// twice.
		aux.AddRange(listStaticsPrefabs);
		aux.AddRange(listContainersPrefabs);
		aux.AddRange(listDraggablesPrefabs);
		aux.AddRange(listButtonsPrefabs);
		aux.AddRange(listTouchablesPrefabs);
		aux.AddRange(listPositionsPrefabs);
		aux.AddRange(listObjectivesPrefabs);
		
		return aux;
	}

}
