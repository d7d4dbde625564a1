/*
 * Creates one indicator per two-page spread, numbering each with its spread index; integer
 * division means 41 pages give 20 indicators, 0 to 19.
 */
using UnityEngine;

public class PaginatorInferiorScript : MonoBehaviour 
{
	public GameObject prefabBtn;
	public GameObject parentToAtach;
	// Use this for initialization
	void Start () {
	
	}

	public void paintPages(int numPages)
	{
		for (int i = 0; i < (numPages / 2); i ++)
		{
			Debug.Log("pinto bolas");
			GameObject bola = Instantiate(prefabBtn);
			bola.SetActive(true);
			bola.transform.parent = parentToAtach.transform;
	
			bola.GetComponent<ControBolaScript>().pagina = i;
		}
	}

}
