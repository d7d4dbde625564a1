/*
 * Picks a pair of ISBN strings by substring match on the active language code. ES_ES is tested
 * first, then VAL, then EN, and any other code returns null.
 */
using UnityEngine;

public class IdentificadoresAppScript : MonoBehaviour
{
	
	public static string[] getIsbns()
	{
		if (GameState.Instance.ActiveUserLanguaje.Contains ("ES_ES")) {
			return new string[]{"9788417588083","9999999999999"};
		} else if (GameState.Instance.ActiveUserLanguaje.Contains ("VAL")) {
			// Both branches need VAL; the extra ES test chooses between them.
			if (GameState.Instance.ActiveUserLanguaje.Contains ("ES")) {
				return new string[]{"9788417588038","9788417588045"};
			}
			return new string[]{"9788417588014","9788417588021"};
		} else if (GameState.Instance.ActiveUserLanguaje.Contains ("EN")) {
			return new string[]{"9788417588052","9788417588069"};
		} 
		return null;
	}
}
