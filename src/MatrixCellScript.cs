/*
 * One cell of a maze matrix. It forwards presses and releases to the LaberintoScript on its main
 * controller, places its prefab at the element's initial position, tests whether a world point
 * lies over its renderer, and runs scale effects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MatrixCellScript : MonoBehaviour
{
    private Card card;

	private GameObject prefab;
	private GameObject mainController;

	public ElementMatrixCell eMatrixCell;

	// DICCIONARIO CON LOS TRAZOS
	private Dictionary<object, object> strokes;

	private void Start()
    {
    }

	/// <summary>A press on the cell may begin the maze's current stroke.</summary>
	public void onDown()
	{
		mainController.GetComponent<LaberintoScript>().pressCell(eMatrixCell);
	}

    private void OnGUI()
    {
    }

    /// <summary>The release goes to the pressed cell; the maze looks up the cell under the finger.</summary>
    public void onRelease()
    {
		mainController.GetComponent<LaberintoScript>().releaseStroke();
    }

    public void showMatrixCell()
    {
		gameObject.SetActive(true);
		// Positions prefab, not this object, at PosInitialX and PosInitialY with z 0, so prefab
		// must be set first.
		prefab.transform.localPosition = new Vector3(eMatrixCell.PosInitialX, eMatrixCell.PosInitialY, 0);
    }

	public bool isUnder(Vector3 point)
	{
		Bounds bounds = GetComponent<Renderer>().bounds;
		// The point's z is replaced by the bounds' centre z, so only x and y decide; a camera
		// point with z -10 still matches.
		return bounds.Contains(new Vector3(point.x, point.y, bounds.center.z));
	}
    
	public void effectScaleDownUp(float scaleDown, float time)
	{
		// Completion messages go to prefab, so onCompleteEffectScaleDownUp runs only if prefab
		// carries this script.
		iTween.ScaleTo(
			this.gameObject,
			iTween.Hash(
				"x", scaleDown,
				"y", scaleDown,
				"time", time,
				"easeType", iTween.EaseType.easeOutElastic,
				"oncompletetarget", this.prefab,
				"oncomplete", "onCompleteEffectScaleDownUp"));
	}

	private void onCompleteEffectScaleDownUp()
	{
		// Returns to scale 1 over 0.2 s after a 0.2 s pause.
		iTween.ScaleTo(
			this.gameObject,
			iTween.Hash(
				"x", 1f,
				"y", 1f,
				"time", 0.2,
				"delay", 0.2f));
	}

	public void effectScaleUpDown(float scaleUp, float time)
	{
		iTween.ScaleTo(
			this.gameObject,
			iTween.Hash(
				"x", scaleUp,
				"y", scaleUp,
				"time", time,
				"easeType", iTween.EaseType.easeOutElastic,
				"oncompletetarget", this.prefab,
				"oncomplete", "onCompleteEffectScaleUpDown"));
	}

	private void onCompleteEffectScaleUpDown()
	{
		iTween.ScaleTo(
			this.gameObject,
			iTween.Hash(
				"x", 1f,
				"y", 1f,
				"time", 0.2,
				"delay", 0.2f,
				"oncompletetarget", this.prefab,
				"oncomplete", "onCompleteRestoreSortingOrder"));
	}

	private void onCompleteRestoreSortingOrder()
	{
		// Only Memory cards lower the prefab's sorting order by one at the end of the up-down
		// effect.
		if (mainController.GetComponent<ViewerController>().Card.Type.Equals("Memory"))
		{
			this.prefab.GetComponent <tk2dSprite>().SortingOrder -= 1;
		}
	}

	public ElementMatrixCell MatrixCell
	{
		get { return eMatrixCell; }
		set { eMatrixCell = value; }
	}

	public GameObject Prefab
	{
		get { return prefab; }
		set { prefab = value; }
	}

	public GameObject MainController
	{
		get { return mainController; }
		set { mainController = value; }
	}

    public Card Card
    {
        get { return card; }
        set { card = value; }
    }

    private void Update()
    {
    }
}
