using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Data of one element of a card page, read from the card file: its position, image, label and
/// sounds. Labels and sounds are keyed by upper-case language code.
/// </summary>
public class Element {

	protected float posInitialX;

	public float PosInitialX {
		get {
			return posInitialX;
		}
		set {
			posInitialX = value;
		}
	}

	public float PosInitialY { get; set; }

	public int PosInitialZ { get; set; }

	public float PosFinalX { get; set; }

	public float PosFinalY { get; set; }

	public int PosFinalZ { get; set; }

	public string ImageName { get; set; } = string.Empty;

	public string ImageSustitucionName { get; set; } = string.Empty;

	public string LabelAlign { get; set; } = string.Empty;

	public string LabelPosition { get; set; } = string.Empty;

	public Dictionary<object, object> Label { get; set; }

	public Dictionary<object, object> DictSound { get; set; } = new Dictionary<object, object>();

	public Dictionary<object, object> AutoSound { get; set; } = new Dictionary<object, object>();

	public Dictionary<object, object> SuccessSound { get; set; } = new Dictionary<object, object>();

	public string getLabelForLanguage(string language)
	{
		return forLanguage(Label, language);
	}

	public string getSoundForLanguage(string language)
	{
		return forLanguage(DictSound, language);
	}

	public string getAutoSoundForLanguage(string language)
	{
		return forLanguage(AutoSound, language);
	}

	/// <summary>
	/// The entry for the upper-cased language code, or an empty string when there is none.
	/// </summary>
	protected static string forLanguage(Dictionary<object, object> dict, string language)
	{
		if (dict != null && dict.ContainsKey(language.ToUpper())) {
			return dict[language.ToUpper()].ToString();
		}
		return string.Empty;
	}
}
