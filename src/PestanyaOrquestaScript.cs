/*
 * One track tab of the multitrack player: it loads its instrument picture and audio clip, toggles
 * its selected flag when clicked, and while its source plays reports the position to the parent's
 * timeLine and slider.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.IO;
using UMP;
 
public class PestanyaOrquestaScript : MonoBehaviour {
	public Text tituloPestanya;
	public Image pestanyaImg;
	public RawImage imanInstrumento;
	public string urlVideo;
	public OrquestaScript parent;	
	public AudioSource audioSrc;
	public bool selected;

	// Añadir imagen y audio
	public  IEnumerator updateImage(string imageName, string nombre) {
		// The picture path is the track key under the user's folder; only when that file exists
		// does the title become the instrument name and the rect take the image's pixel size.
		desselect();
		string filePath = Application.persistentDataPath + "/" + GameState.Instance.ActiveUserAge +"_"+ GameState.Instance.ActiveUserLanguaje + "/" + imageName;
		Texture2D tex = null;
        if (File.Exists(filePath))
        {
			// Leer la imagen y convertir a textura
            byte[] fileData = File.ReadAllBytes(filePath);
            tex = new Texture2D(2, 2);
            tex.LoadImage(fileData); // El textura se redimensiona automáticamente como resultado de cargarla
            imanInstrumento.texture = tex;
			RectTransform rt=imanInstrumento.GetComponent<RectTransform>();
			rt.sizeDelta = new Vector2(tex.width,tex.height);
			tituloPestanya.text=nombre;
        }

		// A URL under two characters marks a tab with no audio; on a load error the clip is left
		// as it was.
		if (urlVideo.Length<2){
			yield break;
		}
		
		// Añadir audio
		WWW www = new WWW(urlVideo);
		yield return www;
	   // Wait for download to complete
		while (!www.isDone) {
			 yield return 0;
		}
		if (www.error != null) {
			Debug.Log("Error: Can't laod movie! - " + www.error);
			yield break;
		}
		else{
		  audioSrc.clip = www.audioClip;
		}
	}

	/// <summary>
	/// Selected flips at the end of every branch; a tab without audio selects or clears all tabs,
	/// others light and join play at timeLine, or pause and grey.
	/// </summary>
	public void loadThisSong(){
		if (urlVideo.Length<2){
			if (!selected){
				pestanyaImg.color=new Color(1,1,1,1);
				parent.selectAll();
			}
			else{
				parent.desSelectAll();
				desselect();
			}
		}
		else if(!selected){
			pestanyaImg.color=new Color(1,1,1,1);
			if (parent.playing){
				audioSrc.time=parent.timeLine;
				audioSrc.Play();
			}
		}
		else{
			
			if (parent.playing){
				audioSrc.Pause();
				parent.deseleccItem();
			}
			desselect();
		}
		selected=!selected;
	}

	public void desselect(){
		pestanyaImg.color=new Color(0.466666667f,0.466666667f,0.466666667f,1);
	}

	private void Update(){
		if (audioSrc.isPlaying){
			if (!parent.showProgress){
				return;
			}
			parent.timeLine=audioSrc.time;
			// Example: 30 s into a 120 s clip gives (30*100/120)/100 = 0.25.
			parent.slider.value=(audioSrc.time*100f/audioSrc.clip.length)/100f;
		}
	}
}
