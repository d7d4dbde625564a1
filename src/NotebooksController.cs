using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Finds a notebook by its code. A notebook's cards are installed in
/// streamingAssets/Resources/{code}, where the objectives read their sounds; an optional notebook.plist
/// there gives its title and image.
/// </summary>
public static class NotebooksController {

	public static Notebook getNotebookByID(string id)
	{
		Notebook notebook = new Notebook();
		notebook.NotebookID = id;
		notebook.FolderLocation = Path.Combine(Application.streamingAssetsPath, "Resources", id);
		notebook.ImageLocation = string.Empty;
		notebook.Title = new Dictionary<object, object>();
		string file = Path.Combine(notebook.FolderLocation, "notebook.plist");
		if (File.Exists(file)) {
			UtilitiesViewers.fill(notebook, new PList(file));
		}
		return notebook;
	}
}
