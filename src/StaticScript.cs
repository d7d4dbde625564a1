/*
 * Drives one static card element across three game types: it places and labels the element, plays
 * its language-specific sound, and routes taps through onRelease by the viewer's card type. Memory
 * taps flip the card and collect it in the viewer's shared touched list; once two are collected
 * they are compared by image name and either scored with a pulse effect or flipped back. Crossword
 * taps go to CrucigramaScript, and word-search taps pop up the hidden description text. The
 * private enabled flag, set directly or through setEnabledWithDelay, gates memory and crossword
 * taps. Sounds load lazily from the card folder the first time they are needed.
 */
using UnityEngine;
using System.Collections;
using System;

public class StaticScript : ElementScript
{
    /// <summary>
    /// One shared source for the show, reverse and success clips, so each play swaps its clip and
    /// cuts off whatever was playing.
    /// </summary>
    public AudioSource audioSourceFlipCard;
    public AudioSource audioSourceSuccess;
    public AudioSource audioSourceFail;
    public AudioSource audioSourceShowHint;
    public AudioClip audioClipShowCard;
    public AudioClip audioClipReverseCard;
    public AudioClip audioClipSuccessCard;

    private ElementStatic eStatic;
    /// <summary>
    /// Holds this element's own narration clip; it stays null until loadSound or loadSoundAndPlay
    /// assigns it.
    /// </summary>
    public AudioSource audioSourceStatic;

    // variable para el crucigrama
    public System.Collections.Generic.List<GameObject> listCeldasCrucigrama = new System.Collections.Generic.List<GameObject>();
    /// <summary>
    /// Gates memory and crossword taps; exposed through Enabled and changed late by
    /// setEnabledWithDelay.
    /// </summary>
    private bool enabled = true;

    void Start() {
  

    }

    
    public void showStatics()
    {
        tk2dSprite tkSprite = Prefab.GetComponent<tk2dSprite>();
        // Z is turned into a draw order: PosInitialZ 3 gives SortingOrder -3, so a larger Z draws
        // further back.
        tkSprite.SortingOrder  = eStatic.PosInitialZ * -1;
        tkSprite.scale = new Vector2(1, 1);
        Prefab.transform.localPosition = new Vector3(eStatic.PosInitialX, eStatic.PosInitialY, 0);

        showLabel();
    }

    public void showStaticAtPosition(Vector3 position)
    {
        tk2dSprite tkSprite = Prefab.GetComponent<tk2dSprite>();
        tkSprite.SortingOrder  = eStatic.PosInitialZ * -1;
        tkSprite.scale = new Vector2(1, 1);
        // Only x and y of the given position are used; z is forced to 0 because depth comes from
        // SortingOrder.
        Prefab.transform.localPosition = new Vector3(position.x, position.y, 0);
        // PosInitialZ puesto como orderInLayer en lugar de valor entero
        showLabel();
    }
    
    public void onDown()
    {
       

    }


    public void onRelease()
    {
        // Taps are ignored while paused or after game over, before any sound or game logic runs.
        if(GameState.Instance.getGamePaused() || GameState.Instance.getGameOver())
        { 
            return;
        }

        // The element's narration plays on every tap that has a sound for the active language,
        // whatever the game type.
        if (eStatic.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje).Length > 0)
        {
            playSound();
        }

		if(MainController.GetComponent<ViewerController>() == null)		
		{
			return;
		}

		ViewerController viewerController = MainController.GetComponent<ViewerController>();
        // A memory tap counts only while fewer than two cards are face up; the pair stays in the
        // list during the half-second check, so this blocks a third flip.
        if(viewerController.Card.Type.Equals("Memory") && viewerController.getListTouchedTouchablesPrefabs().Count < 2)
        {
            StartCoroutine(onReleaseMemory());
		}
		else if(viewerController.Card.Type.Equals("Crucigrama"))
		{
			onReleaseCrucigrama();
		}
        else if (viewerController.Card.Type.Equals("Wordsearch"))
        {
            onReleaseSopaLetras();
        }
    }

    private void onReleaseSopaLetras()
    {
        showDescription();
    }

    public void onReleaseCrucigrama()
    {

        if(!enabled)
        {
            return;
        }

        MainController.GetComponent<CrucigramaScript>().onReleaseTouchableCrucigrama(gameObject);

    }

    /// <summary>
    /// Highlights the word's cells one by one, 0.02 s apart, then puts the marker on the first
    /// cell, so the list needs at least one cell or the index throws.
    /// </summary>
    public IEnumerator selectCeldasCrucigrama()
    {
        foreach (GameObject celda in listCeldasCrucigrama)
        {
            celda.GetComponent<CeldaCrucigrama>().selectCelda();
            yield return new WaitForSeconds(0.02f);
        }
        listCeldasCrucigrama[0].GetComponent<CeldaCrucigrama>().showMarcador();
    }

    /// <summary>
    /// Undoes selectCeldasCrucigrama cell by cell, clearing both highlight and marker.
    /// </summary>
    public IEnumerator unselectCeldasCrucigrama()
    {
        foreach (GameObject celda in listCeldasCrucigrama)
        {
            celda.GetComponent<CeldaCrucigrama>().unselectCelda();
            celda.GetComponent<CeldaCrucigrama>().hideMarcador();
            yield return new WaitForSeconds(0.02f);
        }
    }

	private IEnumerator onReleaseMemory()
	{
        Debug.Log("On release del memory...");
		// Re-checks the guards inside the coroutine: a full pair, a running reverse counter on
		// MemoryScript, or a disabled element all end the tap without flipping.
		if(MainController.GetComponent<ViewerController>().getListTouchedTouchablesPrefabs().Count == 2 || MainController.GetComponent<MemoryScript>().isCounterToReverseStarted() || !enabled)
		{
            yield return 0;
		}
		else
		{
            playSoundShowCard();
			MainController.GetComponent<ViewerController>().getListTouchedTouchablesPrefabs().Add(Prefab);
			// The collider is turned off so the same face-up card cannot be added twice to the
			// pair.
			Prefab.GetComponent<BoxCollider>().enabled = false;
			showStaticImage(Prefab.GetComponent<tk2dSprite>());

			if(MainController.GetComponent<ViewerController>().getListTouchedTouchablesPrefabs().Count == 2)
            {
				GameObject prefab1 = MainController.GetComponent<ViewerController>().getListTouchedTouchablesPrefabs()[0];
				GameObject prefab2 = MainController.GetComponent<ViewerController>().getListTouchedTouchablesPrefabs()[1];
                
				// Both cards are matched through their own StaticScript data, not this instance's,
				// so the order of taps does not matter.
				if(checkMemoryParity(prefab1.GetComponent<StaticScript>().Static, prefab2.GetComponent<StaticScript>().Static))
                {
					// The half-second pause lets the player see both faces before the success
					// feedback.
					yield return new WaitForSeconds(0.5f);
					MainController.GetComponent<ViewerController>().getCurrentPage().SuccessCounter += 1;
					MainController.GetComponent<ViewerController>().counterPrefab.GetComponent<CounterScript>().increaseCounter(MainController.GetComponent<ViewerController>().getCounterTimeToAddWhenSuccess());
					// Matched cards keep their colliders off, so they stay face up and untappable
					// for the rest of the game.
					prefab1.GetComponent<BoxCollider>().enabled = false;
					prefab2.GetComponent<BoxCollider>().enabled = false;
                    playSoundSuccessCard();
                    // EFFECT ScaleUpDown
                    prefab1.GetComponent<tk2dSprite>().SortingOrder += 1;
                    prefab2.GetComponent<tk2dSprite>().SortingOrder += 1;
                    prefab1.GetComponent<StaticScript>().effectScaleUpDown(1.2f, 0.5f);
                    prefab2.GetComponent<StaticScript>().effectScaleUpDown(1.2f, 0.5f);
                    
				}
				else
				{
					// On a mismatch the colliders come back before the wait, and the faces turn
					// back to the cell image afterwards.
					prefab1.GetComponent<BoxCollider>().enabled = true;
					prefab2.GetComponent<BoxCollider>().enabled = true;
					yield return new WaitForSeconds(0.5f);
					showCeldaImage(prefab1.GetComponent<tk2dSprite>());
					showCeldaImage(prefab2.GetComponent<tk2dSprite>());
                    
                    playSoundReverseCard();
				}

				// Clearing only after the wait keeps the list at two during the delay, which holds
				// off new memory taps until the pair is resolved.
				MainController.GetComponent<ViewerController>().getListTouchedTouchablesPrefabs().Clear();
			}
		}
      
	}

    public void effectScaleDownUp(float scaleDown, float time)
    {
        
        // The completion callback is sent by name to Prefab, so onCompleteEffectScaleDownUp must
        // be reachable there.
        iTween.ScaleTo(gameObject, iTween.Hash("x", scaleDown, "y", scaleDown, "time", time, "easeType", iTween.EaseType.easeOutElastic, "oncompletetarget",  Prefab, "oncomplete", "onCompleteEffectScaleDownUp"));
    }

    void onCompleteEffectScaleDownUp()
    {
        // Returns to normal size after a 0.2 s pause, ending the shrink and grow effect.
        iTween.ScaleTo(gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.2, "delay", 0.2f));
    }

    public void effectScaleUpDown(float scaleUp, float time)
    {
        // First step of a chain: grow to scaleUp, then onCompleteEffectScaleUpDown, then
        // onCompleteRestoreSortingOrder, each called by name on Prefab.
        iTween.ScaleTo(gameObject, iTween.Hash("x", scaleUp, "y", scaleUp, "time", time, "easeType", iTween.EaseType.easeOutElastic, "oncompletetarget", Prefab, "oncomplete", "onCompleteEffectScaleUpDown"));
    }

    void onCompleteEffectScaleUpDown()
    {
        // Scales back to 1 and then hands on to the sorting-order restore.
        iTween.ScaleTo(gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.2, "delay", 0.2f, "oncompletetarget", Prefab, "oncomplete", "onCompleteRestoreSortingOrder"));
    }

    void onCompleteRestoreSortingOrder()
    {
        // Only memory cards had their order raised before the pulse, so only they lower it again.
        if (MainController.GetComponent<ViewerController>().Card.Type.Equals("Memory"))
        {
            Prefab.GetComponent<tk2dSprite>().SortingOrder -= 1;
        }
    }

    // muestra los labels,"txtLabel" o "txtDescription", depdendiendo de que juego es. (como mucho, uno son activadoa la vez)
    public void showLabel()
    {
        // Delegates to the base overload with this element's data.
        showLabel(eStatic);
    }

    // Elementos de la sopa de letras
    private void showDescription()
    {
        playAudioShowHint();
        // The element swells to 1.3 while its description text pops in from zero size.
        iTween.ScaleTo(gameObject, iTween.Hash("x", 1.3f, "y", 1.3f, "time", 0.5f, "easeType", iTween.EaseType.easeOutElastic));

        
        Transform t = Prefab.transform.Find("txtDescription");
        GameObject goDescription = t.gameObject;
        goDescription.GetComponent<Renderer>().enabled = true;
        goDescription.transform.localScale = new Vector3(0f, 0f, 1f);
        // When the pop-in ends, descriptionHide is called by name on Prefab to shrink both back.
        iTween.ScaleTo(goDescription, iTween.Hash("x", 1f, "y", 1f, "time", 0.5f, "easeType", iTween.EaseType.easeOutElastic, "oncompletetarget", Prefab, "oncomplete", "descriptionHide"));
    }


    private void descriptionHide()
    {
        // Both tweens wait one second, so the description stays readable before the element and
        // text shrink together.
        iTween.ScaleTo(gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.5f, "delay", 1f));

        Transform t = Prefab.transform.Find("txtDescription");
        GameObject goDescription = t.gameObject;
        iTween.ScaleTo(goDescription, iTween.Hash("x", 0f, "y", 0f, "time", 0.5f, "delay", 1f));
    }



    public void showStaticImage(tk2dSprite sprite)
    {
        // Sets the face image; the sprite name is the element's image file name with its extension
        // removed.
        sprite.SetSprite(MainController.GetComponent<ViewerController>().getSpriteCollectionData(),UtilitiesViewers.stringWithoutExtension(eStatic.ImageName));
    }

    public IEnumerator showStaticImageWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        showStaticImage(Prefab.GetComponent<tk2dSprite>());
    }

    public IEnumerator showCeldaImageWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        showCeldaImage(Prefab.GetComponent<tk2dSprite>());
    }

    public void showCeldaImage(tk2dSprite sprite)
    {
        // Sets the back image from the element's Celda data, which is what hides the memory card's
        // face.
        sprite.SetSprite(MainController.GetComponent<ViewerController>().getSpriteCollectionData(), UtilitiesViewers.stringWithoutExtension(Static.Celda.ImageName));
    }

    public IEnumerator setEnabledWithDelay(float delay, bool enabledValue)
    {
        yield return new WaitForSeconds(delay);
        // The change lands after the delay, so taps in the meantime still see the old value.
        enabled = enabledValue;
    }

	/// <summary>
	/// Two cards form a pair when their image names are equal, compared exactly and
	/// case-sensitively.
	/// </summary>
	public bool checkMemoryParity(ElementStatic static1, ElementStatic static2)
	{
        if (static1.ImageName.Equals(static2.ImageName))
        {
            Debug.Log("Pareja");
            return true;
        }
        else
        {
            Debug.Log("NO Pareja");
            return false;
        }
            
	}

    public IEnumerator loadSound()
    {
        Debug.Log("YloadSound...");
        // A clip already loaded is kept.
        if (audioSourceStatic.clip)
        {
            yield break;
        }
        string strAudio = eStatic.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje);
        // An element with no sound for the active language loads nothing and its clip stays empty.
        if (strAudio.Length > 0)
        {
            // The file is read through a local file URL built from the card's folder and the
            // sound's file name.
            WWW www = new WWW("file://" + Card.FolderLocation + "/" + strAudio);
            while (!www.isDone)
            {
                // Polls once per frame until the read finishes.
                yield return null;
            }
            // The false argument asks for a 2D clip, so the sound is not positioned in space.
            audioSourceStatic.clip = www.GetAudioClip(false);
        }
    }

    public IEnumerator loadSoundAndPlay()
    {
        Debug.Log("loadSoundAndPlay...");
        if (audioSourceStatic.clip)
        {
            yield return null;
        }
        string strAudio = eStatic.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje);
        if (strAudio.Length > 0)
        {
            WWW www = new WWW("file://" + Card.FolderLocation + "/" + strAudio);
            while (!www.isDone)
            {
                yield return null;
            }
            audioSourceStatic.clip = www.GetAudioClip(false);
            // Plays right after loading, which is how a first tap gets sound before any clip
            // exists.
            audioSourceStatic.Play();
        }
    }

    public void playSound()
    {
        Debug.Log("playSound...");
        if (eStatic.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje).Length == 0)
        {
            return;
        }
        // A tap during playback does not restart the sound.
        if (audioSourceStatic.isPlaying)
        {
            return;
        }
        if (!audioSourceStatic.clip)
        {
            // With no clip loaded yet, loading and playing are left to the coroutine.
            StartCoroutine(loadSoundAndPlay());
            return;
        }
        audioSourceStatic.Play();
    }

    public IEnumerator playSoundWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        // Plays after the delay only when a clip is already loaded and not already playing; it
        // never starts a load.
        if (audioSourceStatic.clip && !audioSourceStatic.isPlaying)
        {
            audioSourceStatic.Play();
        }
    }

    public void stopSound()
    {
        if (audioSourceStatic.isPlaying)
        {
            audioSourceStatic.Stop();
        }
    }

    public void playAudioSuccess()
    {
        audioSourceSuccess.Play();
    }

    public void playAudioFail()
    {
        audioSourceFail.Play();
    }

    public void playAudioShowHint()
    {
        audioSourceShowHint.Play();
    }

    public ElementStatic Static
    {
        get { return eStatic; }
        set { eStatic = value; }
    }

    public bool Enabled
    {
        get { return enabled; }
        set { enabled = value; }
    }
    // Update is called once per frame
    void Update () 
    {

    }

    private void playSoundShowCard()
    {
        audioSourceFlipCard.clip = audioClipShowCard;
        audioSourceFlipCard.Play();
    }

    private void playSoundReverseCard()
    {
        audioSourceFlipCard.clip = audioClipReverseCard;
        audioSourceFlipCard.Play();
    }

    private void playSoundSuccessCard()
    {
        audioSourceFlipCard.clip = audioClipSuccessCard;
        audioSourceFlipCard.Play();
    }
}
