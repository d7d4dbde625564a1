using UnityEngine;

/// <summary>
/// Scrolls a wide background horizontally with one-finger swipes.
/// </summary>
public class ScrollController : MonoBehaviour {

	public float offset;
	public float contentSize;

	public GameObject mainController;

	private Vector2 fingerStartPos = Vector2.zero;
	private Vector2 previousPos = Vector2.zero;

	// Update is called once per frame
	void Update () {
		if (Input.touchCount > 0) 
		{
			HandleTouch(Input.touches[0].fingerId, Input.touches[0].position, Input.touches[0].phase);
		}
	}

	private void HandleTouch (int touchFingerId, Vector2 touch, TouchPhase touchPhase) 
	{
        if (gameObject.GetComponent<BoxCollider>() == null) { return; }
        if (gameObject.GetComponent<BoxCollider>().enabled == false) { return; }
		
        if(GameState.Instance.getGamePaused()) { return; }

		switch (touchPhase) 
		{
			case TouchPhase.Began:
                fingerStartPos = touch;
				// Scrolling is set false on touch-down and true on an applied move, so a plain tap
				// leaves it false.
				mainController.GetComponent<SeleccionObjetivosScript>().setBackgroundScrolling(false);
                break;

            case TouchPhase.Canceled:
				previousPos = Vector2.zero;
				break;

            case TouchPhase.Ended:
                //El dedo ha levantado de la pantalla
				previousPos = Vector2.zero;

				break;

			case TouchPhase.Moved:
				Vector3 sizeObj = gameObject.GetComponent<BoxCollider>().size;

				// There is no scrolling when the content is not wider than the design width.
				if(sizeObj.x <= UtilitiesViewers.getDesignResolutionWidth() || gameObject.GetComponent<BoxCollider>().enabled == false) 
				{ return; }

				float offset = 0f;
				
				// A zero previousPos means the first move of this touch, so the offset is taken
				// from where the finger started.
				if(previousPos == Vector2.zero)
				{
					offset = fingerStartPos.x - touch.x;
				}
				else
				{
					offset = previousPos.x - touch.x;
				}

				// Moves under 5 pixels are skipped without updating previousPos, so small moves add
				// up until they reach 5.
				if(Mathf.Abs(offset) < 5)
				{
					return;
				}

				// Borde derecha
				if(gameObject.transform.position.x - offset <= 5)
				{
					return;
				}
				// Borde izquierda
				if(gameObject.transform.position.x -offset >= UtilitiesViewers.getDesignResolutionWidth() -5)
				{
					return;
				}

				gameObject.transform.position = new Vector3(gameObject.transform.position.x - offset, gameObject.transform.position.y, gameObject.transform.position.z);

				previousPos = touch;

				mainController.GetComponent<SeleccionObjetivosScript>().setBackgroundScrolling(true);
                break;
		}
	}


	public void click(tk2dUIItem item)
	{
		Debug.Log("Click en scroll");
	}

	private void hideClue()
	{
		mainController.GetComponent<SeleccionObjetivosScript>().getObjetivoPrefab().GetComponent<ObjectiveScript>().hideClue();
	}
}
