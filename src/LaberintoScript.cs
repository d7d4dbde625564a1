using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Maze activity. It shows the page's matrix cells and plays a countdown sound near the end of the
/// counter. Each stroke of the page's matrix is traced from a start cell, over its touch cells (the
/// forced ones in their order), to an end cell; then the next stroke, then the next group follows.
/// </summary>
public class LaberintoScript : ViewerController
{
    public AudioSource audioSourceFlipCards;
    public AudioSource audioSourceCountDown;
    public AudioClip audioClipShowCards;
    public AudioClip audioClioReverseCards;

    private const float kTimeToReverse = 2f;

    private int couples = 0;

    private const int kNumMoves3Stars = 30;
    private int maxSuccessFor3Stars = 0;

    private List<GameObject> randomList = new List<GameObject>();

    private bool tracing;
    private List<string> touchedIds = new List<string>();

    // NUMERO DE PAGINAS
    private const int kPagesToShow = 0;

    private void Start()
    {
        Debug.Log("Start del laberinto");
        // INICIALIZA LA CARTA Y PAGINAS
        initCard();
        initPages();
        initCounter(60, true, false);

        // MOSTRAMOS ELEMENTOS
        createCells();
        showElements();

        // The delay is 0.2 × couples × 2. With couples at 0 it is 0 s; 3 couples would give 1.2 s.
        StartCoroutine(showInfoBoxWithDelay(0.2f * couples * 2));
    }

    public void createCells()
    {
    }

    public IEnumerator showLaberinto()
    {
        yield return new WaitForSeconds(1);
    }

    private IEnumerator showInfoBoxWithDelay(float time)
    {
        yield return new WaitForSeconds(time);
        showInfoBox();
    }

    private void initPages()
    {
        // At least one page must remain after selection, because page 0 becomes the current page.
        selectRandomPages(kPagesToShow);
        listPages = new List<Page>(listPages);
        currentPage = listPages[0];

        // MARCAMOS COMO QUE ESTAN YA MOSTRANDOSE. NO QUEREMOS QUE SE ACTIVEN O DESACTIVEN
        currentPage.Showing = true;
    }

    /// <summary>
    /// Game over is checked before pause, so the success splash appears even while the game is
    /// paused. The counter starts only once the info box is inactive.
    /// </summary>
    public override void Update()
    {
        if (!infoBoxPrefab.activeInHierarchy)
            startCounter();

        if (SuccessSplashShowing)
            return;

        if (GameState.Instance.getGameOver())
        {
            pauseCounter();
            stopAudioCountDown();
            showExitoSplash();
            return;
        }
        if (GameState.Instance.getGamePaused())
        {
            return;
        }

        if ((counterPrefab != null) &&
            counterPrefab.GetComponent<CounterScript>().isActiveAndEnabled)
        {
            // The countdown sound runs while fewer than 10 remain on the counter and stops
            // otherwise.
            if (counterPrefab.GetComponent<CounterScript>().getCounter() < 10)
            {
                playAudioCountDown();
            }
            else
            {
                stopAudioCountDown();
            }
        }

        if (tracing)
        {
            GameObject cell = cellUnderFinger();
            if (cell != null)
                overCell(cell.GetComponent<MatrixCellScript>().MatrixCell);
        }

        base.Update();
    }

    private IEnumerator unPauseGame(float delay)
    {
        yield return new WaitForSeconds(delay);
        GameState.Instance.setGamePaused(false);
    }

    protected override void showElements()
    {
        if (!currentPage.Showing)
        {
            currentPage.PageContainer.SetActive(false);
        }

        // This uses index 1, so the page needs at least two matrix cell prefabs. The size is set
        // after showMatrixCell runs.
        GameObject laberintoCell = currentPage.ListMatrixCellPrefabs[1];
        laberintoCell.GetComponent<MatrixCellScript>().MainController = controller;
        laberintoCell.SetActive(true);
        laberintoCell.GetComponent<MatrixCellScript>().showMatrixCell();

        RectTransform rt = laberintoCell.GetComponent(typeof(RectTransform)) as RectTransform;
        rt.sizeDelta = new Vector2(100f, 100f);

        foreach (GameObject cell in currentPage.ListMatrixCellPrefabs)
        {
            cell.GetComponent<MatrixCellScript>().MainController = controller;
            cell.GetComponent<MatrixCellScript>().showMatrixCell();
        }
        currentPage.Matrix.setCurrentGroupWithIndex(1);
        currentPage.Matrix.CurrentGroup.setCurrentStrokeWithIndex(1);
        currentPage.SuccessGoals = 1;
    }

    private static bool contains(List<ElementMatrixCell> cells, ElementMatrixCell cell)
    {
        return cells.Exists(e => e.Id.Equals(cell.Id));
    }

    /// <summary>A press on a start cell of the current stroke begins it afresh.</summary>
    public void pressCell(ElementMatrixCell cell)
    {
        MatrixStrokeScript stroke = currentPage.Matrix.CurrentGroup.CurrentStroke;
        if (contains(stroke.StartElements, cell))
        {
            tracing = true;
            touchedIds.Clear();
            stroke.ForcedOrder = 0;
        }
    }

    /// <summary>
    /// While a stroke is traced, its touch cells are marked and its forced cells passed in their
    /// order; a clear cell is a fail, and the stroke starts again.
    /// </summary>
    public void overCell(ElementMatrixCell cell)
    {
        if (!tracing)
            return;
        MatrixStrokeScript stroke = currentPage.Matrix.CurrentGroup.CurrentStroke;
        if (contains(stroke.ClearElements, cell))
        {
            tracing = false;
            currentPage.Fails++;
            return;
        }
        if (contains(stroke.TouchElements, cell) && !touchedIds.Contains(cell.Id))
            touchedIds.Add(cell.Id);
        if (stroke.ForcedOrder < stroke.ForcedElements.Count && contains(stroke.CurrentForcedElements, cell))
            stroke.increaseForcedOrder();
    }

    /// <summary>The page's matrix cell under the finger, or null.</summary>
    private GameObject cellUnderFinger()
    {
        Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        return currentPage.ListMatrixCellPrefabs.Find(c => c.activeInHierarchy && c.GetComponent<MatrixCellScript>().isUnder(point));
    }

    /// <summary>
    /// Letting go on an end cell with every touch and forced cell passed ends the stroke, and the
    /// last one of the last group meets the page's goal; letting go anywhere else is a fail.
    /// </summary>
    public void releaseStroke()
    {
        if (!tracing)
            return;
        tracing = false;
        MatrixStrokeScript stroke = currentPage.Matrix.CurrentGroup.CurrentStroke;
        GameObject cell = cellUnderFinger();
        if (cell == null || !contains(stroke.EndElements, cell.GetComponent<MatrixCellScript>().MatrixCell)
            || !stroke.TouchElements.TrueForAll(e => touchedIds.Contains(e.Id)) || stroke.ForcedOrder < stroke.ForcedElements.Count)
        {
            currentPage.Fails++;
            return;
        }
        if (!currentPage.Matrix.CurrentGroup.hasNextStroke() && !currentPage.Matrix.hasNextGroup())
            currentPage.SuccessCounter++;
    }

    /// <summary>
    /// Fails against the strokes of all pages.
    /// </summary>
    private int calculateStars()
    {
        int fails = 0;
        int strokes = 0;
        foreach (Page page in listPages)
        {
            fails += page.Fails;
            foreach (MatrixGroupScript group in page.Matrix.Groups.Values)
                strokes += group.Strokes.Count;
        }
        return starsForFails(fails, strokes);
    }

    private void calculateMaxSuccess()
    {
        foreach (Page page in listPages)
        {
            this.maxSuccessFor3Stars += page.SuccessGoals;
        }
    }

    protected bool checkCompletedPage(Page page)
    {
        Debug.Log("checkCompletedPage HIJO");
        return false;
    }

    protected override void showExitoSplash()
    {
        StartCoroutine(showExitoSplashWithStarsAndDelay(calculateStars(), 1f));
    }

    private void playSoundShowCards(float delay)
    {
    }

    private void playSoundReverseCards(float delay)
    {
    }

    /// <summary>
    /// The isPlaying check stops the clip from restarting on every frame that Update calls this.
    /// </summary>
    public void playAudioCountDown()
    {
        if (!audioSourceCountDown.isPlaying)
            audioSourceCountDown.Play();
    }

    public void stopAudioCountDown()
    {
        if (audioSourceCountDown.isPlaying)
            audioSourceCountDown.Stop();
    }
}
