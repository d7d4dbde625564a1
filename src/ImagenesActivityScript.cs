using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// A gallery of a song's images: the entry's "imagenes" (or its "fondo") from the book folder,
/// one at a time, with next and previous. Closing destroys it.
/// </summary>
public class ImagenesActivityScript : MonoBehaviour {

	public Text tituloCancion;
	public RawImage imagen;

	private List<Texture2D> imagenes = new List<Texture2D>();
	private int actual;

	public IEnumerator loadData(IDictionary gameData)
	{
		if (tituloCancion != null) {
			tituloCancion.text = (string)gameData["titulo"];
		}
		imagenes.Clear();
		if (gameData.Contains("imagenes")) {
			foreach (object file in (IList)gameData["imagenes"]) {
				imagenes.Add(loadImage(file.ToString()));
			}
		} else {
			imagenes.Add(loadImage((string)gameData["fondo"]));
		}
		actual = 0;
		imagen.texture = imagenes[actual];
		yield return 0;
	}

	public void siguiente()
	{
		actual = (actual + 1) % imagenes.Count;
		imagen.texture = imagenes[actual];
	}

	public void anterior()
	{
		actual = (actual + imagenes.Count - 1) % imagenes.Count;
		imagen.texture = imagenes[actual];
	}

	public void closeActivityLineat()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// An image of the current book's folder, {age}_{language} in the data folder; null when missing.
	/// </summary>
	public static Texture2D loadImage(string file)
	{
		string filePath = Application.persistentDataPath + "/" + GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje + "/" + file;
		if (!File.Exists(filePath)) {
			return null;
		}
		Texture2D tex = new Texture2D(2, 2);
		tex.LoadImage(File.ReadAllBytes(filePath));
		tex.name = file;
		return tex;
	}
}
