/*
 * Free-play viewer: it sets up the card and pages, puts the pages under the background sprite,
 * draws the background and opens the info box. The current page's elements are shown by type, and
 * each gets the controller before its show call. An optional scroll pans the background right,
 * left and back through chained iTween callbacks, with the background collider off until the
 * scroll ends. The success splash always gets three stars.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LibreScript : ViewerController
{
    public GameObject sprBackground;

    private int zOrder;
    private bool backgroundScrolling;

    private List<GameObject> listPlaceHoldersSprites = new List<GameObject>();

    private void Start()
    {
        initCard();
        initPages();
        // Ponemos las paginas del mapa dentro del background para que se muevan a la vez
        GameObject.Find(kPagesContainerName).transform.parent = sprBackground.transform;

        // Mostramos fondo
        showBackground();
        showInfoBox();
    }

    public override void Update()
    {
        // While the success splash shows, neither the game-over check nor base.Update runs.
        if (SuccessSplashShowing)
            return;

        if (GameState.Instance.getGameOver())
        {
            showExitoSplash();
            return;
        }
        base.Update();
    }

    private void showBackground()
    {
        // An empty image name keeps the sprite's current look and renderer state.
        if (card.ImageBackGround.Length > 0)
        {
            sprBackground.GetComponent<tk2dSprite>().SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(card.ImageBackGround));
            sprBackground.GetComponent<tk2dSprite>().GetComponent<MeshRenderer>().enabled = true;
            // Sorting order -1 draws the background behind anything at order 0 or above.
            sprBackground.GetComponent<tk2dSprite>().SortingOrder = -1;
        }

        if (HasScroll)
        {
            // The collider is added only for scrolling cards; doScroll and onCompleteScroll switch
            // this collider and expect it to exist.
            sprBackground.AddComponent(typeof(BoxCollider));
        }
    }

    protected override void showElements()
    {
        showTouchables();
        showStatics();
        showButtons();

        // Aqui guardamos los libres que mover - es necesario para que queden detras del touchable
        showDraggables();
    }

    private void showDraggables()
    {
        foreach (var item in currentPage.ListDraggablesPrefabs)
        {
            item.GetComponent<DraggableScript>().MainController = controller;
            item.GetComponent<DraggableScript>().showDraggable();
            // Resets x and y scale to 1 after the draggable is shown.
            item.transform.localScale = new Vector2(1f, 1f);
        }
    }

    private void showStatics()
    {
        foreach (var item in currentPage.ListStaticsPrefabs)
        {
            item.GetComponent<StaticScript>().MainController = controller;
            item.GetComponent<StaticScript>().showStatics();
        }
    }

    private void showTouchables()
    {
        foreach (var item in currentPage.ListTouchablesPrefabs)
        {
            item.GetComponent<TouchableScript>().MainController = controller;
            item.GetComponent<TouchableScript>().showTouchable();
        }
    }

    private void showButtons()
    {
        foreach (var item in currentPage.ListButtonsPrefabs)
        {
            item.GetComponent<ButtonScript>().MainController = controller;
            item.GetComponent<ButtonScript>().showButton();
        }
    }

    private IEnumerator doScroll()
    {
        // After a one-second wait, the collider is switched off so the background can't be touched
        // while it pans.
        yield return new WaitForSeconds(1);
        sprBackground.GetComponent<BoxCollider>().enabled = false;
        // Net movement is zero: with a design width of 1024 the steps are +512, -1024 and +512,
        // and the whole sequence lasts 1 + 1 + 0.5 + 2 + 0.5 + 1 = 6 s.
        iTween.MoveBy(
            sprBackground,
            iTween.Hash(
                "x", UtilitiesViewers.getDesignResolutionWidth() * 0.5,
                "y", 0f,
                "time", 1f,
                "easeType", iTween.EaseType.linear,
                "oncompletetarget", this.gameObject,
                "oncomplete", "scrollToRight"));
    }

    private void scrollToRight()
    {
        // Each step names the next one by string in oncomplete, so renaming any of these methods
        // stops the chain.
        iTween.MoveBy(
            sprBackground,
            iTween.Hash(
                "x", -UtilitiesViewers.getDesignResolutionWidth(),
                "y", 0f,
                "time", 2f,
                "easeType", iTween.EaseType.linear,
                "oncompletetarget", this.gameObject,
                "oncomplete", "scrollToCenter",
                "delay", 0.5f));
    }

    private void scrollToCenter()
    {
        iTween.MoveBy(
            sprBackground,
            iTween.Hash(
                "x", UtilitiesViewers.getDesignResolutionWidth() * 0.5f,
                "y", 0f,
                "time", 1f,
                "easeType", iTween.EaseType.linear,
                "oncompletetarget", this.gameObject,
                "oncomplete", "onCompleteScroll",
                "delay", 0.5f));
    }

    private void onCompleteScroll()
    {
        // HABILITAMOS AREA CLICKABLE DEL FONDO
        // Y DESAPAUSAMOS EL JUEGO
        sprBackground.GetComponent<BoxCollider>().enabled = true;
        // Nothing in the scroll chain pauses the game; this last step unpauses it along with
        // re-enabling touch.
        GameState.Instance.setGamePaused(false);
    }

    private void activateContainers()
    {
        Debug.Log("activateContainers");
        // Only touchables are activated here; the other element lists are left as they are.
        foreach (var item in currentPage.ListTouchablesPrefabs)
        {
            item.SetActive(true);
        }
    }

    public void clickInfoBox(tk2dUIItem item)
    {
        hideInfoBox();
    }

    private int calculateStars()
    {
        // Fixed score: stars is set to 3 whatever happened on the pages.
        stars = 3;
        return stars;
    }

    public void playAudioSuccess()
    {
        audioSourceSuccess.Play();
    }

    public void playAudioFail()
    {
        Debug.Log("REPRODUCE SONIDO FALLO");
        audioSourceFail.Play();
    }

    public bool isBackgroundScrolling()
    {
        return backgroundScrolling;
    }

    public void setBackgroundScrolling(bool value)
    {
        backgroundScrolling = value;
    }

    public bool isObjetivoUnicoCard()
    {
        return HasObjetivoUnico;
    }

    protected override void showExitoSplash()
    {
        Debug.Log("showExitoSplash del memory");
        // The splash appears after a 0.25 s delay with the fixed star count.
        StartCoroutine(
            showExitoSplashWithStarsAndDelay(
            calculateStars(), 0.25f));
    }
}
