/*
 * Makes an instrument card draggable when arrastrar is set. Starting a drag clones the card under
 * the controller's pestanyaEfecto panel and dragging moves the clone to the pointer. Ending the
 * drag hands the clone to checkArrastrables, then destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PlaceholderJuegoPreludiScript: MonoBehaviour,IBeginDragHandler, IDragHandler, IEndDragHandler{
	public Image instrumento;
	public AudioSource sonido;
	public cartaJuego solucion;
	public ControllerJuegoPreludiScript parent;
	/// <summary>
	/// The clone being dragged; its own copy of this script is disabled.
	/// </summary>
	GameObject aux;
	public bool arrastrar,acierto,solucionado;
	// Use this for initialization
	void Start () {
	}
	public void pulsado(){
		aux = Instantiate (gameObject);
		aux.transform.SetParent (parent.pestanyaEfecto.transform, false);
		aux.GetComponent<Image>().SetNativeSize ();
		aux.GetComponent<PlaceholderJuegoPreludiScript>().enabled = false;
	}
	public void up(){
		
	}


	public void OnDrag(PointerEventData eventData){
		if (!arrastrar)
			return;
		Debug.Log ("OnDrag");
		if (aux == null)
			return;
		aux.transform.position = eventData.position;
	}

	public void OnBeginDrag(PointerEventData eventData){
		if (!arrastrar)
			return;
		aux = Instantiate (gameObject);
		aux.transform.SetParent (parent.pestanyaEfecto.transform, false);
		aux.GetComponent<Image>().SetNativeSize ();
		aux.GetComponent<PlaceholderJuegoPreludiScript>().enabled = false;
	}
	public void OnEndDrag(PointerEventData eventData){
		if (!arrastrar)
			return;
		Debug.Log ("OnEndDrag");
		// The clone sits at the last pointer position set by OnDrag, which checkArrastrables uses
		// as the drop point.
		parent.checkArrastrables (aux);
		DestroyImmediate (aux);
	}
}
