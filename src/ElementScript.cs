/*
 * Places and fills a tk2d text label over an element's sprite. Both display methods read the
 * element's LabelPosition and LabelAlign and compare them upper-cased with the Spanish keywords
 * below. They then set the label's anchor and local position from the BoxCollider size of the
 * assigned prefab, and finally write the text. showLabel writes the label in the active user
 * language, while showLabelText writes one underscore per character of it. Prefab must be assigned
 * before either method runs; Card and MainController are only stored and returned.
 */
using UnityEngine;

public class ElementScript : MonoBehaviour {

	/// <summary>
	/// Alignment keywords are matched against element.LabelAlign after ToUpper, so "centro" or
	/// "Centro" also match; a value matching none of the three leaves anchor and position as they
	/// were.
	/// </summary>
	private const string kLabelAlignCenter = "CENTRO";
	private const string kLabelAlignRight = "DERECHA";
	private const string kLabelAlignLeft = "IZQUIERDA";
	
	/// <summary>
	/// Position keywords; CENTRO is shared with alignment, and NINGUNO is handled exactly like
	/// CENTRO.
	/// </summary>
	private const string kLabelPositionNONE = "NINGUNO";
	private const string kLabelPositionCenter = "CENTRO";
	private const string kLabelPositionUp = "CABECERA";
	private const string kLabelPositionDown = "PIE";

	//--------------------------------------
	// PRIVATE MEMBERS
	//--------------------------------------
	
	private Card card;
	
	private GameObject prefab;
	
	private GameObject mainController;
	
	/// <summary>
	/// Both display methods reposition and overwrite this text mesh, so it must be set before they
	/// run.
	/// </summary>
	public tk2dTextMesh txtLabel;
	
	/// <summary>
	/// LabelPosition and LabelAlign must both be non-null, since ToUpper is called on them. The
	/// checks are separate ifs, but the keywords are distinct, so at most one alignment branch runs
	/// inside the one matching position branch.
	/// </summary>
	public void showLabel(Element element)
	{
		// Only the CABECERA and PIE branches read the sprite. The prefab needs a BoxCollider for
		// every case except centre alignment in the CENTRO/NINGUNO row.
		tk2dSprite sprite = prefab.GetComponent<tk2dSprite>();
		
		txtLabel.SortingOrder = 9;
		string textAlign = element.LabelAlign;
		string textPosition = element.LabelPosition;
		
		// In the middle row the position is absolute: x is 0, minus half the collider width, or
		// plus half of it; y is 0 and z is kept. Example: collider width 4 gives x = -2 for
		// IZQUIERDA and 2 for DERECHA.
		if (textPosition.ToUpper().Equals(kLabelPositionCenter) || textPosition.ToUpper().Equals(kLabelPositionNONE))
		{
			if (textAlign.ToUpper().Equals(kLabelAlignCenter))
			{
				txtLabel.anchor = TextAnchor.MiddleCenter;
				txtLabel.transform.localPosition = new Vector3(0, 0, txtLabel.transform.localPosition.z);
			}
			if (textAlign.ToUpper().Equals(kLabelAlignLeft))
			{
				txtLabel.anchor = TextAnchor.MiddleLeft;
				txtLabel.transform.localPosition = new Vector3( (prefab.GetComponent<BoxCollider>().size.x* -0.5f), 0, txtLabel.transform.localPosition.z);
			}
			if (textAlign.ToUpper().Equals(kLabelAlignRight))
			{
				txtLabel.anchor = TextAnchor.MiddleRight;
				txtLabel.transform.localPosition = new Vector3( prefab.GetComponent<BoxCollider>().size.x * 0.5f, 0, txtLabel.transform.localPosition.z);
			}
		}
		
		// Header row: y is the sprite's local y plus half the collider height, and for left or
		// right the half width is added to the label's current x rather than replacing it.
		// Example: sprite y 0.5 and collider height 2 give y = 1.5.
		if (textPosition.ToUpper().Equals(kLabelPositionUp))
		{
			if (textAlign.ToUpper().Equals(kLabelAlignCenter))
			{
				txtLabel.anchor = TextAnchor.MiddleCenter;
				txtLabel.transform.localPosition = new Vector3( txtLabel.transform.localPosition.x, sprite.transform.localPosition.y + (prefab.GetComponent<BoxCollider>().size.y* 0.5f) , txtLabel.transform.localPosition.z);
			}
			if (textAlign.ToUpper().Equals(kLabelAlignLeft))
			{
				txtLabel.anchor = TextAnchor.MiddleLeft;
				txtLabel.transform.localPosition = new Vector3( txtLabel.transform.localPosition.x + (prefab.GetComponent<BoxCollider>().size.x * -0.5f) , sprite.transform.localPosition.y + (prefab.GetComponent<BoxCollider>().size.y * 0.5f),txtLabel.transform.localPosition.z);
			}
			if (textAlign.ToUpper().Equals(kLabelAlignRight))
			{
				txtLabel.anchor = TextAnchor.MiddleRight;
				txtLabel.transform.localPosition = new Vector3( txtLabel.transform.localPosition.x + prefab.GetComponent<BoxCollider>().size.x * 0.5f ,sprite.transform.localPosition.y + (prefab.GetComponent<BoxCollider>().size.y * 0.5f), txtLabel.transform.localPosition.z);
			}
		}
		
		// Footer row mirrors the header with half the height subtracted, so the same sprite y 0.5
		// and height 2 give y = -0.5.
		if (textPosition.ToUpper().Equals(kLabelPositionDown))
		{
			
			if (textAlign.ToUpper().Equals(kLabelAlignCenter))
			{
				txtLabel.anchor = TextAnchor.MiddleCenter;
				txtLabel.transform.localPosition = new Vector3(txtLabel.transform.localPosition.x, sprite.transform.localPosition.y - (prefab.GetComponent<BoxCollider>().size.y * 0.5f) , txtLabel.transform.localPosition.z);
			}
			if (textAlign.ToUpper().Equals(kLabelAlignLeft))
			{
				txtLabel.anchor = TextAnchor.MiddleLeft;
				txtLabel.transform.localPosition = new Vector3( txtLabel.transform.localPosition.x + (prefab.GetComponent<BoxCollider>().size.x * -0.5f) , sprite.transform.localPosition.y -  (prefab.GetComponent<BoxCollider>().size.y * 0.5f),txtLabel.transform.localPosition.z);
			}
			if (textAlign.ToUpper().Equals(kLabelAlignRight))
			{
				txtLabel.anchor = TextAnchor.MiddleRight;
				txtLabel.transform.localPosition = new Vector3( txtLabel .transform.localPosition.x+ prefab.GetComponent<BoxCollider>().size.x * 0.5f ,sprite.transform.localPosition.y - (prefab.GetComponent<BoxCollider>().size.y * 0.5f) ,txtLabel.transform.localPosition.z);
			}
		}
		
		// The text is taken for GameState's active user language only after the layout has been
		// set.
		txtLabel.text = element.getLabelForLanguage(GameState.Instance.ActiveUserLanguaje);
	}
	
	//--------------------------------------
	// ACCESSORS
	// It is recommended to write them at the bottom
	//--------------------------------------
	
 	
	public void showLabelText(Element element)
	{
		// The layout steps below are identical to showLabel and only the final text differs, so
		// any change to placement has to be made in both methods.
		tk2dSprite sprite = prefab.GetComponent<tk2dSprite>();
		
		txtLabel.SortingOrder = 9;
		string textAlign = element.LabelAlign;
		string textPosition = element.LabelPosition;
		
		if (textPosition.ToUpper().Equals(kLabelPositionCenter) || textPosition.ToUpper().Equals(kLabelPositionNONE))
		{
			if (textAlign.ToUpper().Equals(kLabelAlignCenter))
			{
				txtLabel.anchor = TextAnchor.MiddleCenter;
				txtLabel.transform.localPosition = new Vector3(0, 0, txtLabel.transform.localPosition.z);
			}
			if (textAlign.ToUpper().Equals(kLabelAlignLeft))
			{
				txtLabel.anchor = TextAnchor.MiddleLeft;
				txtLabel.transform.localPosition = new Vector3( (prefab.GetComponent<BoxCollider>().size.x* -0.5f), 0, txtLabel.transform.localPosition.z);
			}
			if (textAlign.ToUpper().Equals(kLabelAlignRight))
			{
				txtLabel.anchor = TextAnchor.MiddleRight;
				txtLabel.transform.localPosition = new Vector3( prefab.GetComponent<BoxCollider>().size.x * 0.5f, 0, txtLabel.transform.localPosition.z);
			}
		}
		
		if (textPosition.ToUpper().Equals(kLabelPositionUp))
		{
			if (textAlign.ToUpper().Equals(kLabelAlignCenter))
			{
				txtLabel.anchor = TextAnchor.MiddleCenter;
				txtLabel.transform.localPosition = new Vector3( txtLabel.transform.localPosition.x, sprite.transform.localPosition.y + (prefab.GetComponent<BoxCollider>().size.y* 0.5f) , txtLabel.transform.localPosition.z);
			}
			if (textAlign.ToUpper().Equals(kLabelAlignLeft))
			{
				txtLabel.anchor = TextAnchor.MiddleLeft;
				txtLabel.transform.localPosition = new Vector3( txtLabel.transform.localPosition.x + (prefab.GetComponent<BoxCollider>().size.x * -0.5f) , sprite.transform.localPosition.y + (prefab.GetComponent<BoxCollider>().size.y * 0.5f),txtLabel.transform.localPosition.z);
			}
			if (textAlign.ToUpper().Equals(kLabelAlignRight))
			{
				txtLabel.anchor = TextAnchor.MiddleRight;
				txtLabel.transform.localPosition = new Vector3( txtLabel.transform.localPosition.x + prefab.GetComponent<BoxCollider>().size.x * 0.5f ,sprite.transform.localPosition.y + (prefab.GetComponent<BoxCollider>().size.y * 0.5f), txtLabel.transform.localPosition.z);
			}
		}
		
		if (textPosition.ToUpper().Equals(kLabelPositionDown))
		{
			
			if (textAlign.ToUpper().Equals(kLabelAlignCenter))
			{
				txtLabel.anchor = TextAnchor.MiddleCenter;
				txtLabel.transform.localPosition = new Vector3(txtLabel.transform.localPosition.x, sprite.transform.localPosition.y - (prefab.GetComponent<BoxCollider>().size.y * 0.5f) , txtLabel.transform.localPosition.z);
			}
			if (textAlign.ToUpper().Equals(kLabelAlignLeft))
			{
				txtLabel.anchor = TextAnchor.MiddleLeft;
				txtLabel.transform.localPosition = new Vector3( txtLabel.transform.localPosition.x + (prefab.GetComponent<BoxCollider>().size.x * -0.5f) , sprite.transform.localPosition.y -  (prefab.GetComponent<BoxCollider>().size.y * 0.5f),txtLabel.transform.localPosition.z);
			}
			if (textAlign.ToUpper().Equals(kLabelAlignRight))
			{
				txtLabel.anchor = TextAnchor.MiddleRight;
				txtLabel.transform.localPosition = new Vector3( txtLabel .transform.localPosition.x+ prefab.GetComponent<BoxCollider>().size.x * 0.5f ,sprite.transform.localPosition.y - (prefab.GetComponent<BoxCollider>().size.y * 0.5f) ,txtLabel.transform.localPosition.z);
			}
		}
		
		// Builds a mask as long as the localized label, one underscore per character; a
		// four-letter label becomes "____" and an empty label leaves the text empty. The label is
		// looked up again on every loop test.
		string stWord = string.Empty;
		int i;
		for (i = 0; i < element.getLabelForLanguage(GameState.Instance.ActiveUserLanguaje).Length; i++)
		{
			stWord +="_";
		}
		txtLabel.text = stWord;
	}
	
	
	/// <summary>
	/// Plain stored reference, not read by either display method.
	/// </summary>
	public Card Card
	{
		set {
			card = value;
		}
		get {
			return card;
		}
	}
	
	/// <summary>
	/// Must be set before showLabel or showLabelText, which read its BoxCollider and tk2dSprite.
	/// </summary>
	public GameObject Prefab
	{
		set {
			prefab = value;
		}	
		get {
			return prefab;
		}
	}
	
	public GameObject MainController
	{
		set {
			mainController = value;
		}	
		get {
			return mainController;
		}
	}
}
