using System.Collections.Generic;

/// <summary>
/// A cell of a maze's matrix, read from its dictionary in the card file.
/// </summary>
public class ElementMatrixCell : Element {

	public ElementMatrixCell(Dictionary<object, object> dic)
	{
		UtilitiesViewers.fill(this, dic);
	}
}
