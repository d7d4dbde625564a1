using UnityEngine;

/// <summary>
/// Holds the static element and card that a vocabulary picture was made from.
/// </summary>
public class FreeStaticPrefabScript : MonoBehaviour {

	public ElementStatic Static { get; set; }

	public Card Card { get; set; }
}
