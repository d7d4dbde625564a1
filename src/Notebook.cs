using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Entity with notebook data (id, image, image background, title, etc)
/// </summary>
public class Notebook
{
    /// <summary>
    /// Notebook identifier (enumerated code, but string in case it changes in the future)
    /// </summary>    
    private string notebookID;

    /// <summary>
    /// The prefab of the notebook
    /// </summary>
    public GameObject notebookPrefab;

    /// <summary>
    /// Gets or sets the notebook identifier.
    /// </summary>
    /// <value>The notebook identifier.</value>
    public string NotebookID
    {
        get { return notebookID; }
        set { notebookID = value; }
    }

	
	/// <summary>
	/// Gets or sets the notebook prefab.
	/// </summary>
	/// <value>The notebook prefab.</value>
	public GameObject NotebookPrefab
	{
		get { return notebookPrefab; }
		set { notebookPrefab = value; }
	}

	
    /// <summary>
    /// Folder where the images, card information and cards are installed
    /// </summary>
    private string folderLocation;


    /// <summary>
    /// Gets or sets the folder location.
    /// </summary>
    /// <value>The folder location.</value>
    public string FolderLocation
    {
        get { return folderLocation; }
        set { folderLocation = value; }
    }

	
    /// <summary>
    /// Folder where the images, card information and cards are installed
    /// </summary>
    private string imageLocation;


    /// <summary>
    /// Gets or sets the image location.
    /// </summary>
    /// <value>The image location.</value>
    public string ImageLocation
    {
        get { return imageLocation; }
        set { imageLocation = value; }
    }
    
    /// <summary>
    /// Folder where the images, card information and cards are installed
    /// </summary>
    private string imageBackgroundLocation;

    /// <summary>
    /// Gets or sets the image background location.
    /// </summary>
    /// <value>The image background location.</value>
    public string ImageBackgroundLocation
    {
        get { return imageBackgroundLocation; }
        set { imageBackgroundLocation = value; }
    }


    /// <summary>
    /// Dictionatry if language code - uivalue for notebook title 
    /// </summary>
    private Dictionary<object, object> title;

    /// <summary>
    /// Gets or sets the title.
    /// </summary>
    /// <value>The title.</value>
    public Dictionary<object, object> Title
    {
        get { return title; }
        set { title = value; }
    }

  
    /// <summary>
    /// Cards version (if version.json changes, if this version not changes nothing will be download)
    /// </summary>
    private Version versionCards;

    /// <summary>
    /// Gets or sets the versionCards.
    /// </summary>
    /// <value>The Version.</value>
    public Version VersionCards
    {
        get { return versionCards; }
        set { versionCards = value; }
    }

    /// <summary>
    /// The number of all dowloadable files inside the notebook package
    /// </summary>
    private Version versionNumber;

    /// <summary>
    /// Gets or sets the version number.
    /// </summary>
    /// <value>The version number.</value>
    public Version VersionNumber
    {
        get { return versionNumber; }
        set { versionNumber = value; }
    }

    /// <summary>
    /// Gets the title for language.
    /// </summary>
    /// <returns>The title for language.</returns>
    /// <param name="language">Language.</param>
    public string getTitleForLanguage(string language)
    {
        // Keys are matched in upper case, so the title dictionary must use upper-case language
        // codes. An unknown language gives an empty string.
        if (title.ContainsKey(language.ToUpper()))
        {
            return ((string)title[language.ToUpper()]);
        }
        return String.Empty;
    }
}
