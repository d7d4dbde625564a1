using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.IO;

/// <summary>
/// The staff image of a song: the entry's "fondo" image from the book folder, with its title.
/// Closing destroys it.
/// </summary>
public class ImagenPentagramaScript : MonoBehaviour {

	public Text tituloCancion;
	public RawImage imagen;

	public IEnumerator loadData(IDictionary gameData)
	{
		if (tituloCancion != null) {
			tituloCancion.text = (string)gameData["titulo"];
		}
		imagen.texture = ImagenesActivityScript.loadImage((string)gameData["fondo"]);
		yield return 0;
	}

	public void closeActivityLineat()
	{
		Destroy(gameObject);
	}
}
