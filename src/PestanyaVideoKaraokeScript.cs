/*
 * Tab that, unless the parent is blocked while playback starts, greys every tab, starts the
 * parent's loadSong with its video and image paths and shows itself lit.
 */
using UnityEngine;
using UnityEngine.UI;

public class PestanyaVideoKaraokeScript : MonoBehaviour {
	public Text tituloPestanya;
	public Image pestanyaImg;
	public string urlVideo;
	public string urlImage;
	public VideoKaraokeScript parent;	
	
	public void loadThisSong(){
		if (parent.block){
			return;
		}
		parent.desselec();
		StartCoroutine(parent.loadSong(urlVideo,urlImage));
		pestanyaImg.color=new Color(1,1,1,1);
	}

	public void desselect(){
		pestanyaImg.color=new Color(0.466666667f,0.466666667f,0.466666667f,1);
	}
}
