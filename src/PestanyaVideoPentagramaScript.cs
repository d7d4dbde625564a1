/*
 * Tab that, when chosen, calls the parent's desselec, starts its loadSong coroutine with this
 * tab's video and image paths and shows itself lit; desselect greys it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PestanyaVideoPentagramaScript : MonoBehaviour {
	public Text tituloPestanya;
	public Image pestanyaImg;
	public string urlVideo;
	public string urlImage;
	public VideoPentagramaScript parent;
	
	public void loadThisSong(){
		parent.desselec();
		StartCoroutine(parent.loadSong(urlVideo,urlImage));
		pestanyaImg.color=new Color(1,1,1,1);
	}

	public void desselect(){
		pestanyaImg.color=new Color(0.466666667f,0.466666667f,0.466666667f,1);
	}
}
