/*
 * Sets up the lower toolbar when it starts. Each button image takes the sprite for the active
 * user's age, the labels come from localized messages, and the title bar, two index images and the
 * circle images are tinted by age. All of it runs once in Start and reads GameState.Instance, so
 * age and language must be set before this component starts. Later changes to them are not picked
 * up.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using MiniJSON;
using UnityEngine.UI;
using ICSharpCode.SharpZipLib.Zip;

public class DownBarScript : MonoBehaviour {

	public Text titPreludi;
	public Text indexTxt;
	public Text pintarTxt;
	public Text metronomoTxt;
	public Text juegoTxt;
	public Text retrocederTxt;
	public Text zoomTxt;
	public Text zoomInTxt;
	public Text avanzarTxt;
	public Text teoriaTxt;

	public List<Sprite> infos;
	public List<Sprite> pintar;
	public List<Sprite> metronomo;
	public List<Sprite> juego;
	public List<Sprite> retroceso;
	public List<Sprite> zoom1;
	public List<Sprite> zoom2;
	public List<Sprite> avance;
	public List<Sprite> metronomoOff;
	public List<Sprite> metronomoOn;
	public List<Sprite> teoria;
	public List<Image> circulos;

	public Image titutloImage;
	public Image infoImg;
	public Image pintarImg;
	public Image metronomoImg;
	public Image juegoImg;
	public Image retocesoImg;
	public Image zoom;
	public Image zoomout;
	public Image avanceImg;
	public Image metronomoOffImg;
	public Image metronomoOnImg;
	public Image teoriaImg;

	public RawImage index1;
	public RawImage index2;

	// Use this for initialization
	void Start () {
		// Each sprite list is indexed by age minus one, so age 1 reads element 0 and age 2 reads
		// element 1. Every list needs at least as many entries as the highest age, or the lookup
		// throws. SetNativeSize then resizes each image to its new sprite.
		infoImg.sprite = infos[GameState.Instance.ActiveUserAge-1];
		infoImg.SetNativeSize ();
		pintarImg.sprite = pintar[GameState.Instance.ActiveUserAge-1];
		pintarImg.SetNativeSize ();
		metronomoImg.sprite = metronomo[GameState.Instance.ActiveUserAge-1];
		metronomoImg.SetNativeSize ();
		juegoImg.sprite = juego[GameState.Instance.ActiveUserAge-1];
		juegoImg.SetNativeSize ();
		retocesoImg.sprite = retroceso[GameState.Instance.ActiveUserAge-1];
		retocesoImg.SetNativeSize ();
		zoom.sprite = zoom1[GameState.Instance.ActiveUserAge-1];
		zoom.SetNativeSize ();
		zoomout.sprite = zoom2[GameState.Instance.ActiveUserAge-1];
		zoomout.SetNativeSize ();
		avanceImg.sprite = avance[GameState.Instance.ActiveUserAge-1];
		avanceImg.SetNativeSize ();
		teoriaImg.sprite = teoria[GameState.Instance.ActiveUserAge-1];
		teoriaImg.SetNativeSize ();
		metronomoOffImg.sprite = metronomoOff[GameState.Instance.ActiveUserAge-1];
		metronomoOnImg.sprite = metronomoOn[GameState.Instance.ActiveUserAge-1];
		metronomoOffImg.SetNativeSize ();
		metronomoOnImg.SetNativeSize ();


		indexTxt.text=Utilities.getLocalizedMessage ("indexTxt");
		pintarTxt.text=Utilities.getLocalizedMessage ("pintarTxt");
		metronomoTxt.text=Utilities.getLocalizedMessage ("metronomoTxt3");
		juegoTxt.text=Utilities.getLocalizedMessage ("juegoTxt3");
		retrocederTxt.text=Utilities.getLocalizedMessage ("retrocederTxt");
		// Both zoom labels share one localized message through a chained assignment.
		zoomInTxt.text=zoomTxt.text=Utilities.getLocalizedMessage ("zoomTxt");
		avanzarTxt.text=Utilities.getLocalizedMessage ("avanzarTxt");
		teoriaTxt.text=Utilities.getLocalizedMessage ("teoriaTxt");

		// The title is the fixed prefix followed by the age number, so age 2 ends in "2".
		if (GameState.Instance.ActiveUserLanguaje.Contains ("ES")) {
			titPreludi.text = "Lantatra " + GameState.Instance.ActiveUserAge;
		} else {
			titPreludi.text = "Lantatra " + GameState.Instance.ActiveUserAge;
		}
		// Only ages 1 and 2 have colors here. Any other age leaves the title and circle colors as
		// they were set in the scene.
		switch (GameState.Instance.ActiveUserAge) {
		case 1:
			titutloImage.color = new Color (0.941176470588235f, 0.572549019607843f, 0.149019607843137f, 1);
				foreach (Image imgs in circulos) {
					imgs.color = new Color (0, 0, 0, 0.3f);
				}
			break;
		case 2:
			titutloImage.color = new Color (0.298039215686275f, 0.290196078431373f, 0.352941176470588f, 1);
				foreach (Image imgs in circulos) {
					imgs.color = new Color (0.486274509803922f, 0.792156862745098f, 0.784313725490196f, 1);
				}
			break;
		}
		// This runs after the switch so the two index images copy whatever color the title ended
		// with.
		index2.color=index1.color=titutloImage.color;
	}

	// Update is called once per frame
	void Update () {

	}
}
