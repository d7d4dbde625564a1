/*
 * Keeps a card, a prefab, an ElementPosition, a controller object and an enabled flag, each set
 * and read through public properties. showPosition places the prefab's sprite from the stored
 * position, so Prefab and Position must be set before it is called.
 */
using UnityEngine;
public class PositionScript : MonoBehaviour {
	private Card card;
	private GameObject prefab;
	private ElementPosition ePosition;
	private GameObject mainController;
	private bool enabled = true;

	// Use this for initialization
	void Start () {
	}

	public void showPosition() {
		tk2dSprite sprite = prefab.GetComponent<tk2dSprite> ();
		// Negates the initial Z, so PosInitialZ 3 gives sorting order -3 and a larger Z gives a
		// lower order.
		sprite.SortingOrder = ePosition.PosInitialZ*-1;
		sprite.scale = new Vector2 (1f, 1f);
		// Local Z is always 0 here, so depth is set only by the sorting order above.
		prefab.transform.localPosition = new Vector3(ePosition.PosInitialX, ePosition.PosInitialY, 0f);
	}

	public GameObject Prefab {
		get {
			return prefab;
		}
		set {
			prefab = value;
		}
	}
	public ElementPosition Position {
		get {
			return ePosition;
		}
		set {
			ePosition = value;
		}
	}

	public GameObject MainController {
		get {
			return mainController;
		}
		set {
			mainController = value;
		}
	}

	public bool Enabled {
		get {
			return enabled;
		}
		set {
			enabled = value;
		}
	}
	public Card Card {
		get {
			return card;
		}
		set {
			card = value;
		}
	}
	// Update is called once per frame
	void Update () {
	
	}

}
