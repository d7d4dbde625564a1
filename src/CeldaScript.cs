using UnityEngine;

/// <summary>
/// One letter cell of the hangman's word.
/// </summary>
public class CeldaScript : MonoBehaviour {

	public string letra;

	public GameObject MainController { get; set; }
}
