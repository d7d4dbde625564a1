using System.Collections.Generic;

/// <summary>
/// A goal of the page: the touchables that meet it, and a solution word by language.
/// </summary>
public class ElementObjective : Element {

	public List<string> ListTouchablesIds { get; set; } = new List<string>();

	public Dictionary<object, object> DictSolution { get; set; } = new Dictionary<object, object>();

	/// <summary>
	/// The solution for the active language; empty when there is none.
	/// </summary>
	public string getLocalizedSolution()
	{
		return forLanguage(DictSolution, GameState.Instance.ActiveUserLanguaje);
	}
}
