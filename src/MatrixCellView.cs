/*
 * Logs a Rect's width of 50, then its xMax of 30 after the width is set to 20.
 */
using UnityEngine;

public class MatrixCellView : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		Rect r = new Rect(10f, 10f, 50f, 30f);
		Debug.Log("width = " + r.width);
		r.width = 20f;
		Debug.Log("new max x = " + r.xMax);
	}
}
