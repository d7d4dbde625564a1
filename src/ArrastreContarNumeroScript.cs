/*
 * Makes a number tile draggable. Pressing it plays the controller's down sound and spawns a moving
 * copy that shows numero at the tile's position. While the touch or left mouse button is held,
 * each frame moves that copy to the pointer, and releasing passes the copy to the controller's
 * releaseNumber coroutine. Update does nothing until numeroMovil exists.
 */
using UnityEngine;

public class ArrastreContarNumeroScript : MonoBehaviour {
	
	public int numero;
	public bool isSelected;
	public ContarScript contarController;
	public AudioSource audioSource;

	private GameObject numeroMovil;
	
	void Start () {
		isSelected = false;
		GetComponent<tk2dUIItem>().OnDown += onDown;
		GetComponent<tk2dUIItem>().OnRelease += release;
	}
	
	private void onDown()
	{
		
		
		contarController.playAudioDown();

		numeroMovil = Instantiate(Resources.Load("Prefabs/Viewer/PrefabNumeroArrastreContar",typeof(GameObject))) as GameObject;
		numeroMovil.GetComponent<PrefabNumeroArrastreContarScript>().showWithNumberAndPosition(numero, transform.position);

	}

	private void release()
	{
		StartCoroutine(contarController.releaseNumber(numeroMovil));
				
	}
	
	void Update () {
		if (numeroMovil == null)
		{
			return;
		}
		
		// Only the first touch is followed; the mouse is read only when there are no touches, with
		// a fixed id of 10 that HandleTouch ignores.
		if (Input.touchCount > 0) {
			HandleTouch(Input.touches[0].fingerId, Camera.main.ScreenToWorldPoint(Input.touches[0].position), Input.touches[0].phase);
		}
		else if(Input.touchCount == 0) {
			// Handle the mouse input
			if(Input.GetMouseButtonDown(0)) HandleTouch(10, Camera.main.ScreenToWorldPoint(Input.mousePosition), TouchPhase.Began);
			if(Input.GetMouseButton(0)) HandleTouch(10, Camera.main.ScreenToWorldPoint(Input.mousePosition), TouchPhase.Moved);
			if(Input.GetMouseButtonUp(0)) HandleTouch(10, Camera.main.ScreenToWorldPoint(Input.mousePosition), TouchPhase.Ended);
		}
		

	}

	void HandleTouch(int touchFingerId, Vector3 touchPosition, TouchPhase touchPhase) {
		switch(touchPhase) {
		case TouchPhase.Began:
		case TouchPhase.Moved:
			// The screen point has already been converted to world space; x and y follow the
			// pointer and z is fixed at -4.
			numeroMovil.transform.position = new Vector3(touchPosition.x,touchPosition.y,-4);
			
			
			break;
		default:break;
		}
	}
	
}
