/*
 * Drives a song video screen. Start colours the titles by user age and starts loadData, which
 * reads the title, subtitle and background from gameData and builds one tab per "pistas" entry,
 * using paths under persistentDataPath/age_language, then loads the first. loadSong primes the
 * UniversalMediaPlayer with a short muted play and shows a scaled still image until tooglePlay
 * starts playback. The slider mirrors player position through time and writes it back through
 * slider, while dragging pauses the mirroring. closeActivity shrinks the tab panel, releases the
 * player and unloads the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Collections;
using UMP;
using System.IO;

public class VideoPentagramaScript : MonoBehaviour  {

	public Text tituloCancion;
	public Text subTitulo;
	public RawImage fondoImagen;
	public RawImage imgVideo;
	public RawImage placeholder;
	public Image batonPlay;
	public Image fondoTextura;
	public Image miniatura;
	public Image cartela;
	public GameObject audioTool;
	public GameObject pestanyaEfecto;
	public GameObject pestanyaPrefab;
	public GameObject videoTam;
	public Sprite btnPause;
	public Sprite btnPlay;
	public Sprite indicadorS2;
	public Sprite cartelaS2;

    public Sprite ampliar;
    public Sprite reducir;
	public RawImage pestanyaImagen;
	public Sprite img1;
	public Sprite img2;
	public Image tipo;
    public Button btnSize; 

	private List<PestanyaVideoPentagramaScript> pestanyas;
	public Slider posicionSlider;
	public AudioSource audio;
    public UniversalMediaPlayer videoPlayer;

	private bool dragging;
    private float tiempoMov = 0.5f;
	public bool block;
    // Use this for initialization
	void Start () {
		audioTool.SetActive (false);
		pestanyaEfecto.transform.localScale = new Vector3(0,0,0);
		pestanyaImagen.color = IndexesScript.getPestanyaColor();

		// Ages below 2 get the fixed RGB title colour and img1; older users get white and img2.
		if (GameState.Instance.ActiveUserAge < 2)
		{
			tituloCancion.color =  subTitulo.color = new Color((102.0F/255.0F),(108.0F/255.0F),(0.0F/255.0F));
            tipo.sprite  = img1;
		}
		else
		{
			tituloCancion.color = subTitulo.color = Color.white;
			tipo.sprite  = img2;
		}

		StartCoroutine (loadData(GameState.Instance.GameData));
	}

    public void toogleSize()
    {
        // A scale above 0.6 counts as full size, so the video shrinks to 0.5 and the button shows
        // the enlarge sprite; otherwise it grows back to 1.
        if (videoTam.transform.localScale.x > 0.6f)
        {
            iTween.ScaleTo(videoTam, iTween.Hash("x", 0.5f, "y", 0.5f, "time", tiempoMov));
            btnSize.image.sprite = ampliar;
        }
        else
        {
            btnSize.image.sprite = reducir;
            iTween.ScaleTo(videoTam, iTween.Hash("x", 1f, "y", 1f, "time", tiempoMov));
        }
    }

	public IEnumerator loadData(IDictionary gameData)
	{
		// Waits one frame before reading the data.
		yield return 0;
        imgVideo.gameObject.SetActive(false);

		pestanyas = new List<PestanyaVideoPentagramaScript>();
		tituloCancion.text = (string)gameData["titulo"];
		subTitulo.text = (string)gameData["subTitulo"];

		string filePath = Application.persistentDataPath + "/"+GameState.Instance.ActiveUserAge+"_"+GameState.Instance.ActiveUserLanguaje+"/"+(string)gameData["fondo"];
		
		Texture2D tex = null;
		if (File.Exists(filePath))  {
			byte[] fileData = File.ReadAllBytes(filePath);
			// The 2x2 size is replaced when LoadImage decodes the file, and the background
			// RectTransform then takes the image's pixel size.
			tex = new Texture2D(2, 2);
			tex.LoadImage(fileData);
			fondoImagen.texture = tex;

			
			RectTransform rt = fondoImagen.GetComponent<RectTransform>();
			rt.sizeDelta = new Vector2(tex.width, tex.height);

		}

		

		// "pistas" and "fondos" share keys: each key is a tab title, pistas maps it to a video
		// file and fondos maps it to a still image.
		foreach (string pista in ((IDictionary)gameData["pistas"]).Keys) {
			string url = Application.persistentDataPath + "/"+GameState.Instance.ActiveUserAge+"_"+GameState.Instance.ActiveUserLanguaje+"/"+((IDictionary)gameData["pistas"])[pista];
			string urlImg = Application.persistentDataPath + "/"+GameState.Instance.ActiveUserAge+"_"+GameState.Instance.ActiveUserLanguaje+"/"+((IDictionary)gameData["fondos"])[pista];
			PestanyaVideoPentagramaScript element = Instantiate (pestanyaPrefab.gameObject).GetComponent<PestanyaVideoPentagramaScript>();
			// Tabs are cloned next to the template prefab, and passing false keeps their
			// layout-relative placement.
			element.transform.SetParent(pestanyaPrefab.transform.parent, false);
			element.gameObject.SetActive(true);
			element.tituloPestanya.text = pista;
			element.urlVideo = url;
			element.urlImage = urlImg;
			pestanyas.Add (element);
		}

        //# Si solo hay un link de video, se salta la pestaña
		if (pestanyas.Count < 2) {
			pestanyas[0].gameObject.SetActive(false);
			StartCoroutine(loadSong(pestanyas[0].urlVideo, pestanyas[0].urlImage));
		} else {
			// With two or more tabs, the first tab's loadThisSong is called instead of loading the
			// song here.
			pestanyas[0].loadThisSong();
		}

		// The tab panel grows from the zero scale set in Start.
		iTween.ScaleTo(pestanyaEfecto, iTween.Hash("x", 1f, "y", 1f, "time", tiempoMov ));
	}

	public void desselec () {
		foreach (PestanyaVideoPentagramaScript pestanya in pestanyas) {
			pestanya.desselect();
		}
	}

	public void downCursor () {
		dragging = true;
	}

	public void slider () {
		// The slider value is assigned directly to Position, so both use the same range; clearing
		// dragging lets time resume mirroring.
		videoPlayer.Position = ((posicionSlider.value)/1f);
		dragging = false;
	}

	public void time () {
		// Skipped while the handle is held so playback position does not overwrite the user's
		// drag.
		if (!dragging) {
			posicionSlider.value = videoPlayer.Position;
		}
	}


	/// <summary>
	/// Stops current playback and points the player at url with every "ogv" replaced by "mp4", so
	/// "clip.ogv" becomes "clip.mp4". It plays muted for 0.05 s, then pauses, restores volume 100
	/// and stops, leaving the placeholder visible until tooglePlay.
	/// </summary>
	public IEnumerator loadSong ( string url, string urlImage ) {
		imgVideo.gameObject.SetActive(false);
		placeholder.gameObject.SetActive(true);

		batonPlay.sprite = btnPlay;

		if (videoPlayer.IsPlaying) {
			videoPlayer.Stop ();
		}
		yield return 0;
		audioTool.SetActive (false);
		videoPlayer.Path = url.Replace("ogv", "mp4");
		videoPlayer.Time = 0;
		videoPlayer.Volume = 0;
		videoPlayer.Play ();
		yield return new WaitForSeconds(0.05f);
		videoPlayer.Pause ();
		videoPlayer.Volume = 100;
		videoPlayer.Stop ();
        loadImage(urlImage);
		audioTool.SetActive (true);	

	}

	public void tooglePlay () {
		
		// The button sprite doubles as the play state: the pause sprite means the video is
		// playing.
		if ( batonPlay.sprite == btnPause ) 
		{
			videoPlayer.Pause ();
			batonPlay.sprite = btnPlay;
		} else {
			// block stays true for about 1.1 s while playAsync swaps the placeholder for the video
			// image.
			block = true;
			StartCoroutine(playAsync( ));
		}
	}

	private IEnumerator playAsync () {
		Debug.Log("Play");
		batonPlay.sprite = btnPause;
		videoPlayer.Play ();
		yield return new WaitForSeconds(0.05f);
		placeholder.gameObject.SetActive(false);
		imgVideo.gameObject.SetActive(true);

		yield return new WaitForSeconds(1.05f);
		block = false;
	}

	/// <summary>
	/// Rewinds to 0 and returns to the still-image view with the play sprite.
	/// </summary>
	public void revButton () {
		posicionSlider.value = 0;
		imgVideo.gameObject.SetActive(false);
		placeholder.gameObject.SetActive(true);
		batonPlay.sprite = btnPlay;
		videoPlayer.Time = 0;
		videoPlayer.Pause ();
	}

	public void closeActivityLineat () {
		StartCoroutine(closeActivity ());
	}

	private IEnumerator closeActivity () {
		iTween.ScaleTo(pestanyaEfecto, iTween.Hash("x", 0f, "y", 0f, "time", tiempoMov));
        // Waits the scale time plus 0.2 s so the shrink finishes before the player is released and
        // the scene unloaded.
        yield return new WaitForSeconds(tiempoMov + 0.2f);
		videoPlayer.Release ();
		SceneManager.UnloadScene("VideoPentagramaScene");
	}

	public void loadImage ( string filePath ) {
		Texture2D tex = null;
		if (File.Exists(filePath))  {
			byte[] fileData = File.ReadAllBytes(filePath);
			tex = new Texture2D(0, 0);
			tex.LoadImage(fileData);
			placeholder.texture = tex;

			// Fits the still into 1972 by 900 using the smaller ratio. For a 1000x500 image the
			// ratios are 1.972 and 1.8, so 1.8 scales it to 1800x900.
			Vector2 finalSize = new Vector2(1972f,900f);
			Vector2 scaleFinal;
			bool fromWidth = false;
			if (finalSize.x / placeholder.texture.width < finalSize.y / placeholder.texture.height)
			{
				scaleFinal = new Vector2(finalSize.x / placeholder.texture.width,finalSize.x / placeholder.texture.width);
				fromWidth = true;
				Debug.Log("scaleFinal 1: "+scaleFinal.x+","+scaleFinal.x);
			}
			else{
				scaleFinal = new Vector2(finalSize.y / placeholder.texture.height,finalSize.y / placeholder.texture.height);
				Debug.Log("scaleFinal 2: "+scaleFinal.y+","+scaleFinal.y);
			}
			
			RectTransform rt = placeholder.GetComponent<RectTransform>();
			rt.sizeDelta = new Vector2(placeholder.texture.width, placeholder.texture.height);

			rt.localScale = new Vector3(scaleFinal.x,scaleFinal.y,1);
			
			RectTransform rt2 = imgVideo.GetComponent<RectTransform>();
			rt2.sizeDelta = new Vector2(placeholder.texture.width, placeholder.texture.height);
			// The video image gets the same size and uniform scale, so the video and the still
			// line up.
			rt2.localScale = new Vector3(scaleFinal.x,scaleFinal.x,1);

		}
	}
}
