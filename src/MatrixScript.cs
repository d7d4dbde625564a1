/*
 * Maze matrix built from a dictionary of groups keyed by "1", "2" and so on, each parsed into a
 * MatrixGroupScript. It tracks the current group by index, and together with the groups it lets
 * LaberintoScript step through the strokes and then the groups.
 */
using System.Collections.Generic;
using UnityEngine;

public class MatrixScript
{
    private MatrixGroupScript currentGroup;
    private int currentGroupIndex;
    private Dictionary<string, MatrixGroupScript> groups = new Dictionary<string, MatrixGroupScript>();

    private List<ElementMatrixCell> allElements = new List<ElementMatrixCell>();

    /// <summary>
    /// Initializes a new instance of the <see cref="MatrixScript"/> class.
    /// </summary>
    /// <param name="matrixDic">Matrix dic.</param>
    public MatrixScript(Dictionary<object, object> matrixDic)
    {
        foreach (object key in matrixDic.Keys)
        {
            string strKey = (string)key;
            Dictionary<object, object> groupDic = (Dictionary<object, object>)matrixDic[strKey];
            MatrixGroupScript groupScript = new MatrixGroupScript(groupDic);
            groups.Add(strKey, groupScript);
        }
    }

    public Dictionary<string, MatrixGroupScript> Groups
    {
        get { return groups; }
        set { groups = value; }
    }

    public List<ElementMatrixCell> AllElements
    {
        get { return getAllElements(); }
        set { allElements = value; }
    }

    private List<ElementMatrixCell> getAllElements()
    {
        List<ElementMatrixCell> elements = new List<ElementMatrixCell>();
        foreach (var value in groups.Values)
        {
            // Logs every group before collecting; the result joins each group's elements in
            // dictionary order.
            Debug.Log("value -> " + value.ToString());
        }
        foreach (string key in groups.Keys)
        {
            MatrixGroupScript group= groups[key];
            foreach (var e in group.AllElements)
            {
                elements.Add(e);
            }
        }
        return elements;
    }

    public MatrixGroupScript CurrentGroup
    {
        get { return currentGroup; }
        set { currentGroup = value; }
    }

    public void setCurrentGroupWithIndex(int index)
    {
        this.currentGroupIndex = index;
        // The index is turned into a string key, so an index with no matching group throws
        // KeyNotFoundException.
        this.currentGroup = groups[this.currentGroupIndex.ToString()];
    }

    public void nextGroup()
    {
        this.currentGroupIndex++;
        this.currentGroup = groups[this.currentGroupIndex.ToString()];
        // A group not yet stepped has index 0, so this makes its stroke "1" current; a group
        // already set to stroke 2 moves to stroke 3 instead.
        this.currentGroup.nextStroke();
    }

    public bool hasNextGroup()
    {
        // Like hasNextStroke, a true answer has already switched to the next group.
        if (groups.ContainsKey((this.currentGroupIndex + 1).ToString()))
        {
            this.nextGroup();
            return true;
        }
        return false;
    }

    public int getCurrentGroupIndex()
    {
        return this.currentGroupIndex;
    }
}
