// Stand-in for the engine's UnityEngine.UI text: a colour and a string, nothing drawn.
namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color { get; set; } = Color.white;
	}

	public class Text : Graphic
	{
		public string text { get; set; }

		public int fontSize { get; set; }
	}
}
