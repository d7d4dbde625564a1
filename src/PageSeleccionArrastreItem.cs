/*
 * Plain storage for one page: five object lists by role, a page number, a container object, show
 * flags, and success and fail counters. Unlike the other page types, its lists are private, so
 * only the properties reach them.
 */
using System.Collections.Generic;

using UnityEngine;

public class PageSeleccionArrastreItem {
	
	/// <summary>
	/// Page numbering starts at 1.
	/// </summary>
	private int numPage = 1;
	/// <summary>
	/// Lists start empty, not null, until a setter assigns another list, which may be null.
	/// </summary>
	private List<GameObject> listContainers = new List<GameObject>();
	private List<GameObject> listDraggables = new List<GameObject>();
	private List<GameObject> listStatics = new List<GameObject>();
	private List<GameObject> listCells = new List<GameObject>();
	private List<GameObject> listTouchables = new List<GameObject>();
	private bool showing;
	private bool showed;
	private GameObject container;
	private int successGoals;
	private int successCounter;
	private int fails;

	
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
	
	public GameObject Container {
		get {
			return container;
		}
		set {
			container = value;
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
