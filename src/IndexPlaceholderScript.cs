/*
 * Fills one index thumbnail with two facing pages of a PDF and moves the book to them when it is
 * chosen. updateWithPdfDocument records the first page and labels the pair. It tints the item by
 * the user's age when the pair starts at the selected page, then renders small textures of both
 * pages. goToPage stores that first page as the selection and asks the parent view to show it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Paroxe.PdfRenderer;

public class IndexPlaceholderScript : MonoBehaviour 
{
	public RawImage page1;
	public RawImage page2;
	public Text texto;
	public int pageInit;
	public MainViewScript parent;

	void Start()
	{
	}

	public IEnumerator updateWithPdfDocument(PDFDocument pdfDocument, int page)
	{

		yield return 0;
		pageInit = page;
		texto.text = page + "-" + (page + 1); 

		// Only a pair whose first page equals the selected page is highlighted. An age outside 1
		// to 6 leaves the background color unchanged, but the label still turns white.
		if( page == GameState.Instance.CurrentPageBookSelected){ 
            switch (GameState.Instance.ActiveUserAge)
            {
                case 1:
                    GetComponent<RawImage>().color = new Color(0 / 255F,176 / 255F,163 / 255F,1); break;
                case 2:
                    GetComponent<RawImage>().color = new Color(227 / 255F,136 / 255F,158 / 255F,1); break;
                case 3:
                    GetComponent<RawImage>().color = new Color(36 / 255F,182 / 255F,198 / 255F,1); break;
                case 4:
                    GetComponent<RawImage>().color = new Color(130 / 255F,187 / 255F,73 / 255F,1); break;
                case 5:
                    GetComponent<RawImage>().color = new Color(226 / 255F,197 / 255F,151 / 255F,1); break;
                case 6:
                    GetComponent<RawImage>().color = new Color(109 / 255F, 214 / 255F, 218 / 255F, 1); break;

            }
			texto.color = new Color (1f, 1f, 1f, 1f);
		}else{
			// Items that are not selected get a fully transparent background and a black label, so
			// only the selected pair stands out.
			GetComponent<RawImage> ().color = new Color (1f, 1f, 1f, 0f);
			texto.color = new Color (0f, 0f, 0f, 1f);
		}


		PDFRenderer renderer = new PDFRenderer();
		Texture2D tex = renderer.RenderPageToTexture(pdfDocument.GetPage(page), 89, 128);
		tex.filterMode = FilterMode.Bilinear;
		tex.anisoLevel = 0;
		page1.texture = tex;

		// The last page of an odd-length book has no second page to show.
		if (page + 1 < pdfDocument.GetPageCount()) {
		Texture2D tex2 = renderer.RenderPageToTexture(pdfDocument.GetPage(page + 1), 89, 128);
		tex2.filterMode = FilterMode.Bilinear;
		tex2.anisoLevel = 0;
		page2.texture = tex2;
		}



	}
		
	public void goToPage () {

		GameState.Instance.CurrentPageBookSelected = pageInit;
		parent.goToPage (GameState.Instance.CurrentPageBookSelected);
	}




}
