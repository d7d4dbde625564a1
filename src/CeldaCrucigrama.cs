using UnityEngine;

/// <summary>
/// One cell of the crossword: tinted while its word is chosen, with a marker where the next letter
/// goes, and the letter typed, shown in its "txtLetter" text.
/// </summary>
public class CeldaCrucigrama : MonoBehaviour {

	public GameObject marcador;
	public string letra = string.Empty;

	public void setLetra(string letter)
	{
		letra = letter;
		transform.Find("txtLetter").GetComponent<tk2dTextMesh>().text = letter;
	}

	public void selectCelda()
	{
		gameObject.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 0.6f);
	}

	public void unselectCelda()
	{
		gameObject.GetComponent<tk2dSprite>().color = Color.white;
	}

	public void showMarcador()
	{
		if (marcador != null) {
			marcador.SetActive(true);
		}
	}

	public void hideMarcador()
	{
		if (marcador != null) {
			marcador.SetActive(false);
		}
	}
}
