using System.Collections.Generic;

/// <summary>
/// A cell of a maze's matrix, read from its dictionary in the card file.
/// </summary>
public class ElementMatrixCell : Element {

	/// <summary>The cell's name in the page's strokes.</summary>
	public string Id { get; set; } = string.Empty;

	public ElementMatrixCell(Dictionary<object, object> dic)
	{
		UtilitiesViewers.fill(this, dic);
	}
}
