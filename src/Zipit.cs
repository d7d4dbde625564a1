using System.IO;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// Unpacks a zip file into a folder, through SharpZipLib.
/// </summary>
public static class Zipit {

	/// <summary>
	/// Extracts every entry into outFolder, making the folders it needs; an empty password means none.
	/// </summary>
	public static void ExtractZipFile(string archiveFilenameIn, string password, string outFolder)
	{
		FastZip fastZip = new FastZip();
		if (!string.IsNullOrEmpty(password)) {
			fastZip.Password = password;
		}
		Directory.CreateDirectory(outFolder);
		fastZip.ExtractZip(archiveFilenameIn, outFolder, null);
	}
}
