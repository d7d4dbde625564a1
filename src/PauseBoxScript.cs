using UnityEngine;
using System.Collections;

public class PauseBoxScript : MonoBehaviour {

	public tk2dTextMesh txtTitle;
	public tk2dTextMesh txtDescription;

	public tk2dSlicedSprite sprBackground;

	// Use this for initialization
	void Start () {
	}
	
	void Update () {
	
	}

	public void setTitle ( string text )
	{
		txtTitle.text = text;
	}

	public void setDescription ( string text )
	{
		txtDescription.text = text;
	}
	
	public IEnumerator hide ()
	{
		// Finds a child named sprBackground, not the field, so that child must exist under this
		// name.
		GameObject sprBackground = gameObject.transform.Find("sprBackground").gameObject;
		iTween.ScaleTo(sprBackground, iTween.Hash("x", 0f, "y", 0f, "z", 1f, "time", 0.5f));
		// Waits one second, longer than the 0.5s shrink, before destroying the box; run this
		// through StartCoroutine.
		yield return new WaitForSeconds(1);
		DestroyImmediate ( gameObject );
	}
}
