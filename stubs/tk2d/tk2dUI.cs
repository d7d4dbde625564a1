// Stand-in for 2D Toolkit's UI items and cameras. A press is the host calling the script's handler
// (or raising these events), as the toolkit would on a touch.
using System;
using UnityEngine;

public class tk2dUIBaseItemControl : MonoBehaviour
{
}

public class tk2dUIItem : MonoBehaviour
{
	public event Action OnDown;
	public event Action OnRelease;

	/// <summary>What the toolkit does when the item is pressed and when it is let go.</summary>
	public void Press()
	{
		if (OnDown != null)
			OnDown();
	}

	public void Release()
	{
		if (OnRelease != null)
			OnRelease();
	}
}

/// <summary>Dragging follows the touch in the toolkit; here the host moves the object.</summary>
public class tk2dUIDragItem : tk2dUIBaseItemControl
{
	public void ButtonDown()
	{
	}
}

public class tk2dUITextInput : MonoBehaviour
{
	public GameObject selectedStateGO;
	public GameObject unSelectedStateGO;
}

public class tk2dCamera : MonoBehaviour
{
	public static tk2dCamera Instance
	{
		get
		{
			var found = UnityEngine.Object.FindObjectsOfType(typeof(tk2dCamera));
			return found.Length > 0 ? (tk2dCamera)found[0] : null;
		}
	}
}

public class tk2dCameraAnchor : MonoBehaviour
{
	public Camera AnchorCamera { get; set; }

	public Vector2 AnchorOffsetPixels { get; set; }
}
