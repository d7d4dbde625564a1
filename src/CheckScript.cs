using UnityEngine;
using System.Collections;

/// <summary>
/// The tick shown on a right answer: it pops in with a bounce and goes after a delay.
/// </summary>
public class CheckScript : MonoBehaviour {

	public void showWithElasticBounce()
	{
		gameObject.transform.localScale = new Vector3(0f, 0f, 1f);
		iTween.ScaleTo(gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.5f, "easetype", iTween.EaseType.easeOutElastic));
	}

	public void hideWithDelay(float delay)
	{
		iTween.ScaleTo(gameObject, iTween.Hash("x", 0f, "y", 0f, "time", 0.3f, "delay", delay, "easetype", iTween.EaseType.easeInSine, "oncomplete", "destroyCheck"));
	}

	private void destroyCheck()
	{
		Destroy(gameObject);
	}
}
