/*
 * Sets up a free-form activity card for the active unit and lesson. It reads info.plist and a
 * fondo.png background from that lesson's folder under StreamingAssets, then spawns
 * image-insertion and text-input prefabs at the positions and sizes the plist lists. Start parses
 * the plist before it starts showImage, which reads hsPlist once the background has loaded. The
 * remaining methods are scene hooks that reopen or hide the info box, show the success splash and
 * return to VisorFichasScene.
 */
using System;
using System.Collections;
using System.Collections.Generic;//Importamos para poder utilizar listas

using UnityEngine;

public class MIsImagenesActivityScript : MonoBehaviour {
	
    private PList hsPlist;

	public tk2dSprite fondo;
	public InfoBoxScript info;

	public GameObject anyadirPrefab;
	public GameObject textoPrefab;

	public GameObject exito;

    private tk2dSpriteCollectionData spriteData; //Datos del collection Sprite

    
		
	// Use this for initialization
	private void Start () {
        // The folder name packs the unit as five zero-padded digits and the lesson as two, so unit
        // 12 lesson 3 gives C00012F03.
        string pathInfo = Application.streamingAssetsPath + "/Resources/FichasEspeciales/C" + string.Format("{00000:00000}F", GameState.Instance.ActiveUserUnit) + string.Format("{00:00}", GameState.Instance.ActiveUserLesson) + "/info.plist";
        hsPlist = new PList(pathInfo);
		
		info.gameObject.SetActive(true);
		info.showInfoBox();

        StartCoroutine(showImage());
	}
	
	IEnumerator showImage() {
        
        string path = "file://" + Application.streamingAssetsPath + "/Resources/FichasEspeciales/C" + string.Format("{00000:00000}F", GameState.Instance.ActiveUserUnit) + string.Format("{00:00}", GameState.Instance.ActiveUserLesson) + "/fondo.png";
        WWW coverDownload = new WWW(path);
        yield return coverDownload;
        // A failed load is only logged. The plist prefabs below are still created over whatever
        // background fondo already had.
        if (coverDownload.error != null)
        {
            Debug.Log("URL ERROR*********" + coverDownload.error);
        }
        else
        {
			Texture2D onlineTexture = coverDownload.texture;

            if (onlineTexture == null)
				Debug.Log("imagen vacia");

            tk2dSpriteCollectionSize sz2 = tk2dSpriteCollectionSize.ForTk2dCamera();
            // Find is repeated until no object named SpriteCollection is left, and each match is
            // destroyed before a new collection is generated.
            while (GameObject.Find("SpriteCollection"))
                DestroyImmediate(GameObject.Find("SpriteCollection"));

            spriteData = tk2dRuntime.SpriteCollectionGenerator.CreateFromTexture(onlineTexture, sz2, new Rect(0, 0, onlineTexture.width, onlineTexture.height), new Vector2(onlineTexture.width * 0.5f, onlineTexture.height * 0.5f));
        	
			fondo.SetSprite(spriteData, 0);
		}

        coverDownload.Dispose();
        coverDownload = null;

        Resources.UnloadUnusedAssets();

        if (hsPlist.ContainsKey("prefabsImagen"))
        {
            Dictionary<object, object> hsListadoPrefabsImagenes = (Dictionary<object, object>)hsPlist["prefabsImagen"];
            if (hsListadoPrefabsImagenes.Count > 0)
            {
                // Each entry holds "posicion" and "tamnyo" as "x,y" strings. Keys are cast to
                // string, so a non-string key throws. float.Parse reads the decimal separator of
                // the current culture.
                foreach (string keyPrefab in hsListadoPrefabsImagenes.Keys)
                {
                    Dictionary<object, object> hsPrefabImagenActivo = (Dictionary<object, object>)hsListadoPrefabsImagenes[keyPrefab];

                    GameObject newPrefab = GameObject.Instantiate(anyadirPrefab);
                    newPrefab.transform.position = new Vector2(float.Parse(hsPrefabImagenActivo["posicion"].ToString().Split(',')[0]), float.Parse(hsPrefabImagenActivo["posicion"].ToString().Split(',')[1]));
                    // This size becomes the box that InsertImageScript fits the chosen picture
                    // into.
                    newPrefab.GetComponent<InsertImageScript>().yourSizeInPixels = new Vector2(float.Parse(hsPrefabImagenActivo["tamnyo"].ToString().Split(',')[0]), float.Parse(hsPrefabImagenActivo["tamnyo"].ToString().Split(',')[1]));
                    newPrefab.SetActive(true);
                }
            }
        }

        if (hsPlist.ContainsKey("prefabsTexto"))
        {
            Dictionary<object, object> hsListadoPrefabsTextos = (Dictionary<object, object>)hsPlist["prefabsTexto"];
            if (hsListadoPrefabsTextos.Count > 0)
            {
                foreach (string keyPrefab in hsListadoPrefabsTextos.Keys)
                {
                    Dictionary<object, object> hsPrefabTextoActivo = (Dictionary<object, object>)hsListadoPrefabsTextos[keyPrefab];

                    GameObject newPrefab = GameObject.Instantiate(textoPrefab);
                    newPrefab.transform.position = new Vector2(float.Parse(hsPrefabTextoActivo["posicion"].ToString().Split(',')[0]), float.Parse(hsPrefabTextoActivo["posicion"].ToString().Split(',')[1]));
                    // The same width and height go to the unselected and selected backgrounds and
                    // to the collider, so the tappable area matches what is drawn. The collider
                    // keeps its own depth.
                    newPrefab.GetComponent<tk2dUITextInput>().unSelectedStateGO.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(float.Parse(hsPrefabTextoActivo["tamnyo"].ToString().Split(',')[0]), float.Parse(hsPrefabTextoActivo["tamnyo"].ToString().Split(',')[1]));
                    newPrefab.GetComponent<tk2dUITextInput>().selectedStateGO.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(float.Parse(hsPrefabTextoActivo["tamnyo"].ToString().Split(',')[0]), float.Parse(hsPrefabTextoActivo["tamnyo"].ToString().Split(',')[1]));
                    newPrefab.SetActive(true);
                    newPrefab.GetComponent<BoxCollider>().size = new Vector3(float.Parse(hsPrefabTextoActivo["tamnyo"].ToString().Split(',')[0]), float.Parse(hsPrefabTextoActivo["tamnyo"].ToString().Split(',')[1]), newPrefab.GetComponent<BoxCollider>().size.z);
                }
            }
        }
	}

	/// <summary>
	/// goToMainView and atrasFicha both load VisorFichasScene.
	/// </summary>
	void goToMainView()
	{		
		Application.LoadLevel("VisorFichasScene");
	}
	
	void showInfoBox(){
		info.gameObject.SetActive(true);
		info.showInfoBox(); 
	}
	
	void atrasFicha(){	
		Application.LoadLevel("VisorFichasScene");
	}
	
	void hideInfoBox()
	{
		// hide is a coroutine on the info box, so it is started here rather than called.
		StartCoroutine(info.hide());
	}

	void showExitoSplash() {
		exito.SetActive(true);
	}
}
