/*
 * Lazily created singleton component that loads an AssetBundle from a file path. Instance creates
 * a host GameObject on first use, and the constructor registers it. The callback runs one frame
 * later and always fires, receiving null when loading failed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AssetsManager : MonoBehaviour {
    private static AssetsManager instance;

    public AssetsManager() {
        if (instance != null) { Debug.LogError("Cannot have two instances of singleton. Self destruction in 3..."); return; }
        instance = this;
    }

    public static AssetsManager Instance { get { if (instance == null) new GameObject("AssetsManager").AddComponent<AssetsManager>(); return instance; } }

    public IEnumerator loadAssetBundle(string path, System.Action<AssetBundle> assetBundle) {
        AssetBundle resultBundle = AssetBundle.LoadFromFile(path);
        yield return null;
        if (resultBundle == null) {
            Debug.Log("***ATENCION!!! Error cargando el AssetBundle. Ruta: " + path);
        }
        assetBundle(resultBundle);
    }
}
