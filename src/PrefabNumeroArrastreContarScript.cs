/*
 * Shows a digit sprite: showWithNumberAndPosition stores the number, moves the object to a local
 * position, sets sorting order 9, picks the sprite id for digits 0 to 9 from the constants and
 * tweens the scale to 1 with an elastic ease.
 */
using UnityEngine;

public class PrefabNumeroArrastreContarScript : MonoBehaviour {

	public int numero;

	/// <summary>
	/// Sprite ids in the collection for each digit; they are not in digit order.
	/// </summary>
	private const int k0SpriteId = 40;
	private const int k1SpriteId = 30;
	private const int k2SpriteId = 47;
	private const int k3SpriteId = 26;
	private const int k4SpriteId = 46;
	private const int k5SpriteId = 36;
	private const int k6SpriteId = 35;
	private const int k7SpriteId = 32;
	private const int k8SpriteId = 27;
	private const int k9SpriteId = 22;
	private int kSortingOrder = 9;

	private float timeToShow = 0.3f;
			
	public void showWithNumberAndPosition (int number, Vector3 position)
	{
		numero = number;
		transform.localPosition = position;
		
		this.gameObject.GetComponent<tk2dSprite>().SortingOrder = kSortingOrder;
		switch (number)
		{
			case (0):
				this.gameObject.GetComponent<tk2dSprite>().SetSprite(k0SpriteId);
			break;
			case (1):
				this.gameObject.GetComponent<tk2dSprite>().SetSprite(k1SpriteId);
			break;
			case (2):
				this.gameObject.GetComponent<tk2dSprite>().SetSprite(k2SpriteId);
			break;
			case (3):
				this.gameObject.GetComponent<tk2dSprite>().SetSprite(k3SpriteId);
			break;
			case (4):
				this.gameObject.GetComponent<tk2dSprite>().SetSprite(k4SpriteId);
			break;
			case (5):
				this.gameObject.GetComponent<tk2dSprite>().SetSprite(k5SpriteId);
			break;
			case (6):
				this.gameObject.GetComponent<tk2dSprite>().SetSprite(k6SpriteId);
			break;
			case (7):
				this.gameObject.GetComponent<tk2dSprite>().SetSprite(k7SpriteId);
			break;
			case (8):
				this.gameObject.GetComponent<tk2dSprite>().SetSprite(k8SpriteId);
			break;
			case (9):
				this.gameObject.GetComponent<tk2dSprite>().SetSprite(k9SpriteId);
			break;
			// Numbers outside 0 to 9 keep the current sprite but still get the position, order and
			// scale tween.
			default:
			break;
		}
		// Tweens the scale to 1 over timeToShow seconds.
		iTween.ScaleTo(gameObject, iTween.Hash("x", 1.0f, "y", 1.0f, "z", 1.0f, "time", timeToShow, "easeType", iTween.EaseType.easeOutElastic));
	}
	
}
