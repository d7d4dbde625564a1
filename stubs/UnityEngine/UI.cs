// Stand-in for the engine's UnityEngine.UI: the values the widgets hold, nothing drawn.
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

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }

		/// <summary>
		/// Empty here, while Unity's resizes the image to its sprite's pixel size.
		/// </summary>
		public void SetNativeSize()
		{
		}
	}

	public class RawImage : Graphic
	{
		public Texture texture { get; set; }
	}

	public class Slider : MonoBehaviour
	{
		public float value { get; set; }
	}

	public class Selectable : MonoBehaviour
	{
		public Image image { get; set; }
	}

	public class Button : Selectable
	{
	}

	public class InputField : Selectable
	{
		public string text { get; set; } = "";
	}

	public class ScrollRect : MonoBehaviour
	{
		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;
	}
}
