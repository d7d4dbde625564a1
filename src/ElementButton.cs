using UnityEngine;

/// <summary>
/// A button of the page: its action ("Paint" with a colour, "Forward" to the next page) and value.
/// </summary>
public class ElementButton : Element {

	public string Action { get; set; } = string.Empty;

	public string ActionValue { get; set; } = string.Empty;

	public Color Color { get; set; } = Color.white;
}
