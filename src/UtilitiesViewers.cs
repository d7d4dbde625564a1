using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

/// <summary>
/// Helpers of the exercise viewers: the design resolution, file names, colours, and the card files
/// of a notebook.
/// </summary>
public static class UtilitiesViewers {

	/// <summary>
	/// The file in each card folder that describes the card, its pages and their elements.
	/// </summary>
	public const string kCardFileName = "card.plist";

	public static string stringWithoutExtension(string fileName)
	{
		if (fileName == null || fileName.LastIndexOf('.') < 0) {
			return fileName ?? string.Empty;
		}
		return fileName.Substring(0, fileName.LastIndexOf('.'));
	}

	public static float getDesignResolutionWidth()
	{
		return 1024f;
	}

	public static float getDesignResolutionHeight()
	{
		return 768f;
	}

	/// <summary>
	/// The language part of the active language code: "ES" for ES_ES and ES_VAL, "VAL", "EN".
	/// </summary>
	public static string getDefaultLanguage()
	{
		return GameState.Instance.ActiveUserLanguaje.Split('_')[0];
	}

	public static string getPersistentDataPath()
	{
		return Application.persistentDataPath;
	}

	/// <summary>
	/// "RRGGBB" or "RRGGBBAA", with or without a leading '#'.
	/// </summary>
	public static Color hexToColor(string hex)
	{
		hex = hex.TrimStart('#');
		byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
		byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
		byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
		byte a = hex.Length >= 8 ? byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber) : (byte)255;
		return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
	}

	/// <summary>
	/// The texture of the sprite's current image.
	/// </summary>
	public static Texture2D getTexture2D(tk2dBaseSprite sprite)
	{
		tk2dSpriteDefinition definition = sprite.CurrentSprite;
		if (definition != null && definition.texture is Texture2D) {
			return (Texture2D)definition.texture;
		}
		Bounds bounds = sprite.GetUntrimmedBounds();
		return new Texture2D((int)bounds.size.x, (int)bounds.size.y);
	}

	/// <summary>
	/// Every card of the notebook: each folder in the notebook's folder that holds a card file, in
	/// name order, with the card's own values from that file.
	/// </summary>
	public static List<Card> getCardsForWorkBook(Notebook notebook)
	{
		List<Card> cards = new List<Card>();
		if (!Directory.Exists(notebook.FolderLocation)) {
			return cards;
		}
		string[] folders = Directory.GetDirectories(notebook.FolderLocation);
		Array.Sort(folders, StringComparer.Ordinal);
		foreach (string folder in folders) {
			if (File.Exists(Path.Combine(folder, kCardFileName))) {
				cards.Add(readCard(folder));
			}
		}
		return cards;
	}

	/// <summary>
	/// The card of a card folder, filled from its card file (the pages are read by the viewer).
	/// </summary>
	public static Card readCard(string folder)
	{
		Card card = new Card();
		fill(card, new PList(Path.Combine(folder, kCardFileName)));
		card.FolderName = Path.GetFileName(folder);
		card.FolderLocation = folder;
		return card;
	}

	/// <summary>
	/// Sets each public property of the target named by a key of the dictionary; keys that name no
	/// property are skipped. Nested dictionaries fill Element properties; colours are hex strings.
	/// </summary>
	public static void fill(object target, IDictionary values)
	{
		foreach (DictionaryEntry entry in values) {
			PropertyInfo property = target.GetType().GetProperty(entry.Key.ToString());
			if (property == null || !property.CanWrite || entry.Value == null) {
				continue;
			}
			property.SetValue(target, convert(entry.Value, property.PropertyType));
		}
	}

	static object convert(object value, Type type)
	{
		if (type.IsInstanceOfType(value)) {
			return value;
		}
		if (type == typeof(string)) {
			return value.ToString();
		}
		if (type == typeof(Color)) {
			return hexToColor(value.ToString());
		}
		if (type == typeof(List<string>)) {
			List<string> list = new List<string>();
			foreach (object item in (IEnumerable)value) {
				list.Add(item.ToString());
			}
			return list;
		}
		if (typeof(Element).IsAssignableFrom(type)) {
			Element element = (Element)Activator.CreateInstance(type);
			fill(element, (IDictionary)value);
			return element;
		}
		if (type == typeof(bool) && value is string) {
			string text = ((string)value).ToUpper();
			return text == "YES" || text == "TRUE" || text == "1";
		}
		return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
	}
}
