/*
 * Runs a paint-type card view on top of ViewerController. Start loads the card and its pages, puts
 * the pages container under the background sprite, then shows the background and the info box.
 * Each page shows its touchables, statics and buttons, handing each the shared controller first.
 * An optional scroll sweeps the background right, left and back through chained iTween callbacks,
 * and unpauses the game at the end. After game over, Update shows the success splash instead of
 * running the base update.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class PaintScript : ViewerController 
{
	public GameObject sprBackground;

	private int zOrder;
	private bool backgroundScrolling;
	private List<GameObject> listPlaceHoldersSprites = new List<GameObject>();

	void Start () 
	{
		initCard();
		initPages();	
		
		// Parenting the pages under the background makes them move with it during the scroll.
		GameObject.Find(kPagesContainerName).transform.parent = sprBackground.transform;
		showBackground();
		showInfoBox();
	}
	
	public override void Update() 
	{
		if (SuccessSplashShowing)
		{
			return;
		}
	
		if ( GameState.Instance.getGameOver() )
		{
			showExitoSplash();
			return;
		}
		
		base.Update();
	}
	
	void showBackground()
	{		
		// An empty image name leaves the background sprite as it is.
		if ( card.ImageBackGround.Length > 0 )
		{
			// The sprite is looked up by file name without its extension; sorting order -1 keeps
			// it behind the elements.
			sprBackground.GetComponent<tk2dSprite>().SetSprite ( spriteCollectionData, UtilitiesViewers.stringWithoutExtension(card.ImageBackGround) );
			sprBackground.GetComponent<tk2dSprite>().GetComponent<MeshRenderer>().enabled = true;
			sprBackground.GetComponent<tk2dSprite>().SortingOrder = -1;
		}

		if (HasScroll)
		{
			// The collider is added only for scrolling cards; the scroll switches it off and then
			// back on.
			sprBackground.AddComponent<BoxCollider>();
		}
	}

	protected override void showElements ()
	{
		showTouchables();
		showStatics();
		showButtons();
	}

	/// <summary>
	/// Mostramos los statics
	/// </summary>
	void showStatics()
	{
		foreach( GameObject el in currentPage.ListStaticsPrefabs )
		{
			el.GetComponent<StaticScript>().MainController = controller;

			el.GetComponent<StaticScript>().showStatics();
		}
	}

	void showTouchables()
	{		
		foreach( GameObject el in currentPage.ListTouchablesPrefabs )
		{
			el.GetComponent<TouchableScript>().MainController = controller;

			el.GetComponent<TouchableScript>().showTouchable();
		}
	}

	void showButtons()
	{		
		foreach( GameObject el in currentPage.ListButtonsPrefabs )
		{
			el.GetComponent<ButtonScript>().MainController = controller;
			
			el.GetComponent<ButtonScript>().showButton();
		}
	}

	IEnumerator doScroll()
	{
		yield return new WaitForSeconds( 1f );

		sprBackground.GetComponent<BoxCollider>().enabled = false;

		// The legs move by half the width, minus the full width, then half again; with a width of
		// 1024 that is +512, -1024, +512, ending where the background began.
		iTween.MoveBy(sprBackground, iTween.Hash("x", (double)UtilitiesViewers.getDesignResolutionWidth()*0.5, "y",   0f, "time", 1f, "easeType", iTween.EaseType.linear, "oncompletetarget", this.gameObject, "oncomplete", "scrollToRight"));
	}
	
	void scrollToRight()
	{
		// iTween finds oncomplete methods by name on this object, so renaming scrollToRight,
		// scrollToCenter or onCompleteScroll breaks the chain.
		iTween.MoveBy( sprBackground, iTween.Hash("x",      -UtilitiesViewers.getDesignResolutionWidth(), "y",   0f, "time", 2f, "easeType", iTween.EaseType.linear, "oncompletetarget", this.gameObject, "oncomplete", "scrollToCenter", "delay", 0.5f ));
	}
	
	void scrollToCenter()
	{
		iTween.MoveBy( sprBackground, iTween.Hash("x", UtilitiesViewers.getDesignResolutionWidth()*0.5f, "y",   0f, "time", 1f, "easeType", iTween.EaseType.linear, "oncompletetarget", this.gameObject, "oncomplete", "onCompleteScroll", "delay", 0.5f ));
	}

	void onCompleteScroll()
	{
		sprBackground.GetComponent<BoxCollider>().enabled = true;		
		// Unpauses only after the last leg, once the background is back in place.
		GameState.Instance.setGamePaused(false);
	}

	void activateContainers (){

		Debug.Log ( "activateContainers" );

		foreach( GameObject el in currentPage.ListTouchablesPrefabs )
		{
			el.SetActive ( true );	
		}

	}

	public void clickInfoBox (tk2dUIItem item)
	{
		hideInfoBox();
	}
	
	/* Functions common to all cards  */

	int calculateStars ()
	{
		// Always gives three stars.
		stars = 3;

		return stars;
	}

	public void playAudioSuccess ()
	{
		audioSourceSuccess.Play();
	}
	
	public void playAudioFail ()
	{
		Debug.Log ("REPRODUCE SONIDO FALLO");

		audioSourceFail.Play();
	}

	public bool isBackgroundScrolling ()
	{
		return backgroundScrolling;
	}
	
	public void setBackgroundScrolling (bool value)
	{
		backgroundScrolling = value;
	}

	public bool isObjetivoUnicoCard ()
	{
		return HasObjetivoUnico;
	}

	protected override void showExitoSplash ()
	{
		Debug.Log ("showExitoSplash del memory");

		StartCoroutine ( showExitoSplashWithStarsAndDelay( calculateStars(), 1.5f ));
	}

}
