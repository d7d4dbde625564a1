/*
 * Holds one quiz answer button's text, background and correctness flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionButtonTestScript : MonoBehaviour {
	public bool isCorrect;
	public Text contestacion;
	public Image fondo;
}
