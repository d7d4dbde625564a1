/// <summary>
/// A place that draggables are dropped on; draggables name it by its id.
/// </summary>
public class ElementContainer : Element {

	public string Id { get; set; } = string.Empty;
}
