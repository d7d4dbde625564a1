using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

/// <summary>
/// Vocabulary card viewer. Each static element on the shown page becomes a picture with the
/// phonetics and translation at the same index in the active user's language.
/// </summary>
public class VocabularyScript : GeneralControllerScript
{
	private const int kPagesToShow = 0;
	private const string kVocabularyPlist = "vocabulary.plist";
	private const string kSufijoFichaVocabulario = "F07";

	public tk2dTextMesh txtTitulo;
	public tk2dSprite sprFranjaSuperior;

	private string vocabularioCardId;
	private List<string> listFonetics = new List<string>();
	private List<string> listTranslations = new List<string>();
	private List<GameObject> listVocabularioPrefabs = new List<GameObject>();
	private List<GameObject> listPlaceHoldersSprites = new List<GameObject>();

	void Start()
	{
		// Runs first because it stores the vocabulary card in GameState. showElements needs the
		// phonetic and translation lists and the page Showing flags, so it runs last.
		setCardID();
		setTitle();
		createFoneticsAndTranslations();
		initCard();
		initPages();
		counterPrefab.SetActive(false);
		showElements();
	}

	void Update()
	{
	}
	
	private void initPages()
	{
		// Seleccionamos las paginas aleatoriamente. Actualizamos objetos en pantalla y la pagina actual.
		selectRandomPages(kPagesToShow);
		//Hacemos copia de la lista de paginas para que no nos machaquen la elegida aleatoriamente
		listPages = new List<Page>(listPages);
		
		// Obtenemos la pagina que debemos mostrar. Siempre será la primera de la lista.
		currentPage = listPages[0];
		
		// Hacemos visible la pagina actual y ocultamos las demás. Lo marcamos en el flag 'Showing', asociado a cada pagina.
		currentPage.Showing = true;
	}
	
	private void setCardID()
	{
		// Obtenemos el ID del cuaderno para crear el ID de la ficha que estamos buscando
		string cuadernoID = GameState.Instance.CurrentNotebookCode;
		// The card folder name is the notebook code plus "F07". For example, notebook "C3" gives
		// "C3F07".
		vocabularioCardId = cuadernoID + kSufijoFichaVocabulario;

		// Obtenemos los datos a partir del ID del cuaderno que hemos seleccionado
		Notebook currentNotebook = NotebooksController.getNotebookByID(GameState.Instance.CurrentNotebookCode);
		
		// Asignamos los datos de las carpetas correspondiente al cuaderno seleccionado
		List<Card> listCard = UtilitiesViewers.getCardsForWorkBook(currentNotebook);
		
		foreach (Card card in listCard)
		{
			if (card.FolderName.Equals(vocabularioCardId))
			{
				GameState.Instance.CurrentCard = card;
				return;
			}
		}
		
		// When nothing matches, CurrentCard keeps its previous value and this is only logged.
		Debug.Log("*** ATENCION: No se ha encontrado la ficha de vocabulario en la lista de fichas para este cuaderno. ESTO ES UN ERROR. ***");
	}
	
	private void setTitle()
	{
		Notebook currentNotebook = NotebooksController.getNotebookByID(GameState.Instance.CurrentNotebookCode);
		txtTitulo.text = currentNotebook.getTitleForLanguage(GameState.Instance.ActiveUserLanguaje);
	}
	
	private void createFoneticsAndTranslations()
	{
		string dirPath = UtilitiesViewers.getPersistentDataPath();
		FileInfo myFileInfo = new FileInfo(kVocabularyPlist);
		// FileInfo only supplies the file name, so the path is the persistent data folder plus
		// "/vocabulary.plist".
		string vocabularioFilePath = dirPath + "/" + myFileInfo.Name;
		
		// Analizamos el fichero
		PList plistVocabulario = new PList(vocabularioFilePath);
		
		List<System.Object> listDictionaryNotebooks = (List<System.Object>) plistVocabulario["Cuadernos"];
		
		for (int i = 0; i < listDictionaryNotebooks.Count; i++)
		{
			Dictionary<System.Object, System.Object> dictionaryNotebook = (Dictionary<System.Object, System.Object>) listDictionaryNotebooks[i];
			// Notebook entries without an "ID" key are skipped.
			if (dictionaryNotebook.ContainsKey("ID"))
			{
				string notebookId = (string) dictionaryNotebook["ID"];
				// There is no break, so several entries with the same ID would append their items
				// to the same lists.
				if (notebookId.Equals(GameState.Instance.CurrentNotebookCode))
				{
					// Recuperamos array de Fonetica y Traduccion
					List<System.Object> listFonetica = (List<System.Object>) dictionaryNotebook["Fonetica"];
					List<System.Object> listTraccion = (List<System.Object>) dictionaryNotebook["Traduccion"];
					
					// An entry without the active language gives an empty text, so later items keep
					// their index and still match their static element.
					foreach (Dictionary<System.Object, System.Object> traduccion in listFonetica)
					{
						if (traduccion.ContainsKey(GameState.Instance.ActiveUserLanguaje))
						{
							listFonetics.Add((string) traduccion[GameState.Instance.ActiveUserLanguaje]);
						}
						else
						{
							listFonetics.Add(string.Empty);
						}
					}

					foreach (Dictionary<System.Object, System.Object> traduccion in listTraccion)
					{
						if (traduccion.ContainsKey(GameState.Instance.ActiveUserLanguaje))
						{
							listTranslations.Add((string) traduccion[GameState.Instance.ActiveUserLanguaje]);
						}
						else
						{
							listTranslations.Add(string.Empty);
						}
					}
				}
			}
		}
	}
		
	private void showElements()
	{
		// A background is drawn only when an image name is set. Sorting orders are background 0,
		// picture 2, placeholder 4 and draggable 5.
		if (card.ImageBackGround.Length > 0)
		{
			sprBackground.SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(card.ImageBackGround));
			sprBackground.SortingOrder = 0;
			sprBackground.GetComponent<MeshRenderer>().enabled = true;
		}

		foreach (Page pageItem in listPages)
		{
			// Mostramos las paginas de la lista preview que no hayamos seleccionado aleatoriamente
			if (!pageItem.Showing)
			{
				// Pages not chosen are deactivated, not destroyed.
				pageItem.PageContainer.SetActive(false);
				continue;
			}
			
			// Limpiamos la lista de posiciones disponibles (por si hay elementos draggables en más de una página)
			listAvailablePositions.Clear();
			
			// Mostramos los contenedores de la página
			foreach (GameObject containerPrefab in pageItem.ListContainersPrefabs)
			{
				containerPrefab.GetComponent<ContainerScript>().showContainer();
				// After the loop, zOrder holds the sorting order of the last container.
				zOrder = containerPrefab.GetComponent<tk2dSprite>().SortingOrder;
			}

			// Mostramos los elementos draggables de la página
			foreach (GameObject draggablePrefab in pageItem.ListDraggablesPrefabs)
			{
				// Asignamos la referencia a este controller a cada draggablePrefab, para que ellos tambien lo conozcan
				draggablePrefab.GetComponent<DraggableScript>().MainController = controller;
				
				// Asignamos la posición *REAL* del draggablePrefab al valor que viene del atributo "insert"
				Vector3 posicionReal = new Vector3(draggablePrefab.GetComponent<DraggableScript>().Draggable.PosInitialX, draggablePrefab.GetComponent<DraggableScript>().Draggable.PosInitialY, draggablePrefab.GetComponent<DraggableScript>().Draggable.PosInitialZ);
				draggablePrefab.transform.localPosition = posicionReal;
				
				// Auamentamos la lista de posiciones disponibles con la posición *REAL* del draggablePrefab
				listAvailablePositions.Add(posicionReal);
				
				// Mostramos el draggablePrefab
				draggablePrefab.GetComponent<DraggableScript>().showDraggable();
				draggablePrefab.GetComponent<tk2dSprite>().SortingOrder = 5;
				
				// Creamos un elemento gráfico PlaceHolder, solo si el atributo es mayor que 0
				if (card.CreatePlaceholderDraggableElements > 0)
				{
					GameObject placeholderPrefab = new GameObject();
					placeholderPrefab.name = "DraggablePlaceHolder";
					tk2dSprite placeholderSpriteScript = placeholderPrefab.AddComponent<tk2dSprite>();
					placeholderSpriteScript.SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(draggablePrefab.GetComponent<DraggableScript>().Draggable.ImageName));
					// The attribute value is used as the alpha. For example, 0.5 draws the
					// placeholder half transparent.
					placeholderSpriteScript.color = new Color(1f, 1f, 1f, card.CreatePlaceholderDraggableElements);
					
					// The parent is set before the position is copied, so both localPositions are
					// in the same space.
					placeholderPrefab.transform.parent = draggablePrefab.transform.parent;
					placeholderSpriteScript.transform.localPosition = draggablePrefab.transform.localPosition;
					placeholderSpriteScript.SortingOrder = draggablePrefab.GetComponent<tk2dSprite>().SortingOrder - 1;
					
					listPlaceHoldersSprites.Add(placeholderPrefab);
					
					draggablePrefab.GetComponent<DraggableScript>().PlaceHolderPrefab = placeholderPrefab;
				}
				
				if (draggablePrefab.GetComponent<DraggableScript>().Draggable.Label != null && draggablePrefab.GetComponent<DraggableScript>().Draggable.Label.Count > 0)
				{
					draggablePrefab.GetComponent<DraggableScript>().showLabel();
				}
			}
			
			// Mostramos los elementos estáticos de la página
			int tempIndex = 0;
			foreach (GameObject staticPrefab in pageItem.ListStaticsPrefabs)
			{
				GameObject vocabularioItem = Instantiate(Resources.Load("Prefabs/Viewer/VocabularioPrefab", typeof(GameObject))) as GameObject;
				
				tk2dSprite sprImagen = (vocabularioItem.transform.Find("Controller")).GetComponent<VocabularyPrefabScript>().sprImagen;
				
				sprImagen.SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(staticPrefab.GetComponent<FreeStaticPrefabScript>().Static.ImageName));
				// The picture is placed 30 units below the static's Y.
				vocabularioItem.transform.localPosition = new Vector3(staticPrefab.GetComponent<FreeStaticPrefabScript>().Static.PosInitialX, staticPrefab.GetComponent<FreeStaticPrefabScript>().Static.PosInitialY - 30, staticPrefab.GetComponent<FreeStaticPrefabScript>().Static.PosInitialZ);
				
				sprImagen.SortingOrder = 2;
				
				(vocabularioItem.transform.Find("Controller")).GetComponent<VocabularyPrefabScript>().Prefab = vocabularioItem;
				(vocabularioItem.transform.Find("Controller")).GetComponent<VocabularyPrefabScript>().Static = staticPrefab.GetComponent<FreeStaticPrefabScript>().Static;
				(vocabularioItem.transform.Find("Controller")).GetComponent<VocabularyPrefabScript>().Card = staticPrefab.GetComponent<FreeStaticPrefabScript>().Card;
				
				// The parent is set keeping the local position, so the coordinates above are read
				// relative to the page, as the static's own are.
				vocabularioItem.transform.SetParent(staticPrefab.transform.parent, false);
				listVocabularioPrefabs.Add(vocabularioItem);
				
				(vocabularioItem.transform.Find("Controller")).GetComponent<VocabularyPrefabScript>().txtFonetica.text = listFonetics[tempIndex];
				(vocabularioItem.transform.Find("Controller")).GetComponent<VocabularyPrefabScript>().txtTraduccion.text = listTranslations[tempIndex];
				tempIndex++;
				
				staticPrefab.SetActive(false);
				// The static element is hidden at once because Destroy only takes effect at the
				// end of the frame.
				Destroy(staticPrefab);
			}
		}
	}
	
	/// <summary>
	/// Needs listAvailablePositions filled by showElements for this page, and a placeholder on
	/// every draggable. Placeholders exist only when CreatePlaceholderDraggableElements is above 0.
	/// </summary>
	private void showDraggablesAtRandomPositionsAtPage(Page pageItem)
	{
		// Controlamos la variado "background" para saber si este pagina tiene asignada background o no
		// En caso de que no tenga background, no hay que llamar a la función "shuffleDraggedElemensOnBackground" para
		// mezclar los elementos gráficos, ya que siempre estarán en la misma posición.
		bool isBackgroundShow = false;
		
		int positionIndex;
		int i = 0;
		foreach (GameObject draggablePrefab in pageItem.ListDraggablesPrefabs)
		{
			positionIndex = UnityEngine.Random.Range(0, listAvailablePositions.Count);
			// Usamos este control de seguridad por si UnityEngine.Random.Range nos devuelve el valor máximo que hemos indicado
			if (positionIndex == listAvailablePositions.Count)
			{
				positionIndex = listAvailablePositions.Count - 1;
			}
			
			// Mostramos los elementos draggable de la página en una posición aleatoria
			draggablePrefab.GetComponent<DraggableScript>().showDraggableAtPosition(listAvailablePositions[positionIndex]);
			
			// Eliminamos la posición de la lista
			listAvailablePositions.RemoveAt(positionIndex);
			
			isBackgroundShow = true;
			
			// Mostramos el elemento PlaceHolder, asignándole la misma posición que su elemento padre Draggable
			draggablePrefab.GetComponent<DraggableScript>().PlaceHolderPrefab.transform.localPosition = draggablePrefab.transform.localPosition;

			i++;
		}
	}
}
