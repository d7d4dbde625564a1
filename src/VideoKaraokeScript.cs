/*
 * Plays one of several karaoke videos through a UniversalMediaPlayer, with a tab per track built
 * by loadData from the active game data. Picking a tab runs loadSong, which opens the video
 * silently, stops it and shows a still image as placeholder until play is pressed. The play
 * button's sprite doubles as the play state, and the block flag keeps tabs from switching while
 * playback starts. The slider seeks on release and follows the player otherwise, and closing
 * unloads the scenes after the panel shrinks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.IO;
using UnityEngine.UI;
using UMP;
 
public class VideoKaraokeScript : MonoBehaviour {
	public Text tituloCancion;
	public Text subTitulo;
	public RawImage fondoImagen;
	public RawImage imgVideo;
	public RawImage placeholder;
	public RawImage pestanya;
	public Image batonPlay;
	public GameObject audioTool;
	public GameObject pestanyaEfecto;
	public GameObject pestanyaPrefab;
	public GameObject videoTam;
	public Sprite btnPause;
	public Sprite btnPlay;
	public Sprite ampliar;
	public Sprite reducir;
	public Button btnSize;
	public Slider posicionSlider;
	MovieTexture movie;
	public AudioSource audio;
	int type;
	float tiempoMov=0.5f;
	List<PestanyaVideoKaraokeScript> pestanyas; 
	public Sprite img1;
	public Sprite img2;
	public Image tipo;
	public UniversalMediaPlayer videoPlayer;
	public bool block;
	bool dragging;

	private void Start() {
		
		audioTool.SetActive(false);
		pestanyaEfecto.transform.localScale=new Vector3(0,0,0);
		pestanya.color=IndexesScript.getPestanyaColor();
		// Users with age below 2 get dark green titles and the img1 badge; all others white and
		// img2.
		if (GameState.Instance.ActiveUserAge<2){
			subTitulo.color=tituloCancion.color=new Color(0.4f,0.42352942f,0);
			tipo.sprite=img1;
		}
		else{
			subTitulo.color=tituloCancion.color=Color.white;
			tipo.sprite=img2;
		}		
		StartCoroutine(loadData(GameState.Instance.GameData));
	}

	public void toogleSize(){
		// The current scale picks the direction: above 0.9 the video shrinks to half, otherwise it
		// grows back to full size.
		if(videoTam.transform.localScale.x>0.9f) {
			iTween.ScaleTo(videoTam, iTween.Hash("x",0.5f,"y",0.5f,"time",tiempoMov));
			btnSize.image.sprite=ampliar;
		}
		else{
			btnSize.image.sprite=reducir;
			iTween.ScaleTo(videoTam, iTween.Hash("x",1,"y",1,"time",tiempoMov));
		
		}
	}

	public IEnumerator loadData(IDictionary gameData) {
		imgVideo.gameObject.SetActive(false);
		pestanyas=new List<PestanyaVideoKaraokeScript>();
		tituloCancion.text=(string)gameData["titulo"];
		subTitulo.text=(string)gameData["subTitulo"];
		//Cargar el fondo principal
		string filePath = Application.persistentDataPath + "/" + GameState.Instance.ActiveUserAge +"_"+ GameState.Instance.ActiveUserLanguaje + "/" + (string)gameData["fondo"];
		Texture2D tex = null;
        if (File.Exists(filePath))
        {
			// Leer la imagen y convertir a textura
            byte[] fileData = File.ReadAllBytes(filePath);
            tex = new Texture2D(2, 2);
            tex.LoadImage(fileData); // El textura se redimensiona automaticamente como resultado de cargarla
            fondoImagen.texture = tex;
			RectTransform rt=fondoImagen.GetComponent<RectTransform>();
			// The main background gets a fixed 1972×419 rect whatever the image's size.
			rt.sizeDelta = new Vector2(1972,419);
        }
		
		type = int.Parse((string)gameData["tipo"]);

		foreach(string pista in ((IDictionary)gameData["pistas"]).Keys) {
			string url = Application.persistentDataPath + "/" + GameState.Instance.ActiveUserAge +"_"+ GameState.Instance.ActiveUserLanguaje + "/" + ((IDictionary)gameData["pistas"])[pista];
			// The image under the same key in fondos becomes the placeholder when that tab is
			// chosen.
			string urlImg = Application.persistentDataPath + "/" + GameState.Instance.ActiveUserAge +"_"+ GameState.Instance.ActiveUserLanguaje + "/" + ((IDictionary)gameData["fondos"])[pista];
			PestanyaVideoKaraokeScript pestanya = Instantiate(pestanyaPrefab.gameObject).GetComponent<PestanyaVideoKaraokeScript>();
			pestanya.transform.SetParent(pestanyaPrefab.transform.parent, false);
			pestanya.gameObject.SetActive(true);
			pestanya.tituloPestanya.text=pista;
			pestanya.urlVideo=url;
			pestanya.urlImage=urlImg;
			pestanyas.Add(pestanya);
		}
		// The first tab is chosen right away, so the list must hold at least one track.
		pestanyas[0].loadThisSong();
		iTween.ScaleTo(pestanyaEfecto, iTween.Hash("x",1,"y",1,"time",tiempoMov));
		yield return 0;
	}

	public void desselec(){
		foreach(PestanyaVideoKaraokeScript pestanya in pestanyas) {
			pestanya.desselect();
		}
	}

	/// <summary>
	/// While dragging, time() leaves the slider alone so the thumb is not pulled back during the
	/// drag.
	/// </summary>
	public void downCursor(){
		dragging=true;
	}
	
	public void slider() {
		// The slider value passes to Position unchanged, so both use the same scale.
		videoPlayer.Position=posicionSlider.value;
		dragging=false;
	}

	public void time() {
		if (!dragging){
			posicionSlider.value=videoPlayer.Position;
		}
	}

	public IEnumerator loadSong(string url,string urlImage) {		
		imgVideo.gameObject.SetActive(false);
		placeholder.gameObject.SetActive(true);
		batonPlay.sprite=btnPlay;
		yield return 0;
		audioTool.SetActive(false);
		if (videoPlayer.IsPlaying){
			videoPlayer.Stop();
		}
		// Every "ogv" in the path becomes "mp4", not only the extension.
		videoPlayer.Path=url.Replace("ogv","mp4");
		// The muted 0.05 s run, then Stop with volume back at 100, leaves the player on this file
		// without sound before the still image is shown.
		videoPlayer.Time=0;
		videoPlayer.Volume=0;
		videoPlayer.Play();
		yield return new WaitForSeconds(0.05f);
		videoPlayer.Pause();
		videoPlayer.Volume=100;
		videoPlayer.Stop();
		loadImage(urlImage);
		audioTool.SetActive(true);
	}

	public void tooglePlay(){
		// The sprite is the only play state kept: the pause sprite means playing.
		if (batonPlay.sprite==btnPause){
			videoPlayer.Pause();
			batonPlay.sprite=btnPlay;
		}
		else{
			// Block stays set until playAsync ends about 1.1 s later, so tabs cannot start another
			// loadSong meanwhile.
			block=true;
			StartCoroutine(playAsync());
		}
	}
	IEnumerator playAsync(){
		Debug.Log("Play");
		videoPlayer.Volume=100;
		batonPlay.sprite=btnPause;
		videoPlayer.Play();
		yield return new WaitForSeconds(0.05f);
		placeholder.gameObject.SetActive(false);
		imgVideo.gameObject.SetActive(true);
		yield return new WaitForSeconds(1.05f);
		block=false;
	}

	public void revButton(){
		posicionSlider.value=0;
		imgVideo.gameObject.SetActive(false);
		placeholder.gameObject.SetActive(true);
		batonPlay.sprite=btnPlay;
		// Rewinding pauses at time 0 instead of stopping and shows the placeholder again.
		videoPlayer.Pause();
		videoPlayer.Time=0;
	}

	public void closeActivityLineat() {
		if (movie!=null && movie.isPlaying){
           audio.Stop(); 
		   movie.Stop();
		}
		StartCoroutine(closeActivity());
	}

	private IEnumerator closeActivity()
    {
		iTween.ScaleTo(pestanyaEfecto, iTween.Hash("x",0,"y",0,"time",tiempoMov));
		yield return new WaitForSeconds(tiempoMov+0.2f);
		
		// Both scenes are unloaded by name once the shrink animation has had time to finish.
		SceneManager.UnloadScene("VideoKaraokeScene");
		SceneManager.UnloadScene("VideopentagramaMultipleScene");

    }

	public void loadImage(string filePath){
		Debug.Log("videoPlayer.VideoSize: " + videoPlayer.VideoSize.x + "," + videoPlayer.VideoSize.y);
		Texture2D tex = null;
        if (File.Exists(filePath)) {
			// Leer la imagen y convertir a textura
            byte[] fileData = File.ReadAllBytes(filePath);
            tex = new Texture2D(0, 0);
            tex.LoadImage(fileData); // El textura se redimensiona automaticamente como resultado de cargarla
			placeholder.texture=tex;
			
			// The fit box depends on the scene: 1320×600 when an object named VideoKaraoke exists,
			// else 1972×900.
			Vector2 yourSizeInPixels = new Vector2(1f,1f);
			if (GameObject.Find("VideoKaraoke")!=null){
				yourSizeInPixels = new Vector2(1320, 600);
			}
			else{
				yourSizeInPixels = new Vector2(1972, 900);
			}

			Vector2 scaleFinal;
			bool esMajorX=false;
			
			if ((yourSizeInPixels.x/placeholder.texture.width) < (yourSizeInPixels.y/placeholder.texture.height)) {
				scaleFinal = new Vector2(yourSizeInPixels.x/placeholder.texture.width,yourSizeInPixels.x/placeholder.texture.width);
				esMajorX=true;
				Debug.Log("scaleFinal 1: " + scaleFinal.x + "," +scaleFinal.x);
			} 
			else {
				scaleFinal = new Vector2(yourSizeInPixels.y/placeholder.texture.height,yourSizeInPixels.y/placeholder.texture.height);
				Debug.Log("scaleFinal 2: " + scaleFinal.y + "," +scaleFinal.y);
			}
			RectTransform rt=placeholder.GetComponent<RectTransform>();
			// Here the rect keeps the image's pixel size and localScale does the fitting; a
			// 1920×1080 image in 1320×600 gets ratios 0.6875 and 0.556, so 0.556 applies and it
			// shows as about 1067×600.
			rt.sizeDelta = new Vector2(placeholder.texture.width,placeholder.texture.height);
			rt.localScale=new Vector3(scaleFinal.x,scaleFinal.y,1);
			
			RectTransform rt2=imgVideo.GetComponent<RectTransform>();
			rt2.sizeDelta =  new Vector2(placeholder.texture.width,placeholder.texture.height);
			// The video rect gets the same size and scale so the video lines up with the
			// placeholder it replaces.
			rt2.localScale=new Vector3(scaleFinal.x,scaleFinal.x,1);
		}
	}

}
