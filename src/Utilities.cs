using System.Collections.Generic;
using System.IO;

/// <summary>
/// Localized texts, read once from Textos.tsv (one line a key, one column a language code) and looked
/// up for GameState's language. A demo book's code ends in "_DEMO", which is dropped; a code with no
/// column, such as "undefined" before a version is chosen, reads the ES_ES column.
/// </summary>
public static class Utilities
{
	private static Dictionary<string, Dictionary<string, string>> textos;

	public static string getLocalizedMessage(string key)
	{
		if (textos == null) {
			textos = leerTextos();
		}
		string idioma = GameState.Instance.ActiveUserLanguaje.Replace("_DEMO", string.Empty);
		Dictionary<string, string> porIdioma;
		if (!textos.TryGetValue(key, out porIdioma)) {
			return key;
		}
		string texto;
		return porIdioma.TryGetValue(idioma, out texto) ? texto : porIdioma["ES_ES"];
	}

	private static Dictionary<string, Dictionary<string, string>> leerTextos()
	{
		var result = new Dictionary<string, Dictionary<string, string>>();
		using (var reader = new StreamReader(typeof(Utilities).Assembly.GetManifestResourceStream("Textos.tsv"))) {
			string[] idiomas = reader.ReadLine().Split('\t');
			string line;
			while ((line = reader.ReadLine()) != null) {
				string[] campos = line.Split('\t');
				var porIdioma = new Dictionary<string, string>();
				for (int i = 1; i < campos.Length; i++) {
					porIdioma[idiomas[i]] = campos[i];
				}
				result[campos[0]] = porIdioma;
			}
		}
		return result;
	}
}
