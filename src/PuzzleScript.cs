/*
 * Runs one puzzle card as a ViewerController. Start builds the card and its pages, sets the fail
 * allowance for three stars, and shows the info box. showElements lays out each page's containers,
 * draggables (with optional faint placeholders and shuffled start spots) and statics. Draggables
 * call back into this class to play sounds, add fails and read the used-container list. When the
 * card is complete, the stars for the success splash are computed from the pages' fail counts.
 */
using UnityEngine; 
using System.Collections.Generic;

using SQLite4Unity3d;
using System.Linq;
using System;

public class PuzzleScript : ViewerController {

	/// <summary>
	/// Passed to selectRandomPages when the page sequence is built.
	/// </summary>
	private const int kPagesToShow = 0;
	private const float kPlaceHolderOpacity = 0.1f;

    /// <summary>
    /// After showElements this holds the sorting order of the last container shown.
    /// </summary>
    private int zOrder;

	private int fails;
	private int maxFailsFor3Stars;

	/// <summary>
	/// Start spots of the draggables on the page being laid out; cleared for each page and used up
	/// by the random placement.
	/// </summary>
	private List<Vector3> listAvailablePositions = new List<Vector3>();
	
	/// <summary>
	/// Returned live to draggables, which skip any container in it when hit-testing.
	/// </summary>
	private List<GameObject> listContainersUsed = new List<GameObject>();
	private List<GameObject> listPlaceHoldersSprites = new List<GameObject>();

	// Use this for initialization
	private void Start () {
		Debug.Log("Start de PuzzleScript");
        
        // Order matters: calculateMaxFails reads listPages, so it must follow initPages.
        initCard();
        initPages();

        counterPrefab.SetActive(false);

		// Calculamos el máximo de fallo que puede tener para sacar 3 estrellas
		// en función de los contenedores totales del juego
		calculateMaxFails();

		showInfoBox();
    }

	private void initPages()
	{
		// Generate page sequence
		selectRandomPages(kPagesToShow);
		listPages = new List<Page>(listPages);

        // The first page becomes current and visible, so the page list must not be empty here.
        currentPage = listPages[0];
        currentPage.Showing = true;
    }

	// For clue button: this method shows the main clue (infobox)
	public void showInfoBoxHijo(){
		showInfoBox();
	}

    // Update is called once per frame
    public override void Update () 
	{
		// Once the success splash is up, the base viewer's per-frame update no longer runs.
		if(SuccessSplashShowing) { return; }
		
		base.Update();
	}    


	protected override void showElements()
	{
		Debug.Log("Entra en ShowElements ");
		// Por cada item (pagina):
		foreach(Page item in listPages)
		{
			Debug.Log("Recorriendo item pagina: " + item.NumPage);
			// Pages not marked Showing are deactivated, but their elements are still set up below.
			if(item.Showing == false)
			{
                item.PageContainer.SetActive(false);
            }

			listAvailablePositions.Clear();
            foreach (GameObject prefab in item.ListContainersPrefabs)
			{
				prefab.GetComponent<ContainerScript>().showContainer();
                zOrder = prefab.GetComponent<tk2dSprite>().SortingOrder;
			}

			// Mostramos y posicionamos cada draggable en su posición inicial
			foreach(GameObject prefab in item.ListDraggablesPrefabs)
			{
                prefab.GetComponent<DraggableScript>().MainController = controller;

                // Start spot keeps the stored x and y, with z forced to 0.
                Vector3 pos = new Vector3(prefab.GetComponent<DraggableScript>().Draggable.PosInitialX, prefab.GetComponent<DraggableScript>().Draggable.PosInitialY, 0f);
				// Creamos lista de posiciones disponibles para posteriormente posicionarlos al azar
				listAvailablePositions.Add(pos);

				// Nos posicionamos en la posición inicial
				prefab.transform.localPosition = pos;
				prefab.GetComponent<DraggableScript>().showDraggable();

				if(card.CreatePlaceholderDraggableElements > 0)
				{
					GameObject draggablePlaceHolderGameObject = new GameObject();
					draggablePlaceHolderGameObject.name = "DraggablePlaceHolder";

					tk2dSprite placeHolderSprite = draggablePlaceHolderGameObject.AddComponent<tk2dSprite>();
					placeHolderSprite.SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(prefab.GetComponent<DraggableScript>().Draggable.ImageName));
					// Any card value above 0 enables the placeholder, drawn as a faint copy.
					placeHolderSprite.color = new Color(1, 1, 1, kPlaceHolderOpacity);

					// Placeholder shares the draggable's parent and local position, so it marks
					// the draggable's start spot; its sorting order of 0 keeps it behind.
					draggablePlaceHolderGameObject.transform.parent = prefab.transform.parent;
					placeHolderSprite.transform.localPosition = prefab.transform.localPosition;
					
					placeHolderSprite.SortingOrder = 0;

					listPlaceHoldersSprites.Add(draggablePlaceHolderGameObject);

					prefab.GetComponent<DraggableScript>().PlaceHolderPrefab = draggablePlaceHolderGameObject;
				}


				if(prefab.GetComponent<DraggableScript>().Draggable.Label != null)
				{
					if(prefab.GetComponent<DraggableScript>().Draggable.Label.Count > 0)
					{
						prefab.GetComponent<DraggableScript>().showLabel();
					}
				}
			}

			// Los draggables, ponemos a random en los puestos disponibles!
			if(card.DraggableRandom)
			{
				showDraggablesAtRandomPositionsAtPage(item);
			}

			foreach(GameObject prefab in item.ListStaticsPrefabs)
			{
				prefab.GetComponent<StaticScript>().MainController = controller;
				prefab.GetComponent<StaticScript>().showStatics();
			}
		}
	}

	/// <summary>
	/// Each draggable takes a random remaining start spot, and that spot is then removed, so two
	/// draggables never get the same spot while there are as many spots as draggables.
	/// showDraggableAtPosition also stores the chosen spot as the draggable's new start.
	/// </summary>
	private void showDraggablesAtRandomPositionsAtPage(Page pageItem)
	{
        bool change = false;
        int aux;

        int iteraciones = 0;

        foreach (GameObject prefab in pageItem.ListDraggablesPrefabs)
        {
            aux = UnityEngine.Random.Range(0, listAvailablePositions.Count);

            if(aux == listAvailablePositions.Count)
            {
                aux = listAvailablePositions.Count - 1;
            }

            prefab.GetComponent<DraggableScript>().showDraggableAtPosition(listAvailablePositions[aux]);
            listAvailablePositions.RemoveAt(aux);

            change = true;
            iteraciones++;
        }
    }

	/// <summary>
	/// Each page allows 20% of its success goals, truncated and at least 1. Pages with 7 and 12
	/// goals give 1 + 2 = 3. Start calls it once; a second call would add to the existing total.
	/// </summary>
	private void calculateMaxFails()
	{
		int fail = 0;
		foreach(Page page in listPages)
		{
			fail = (int)(page.SuccessGoals * 0.2f);
			if(fail == 0) { fail = 1; }

			maxFailsFor3Stars += fail;
		}		
	}

	/// <summary>
	/// Sums fails over all pages and compares with the allowance M: up to M gives 3 stars, up to 2M
	/// gives 2, up to 3M gives 1, above that 0. With M = 3, 5 fails give 2 stars.
	/// </summary>
	private int calculateStars()
	{
		int failsTotal = 0;
		foreach(Page page in listPages)
		{
			failsTotal += page.Fails;
        }
		
		if(failsTotal <= maxFailsFor3Stars) { stars = 3; return stars; }
		if(failsTotal <= maxFailsFor3Stars * 2) { stars = 2; return stars; }
		if(failsTotal <= maxFailsFor3Stars * 3) { stars = 1; return stars; }
		stars = 0; return stars;
	}

    protected override void showExitoSplash()
    {
		// Set first so Update stops driving the base viewer while the splash plays.
		successSplashShowing = true;

        exitoSplashPrefab = (GameObject)Instantiate(Resources.Load("Prefabs/Viewer/ExitoSplashPrefab", typeof(GameObject)));
        exitoSplashPrefab.GetComponent<ExitoScript>().starts = calculateStars();
        StartCoroutine(exitoSplashPrefab.GetComponent<ExitoScript>().showExito());

		StartCoroutine(stopAllStaticsAudios());
    }

    #region Setter-Getter
    public List<GameObject> getListContainersUsed()
	{
		return listContainersUsed;
	}

	public void clickInfoBox(tk2dUIItem item)
	{
		hideInfoBox();
	}

	public void playAudioSuccess()
	{
		audioSourceSuccess.Play();
	}

	public void playAudioFail()
	{
		audioSourceFail.Play();
	}

	public void playAudioBounce()
	{
		audioSourceBounce.Play();	
	}

	/// <summary>
	/// Incremented by draggables on each failed release.
	/// </summary>
	public int Fails
	{
		get
		{
			return fails;
		}

		set
		{
			fails = value;
		}
	}
	#endregion
}
