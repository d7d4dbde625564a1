using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Maze activity. It shows a single matrix cell and plays a countdown sound near the end of the
/// counter.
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

    // NUMERO DE PAGINAS
    private const int kPagesToShow = 0;

    private void Start()
    {
        Debug.Log("Start del laberinto");
        // INICIALIZA LA CARTA Y PAGINAS
        initCard();
        initPages();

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

        base.Update();
    }

    private IEnumerator unPauseGame(float delay)
    {
        yield return new WaitForSeconds(delay);
        GameState.Instance.setGamePaused(false);
    }

    private void showElements()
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
