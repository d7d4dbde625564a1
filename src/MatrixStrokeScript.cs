/*
 * Converts a loosely typed dictionary into typed lists of ElementMatrixCell, sorted into start,
 * touch, end and clear groups plus forced groups keyed by strings. The constructor runs every
 * conversion once, and the properties then hand out the stored lists, so callers share them and
 * can replace them. A forced-order counter picks the current forced group, using its decimal text
 * as the dictionary key. increaseForcedOrder moves on to the next group, and AllElements builds a
 * fresh flat list from every group on each read.
 */
using System;
using System.Collections.Generic;

public class MatrixStrokeScript
{

	private List<ElementMatrixCell> allElements = new List<ElementMatrixCell>();
	private List<ElementMatrixCell> clearElements = new List<ElementMatrixCell>();
	private List<ElementMatrixCell> endElements = new List<ElementMatrixCell>();
	private List<ElementMatrixCell> startElements = new List<ElementMatrixCell>();
	private List<ElementMatrixCell> touchElements = new List<ElementMatrixCell>();
	private List<ElementMatrixCell> currentForcedElements = new List<ElementMatrixCell>();
	/// <summary>
	/// Index of the current forced group, matched against the forcedElements keys as text, so 0
	/// finds the key "0".
	/// </summary>
	private int forcedOrder = 0;


	private Dictionary<String, List<ElementMatrixCell>> forcedElements = new Dictionary<String, List<ElementMatrixCell>>();


	/// <summary>
	/// All five keys must be present. A missing key throws KeyNotFoundException and a value of
	/// another type throws InvalidCastException, so no partly built object is returned.
	/// </summary>
	public MatrixStrokeScript(Dictionary<object, object> dictionary)
	{
		clearElements = convertToElementsFromDic((List<object>)dictionary["clearElements"]);
	    	endElements = convertToElementsFromDic((List<object>)dictionary["endElements"]);
	    	startElements = convertToElementsFromDic((List<object>)dictionary["startElements"]);
	    	touchElements = convertToElementsFromDic((List<object>)dictionary["touchElements"]);
	    	forcedElements = convertToForcedElementsFromDic((Dictionary<object, object>)dictionary["forcedElementsDic"]);
	}

    /// <summary>
    /// Builds one cell per entry in input order, and each entry must be a Dictionary&lt;object,
    /// object&gt; or the cast throws. An empty list gives an empty result.
    /// </summary>
    List<ElementMatrixCell> convertToElementsFromDic(List<object> elementsDicArray)
	{
		List<ElementMatrixCell> elements = new List<ElementMatrixCell>();

		Dictionary<object, object> elementDic;

        foreach (object objElementDic in elementsDicArray)
        {
            elementDic = (Dictionary<object, object>)objElementDic;

			ElementMatrixCell element = new ElementMatrixCell(elementDic);
			elements.Add(element);
		}
		return elements;
	}

	/// <summary>
	/// Keeps the input's key set. Each key must be a string and each value a list of element
	/// dictionaries, which are converted the same way as in convertToElementsFromDic. Source keys
	/// are already unique, so Add never meets a duplicate here.
	/// </summary>
	Dictionary<String, List<ElementMatrixCell>> convertToForcedElementsFromDic(Dictionary<object, object> elementsDic)
	{
		Dictionary<String, List<ElementMatrixCell>> forcedElements = new Dictionary<String, List<ElementMatrixCell>>();
		string key;

        foreach (object objKey in elementsDic.Keys)
        {
            key = (string)objKey;
            List<object> objectList = (List<object>)elementsDic[key];
            List<ElementMatrixCell> forcedElementsForKey = new List<ElementMatrixCell>();

            Dictionary<object, object> elementDic;
            foreach (object objElementDic in objectList)
            {
                elementDic = (Dictionary<object, object>)objElementDic;
                ElementMatrixCell element = new ElementMatrixCell(elementDic);
                forcedElementsForKey.Add(element);
            }
            forcedElements.Add(key, forcedElementsForKey);
        }

        return forcedElements;
	}

	public List<ElementMatrixCell> ClearElements {
		get { return clearElements; }
		set { clearElements = value; }
	}

    public List<ElementMatrixCell> EndElements {
		get { return endElements; }
		set { endElements = value; }
	}

    public List<ElementMatrixCell> StartElements {
		get { return startElements; }
		set { startElements = value; }
	}
			
	public List<ElementMatrixCell> TouchElements {
		get { return touchElements; }
		set { touchElements = value; }
	}

	public Dictionary<String, List<ElementMatrixCell>> ForcedElements {
        get { return forcedElements; }
        set { forcedElements = value; }
    }
	public List<ElementMatrixCell> CurrentForcedElements {
        get { return getCurrentForcedElements();}
        set { currentForcedElements = value; }
    }

    /// <summary>
    /// Looks up the group keyed by forcedOrder as text; after two increaseForcedOrder calls that
    /// key is "2". With no groups it returns a new empty list. With groups but no matching key, the
    /// indexer throws KeyNotFoundException. The stored list itself is returned, so changes made to
    /// it persist.
    /// </summary>
    List<ElementMatrixCell> getCurrentForcedElements () {
		if (forcedElements.Count > 0)
        {
            return forcedElements[forcedOrder.ToString()];
        }
		return new List<ElementMatrixCell>();
	}

    public List<ElementMatrixCell> AllElements {
		get { return getAllElements();}
		set { allElements = value; }
	}

    List<ElementMatrixCell> getAllElementsActive () {
		List<ElementMatrixCell> allElements = new List<ElementMatrixCell>();

		foreach (ElementMatrixCell element in startElements) {
			allElements.Add(element);
		}

		foreach (ElementMatrixCell element in touchElements) {
			allElements.Add(element);
		}

		foreach (ElementMatrixCell element in endElements) {
			allElements.Add(element);
		}

		foreach (ElementMatrixCell element in clearElements) {
			allElements.Add(element);
		}

		foreach (ElementMatrixCell element in currentForcedElements) {
			allElements.Add(element);
		}
		return allElements;
	}

    /// <summary>
    /// Appends start, touch, end and clear cells, then every forced group in dictionary enumeration
    /// order, whatever forcedOrder is. A cell held by two groups appears twice. The list is new on
    /// each call, but the cells in it are shared.
    /// </summary>
    List<ElementMatrixCell> getAllElements()
    {
		List<ElementMatrixCell> allElements = new List<ElementMatrixCell>();

		foreach (ElementMatrixCell element in startElements) {
			allElements.Add(element);
		}

		foreach (ElementMatrixCell element in touchElements) {
			allElements.Add(element);
		}

		foreach (ElementMatrixCell element in endElements) {
			allElements.Add(element);
		}

		foreach (ElementMatrixCell element in clearElements) {
			allElements.Add(element);
		}
		foreach (List<ElementMatrixCell> elements in forcedElements.Values) {
			foreach (ElementMatrixCell element in elements) {
				allElements.Add(element);
			}
		}
		return allElements;
	}

	public int ForcedOrder {
        get { return forcedOrder; }
        set { forcedOrder = value; }
    }
	/// <summary>
	/// Only advances the counter. Whether a group exists for the new value is not checked until
	/// CurrentForcedElements is read.
	/// </summary>
	public void increaseForcedOrder () {
		forcedOrder++;
	}
}
