using System.Collections.Generic;

/// <summary>
/// An element that is dragged; ListContainersIds names the containers where it is right.
/// </summary>
public class ElementDraggable : Element {

	public List<string> ListContainersIds { get; set; } = new List<string>();
}
