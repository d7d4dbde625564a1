/*
 * Holds data for an element the player can touch: localized solution texts, a result and its
 * position, an id, a tag value, the order of its solution, its cell and the names of images for a
 * failed or successful touch.
 */
using UnityEngine;
using System.Collections.Generic;

public class ElementTouchable : Element{
	
	//--------------------------------------
	// PRIVATE MEMBERS
	//--------------------------------------
	
	private string failImageName = string.Empty;
	private string successImageName = string.Empty;
	
	
	private Dictionary<object,object> dictSolution = new Dictionary<object, object>();
	private int result;
	private string resultPosition;
	private string id;
	private int	valueTag;
	private int orderSolution;
	private ElementCelda celda;
	

	//--------------------------------------
	// ACCESSORS
	// It is recommended to write them at the bottom
	//--------------------------------------
	
	public ElementCelda Celda
	{
		get{
			return celda;	
		} 
		set{
			celda = value;	
		}
	}
	
	public string Id {
		get {
			return this.id;
		}
		set {
			id = value;
		}
	}
	/// <summary>
	/// Reads and writes posInitialX, which this class does not declare and so comes from the
	/// Element base.
	/// </summary>
	public float PosInitialX {
		get {
			return this.posInitialX;
		}
		set {
			posInitialX = value;
		}
	}
	public Dictionary<object, object> DictSolution {
		get {
			return this.dictSolution;
		}
		set {
			dictSolution = value;
		}
	}
	
	public int Result {
		get {
			return this.result;
		}
		set {
			result = value;
		}
	}
	
	public string ResultPosition {
		get {
			return this.resultPosition;
		}
		set {
			resultPosition = value;
		}
	}
	
	/// <summary>
	/// Uses the same lookup as ElementStatic's, but the found text is also upper-cased, so a stored
	/// "Casa" returns "CASA"; no entry gives an empty string.
	/// </summary>
	public string getLocalizedSolution() 
	{
		if (dictSolution.ContainsKey(GameState.Instance.ActiveUserLanguaje.ToUpper())) {
			return dictSolution[GameState.Instance.ActiveUserLanguaje.ToUpper()].ToString().ToUpper();
		} else {
			return string.Empty;
		}
	}
	
	public int ValueTag {
		get {
			return this.valueTag;
		}
		set {
			valueTag = value;
		}
	}
	
	public int OrderSolution {
		get {
			return orderSolution;
		}
		set {
			orderSolution = value;
		}
	}
	
	public string FailImageName {
		get {
			return failImageName;
		}
		set {
			failImageName = value;
		}
	}
	
	public string SuccessImageName {
		get {
			return successImageName;
		}
		set {
			successImageName = value;
		}
	}
}
