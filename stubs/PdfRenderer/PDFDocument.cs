// Stand-in for the Paroxe PDF renderer, a renderer that is not rebuilt: a document is opened with its
// password and its pages counted for real through the PdfPig package; a page renders as a blank
// texture of the size asked.
using UglyToad.PdfPig;
using UnityEngine;

namespace Paroxe.PdfRenderer
{
	public class PDFPage
	{
		public PDFPage(PDFDocument document, int index)
		{
			Document = document;
			Index = index;
		}

		public PDFDocument Document { get; private set; }
		public int Index { get; private set; }
	}

	public class PDFDocument
	{
		readonly int pageCount;

		/// <summary>A file that is missing or can't be opened with the password has no pages.</summary>
		public PDFDocument(string filePath, string password)
		{
			try
			{
				using (var document = PdfDocument.Open(filePath, new ParsingOptions { Password = password }))
					pageCount = document.NumberOfPages;
			}
			catch (System.Exception e)
			{
				Debug.LogError("PDFDocument: " + e.Message);
			}
		}

		public int GetPageCount()
		{
			return pageCount;
		}

		public PDFPage GetPage(int index)
		{
			return new PDFPage(this, index);
		}
	}

	public class PDFRenderer
	{
		public Texture2D RenderPageToTexture(PDFPage page, int width, int height)
		{
			return new Texture2D(width, height);
		}
	}
}
