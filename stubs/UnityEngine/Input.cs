// Stand-in for the engine's Input: the pointer and touches as the host sets them (Input.Set...).
namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		public static Vector3 mousePosition { get; set; }

		public static Touch[] touches { get; set; } = new Touch[0];

		public static int touchCount
		{
			get { return touches.Length; }
		}

		/// <summary>The buttons held, pressed this frame and released this frame, as the host sets them.</summary>
		public static bool held, down, up;

		internal static void Reset()
		{
			mousePosition = new Vector3(0f, 0f, 0f);
			touches = new Touch[0];
			held = down = up = false;
		}

		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
	}
}
