/*
 * Downloads a notebook archive from a pack's URL, saves it as a zip under the persistent data
 * path, checks that every entry would extract inside the notebook's folder, extracts it, then
 * fetches a version number and records the notebook as downloaded through DBManager. startDownload
 * begins the coroutine, Update copies the request's progress into DownloadProgress for polling,
 * and the component destroys itself when it finishes, whether it succeeded or failed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

public class Download : MonoBehaviour {
	
	public WWW fileDownload;
	public float DownloadProgress;
	public bool downloading;
	public bool downloaded;
	public bool downloadError;
	public bool unziped;

	public ItemDescargableScript pack;

	private int numFiles = 1;
	private int currentIndexFileDownloading = -1;

	private int[] progress = new int[1];
	private int[] progress2 = new int[1];

	private void Update(){
		if (downloading) {
			DownloadProgress = fileDownload.progress;
		}

		// Any failure, whether flagged by the coroutine or reported by the request, pins
		// DownloadProgress at -1 on every frame and overrides the progress copied just above.
		if (downloadError || fileDownload.error != null) {
			DownloadProgress = -1;
			Debug.Log ("error de descarga update");
		}
	}

	public void startDownload() {
		StartCoroutine(beginDownload());
		// Marks the object to survive scene loads, so the coroutine can finish after the scene
		// changes.
		DontDestroyOnLoad (this);
	}

	IEnumerator beginDownload()
	{
		downloading = true;
		Debug.Log ("Empezamos la descarga de los cuadernos: " + pack.Cuaderno);
		currentIndexFileDownloading++;
		Debug.Log("DESCARGANDO FICHERO :"+ pack.Url);

		fileDownload = new WWW(pack.Url);
		Debug.Log ("AÑADO A LA PILA");
		DownloadsManager.Instance.AddItem (this);
		Debug.Log("ESPERANDO LA DESCARGA");
		yield return fileDownload;
		Debug.Log("DESCARGADO");
		if( fileDownload.error != null ) {
			Debug.Log( "*********ERROR AL DESCARGAR ===============================> "+fileDownload.error.ToString() );
			downloading = false;
			downloadError = true;
			// A failed request is treated as lost connectivity in the shared game state.
			GameState.Instance.HasInternet = false;
		} else {
			Debug.Log("FICHERO DESCARGADO DESDE :"+ pack.Url);
			//recuperamos la ruta de guardado
			string savePath = Application.persistentDataPath + "/";
			//en savePath guardamos el zip momentaneamente
			string fileOrigin = Path.Combine(savePath, pack.Cuaderno + ".zip");
			FileStream cache = new FileStream(fileOrigin,FileMode.Create);
			cache.Write(fileDownload.bytes,0,fileDownload.bytes.Length);
			cache.Close();
			Debug.Log("Cache saved: "+fileOrigin);
			//en fileDest guardamos el archivo ya descomprimido
			string fileDest = Application.persistentDataPath + "/" + pack.Cuaderno;

			// The archive is checked before anything is extracted; if any entry escapes, the zip
			// is deleted and the download ends marked both downloaded and in error.
			if (!entriesStayInside(fileOrigin, fileDest)) {
				Debug.Log("*********ERROR AL DESCOMPRIMIR ===============================> " + fileOrigin);
				File.Delete (fileOrigin);
				downloadError = true;
				downloaded = true;
				downloading = false;
				Destroy (this);
				yield break;
			}

			Zipit.ExtractZipFile(fileOrigin, string.Empty, fileDest);
			File.Delete (fileOrigin);
			unziped = true;

			String response = String.Empty;
			WWW wwwVersion = new WWW( "https://books.example/Lantatra/" + GameState.Instance.ActiveUserLanguaje + "/Book" + GameState.Instance.ActiveUserAge + ".json");
			yield return wwwVersion;

			DBManager dbaux = new DBManager ();
			// A failed version request does not fail the download; the version simply falls back
			// to 0.
			if (wwwVersion.error == null) {
				response = wwwVersion.text;
			} else {
				response = "0";
			}

			Debug.Log ("@@@@@@@@@@@@@@@@@@@@@@@@@  VERSION DEL DESCARGADO  " + response + ", pack.Cuaderno: " + pack.Cuaderno);
			// A body that is not a plain integer is stored as version 0, as a failed request is.
			int version;
			int.TryParse(response, out version);
			dbaux.cuadernoDescargado(pack.Cuaderno,version);
		}
		downloaded = true;
		downloading = false;
		Destroy (this);
		yield return 0;
	}

	void OnDestroy() {
	}

	/// <summary>
	/// Returns false as soon as one entry resolves outside destDir. The root gets exactly one
	/// trailing separator, so a sibling such as Book10 cannot pass as being inside Book1. For
	/// destDir /data/Book1, entry a/b.png resolves to /data/Book1/a/b.png and passes, while
	/// ../Book2/x resolves to /data/Book2/x and fails. The second test admits an entry that
	/// resolves to the folder itself.
	/// </summary>
	private static bool entriesStayInside(string zipPath, string destDir) {
		string root = Path.GetFullPath(destDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
		ZipFile zipFile = new ZipFile(zipPath);
		try {
			foreach (ZipEntry entry in zipFile) {
				string target = Path.GetFullPath(Path.Combine(root, entry.Name));
				if (!target.StartsWith(root, StringComparison.Ordinal) && !(target + Path.DirectorySeparatorChar).Equals(root, StringComparison.Ordinal)) {
					return false;
				}
			}
		} finally {
			// Closing in finally releases the archive even when the loop returns early, before the
			// caller deletes the file.
			zipFile.Close();
		}
		return true;
	}

}
