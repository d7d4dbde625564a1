/*
 * Holds process-wide game data as a lazily created singleton, so scenes share the active user,
 * language, age, unit, notebook, card list and pause and game-over flags. Code reaches it through
 * GameState.Instance, and the first access runs the constructor, which registers itself as the
 * instance. Every member is a plain getter and setter with no checks and no storage of its own, so
 * values last only in memory. DBManager reads ActiveUserID, ActiveUserAge, ActiveUserLesson and
 * ActiveUserLanguaje as query keys, and the index code reads and sets the age and unit.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameState {
	
	
	/// <summary>
	/// GameState contains all the game state and data used to pass between
	/// different scenes.</summary>
	
	// The single GameState instance (singleton)
	static private GameState instance = null;
	
	private DateTime date;
	private IDictionary gameData;
	private string activeUserName;
	private int currentBPM;
	private int currentPageBookSelected =0;

	private int activeUserAge;
	private int activeUserLesson = 0;
	/// <summary>
	/// Stays "EN" until the loading scene replaces it with the language stored in the database.
	/// </summary>
	private string activeUserLanguaje = "EN"; 
	private int activeUserID;
	private int activeUserUnit = 0;
	private bool hasInternet = false;
	private string currentNotebookCode;
	private string currentNotebookFolder;
    private string currentSheetCode;
	private bool gamePaused = false;
	private bool gameOver = false;
	private Card currentCard;
	/// <summary>
	/// Starts as an empty list, so ListCards is non-null unless someone assigns null.
	/// </summary>
	private List<Card> listCards = new List<Card>();
	private bool saveStars;
	private bool showStars;
	private bool fromPopUp;

	public GameState() {
		// A second construction logs an error and returns without replacing instance. The new
		// object still exists, but Instance keeps pointing at the first one.
		if (instance != null) {
			UnityEngine.Debug.LogError("Cannot have two instances of singleton. Self destruction in 3...");
			return;
		}
		instance = this; 

		UnityEngine.Debug.Log ("Init GAMESTATE*********");
	}
	
	/// <summary>
	/// Returns the singleton instance; allocating it if required</summary>
	static public GameState Instance {
		get { 
			// The constructor assigns instance as a side effect, so the object from new is not
			// kept here.
			if (instance == null)
				new GameState(); 
			return instance;
		}
	}
	public DateTime Date {
		get { return date; }
		set { date = value; }
	}
	
	public IDictionary GameData {
		get { return gameData; }
		set { gameData = value; }
	}
	
	public string ActiveUserName {
		get { return activeUserName; }
		set { activeUserName = value; }
	}
	public int CurrentBPM {
        get { return currentBPM; }
        set { currentBPM = value; }
    }
    public int CurrentPageBookSelected {
        get { return currentPageBookSelected; }
        set { currentPageBookSelected = value; }
    }
	public int ActiveUserAge {
		get { return activeUserAge; }
		set { activeUserAge = value; }
	}

	public int ActiveUserLesson {
		get { return activeUserLesson; }
		set { activeUserLesson = value; }
	}

	public string ActiveUserLanguaje {
		get { return activeUserLanguaje; }
		set { activeUserLanguaje = value; }
	}
	public int ActiveUserID {
		get { return activeUserID; }
		set { activeUserID = value; }
	}
	public int ActiveUserUnit {
		get { return activeUserUnit; }
		set { activeUserUnit = value; }
	}
	public bool HasInternet {
		get { return hasInternet; }
		set { hasInternet = value; }
	}
	public string CurrentNotebookCode {
		get { return currentNotebookCode; }
		set { currentNotebookCode = value; }
	}
	public string CurrentNotebookFolder {
		get { return currentNotebookFolder; }
		set { currentNotebookFolder = value; }
	}
	public string CurrentSheetCode {
        get { return currentSheetCode; }
        set { currentSheetCode = value; }
    }
	public List<Card> ListCards {
		get { return listCards; }
		set { listCards = value; }
	}
	public void setGamePaused (bool isPaused) {
		gamePaused = isPaused;
	}
	public  bool getGamePaused(){
		return gamePaused;
	}
	public void setGameOver(bool isOver) {
		gameOver = isOver;
	}
	public bool getGameOver() {
		return gameOver;
	}
	public Card CurrentCard {
		get { return currentCard; }
		set { currentCard = value; }
	}
	public bool SaveStars {
		get { return saveStars; }
		set { saveStars = value; }
	}
	public bool ShowStars {
		get { return showStars; }
		set { showStars = value; }
	}
	public bool FromPopUp {
		get { return fromPopUp; }
		set { fromPopUp = value; }
	}
}
