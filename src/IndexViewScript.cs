/*
 * Builds a scrolling index of a PDF with one thumbnail item per pair of pages, and refreshes which
 * item is highlighted. paintIndex clones a hidden template item under the template's own parent,
 * starts each clone's rendering, and waits 0.15 seconds between items; it runs only once per
 * component. updateAgain reapplies the selection tint to the items already built, using the same
 * age-based colors as the items themselves.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Paroxe.PdfRenderer;

public class IndexViewScript : MonoBehaviour 
{
	public GameObject m_ThumbnailItemPrefab;
	public GameObject scrollBar;
	public ScrollRect scrollRect;
	public RectTransform contentPanel;

	private List<IndexPlaceholderScript> m_ThumbnailList = null;
	private bool initialized = false;


	void Start()
	{

	}

	public IEnumerator paintIndex(PDFDocument m_Document) {

		// A second call returns at once, so the index is never built twice. The flag is set before
		// the first yield, so a call that overlaps a running build also stops.
		if (initialized)
		{
			yield break;
		}

		m_ThumbnailList = new List<IndexPlaceholderScript>();
		initialized = true;

		int c = m_Document.GetPageCount();
		int currentPage = GameState.Instance.CurrentPageBookSelected;

		// The template stays hidden, and each clone is activated only after it has been parented.
		m_ThumbnailItemPrefab.gameObject.SetActive(false);
		// For a 5-page document, items start at pages 0, 2 and 4.
		for (int i = 0; i < c ; i++)
		{
			IndexPlaceholderScript item = Instantiate(m_ThumbnailItemPrefab.gameObject).GetComponent<IndexPlaceholderScript>();
			item.transform.SetParent(m_ThumbnailItemPrefab.transform.parent, false);
			item.gameObject.SetActive(true);
			StartCoroutine(item.updateWithPdfDocument(m_Document,i));
			yield return new WaitForSeconds (0.15f);
		
			// Items join the list only after their wait, so an updateAgain call made during the
			// build skips the newest item.
			m_ThumbnailList.Add(item);
			// With the loop's i++, i advances by 2 per item, as each item shows two pages.
			i++;

		}
	}
		

	public void updateAgain (){

		// Before paintIndex has run, there is nothing to refresh.
		if(m_ThumbnailList == null){
			return;
		}

		Debug.Log ("tendria que actualizar to");

		foreach(IndexPlaceholderScript item in m_ThumbnailList){

			if( item.pageInit == GameState.Instance.CurrentPageBookSelected){

                switch (GameState.Instance.ActiveUserAge)
                {
                    case 1:
                        item.GetComponent<RawImage>().color = new Color(0 / 255F, 176 / 255F, 163 / 255F, 1); break;
                    case 2:
                        item.GetComponent<RawImage>().color = new Color(227 / 255F, 136 / 255F, 158 / 255F, 1); break;
                    case 3:
                        item.GetComponent<RawImage>().color = new Color(36 / 255F, 182 / 255F, 198 / 255F, 1); break;
                    case 4:
                        item.GetComponent<RawImage>().color = new Color(130 / 255F, 187 / 255F, 73 / 255F, 1); break;
                    case 5:
                        item.GetComponent<RawImage>().color = new Color(226 / 255F, 197 / 255F, 151 / 255F, 1); break;
                    case 6:
                        item.GetComponent<RawImage>().color = new Color(109 / 255F, 214 / 255F, 218 / 255F, 1); break;

                }
				item.texto.color = new Color(1f,1f,1f,1f);

			}else{
				item.GetComponent<RawImage> ().color = new Color (1f,1f,1f,0f);
				item.texto.color = new Color (0f,0f,0f,1f);
			}
		}
	}

	public void SnapTo(RectTransform target)
	{
	}

}
