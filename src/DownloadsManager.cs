using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the book pack downloads under way. Each download is a Download component on the
/// manager's object, which outlives scene loads.
/// </summary>
public class DownloadsManager : MonoBehaviour {

	private static DownloadsManager instance;

	private List<Download> listDownloads = new List<Download>();

	public static DownloadsManager Instance {
		get {
			if (instance == null) {
				GameObject go = new GameObject("DownloadsManager");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<DownloadsManager>();
			}
			return instance;
		}
	}

	/// <summary>
	/// Makes a Download for the pack and starts it.
	/// </summary>
	public void StartNewDownload(ItemDescargableScript pack)
	{
		Download download = gameObject.AddComponent<Download>();
		download.pack = pack;
		download.startDownload();
	}

	public void AddItem(Download download)
	{
		if (!listDownloads.Contains(download)) {
			listDownloads.Add(download);
		}
	}

	/// <summary>
	/// Forgets the download and stops it; null is ignored.
	/// </summary>
	public void RemoveItem(Download download)
	{
		if (download == null) {
			return;
		}
		listDownloads.Remove(download);
		Destroy(download);
	}

	/// <summary>
	/// The download under way for the pack's book, or null.
	/// </summary>
	public Download isDownloadingPack(ItemDescargableScript pack)
	{
		listDownloads.RemoveAll(d => d == null);
		foreach (Download download in listDownloads) {
			if (download.pack != null && download.pack.Cuaderno == pack.Cuaderno && !download.downloaded) {
				return download;
			}
		}
		return null;
	}
}
