/*
 * Drives one objective sprite on screen. It places the sprite in one of three ways, plays its
 * narration for the active user language, and shrinks it into a corner clue or grows it back.
 * Prefab, Objective and Card must be set from outside before the show and load methods run, since
 * those methods read them. The narration clip is loaded from the card's folder the first time it
 * is needed, then reused through the same AudioSource. Once Found turns true, Update shrinks the
 * object to zero and destroys it.
 */
using UnityEngine;
using System.Collections;

public class ObjetivoSeleccionScript : MonoBehaviour {

	private GameObject prefab;
	private ElementObjective objective;
	private Card card;
	private GameObject mainController;
	/// <summary>
	/// Once true, hideClue leaves the clue in place and Update starts its removal.
	/// </summary>
	private bool found = false;
	public AudioSource audioSourceNarration;

	/// <summary>
	/// Starts true, so showClue does nothing until hideClue has hidden the clue once.
	/// </summary>
	private bool showing = true;
	// Use this for initialization
	void Start () {
	
	}
	
	public void showObjective()
	{
		tk2dSprite spr = prefab.GetComponent<tk2dSprite>();	
		
		// Higher final Z values draw further back: a PosFinalZ of 3 gives sorting order -3.
		spr.SortingOrder = objective.PosFinalZ * -1;
		prefab.transform.localPosition = new Vector3 ( objective.PosInitialX, objective.PosInitialY, 0 );
	}
	
	public void showObjectiveWithFirstTimeScaleEffect()
	{
		tk2dSprite spr = prefab.GetComponent<tk2dSprite>();
		
		spr.SortingOrder = objective.PosFinalZ * -1;
		// Centers the sprite horizontally near the top edge, 0.65 of this object's sprite height
		// below it; with a design height of 768 and a sprite 100 high, y is 703.
		prefab.transform.localPosition = new Vector3 ( UtilitiesViewers.getDesignResolutionWidth()*0.5f, UtilitiesViewers.getDesignResolutionHeight()-gameObject.GetComponent<tk2dSprite>().GetBounds().size.y*0.65f, 0 );
		
		iTween.ScaleTo( gameObject, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "time", 1f, "easeType", iTween.EaseType.easeOutElastic));
	}
	
	public void showObjectiveFromTop()
	{
		tk2dSprite spr = prefab.GetComponent<tk2dSprite>();
		
		spr.SortingOrder = 2;
		// Starts one untrimmed sprite height above the top edge, so it is off screen before the
		// drop.
		prefab.transform.localPosition = new Vector3 ( objective.PosInitialX, UtilitiesViewers.getDesignResolutionHeight()+spr.GetUntrimmedBounds().size.y, objective.PosInitialZ );

		// Drops to the stored initial position in half a second, drawn in front of anything with a
		// sorting order below 2.
		iTween.MoveTo(gameObject, iTween.Hash("x", objective.PosInitialX, "y", objective.PosInitialY, "z", objective.PosInitialZ, "time", 0.5f, "easeType", iTween.EaseType.easeInSine));
	}

	public IEnumerator loadSound()
	{
		// When a clip is already set, this only delays the load by one frame; it does not skip it.
		if (audioSourceNarration.clip)
		{
			yield return null;
		}
		
		string strAudio = objective.getSoundForLanguage ( GameState.Instance.ActiveUserLanguaje );
		
		// An empty name means this language has no narration, and the current clip stays as it is.
		if ( strAudio.Length > 0 )
		{
			// Builds a local file URL from the card folder and the sound name, then polls once per
			// frame until the read finishes.
			WWW www = new WWW("file://"+card.FolderLocation+"/"+strAudio);
			while (!www.isDone)
			{
				yield return null;
			}
			
			// Passing false asks for a 2D clip, not one placed in 3D space.
			audioSourceNarration.clip = www.GetAudioClip(false);
		}	
	}
	
	public IEnumerator loadSoundAndPlay()
	{
		if (audioSourceNarration.clip)
		{
			yield return null;
		}
		
		string strAudio = objective.getSoundForLanguage ( GameState.Instance.ActiveUserLanguaje );
		if ( strAudio.Length > 0 )
		{
			WWW www = new WWW("file://"+card.FolderLocation+"/"+strAudio);
			while (!www.isDone)
			{
				yield return null;
			}
			
			audioSourceNarration.clip = www.GetAudioClip(false);
			audioSourceNarration.Play();
		}
	}
	
	public void playSound()
	{
		// Nothing happens when the language has no narration or the clip is already playing, so
		// repeated taps don't restart it.
		if ( objective.getSoundForLanguage ( GameState.Instance.ActiveUserLanguaje ).Length == 0 ) return;
		if ( audioSourceNarration.isPlaying ) return;
		
		// The first play loads the file in a coroutine; later plays reuse the stored clip.
		if (!audioSourceNarration.clip)
		{
			StartCoroutine( loadSoundAndPlay()  ); //Carga y reproduce el sonido
		}
		else
		{
			audioSourceNarration.Play();
		}
	}

	public IEnumerator playSoundWithDelay(float delay)
	{
		// Plays only if a clip has been loaded by then and nothing is playing; this method never
		// starts a load itself.
		yield return new WaitForSeconds(delay);
		
		if ( audioSourceNarration.clip && !audioSourceNarration.isPlaying)
		{
			audioSourceNarration.Play();
		}
	}
	
	public void stopSound()
	{
		if ( audioSourceNarration.isPlaying )
		{
			audioSourceNarration.Stop();
		}
	}
	
	public void onClick()
	{
		// Taps are ignored after the game is over.
		if (GameState.Instance.getGameOver())
			return;
		
		// Only objectives with narration react to a tap, with a scale effect on the prefab and the
		// sound.
		if ( objective.getSoundForLanguage ( GameState.Instance.ActiveUserLanguaje ).Length > 0 )
		{
			prefab.GetComponent<ButtonScript>().effectScale( prefab, false );
			playSound ();
		}
	}
	
	public void showClue()
	{
		if ( showing ) return;

		iTween.ScaleTo( gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 1f));
		iTween.MoveTo( gameObject, iTween.Hash("x", objective.PosInitialX, "y", objective.PosInitialY, "time", 1f));
		
		showing = true;
	}

	public void hideClue()
	{
		if ( !showing || found) return;
		
		iTween.ScaleTo( gameObject, iTween.Hash("x", 0.4f, "y", 0.4f, "time", 0.3f));
		// Moves to the top center, with the screen's top edge 0.3 of the sprite height above the
		// position.
		iTween.MoveTo( gameObject, iTween.Hash("x", UtilitiesViewers.getDesignResolutionWidth()*0.5f, "y", UtilitiesViewers.getDesignResolutionHeight()-gameObject.GetComponent<tk2dSprite>().GetBounds().size.y*0.3f, "time", 0.3f));
		
		showing = false;
	}

	public void dissapearClue()
	{
		// When the shrink ends, iTween calls destroyClue by name on this object, so renaming that
		// method stops the removal.
		iTween.ScaleTo( gameObject, iTween.Hash("x", 0f, "y", 0f, "time", 0.3f, "oncomplete", "destroyClue"));
	}

	private void destroyClue()
	{
		DestroyImmediate(gameObject);
	}

	public GameObject Prefab {
		get {
			return prefab;
		}
		set {
			prefab = value;
		}
	}

	public ElementObjective Objective {
		get {
			Debug.Log( "Devuelve el objetivo -> " + objective.ImageName);
			return objective;
		}
		set {
			// The setter reads value.ImageName, so a null value throws before it is stored.
			Debug.Log ( "Guarda el objetivo -> " + value.ImageName);
			objective = value;
		}
	}

	public Card Card {
		get {
			return card;
		}
		set {
			card = value;
		}
	}

	public GameObject MainController {
		get {
			return mainController;
		}
		set {
			mainController = value;
		}
	}

	public bool Found {
		get {
			return found;
		}
		set {
			found = value;
		}
	}

	// Update is called once per frame
	void Update () {

		// While found, each frame requests the shrink-and-destroy tween again until the object is
		// gone.
		if ( found )
		{
			dissapearClue();
		}
	}

}
