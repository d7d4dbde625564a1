/*
 * Manages a row of page dots. The first entry of listIndicators is the template that every new dot
 * copies, and one index marks the current dot. addIndicators builds the row once.
 * enableNextIndicator and enablePreviousIndicator then move the index, light the new dot with a
 * pulse, and can turn the old one off.
 */
using UnityEngine;
using System.Collections.Generic;

public class PagesIndicatorScript : MonoBehaviour {
	
	/// <summary>
	/// Starts at 0, so the first dot is current before any move.
	/// </summary>
	private int currentIndicator;
	public List<GameObject> listIndicators = new List<GameObject>();

	public GameObject container;

	private const int kEnabledSpriteID = 8;
	private const int kDisabledSpriteID = 9;
	
	public void addNewIndicator(bool enable)
	{
		Debug.Log ("addNewIndicator");
		float distanceBetweenIndicators;

		// Spacing is 1.2 times the template's untrimmed width; a 20-pixel dot gives 24.
		Bounds indicatorbounds = listIndicators[0].GetComponent<tk2dSprite>().GetUntrimmedBounds();
		Vector3 indicatorSize = indicatorbounds.size;
		distanceBetweenIndicators = indicatorSize.x * 1.2f;

		GameObject newIndicator = GameObject.Instantiate(listIndicators[0]);
		// Named by the position it will take, so the second dot is PageIndicator2.
		newIndicator.name = "PageIndicator" + (listIndicators.Count + 1).ToString();
		newIndicator.transform.parent = container.transform;
		if (!enable) newIndicator.GetComponent<tk2dSprite>().SetSprite(kDisabledSpriteID); 
		newIndicator.transform.localPosition = new Vector3 ( listIndicators[listIndicators.Count-1].transform.localPosition.x + distanceBetweenIndicators, listIndicators[listIndicators.Count-1].transform.localPosition.y, listIndicators[listIndicators.Count-1].transform.localPosition.z );

		// Shifts the anchor left by 0.55 of the spacing for each dot past the first, counted
		// before the new one is added; with spacing 24 and three dots already, x becomes -26.4.
		container.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels = new Vector2(-distanceBetweenIndicators*0.55f * (listIndicators.Count-1), container.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.y );

		listIndicators.Add (newIndicator);
	}

	public void addIndicators(int numIndicators)
	{
		// Runs numIndicators minus one times, because the template dot already stands for the
		// first page; zero or one adds nothing.
		for (int i = 0 ; i < numIndicators - 1 ; i++ )
		{
			Debug.Log ("addIndicatorssssssssss");
			addNewIndicator(false);
		}
	}
	
	public void enableNextIndicator(bool disableCurrent)
	{
		currentIndicator ++;
		
		// Keeps the index from moving past the last dot; when the check fails the step is undone.
		if ( listIndicators.Count > currentIndicator ) {

			enableIndicator ( currentIndicator );
			if ( disableCurrent )
			{
				disableIndicator ( currentIndicator -1 );
			}
		}
		else
		{
			currentIndicator--;
		}
	}
	
	public void enablePreviousIndicator(bool disableCurrent)
	{
		currentIndicator --;
		
		// Keeps the index from moving before the first dot; when the check fails the step is undone.
		if ( currentIndicator >= 0 ) {
			
			enableIndicator ( currentIndicator );
			if ( disableCurrent )
			{
				disableIndicator ( currentIndicator +1 );
			}
		}
		else
		{
			currentIndicator++;
		}
	}

	private void enableIndicator( int index )
	{
		if ( listIndicators.Count >= index+1)
		{
			listIndicators[index].GetComponent<tk2dSprite>().SetSprite (kEnabledSpriteID);
		}
		
		float timeClose = 0.3f;

		float delayEffect = 0.3f;

		// Pulses to 1.4 scale over 0.3s; the delayed second tween then returns it to 1 in 0.1s.
		iTween.ScaleTo(listIndicators[index], iTween.Hash("x", 1.4f, "y", 1.4f, "z", 1f, "easetype" , iTween.EaseType.easeOutElastic, "time", timeClose));
		iTween.ScaleTo(listIndicators[index], iTween.Hash("x",       1f, "y",    1f, "z", 1f, "easetype" , iTween.EaseType.easeInSine, "time", 0.1, "delay", delayEffect));
	}

	private void disableIndicator( int index )
	{
		if ( listIndicators.Count >= index+1)
		{
			listIndicators[index].GetComponent<tk2dSprite>().SetSprite (kDisabledSpriteID);
		}
	}

}
