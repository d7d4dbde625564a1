/*
 * Holds data for an element that is not touched: its solution texts keyed by language, a numeric
 * result and its position, a tag value and its cell, plus a lookup of the solution in the active
 * user language.
 */
using UnityEngine;
using System.Collections.Generic;

public class ElementStatic : Element{
	
	//--------------------------------------
	// PRIVATE MEMBERS
	//--------------------------------------
	
	private Dictionary<object,object> dictSolution = new Dictionary<object, object>();
	private int result;
	private string resultPosition;
	private int	valueTag;
	private ElementCelda	celda;
	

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
	/// Looks up the upper-cased active language, so only entries stored under string keys such as
	/// "ES" match. Returns the value's ToString unchanged, or an empty string when there is no
	/// entry.
	/// </summary>
	public string getLocalizedSolution() 
	{
		if (dictSolution.ContainsKey(GameState.Instance.ActiveUserLanguaje.ToUpper())) {
			return dictSolution[GameState.Instance.ActiveUserLanguaje.ToUpper()].ToString();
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
}
