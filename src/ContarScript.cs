/*
 * Runs a counting exercise in which digits are dragged into answer cells. showElements gives each
 * static whose result sits to the right one cell per digit of that result. Each cell is tagged
 * with its digit, a group identifier and the group's cell count, and the page goal is set to the
 * number of cells. releaseNumber fills the cell under a dropped digit and grades every group whose
 * cells are all occupied. It then plays audio, counts fails and destroys the digit. calculateStars
 * turns the fails summed over all pages into the rating for the success splash.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ContarScript : GeneralControllerScript
{
    //variables de control de la dificultad
    private int fails;
    private int numObjetivos;
    private List<GameObject> listContainersUsed = new List<GameObject>();

    public List<GameObject> listNumeros = new List<GameObject>();
    public List<GameObject> listContenedores = new List<GameObject>();
    private List<GameObject> listPlaceHoldersSprites = new List<GameObject>();
    public AudioSource audioSourceNumeros;
    public AudioClip clipCorrecto;
    public AudioClip clipIncorrecto;
    public AudioClip clipDestroy;
    public AudioClip clipDown;

    private const float kPlaceHolderOpacity = 0.1f;

    int kMaxFailsFor3Stars; //falladas

    // Use this for initialization
    void Start()
    {
        // The card and pages are set up before the counter is hidden and its reference dropped,
        // and before the info box shows.
        initCard();
        initPages();
        counterPrefab.SetActive(false);
        counterPrefab = null;
        showInfoBox();

        kMaxFailsFor3Stars = 1;
    }

    // Update is called once per frame
    public override void Update()
    {
        if (SuccessSplashShowing)
        {
            return;
        }

        base.Update();
    }

    /// <summary>
    /// All the work runs before the single yield, so it finishes as soon as StartCoroutine is
    /// called.
    /// </summary>
    public IEnumerator releaseNumber(GameObject numero)
    {
        bool dentro = false;
        int contenedoresCorrectos = 0;
        foreach (GameObject contendorResultado in listContenedores)
        {
            if (contendorResultado.GetComponent<ResultadoPrefabScript>().solved)
            {
                continue;
            }
			// Every unsolved cell whose collider contains the digit's position is filled. A digit
			// equal to the cell's number marks it correct and adds one to the page's
			// SuccessCounter.
			if (contendorResultado.GetComponent<BoxCollider>().bounds.Contains(numero.transform.position))
            {

                dentro = true;
                if (contendorResultado.GetComponent<ResultadoPrefabScript>().number == numero.GetComponent<PrefabNumeroArrastreContarScript>().numero)
                {
                    contendorResultado.GetComponent<ResultadoPrefabScript>().setNumber(true, numero.GetComponent<PrefabNumeroArrastreContarScript>().numero);
                    currentPage.SuccessCounter++;
                }
                else
                {
                    contendorResultado.GetComponent<ResultadoPrefabScript>().setNumber(false, numero.GetComponent<PrefabNumeroArrastreContarScript>().numero);
                }
            }
        }
        // Once this becomes 0 it stays 0, because later cells only change it while it is not 0. It
        // ends at 1 only when every graded cell passed, and stays -1 when no group was complete,
        // so no sound plays.
        int estadoCorreccion = -1; //-1: no se ha corregido, 0: corregido incorrecto, 1: corregido correcto
		// Identifiers run from 0 to Count-1. The pass with i equal to Count finds no cells, so its
		// counts stay zero and the check below skips it.
		for (int i = 0; i <= currentPage.ListStaticsPrefabs.Count; i++)
        {
			int containersRellenos = 0;
            int numnecesario = 0;
            foreach (GameObject contendorResultado in listContenedores)
            {
                if (contendorResultado.GetComponent<ResultadoPrefabScript>().ocupied &&
                    contendorResultado.GetComponent<ResultadoPrefabScript>().identifier == i)
                {
                    containersRellenos++;
                    // All cells of one group carry the same numCells, so the last match gives the
                    // group's size.
                    numnecesario = contendorResultado.GetComponent<ResultadoPrefabScript>().numCells;
                }
            }

            Debug.Log("Identifier: " + i + ", containersRellenos: " + containersRellenos + ", numnecesario: " + numnecesario);

            // A group is graded only when all its cells are occupied. For example, a result of 12
            // has two cells and waits until both hold a digit.
            if (containersRellenos == numnecesario && containersRellenos != 0 && numnecesario != 0)
            {
                Debug.Log("Identifier: " + i);
                foreach (GameObject contendorResultado in listContenedores)
                {
                    if (contendorResultado.GetComponent<ResultadoPrefabScript>().identifier == i &&
                        !contendorResultado.GetComponent<ResultadoPrefabScript>().solved)
                    {
                        Debug.Log("corregir Identifier: " + i);
                        bool corregiAux = contendorResultado.GetComponent<ResultadoPrefabScript>().corregir();

                        // Si corregiAux es falso y estadoCorreccion era 1 significa que hay uno incompleto, por lo que estado general es 0 incorrecto
                        // Si corregiAux es falso y estadoCorreccion era != 1 significa que hay falta por corregir, por lo que estado general es 0 incorrecto
                        // Si corregiAux es verdadero y estadoCorreccion es != 0 significa que no hay falta por corregir, por lo que estado general es 1 correcto

                        if (estadoCorreccion != 0)
                        {
                            if (!corregiAux)
                            {
                                estadoCorreccion = 0;
                            }
                            else
                            {
                                estadoCorreccion = 1;
                            }
                        }
                    }
                }
            }
        }

        // A digit dropped outside every unsolved cell is destroyed with no sound and no fail
        // counted.
        if (!dentro)
        {
			DestroyImmediate(numero);
        }
        else
        {
			if (estadoCorreccion == 1)
            {
				playAudioSuccess();
            }
            else if (estadoCorreccion == 0)
            {
				// The page's Fails feed calculateStars.
				currentPage.Fails++;
                playAudioFail();
            }
            DestroyImmediate(numero);
        }
        yield return 0;
    }

    protected override void showElements()
    {
        // The list is rebuilt each time a page is shown, so releaseNumber only checks cells on the
        // current page.
        listContenedores = new List<GameObject>();
        if (card.ImageBackGround.Length > 0)
        {
            sprBackground.SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(card.ImageBackGround));
            sprBackground.SortingOrder = 0;
            sprBackground.GetComponent<MeshRenderer>().enabled = true;
        }
        foreach (GameObject button in currentPage.ListButtonsPrefabs)
        {
            button.GetComponent<ButtonScript>().showButton();
        }

        foreach (GameObject container in currentPage.ListContainersPrefabs)
        {
            container.GetComponent<ContainerScript>().showContainer();
        }

        int identificadorSeparador = 0;
        foreach (GameObject staticObject in currentPage.ListStaticsPrefabs)
        {
            staticObject.GetComponent<StaticScript>().MainController = controller;
            staticObject.GetComponent<StaticScript>().showStatics();
            //Vamos a colocar los contenedores de los resultados, empezando por la izquierda
            int cellsNeeded = staticObject.GetComponent<StaticScript>().Static.Result.ToString().Length;
            string resultado;
            float xInitialResult;
            float separation = 5;

            // Only statics whose ResultPosition is "DERECHA" get cells; the others still advance
            // the identifier.
            if (staticObject.GetComponent<StaticScript>().Static.ResultPosition.Equals("DERECHA"))
            {
                // The first cell starts 40 units past the static's right edge, computed as its
                // position plus half its local collider width.
                xInitialResult = staticObject.transform.position.x + staticObject.GetComponent<BoxCollider>().size.x * 0.5f + 40;

                for (int i = 0; i < cellsNeeded; i++)
                {
                    GameObject aux = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Viewer/resultado", typeof(GameObject)));
                    // Cell i is offset by i times (cell width - 2 + 5), so a 60-wide cell gives
                    // steps of 63.
                    aux.transform.position = new Vector3(xInitialResult + (aux.GetComponent<BoxCollider>().size.x - 2 + separation) * i, staticObject.transform.position.y, staticObject.transform.position.z);
                    // Parenting after placement keeps the world position, because assigning
                    // Transform.parent preserves it.
                    aux.transform.parent = staticObject.transform;
                    resultado = staticObject.GetComponent<StaticScript>().Static.Result.ToString();
                    // Cell i holds the i-th digit from the left, so 45 gives 4 and then 5.
                    aux.GetComponent<ResultadoPrefabScript>().number = int.Parse(resultado.ToCharArray()[i].ToString());
                    aux.GetComponent<ResultadoPrefabScript>().identifier = identificadorSeparador;
                    aux.GetComponent<ResultadoPrefabScript>().numCells = cellsNeeded;
                    aux.GetComponent<ResultadoPrefabScript>().contarController = gameObject.GetComponent<ContarScript>();
                    listContenedores.Add(aux);


                }

            }

            // The identifier is incremented for every static, so it matches the static's index in
            // ListStaticsPrefabs.
            identificadorSeparador++;

        }
        // The goal is one success per cell on the page, matching the per-cell SuccessCounter
        // increments in releaseNumber.
        currentPage.SuccessGoals = listContenedores.Count;
    }

    public void checkSuccessWhenErrorEnabled()
    {
    }

    public void onDown()
    {
    }

    public void clickInfoBoxNew()
    {
        // Passes null to the one-argument clickInfoBox, unlike the parameterless overload below,
        // which only hides the box.
        clickInfoBox(null);
    }

    public void clickInfoBox()
    {
        hideInfoBox();
    }

    public void goPause()
    {
    }

    public void clickPauseBox()
    {
    }

    /// <summary>
    /// Compares fails across all pages with the number of statics. With 4 statics, 0 fails gives 3
    /// stars, 1 gives 2, 2 or 3 give 1, and 4 or more give 0; the result is also stored in stars.
    /// </summary>
    int calculateStars()
    {
        int totalFailsNumber = 0;
        int numeroTotalEjercicios = 0;
        foreach (Page page in listPages)
        {
            totalFailsNumber += page.Fails;
            numeroTotalEjercicios += page.ListStaticsPrefabs.Count;
        }

        if (totalFailsNumber <= 0)
        {
            stars = 3;
            return stars;
        }

        if (totalFailsNumber < numeroTotalEjercicios * 0.5f)
        {
            stars = 2;
            return stars;
        }

        if (totalFailsNumber >= numeroTotalEjercicios)
        {
            stars = 0;
            return stars;
        }
        stars = 1;
        return stars;
    }

    protected override void showExitoSplash()
    {
        Debug.Log("showExitoSplash!!!");
        StartCoroutine(showExitoSplashWithStarsAndDelay(calculateStars(), 1.0f));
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
    /// The four clip helpers share audioSourceNumeros: a playing clip is stopped and replaced, so
    /// the new one starts at once.
    /// </summary>
    public void playAudioCorrecto()
    {
        if (audioSourceNumeros.isPlaying)
        {
            audioSourceNumeros.Stop();
        }
        audioSourceNumeros.clip = clipCorrecto;
        audioSourceNumeros.Play();
    }

    public void playAudioIncorrecto()
    {
        if (audioSourceNumeros.isPlaying)
        {
            audioSourceNumeros.Stop();
        }
        audioSourceNumeros.clip = clipIncorrecto;
        audioSourceNumeros.Play();
    }

    public void playAudioDestroy()
    {
        if (audioSourceNumeros.isPlaying)
        {
            audioSourceNumeros.Stop();
        }
        audioSourceNumeros.clip = clipDestroy;
        audioSourceNumeros.Play();
    }

    public void playAudioDown()
    {
        if (audioSourceNumeros.isPlaying)
        {
            audioSourceNumeros.Stop();
        }
        audioSourceNumeros.clip = clipDown;
        audioSourceNumeros.Play();
    }


    public int Fails
    {
        get { return fails; }
        set { fails = value; }
    }
}
