using UnityEngine;
using System.Collections;

public class InfoBoxScript : MonoBehaviour {
	
	/// <summary>
	/// The txt title.
	/// </summary>
	public tk2dTextMesh txtTitle;
	
	/// <summary>
	/// The txt description.
	/// </summary>
	public tk2dTextMesh txtDescription;
	
	/// <summary>
	/// The sr layer background.
	/// </summary>
	public tk2dTiledSprite sprLayerBackground;
	
	/// <summary>
	/// Audio source to play mounting into infobox
	/// </summary>
	public AudioSource audioSourceInfoBox;
	// recursos para audios de instrucciones
	/// <summary>
	/// Audio source que reproduce las instrucciones de la ficha.
	/// </summary>
	public AudioSource audioInstruccionesFicha;
	
	/// <summary>
	/// Sound when showing
	/// </summary>
	public AudioClip audioShow;
	
	/// <summary>
	/// Sound when hiding
	/// </summary>
	public AudioClip audioHide;
	
	/// <summary>
	/// Set to true only once the show animation has had time to finish; hide does nothing until
	/// then.
	/// </summary>
	private bool outside = false;
	
	/// <summary>
	/// The timeIn.
	/// </summary>
	private float timeIn = 0.3f;
	
	/// <summary>
	/// The timeOut.
	/// </summary>
	private float timeOut = 0.2f;
	
	/// <summary>
	/// The clicked.
	/// </summary>
	bool clicked = false;
	
	// Use this for initialization
	void Start () {
		// Starts collapsed so the first show() can scale it up from nothing.
		gameObject.transform.Find("Box").localScale = new Vector3(0, 0,1);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Sets the title.
	/// </summary>
	/// <param name='text'>
	/// Text.
	/// </param>
	public void setTitle(string text)
	{
		txtTitle.text = text.ToUpper();
	}
	
	/// <summary>
	/// Treats the text as a URL and loads the narration clip from it. Spaces are encoded as %20; an
	/// empty string or a null clip leaves the previous clip in place.
	/// </summary>
	public void setTitleNarration(string text)
	{
		Debug.Log("setTitleNarration: "+text);
		
		if(text.Equals(string.Empty))
		{
			return;
		}
		string audioPath = text.Replace(" ","%20");
		
		Debug.Log("audioPath : "+audioPath);
		
		WWW www = new WWW(audioPath);
		audioInstruccionesFicha.clip = www.GetAudioClip(false);
		
		if(audioInstruccionesFicha.clip == null)
		{
			return;
		}
	}
	
	/// <summary>
	/// Sets the description.
	/// </summary>
	/// <param name='text'>
	/// Text.
	/// </param>
	public void setDescription(string text)
	{
		txtDescription.text = text;
	}
	
	/// <summary>
	/// Clik to hide infobox
	/// </summary>
	public void clickHide()
	{
		StartCoroutine(hide());
	}
	
	/// <summary>
	/// Hide the infoBox
	/// </summary>
	/// <returns>
	/// The hide.
	/// </returns>
	public IEnumerator hide()
	{
		GameObject go = gameObject.transform.Find("Box").gameObject;
		
		if(outside)
		{
			// Skips the hide until the grow tween has fully reached scale 1, so a click during the
			// show animation is ignored.
			if(go.transform.localScale.x == 1)
			{
				iTween.ScaleTo(go, iTween.Hash("x", 0, "y", 0, "z",0,"easetype", iTween.EaseType.easeInSine, "time", timeOut));
				
				sprLayerBackground.gameObject.SetActive(true);
				// play sound for hide info box
				playInfoHide();
				// Waits 0.8 s, longer than the 0.2 s shrink, before deactivating and resuming the
				// game, so the shrink and the sound are not cut off.
				yield return new WaitForSeconds(0.8f);
				
				
				outside = false;
				GameState.Instance.setGamePaused(false);
				gameObject.SetActive(false);
			}
		}
		// A click counts again once this hide has ended, whether or not it closed the box.
		clicked = false;
		yield return 0;
	}
	
	/// <summary>
	/// Función para mostrar la caja de descripción
	/// </summary>
	/// <returns>
	/// The show.
	/// </returns>
	public IEnumerator show()
	{
		// Pauses the game first so input is frozen while the box is open.
		GameState.Instance.setGamePaused(true);
		gameObject.SetActive(true);
		GameObject go = gameObject.transform.Find("Box").gameObject;
		iTween.ScaleTo(go, iTween.Hash("x", 1f, "y", 1f, "z",1f,"easetype", iTween.EaseType.easeInSine, "time", timeIn));
		
		StartCoroutine(playInfoShow());
		
		yield return new WaitForSeconds(0.5f);
		
		outside = true;
	}
	
	/// <summary>
	/// Shows the info box.
	/// </summary>
	public void showInfoBox()
	{
		Debug.Log("showInfoBox");
		StartCoroutine(show());
	}
	
	/// <summary>
	/// play the sound when showing infobox
	/// </summary>
	/// <returns>
	/// The info show.
	/// </returns>
	private IEnumerator playInfoShow()
	{
		Debug.Log("playInfoShow");
		audioSourceInfoBox.clip = audioShow;
		audioSourceInfoBox.Play();
		
		// The narration starts 0.5 s after the show sound so the two do not overlap, and not
		// before its clip has left the Unloaded state.
		yield return new WaitForSeconds(0.5f);
		while (audioInstruccionesFicha.clip != null && audioInstruccionesFicha.clip.loadState == AudioDataLoadState.Unloaded)
		{
			yield return null;
		}
		
		//reproduce el audio de instrucciones en este infobox
		audioInstruccionesFicha.Play();
	}
	
	void playInfoHide()
	{
		audioSourceInfoBox.clip = audioHide;
		audioSourceInfoBox.Play();
	}
	
	public void click(tk2dUIItem item)
	{
		// A click is ignored while the hide it started is still running.
		if(clicked == true)
		{
			return;
		}
		clicked = true;
		StartCoroutine(hide());
	}
}
