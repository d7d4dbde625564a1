/*
 * Stores one page's objects by role, plus its page number, container, show flags, and success and
 * fail counters, through plain properties with no logic. It has the same kinds of lists as Page,
 * under names without the Prefabs suffix. It has no matrix, no default cell and no method that
 * merges the lists.
 */
using System.Collections.Generic;

using UnityEngine;

public class PageGeneralItem {
	
	/// <summary>
	/// Page numbering starts at 1.
	/// </summary>
	private int numPage = 1;
	/// <summary>
	/// Lists are protected and created empty, so subclasses and callers can add items without first
	/// assigning a list.
	/// </summary>
	protected List<GameObject> listContainers = new List<GameObject>();
	protected List<GameObject> listDraggables = new List<GameObject>();
	protected List<GameObject> listStatics = new List<GameObject>();
	protected List<GameObject> listCells = new List<GameObject>();
	protected List<GameObject> listTouchables = new List<GameObject>();
	protected List<GameObject> listPositions = new List<GameObject>();
	protected List<GameObject> listButtons = new List<GameObject>();
	protected List<GameObject> listObjectives = new List<GameObject>();
	protected List<GameObject> listMatrixCells = new List<GameObject>();
	private bool showing;
	private bool showed;
	private GameObject pageContainer;
	/// <summary>
	/// Counters take any value given, including negatives; nothing checks them.
	/// </summary>
	private int successGoals;
	private int successCounter;
	private int fails;

	
	public List<GameObject> ListMatrixCells {
		get {
			return listMatrixCells;
		}
		set {
			// Setters swap the whole list; references obtained earlier still point at the old
			// instance.
			listMatrixCells = value;
		}
	}

	public List<GameObject> ListContainers {
		get {
			return listContainers;
		}
		set {
			listContainers = value;
		}
	}

	public List<GameObject> ListDraggables {
		get {
			return listDraggables;
		}
		set {
			listDraggables = value;
		}
	}

	public List<GameObject> ListStatics {
		get {
			return listStatics;
		}
		set {
			listStatics = value;
		}
	}

	public List<GameObject> ListCells {
		get {
			return listCells;
		}
		set {
			listCells = value;
		}
	}

	public List<GameObject> ListTouchables {
		get {
			return listTouchables;
		}
		set {
			listTouchables = value;
		}
	}

	public List<GameObject> ListButtons {
		get {
			return listButtons;
		}
		set {
			listButtons = value;
		}
	}

	public List<GameObject> ListPositions {
		get {
			return listPositions;
		}
		set {
			listPositions = value;
		}
	}

	public List<GameObject> ListObjectives {
		get {
			return listObjectives;
		}
		set {
			listObjectives = value;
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
}
