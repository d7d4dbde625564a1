/// <summary>
/// A cell behind other elements (memory cards, hangman letters): its image and position.
/// </summary>
public class ElementCelda : Element {
}
