/*
 * Controls one objective sprite: places it from its ElementObjective data in one of three ways,
 * can shrink it to the top of the screen as a clue, and plays its narration in the active user's
 * language. The clip is fetched from StreamingAssets on first request and kept on
 * audioSourceNarration, so later calls replay it without reloading. Objective must be assigned
 * before any show, label or sound call, since they all read eObjective.
 */
using System;
using System.Collections;
using System.Collections.Generic;//Importamos para poder utilizar listas

using UnityEngine;


public class ObjectiveScript : ElementScript {
	
	public AudioSource audioSourceNarration;
	
	private ElementObjective        eObjective;
	private bool			        found = false;
	private bool			        enabled = true;
	private bool			        showing = true;
	
	private void Start () {
	}

	public void showObjective()
    {
		Prefab.SetActive(true);

        tk2dSprite	 spr = Prefab.GetComponent<tk2dSprite>();
        // Sorting order is the negated Z, so a higher Z draws further back: Z 3 gives order -3.
        spr.SortingOrder = eObjective.PosInitialZ * -1;
        spr.scale = new Vector2(1f, 1f);
        
		Prefab.transform.localPosition = new Vector3(eObjective.PosInitialX, eObjective.PosInitialY, 0);
		
		showLabel ();
	}
	
	public void showObjectiveWithFirstTimeScaleEffect()
	{
        tk2dSprite spr = Prefab.GetComponent<tk2dSprite>();
        spr.SortingOrder = eObjective.PosFinalZ * -1;
		// Centres the sprite horizontally, with its centre 0.65 of its height below the top edge.
		// Unlike showObjective, this does not activate the prefab.
		Prefab.transform.localPosition = new Vector3(UtilitiesViewers.getDesignResolutionWidth()*0.5f, UtilitiesViewers.getDesignResolutionHeight() - (base.gameObject.GetComponent<tk2dSprite> ().GetBounds ().size.y * 0.65f), 0);
		
		iTween.ScaleTo(base.gameObject,iTween.Hash("x",1f,"y",1f,"z",1f,"time",1f,"easeType",iTween.EaseType.easeOutElastic));
        showLabel();
	}
	
	public void showObjectiveFromTop() {
		Prefab.SetActive(true);
        tk2dSprite spr = Prefab.GetComponent<tk2dSprite>();
		spr.SortingOrder = 2;
        // Starts one sprite height above the top edge, then drops to the initial position in 0.5
        // s.
        Prefab.transform.localPosition = new Vector3(eObjective.PosInitialX, UtilitiesViewers.getDesignResolutionHeight() + spr.GetUntrimmedBounds().size.y, eObjective.PosInitialZ);
		
		iTween.MoveTo(base.gameObject, iTween.Hash("x", eObjective.PosInitialX, "y", eObjective.PosInitialY, "z", eObjective.PosInitialZ, "time", 0.5f, "easeType", iTween.EaseType.easeInSine));
	}
	
	public void showLabel() {
		showLabel(eObjective);
	}
	
	public void hideClue()
	{
		// showing turns false after the first call, so the clue shrinks only once. A found
		// objective is left alone.
		if (!showing || found)
			return;
		
		iTween.ScaleTo(base.gameObject,iTween.Hash("x",0.4f,"y",0.4f,"time",0.3f));
		iTween.MoveTo(base.gameObject, iTween.Hash("x", UtilitiesViewers.getDesignResolutionWidth()*0.5f, "y", UtilitiesViewers.getDesignResolutionHeight() - (base.gameObject.GetComponent<tk2dSprite> ().GetBounds ().size.y * 0.3f), "time", 0.3f));
		showing = false;
	}
	
	public void playSound()
	{
		// Nothing plays when neither a recorded nor an auto sound exists for the language, and a
		// call during playback is ignored.
		if(eObjective.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje).Length == 0 && eObjective.getAutoSoundForLanguage(GameState.Instance.ActiveUserLanguaje).Length == 0)
		{
			Debug.Log("no tiene audio");
			return;
		}
		
		
		if(audioSourceNarration.isPlaying)
		{
			Debug.Log("ya esta sonando");
			return;
		}
		
		if(!(audioSourceNarration.clip))
		{	
			Debug.Log("cargamos");
			StartCoroutine(loadSoundAndPlay());
		}
		else
		{	
			audioSourceNarration.Play();
		}		
	}
	
	// Carga el sonido cuando se necesite.
	public IEnumerator loadSoundAndPlay()
	{
		if(audioSourceNarration.clip)
		{
			yield return null;
		}
		
		String    strAudio;
		strAudio  = eObjective.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje);
        if (strAudio.Length <= 0)
            strAudio = eObjective.getAutoSoundForLanguage(GameState.Instance.ActiveUserLanguaje);
		
		if( strAudio.Length > 0 )
		{
            // Spaces are escaped as %20 so the file URL stays valid.
            string audioPath = ("file://" + Application.streamingAssetsPath + "/Resources/" + GameState.Instance.CurrentNotebookCode + "/" + GameState.Instance.CurrentCard.FolderName + "/" + strAudio).Replace(" ", "%20");
            // The last four characters decide the format: "a.mp3" becomes "a.ogg", "a.ogg" is
            // kept, and "a" becomes "a.ogg".
            string extension = audioPath.Substring(audioPath.Length - 4, 4);
            if (extension.Equals(".mp3"))
                audioPath = audioPath.Replace(".mp3", ".ogg");
            else if (!extension.Equals(".ogg"))
                audioPath = audioPath + ".ogg";

			WWW www = new WWW(audioPath);
			Debug.Log("audioPath   -------->  " + audioPath);
			yield return www;
			audioSourceNarration.clip = www.GetAudioClip(false);
			if(audioSourceNarration.clip == null)
				yield break;
			// Waits while the clip is still Unloaded before playing it.
			while(audioSourceNarration.clip.loadState == AudioDataLoadState.Unloaded)
			{
				Debug.Log("cargando audio: " + audioSourceNarration.clip.loadState);
				yield return null;
			}
			audioSourceNarration.Play();
			yield return 0;
		}
	}
	
	public ElementObjective Objective {
		set { eObjective = value; }
		get {	return eObjective; }
	}
	
	public bool Enabled {
		set {	enabled = value; }
		get { return enabled; }
	}
	
	public bool Found {
		set {	found = value; }
		get { return found; }
	}
	
	// Update is called once per frame
	void Update ()
    {
	}
}
