/// <summary>
/// A slot that ordered pieces move to.
/// </summary>
public class ElementPosition : Element {
}
