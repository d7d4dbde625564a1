/*
 * Drives a multitrack player: loadData fits the main background, reads timed backgrounds and
 * clones one tab per track from the song data. Each tab owns an AudioSource and a selected flag,
 * and this class plays, pauses, rewinds and seeks only the selected ones from the shared timeLine
 * position, which the tabs write back while playing. Update swaps the background when a selected
 * track's time enters another entry of imagenes, and closing shrinks the panel before destroying
 * this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.IO;
using UnityEngine.UI;
using System.Linq;
 
public class OrquestaScript : MonoBehaviour {
	public Text tituloCancion;
	public Text subTitulo;
	public Text totes;
	public RawImage fondoImagen;
	public Image batonPlay;
	public GameObject audioTool;
	public GameObject pestanyaEfecto;
	public GameObject pestanyaPrefab;
	public Sprite btnPause;
	public Sprite btnPlay;
	public float timeLine;
	/// <summary>
	/// Maps a start time in seconds, kept as text, to a background file path; Update parses each
	/// key as a float, so every key must be numeric and added in ascending order.
	/// </summary>
	Dictionary<string, string> imagenes;
	List<PestanyaOrquestaScript> pestanyas;
	public bool playing;
	float tiempoMov = 0.5f;
	public Slider slider;
	string preKeu="0";
	/// <summary>
	/// Cleared while the slider is held so the tabs stop writing the play position into it; onUp
	/// sets it again.
	/// </summary>
	public bool showProgress=true;
	
	private void Start() {
		// The audio controls stay hidden until Update finds a selected tab, and the panel starts
		// collapsed so loadData can grow it.
		audioTool.SetActive(false);
		pestanyaEfecto.transform.localScale=new Vector3(0,0,0);
	}

	public IEnumerator loadData(IDictionary gameData) {
		
		pestanyas=new List<PestanyaOrquestaScript>();
		tituloCancion.text=(string)gameData["titulo"];
		subTitulo.text=(string)gameData["subTitulo"];		
		totes.text= Utilities.getLocalizedMessage("totes");

		//Cargar el fondo principal
		string filePath = Application.persistentDataPath + "/" + GameState.Instance.ActiveUserAge +"_"+ GameState.Instance.ActiveUserLanguaje + "/" + (string)gameData["fondo"];
		Texture2D tex = null;
        if (File.Exists(filePath))
        {
			// Leer la imagen y convertir a textura
            byte[] fileData = File.ReadAllBytes(filePath);
            tex = new Texture2D(2, 2);
            tex.LoadImage(fileData); // El textura se redimensiona automáticamente como resultado de cargarla
            fondoImagen.texture = tex;
			// Fit inside a 1920×880 box keeping aspect, using the smaller ratio: a 1000×500 image
			// gives 1.92 and 1.76, so 1.76 wins and the rect becomes 1760×880.
			Vector2 yourSizeInPixels = new Vector2(1920, 880);
			Vector2 scaleFinal;
			if ((yourSizeInPixels.x/tex.width) < (yourSizeInPixels.y/tex.height)) {
				scaleFinal = new Vector2(yourSizeInPixels.x/tex.width,yourSizeInPixels.x/tex.width);
			} 
			else {
				scaleFinal = new Vector2(yourSizeInPixels.y/tex.height,yourSizeInPixels.y/tex.height);
			}
			RectTransform rt=fondoImagen.GetComponent<RectTransform>();
			rt.sizeDelta = new Vector2(tex.width*scaleFinal.x,tex.height*scaleFinal.y);
        }

		//Cargar los múltiples fondos
		imagenes =new Dictionary<string, string>();
		if (gameData.Contains("fondos")){
			foreach(string pista in ((IDictionary)gameData["fondos"]).Keys) {
				string urlfondos=Application.persistentDataPath + "/" + GameState.Instance.ActiveUserAge +"_"+ GameState.Instance.ActiveUserLanguaje + "/" + ((IDictionary)gameData["fondos"])[pista];
				imagenes.Add(pista,urlfondos);
			}
			if (imagenes.Count>0){	// si no hay fondos para todo el tema no se tiene que cargar
				// The key 999999 is only an upper bound: Update never uses the last key as an
				// interval start, so the last real background covers every time from its key up to
				// 999999 seconds.
				imagenes.Add("999999","urlfondos");
			}
			
			// Cargar la imagen
			if (imagenes.ContainsKey("0") && File.Exists(imagenes["0"].ToString())) {
				Texture2D tex2 = null;
				byte[] fileData2 = File.ReadAllBytes(imagenes["0"]);
				tex2 = new Texture2D(2, 2);
				tex2.LoadImage(fileData2); // El textura se redimensiona automaticamente como resultado de cargarla
				fondoImagen.texture = tex2;
				fondoImagen.texture.name="0";	// guardo el nombre para saber cuando cargar nuevo fondo
				Vector2 yourSizeInPixels = new Vector2(1936, 856);
				Vector2 scaleFinal;
				if ((yourSizeInPixels.x/tex2.width) < (yourSizeInPixels.y/tex2.height)) {
					scaleFinal = new Vector2(yourSizeInPixels.x/tex2.width,yourSizeInPixels.x/tex2.width);
				} 
				else {
					scaleFinal = new Vector2(yourSizeInPixels.y/tex2.height,yourSizeInPixels.y/tex2.height);
				}
				RectTransform rt=fondoImagen.GetComponent<RectTransform>();
				rt.sizeDelta = new Vector2(tex2.width*scaleFinal.x,tex2.height*scaleFinal.y);
			}
		}

		// Each clone sits under the prefab's own parent; its instrument name comes from nombres
		// under the same track key.
		foreach(string pista in ((IDictionary)gameData["pistas"]).Keys) {
			string url = "file:///" + Application.persistentDataPath + "/" + GameState.Instance.ActiveUserAge +"_"+ GameState.Instance.ActiveUserLanguaje + "/" + ((IDictionary)gameData["pistas"])[pista];
			url = url.Replace(" ","%20");//cambiar el caracter espacio
			string nameInstrumento = string.Empty + ((IDictionary)gameData["nombres"])[pista];

			PestanyaOrquestaScript pestanya = Instantiate(pestanyaPrefab.gameObject).GetComponent<PestanyaOrquestaScript>();
			pestanya.transform.SetParent(pestanyaPrefab.transform.parent, false);
			pestanya.gameObject.SetActive(true);
			pestanya.tituloPestanya.text=pista;
			pestanya.urlVideo=url;
			StartCoroutine(pestanya.updateImage(pista,nameInstrumento));			
			pestanyas.Add(pestanya);
		}
		iTween.ScaleTo(pestanyaEfecto, iTween.Hash("x",1,"y",1,"time",tiempoMov));
		// The prefab's own component acts as an extra tab; when its urlVideo is shorter than two
		// characters, this toggle selects or clears every cloned tab.
		pestanyaPrefab.GetComponent<PestanyaOrquestaScript>().loadThisSong();
		yield return 0;
	}

	public void desselec(){
		foreach(PestanyaOrquestaScript pestanya in pestanyas) {
			pestanya.desselect();
		}
	}

	/// <summary>
	/// Pausing leaves timeLine as the tabs last wrote it; playing first sets each selected source
	/// to timeLine so they start in step.
	/// </summary>
	public void tooglePlay(){

		if (playing){
			Debug.Log("Vamos a parar reproduciendo");
			foreach(PestanyaOrquestaScript pestanya in pestanyas) {
				if (pestanya.selected){
					pestanya.audioSrc.Pause();
				}
			}
			batonPlay.sprite=btnPlay;
		}
		else{
			Debug.Log("Estamos reproduciendo");
			foreach(PestanyaOrquestaScript pestanya in pestanyas) {
				if (pestanya.selected){
					pestanya.audioSrc.time=timeLine;
					pestanya.audioSrc.Play();
				}
			}
			batonPlay.sprite=btnPause;
		}
		playing=!playing;
	}

	/// <summary>
	/// Selected sources stop and timeLine and the slider go to 0, so the next tooglePlay starts
	/// from the beginning.
	/// </summary>
	public void revButton(){
		playing=false;
		batonPlay.sprite=btnPlay;
		timeLine=0;
		foreach(PestanyaOrquestaScript pestanya in pestanyas) {
			if (pestanya.selected){
				pestanya.audioSrc.Stop();
			}
		}
		slider.value=0;
	}

	public void closeActivityLineat() {
		
		foreach(PestanyaOrquestaScript pestanya in pestanyas) {
			if (pestanya.selected){
				pestanya.audioSrc.Stop();
			}
		}
		StartCoroutine(closeActivity());
	}

	private IEnumerator closeActivity()
    {
		iTween.ScaleTo(pestanyaEfecto, iTween.Hash("x",0,"y",0,"time",tiempoMov));
		yield return new WaitForSeconds(tiempoMov+0.2f);
		
		Destroy(gameObject);
    }
	public void onDown(){
		showProgress=false;
	}

	public void onUp(){
		
		foreach(PestanyaOrquestaScript pestanya in pestanyas) {
			// Every tab, selected or not, seeks to the clamped fraction of its own clip: slider
			// 0.25 on a 120 s clip gives 30 s.
			pestanya.audioSrc.time=Mathf.Clamp(slider.value,0f,1f)*pestanya.audioSrc.clip.length;
			// The shared position follows the seek, so play resumes from it.
			timeLine=pestanya.audioSrc.time;
		}
		showProgress=true;
	}

	private void Update() {
		bool selec=false;
		foreach(PestanyaOrquestaScript pestanya in pestanyas) {
			if (pestanya.selected){
			   audioTool.SetActive(true);
			   selec=true;
			   // Keys are scanned as pairs [key i, key i+1]; with keys 0, 30 and 999999 and time
			   // 42, only the pair 30–999999 matches, so background 30 loads once and later frames
			   // see its name and skip it.
			   for (int i=0;i<imagenes.Keys.Count-1;i++){
					float key=float.Parse(imagenes.Keys.ToList()[i+1]);										
					if (float.Parse(imagenes.Keys.ToList()[i])<=pestanya.audioSrc.time && pestanya.audioSrc.time<=key){
						Debug.Log("Carga la imagen " + imagenes.Keys.ToList()[i] + ", time: " + pestanya.audioSrc.time);
						if (!fondoImagen.texture.name.Equals(imagenes.Keys.ToList()[i])){
							loadNewImage(imagenes.Keys.ToList()[i]);
						}
					}
			   }
			}						
		}
		if (!selec){
			audioTool.SetActive(false);
		}
	}

	/// <summary>
	/// Forcing each flag false first makes loadThisSong's toggle end on selected, lighting each tab
	/// and, during play, starting it at timeLine.
	/// </summary>
	public void selectAll(){
		foreach(PestanyaOrquestaScript pestanya in pestanyas) {
			pestanya.selected=false;
			pestanya.loadThisSong();
		}		
	}

	/// <summary>
	/// The reverse of selectAll: flags forced true so the toggle ends unselected, then every source
	/// stops and the play state, slider and controls reset.
	/// </summary>
	public void desSelectAll(){
		foreach(PestanyaOrquestaScript pestanya in pestanyas) {
			pestanya.selected=true;
			pestanya.loadThisSong();
			pestanya.audioSrc.Stop();
		}
		playing=false;
		timeLine=0;
		batonPlay.sprite=btnPlay;
		audioTool.SetActive(false);
		slider.value=0;
		
	}

	public void deseleccItem(){
		Debug.Log("deseleccItem");
		// Greys the prefab's tab and clears its flag; a tab calls this when switched off during
		// play.
		pestanyaPrefab.gameObject.GetComponent<PestanyaOrquestaScript>().pestanyaImg.color=new Color(0.466666667f,0.466666667f,0.466666667f,1);
		pestanyaPrefab.gameObject.GetComponent<PestanyaOrquestaScript>().selected=false;
	}
	
	// Carga la nueva imagen en el fondo
	private void loadNewImage(string key){

		if (File.Exists(imagenes[key].ToString())) {
			Texture2D tex2 = null;
			byte[] fileData2 = File.ReadAllBytes(imagenes[key]);
			tex2 = new Texture2D(2, 2);
			tex2.LoadImage(fileData2); // El textura se redimensiona automaticamente como resultado de cargarla
			// The texture it replaces was made for the previous background, so it is freed.
			Destroy(fondoImagen.texture);
			fondoImagen.texture = tex2;
			// Update compares against this name, which keeps the same background from reloading
			// every frame.
			fondoImagen.texture.name=key;

			Vector2 yourSizeInPixels = new Vector2(1936, 856);
			Vector2 scaleFinal;
			if ((yourSizeInPixels.x/tex2.width) < (yourSizeInPixels.y/tex2.height)) {
				scaleFinal = new Vector2(yourSizeInPixels.x/tex2.width,yourSizeInPixels.x/tex2.width);
			} 
			else {
				scaleFinal = new Vector2(yourSizeInPixels.y/tex2.height,yourSizeInPixels.y/tex2.height);
			}
			RectTransform rt=fondoImagen.GetComponent<RectTransform>();
			rt.sizeDelta = new Vector2(tex2.width*scaleFinal.x,tex2.height*scaleFinal.y);
		}
	}	
}
