using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// A note card of the notes game. Dragging moves a copy, which is checked against the
/// placeholders where it is dropped and then destroyed.
/// </summary>
public class ArrastrableJuegoNotasSript : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {

	public string nota;
	public Image letra;
	public JuegoNotasScript parent;
	GameObject aux;

	public void OnBeginDrag(PointerEventData eventData)
	{
		aux = Instantiate(gameObject);
		aux.transform.SetParent(transform.parent, false);
		aux.GetComponent<ArrastrableJuegoNotasSript>().enabled = false;
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (aux != null) {
			aux.transform.position = eventData.position;
		}
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (aux == null) {
			return;
		}
		parent.checkArrastrables(aux);
		DestroyImmediate(aux);
	}
}
