/*
 * Keeps a count of achieved objectives against a total and shows it as "count / total";
 * initWithTotalObjetivos resets the count to zero, and addObjetivoConseguido increments it.
 */
using UnityEngine;

public class ObjetivosCounterScript : MonoBehaviour {


	public tk2dTextMesh txtCounter;
	
	private int total;
	private int counter;

	public void initWithTotalObjetivos ( int totalObjetivos )
	{
		total = totalObjetivos;
		counter = 0;
		
		txtCounter.text = counter.ToString() + " / " + total.ToString();
	}

	public void addObjetivoConseguido ()
	{
		// There is no upper bound, so calls past the total show values like "6 / 5".
		counter ++;
		txtCounter.text = counter.ToString() + " / " + total.ToString();
	}
	
	private void showCounter()
	{
		float delayInicial = 0.2f;
		float mantenimientoTextoVisible = 1f;

		// Pops to full size in 0.2s; the second tween shrinks it back to zero after one second
		// visible.
		iTween.ScaleTo ( gameObject, iTween.Hash ("x", 1f, "y", 1f, "z", 1f, "time", delayInicial, "easeType", iTween.EaseType.easeInSine));
		iTween.ScaleTo ( gameObject, iTween.Hash ("x", 0f, "y", 0f, "z", 1f, "time", delayInicial, "easeType", iTween.EaseType.easeInSine, "delay", mantenimientoTextoVisible));

	}
}
