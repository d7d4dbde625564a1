/*
 * Tracks the horizontal drag distance of one touch or the mouse in screen pixels, and ignores
 * input while this object has no enabled BoxCollider. desp grows positive when dragging left and
 * is reset on release or cancel.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackgroundScrollVisoresScript : MonoBehaviour {
	/// <summary>
	/// Minimum drag in pixels, compared with the absolute desp on release.
	/// </summary>
	const float kMinDesp = 15;
	public GameObject mainController;
	private float desp;
	private Vector2 fingerStartPos = Vector2.zero; 
	private Vector2 previousPos = Vector2.zero; 

	void Start() {
	}

	void Update () {
		if (Input.touchCount > 0) {
			HandleTouch(Input.touches[0].fingerId, Input.touches[0].position, Input.touches[0].phase);
		}
		if(Input.touchCount == 0) {
			// Handle the mouse input
			if(Input.GetMouseButtonDown(0)) HandleTouch(10, Input.mousePosition, TouchPhase.Began);
			if(Input.GetMouseButton(0)) HandleTouch(10, Input.mousePosition, TouchPhase.Moved);
			if(Input.GetMouseButtonUp(0)) HandleTouch(10, Input.mousePosition, TouchPhase.Ended);
		}
	}

	void HandleTouch(int touchFingerId, Vector2 touch, TouchPhase touchPhase) {
		if (gameObject.GetComponent<BoxCollider> () == null) {
			return;
		}
		if (!gameObject.GetComponent<BoxCollider>().enabled) {
			return;
		}
		switch(touchPhase) { 

		case TouchPhase.Began:
			fingerStartPos = (touch); 
			break; 
		case TouchPhase.Canceled:
			previousPos = Vector2.zero;
			desp = 0;
			break; 
		case TouchPhase.Ended:
			previousPos = Vector2.zero;
			if (Mathf.Abs(desp) < kMinDesp) {

				desp = 0;
				return;
			} else{
				desp = 0;
			}
			
			break; 

		case TouchPhase.Moved:
		{
			if (previousPos == Vector2.zero) {
				// The first move measures from the press point; later moves add the step since the
				// previous point. For example, a press at x 300 with moves to 290 and then 270
				// gives desp 10, then 30.
				desp = fingerStartPos.x-touch.x;
			} else {
				desp += previousPos.x - touch.x;

			}
			previousPos = (touch);
		}
		break; 
	} 
}
}
