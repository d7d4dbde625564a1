using UnityEngine;
using System.Collections;

/// <summary>
/// Notebook item controller is the responsible of notebook behaviour.
/// </summary>
public class NotebookItemController : MonoBehaviour
{
    /// <summary>
    /// The text of the notebook.
    /// </summary>
    public tk2dTextMesh tituloCuaderno;

    /// <summary>
    /// The notebook.
    /// </summary>
    public Notebook notebook;

    /// <summary>
    /// The image of the notebook.
    /// </summary>
    public tk2dSprite image;

    // Use this for initialization
    void Start ()
    {

    }
	
    // Update is called once per frame
    void Update ()
    {
	
    }

    /// <summary>
    /// On click action, open SC content.
    /// </summary>
    public void click()
    {
        GameState.Instance.CurrentNotebookCode = notebook.NotebookID;

        // The scene is selected by name, and that name must exist in the build settings.
        Application.LoadLevel("SelectorCuadernosScene");
        
    }

    /// <summary>
    /// Item update notebook.
    /// </summary>
    /// <returns>The update.</returns>
    public IEnumerator itemUpdate()
    {
        // This branch is empty, so the method only waits one frame.
        if (notebook.ImageLocation.Length > 2)
        {
        }
        yield return 0;
    }
}
