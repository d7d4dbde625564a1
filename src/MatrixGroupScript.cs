/*
 * One group of a maze matrix. Its strokes come from a dictionary keyed by "1", "2" and so on, and
 * are walked in numeric order through currentStrokeIndex.
 */
using System.Collections.Generic;
using UnityEngine;

public class MatrixGroupScript
{
    private MatrixStrokeScript currentStroke;
    private int currentStrokeIndex;
    private Dictionary<string, MatrixStrokeScript> strokes = new Dictionary<string, MatrixStrokeScript>();

    private List<ElementMatrixCell> allElements = new List<ElementMatrixCell>();

    public MatrixGroupScript(Dictionary<object, object> groupDic)
    {
        foreach (object key in groupDic.Keys)
        {
            // Keys must be strings and values dictionaries; any other type throws
            // InvalidCastException.
            string strKey = (string)key;
            Dictionary<object, object> strokeDic = (Dictionary<object, object>)groupDic[strKey];
            MatrixStrokeScript strokeScript = new MatrixStrokeScript(strokeDic);
            strokes.Add(strKey, strokeScript);
        }
    }

    public Dictionary<string, MatrixStrokeScript> Strokes
    {
        get { return strokes; }
        set { strokes = value; }
    }

    public List<ElementMatrixCell> AllElements
    {
        get { return getAllElements(); }
        set { allElements = value; }
    }

    /// <summary>
    /// Builds a new list on each call by joining the strokes' elements in dictionary order.
    /// </summary>
    private List<ElementMatrixCell> getAllElements()
    {
        List<ElementMatrixCell> elements = new List<ElementMatrixCell>();
        foreach (var value in strokes.Values)
        {
            foreach (var e in value.AllElements)
            {
                elements.Add(e);
            }
        }
        return elements;
    }

    public MatrixStrokeScript CurrentStroke
    {
        get { return currentStroke; }
        set { currentStroke = value; }
    }

    public void setCurrentStrokeWithIndex(int index)
    {
        this.currentStrokeIndex = index;
        // A missing key, such as "4" in a three-stroke group, throws KeyNotFoundException.
        this.currentStroke = strokes[this.currentStrokeIndex.ToString()];
    }

    public void nextStroke()
    {
        this.currentStrokeIndex++;
        this.currentStroke = strokes[this.currentStrokeIndex.ToString()];
    }

    /// <summary>
    /// Also advances to that stroke when it exists, so LaberintoScript.releaseStroke moves on just
    /// by asking.
    /// </summary>
    public bool hasNextStroke()
    {
        if (strokes.ContainsKey((this.currentStrokeIndex + 1).ToString()))
        {
            this.nextStroke();
            return true;
        }
        return false;
    }

    public int getCurrentStrokeIndex()
    {
        return this.currentStrokeIndex;
    }

    public MatrixStrokeScript getFirstStroke()
    {
        // Assumes a stroke keyed "1" exists, or the lookup throws.
        return strokes["1"];
    }
}
