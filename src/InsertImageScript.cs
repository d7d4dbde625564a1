/*
 * Loads a picture from a local file path, turns it into a one-sprite runtime collection and shows
 * it on the imagen sprite, scaled to fit the yourSizeInPixels box. closeBrowser starts the
 * drawPhoto coroutine, which loads the picture, fits it and activates it.
 */
using System.Collections;
using System.Collections.Generic;//Importamos para poder utilizar listas

using UnityEngine;


public class InsertImageScript : MonoBehaviour {

    public tk2dSprite       imagen;
    /// <summary>
    /// Box the picture must fit inside. MIsImagenesActivityScript sets it from the plist "tamnyo"
    /// value before it activates the prefab.
    /// </summary>
    public Vector2          yourSizeInPixels;

    private tk2dSpriteCollectionData spriteData; //Datos del collection Sprite

    
    void openImageDialog()
    {
        
    }

    void closeBrowser(string path)
    {
        StartCoroutine(drawPhoto(path));
    }

    IEnumerator drawPhoto(string directoryPath) {
		
        string pathLocal = "file://" + directoryPath;
        Debug.Log("pathLocal: " + pathLocal);

        WWW coverDownload = new WWW(pathLocal);
        yield return coverDownload;
        if (coverDownload.error != null) {
            Debug.Log("URL ERROR*********" + coverDownload.error);
        } else {
            Texture2D onlineTexture = coverDownload.texture;

            if (onlineTexture == null)
                Debug.Log("imagen vacia");

            tk2dSpriteCollectionSize sz2 = tk2dSpriteCollectionSize.ForTk2dCamera();
            spriteData = tk2dRuntime.SpriteCollectionGenerator.CreateFromTexture(onlineTexture, sz2, new Rect(0, 0, onlineTexture.width, onlineTexture.height), new Vector2(onlineTexture.width * 0.5f, onlineTexture.height * 0.5f));
            
            imagen.SetSprite(spriteData, 0);
            // Scale is reset to 1 first, so the bounds read below are the sprite's native size and
            // not a size left over from an earlier picture.
            imagen.scale = new Vector3(1f, 1f, 1f);

            Vector3 nativeSize = imagen.CurrentSprite.GetUntrimmedBounds().size;
			Vector2 scaleFinal;

            // Uses the smaller of the two ratios, so the whole picture fits and keeps its aspect.
            // A 400x100 sprite in a 200x100 box gives ratios 0.5 and 1, so both axes scale by 0.5
            // and the picture ends up 200x50.
            if (yourSizeInPixels.x / nativeSize.x < yourSizeInPixels.y / nativeSize.y) {
                scaleFinal = new Vector2(yourSizeInPixels.x / nativeSize.x, yourSizeInPixels.x / nativeSize.x);
            } else {
                scaleFinal = new Vector2(yourSizeInPixels.y / nativeSize.y, yourSizeInPixels.y / nativeSize.y);
            }
            
			Debug.Log("scaleFinal: " + scaleFinal.x + ", " + scaleFinal.y + ".... yourSizeInPixels: " + yourSizeInPixels.x + ", " + yourSizeInPixels.y + ", nativeSize: " + nativeSize.x + ", " + nativeSize.y);
			imagen.scale = new Vector3(scaleFinal.x, scaleFinal.y, 1f); 

            imagen.gameObject.SetActive(true);

        }

        coverDownload.Dispose();
        coverDownload = null;

        Resources.UnloadUnusedAssets();
        yield return 0;

    }
}
