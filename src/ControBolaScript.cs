/*
 * Sends the parent view to the page twice the stored pagina value.
 */
using UnityEngine;

public class ControBolaScript : MonoBehaviour {

	public int pagina;
	public MainViewScript parent;

	public void pulsadaParPaginas(){
		parent.goToPage(pagina*2);
	}
}
