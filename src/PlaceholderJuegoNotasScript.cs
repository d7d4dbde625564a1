/*
 * Holds one note slot's expected note, dropped note, sprite, sound and drop flag; updateNota sets
 * sprite and clip together.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlaceholderJuegoNotasScript : MonoBehaviour {
	public string letra;
	public string letraArrastrada;
	public Image imgletra;
	public AudioSource sonido;
	public bool letsArrastrable;
	/// <summary>
	/// -1 means no note assigned; otherwise it indexes the game's images list.
	/// </summary>
	public int numImage = -1;

	public void updateNota(Sprite img, AudioClip audio){
		imgletra.sprite = img;
		sonido.clip = audio;
	}
}
