// Stand-in for the painting component that the paint menu drives through SendMessage, a renderer
// that is not rebuilt: it records the messages it was told and the tool, colour and tip they set,
// and when the drawing changes (a stroke the host makes with Paint, or a reset) it hands the
// drawing's texture back to the menu's UpdateTile, as tile 0.
using System.Collections.Generic;
using UnityEngine;

public class Painter : MonoBehaviour
{
	/// <summary>The object whose scripts get UpdateTile: the paint menu.</summary>
	public GameObject menu;

	public readonly List<string> Messages = new List<string>();

	public string Tool { get; private set; } = "None";
	public string Tip { get; private set; } = "Small";
	public Color Color { get; private set; } = new Color(0f, 0f, 0f, 1f);
	public bool Platform2x { get; private set; }
	public int Strokes { get; private set; }

	void Record(string message, string tool = null, string tip = null)
	{
		Messages.Add(message);
		if (tool != null)
			Tool = tool;
		if (tip != null)
			Tip = tip;
	}

	public void SelectBrush() { Record("SelectBrush", "Brush"); }
	public void SelectPencil() { Record("SelectPencil", "Pencil"); }
	public void SelectNone() { Record("SelectNone", "None"); }
	public void SelectSmallTip() { Record("SelectSmallTip", null, "Small"); }
	public void SelectBigTip() { Record("SelectBigTip", null, "Big"); }
	public void SelectSmallPencil() { Record("SelectSmallPencil", "Pencil", "Small"); }
	public void SelectBigPencil() { Record("SelectBigPencil", "Pencil", "Big"); }
	public void SelectSmallWax() { Record("SelectSmallWax", "Wax", "Small"); }
	public void SelectBigWax() { Record("SelectBigWax", "Wax", "Big"); }
	public void SelectSmallEraser() { Record("SelectSmallEraser", "Eraser", "Small"); }
	public void SelectBigEraser() { Record("SelectBigEraser", "Eraser", "Big"); }
	public void ShowDraw() { Record("ShowDraw"); }
	public void setPlatform2x() { Record("setPlatform2x"); Platform2x = true; }

	public void SetColor(Color color)
	{
		Record("SetColor");
		Color = color;
	}

	/// <summary>A blank drawing again.</summary>
	public void ResetBackground()
	{
		Record("ResetBackground");
		Strokes = 0;
		SendTile();
	}

	/// <summary>A stroke with the current tool; nothing is drawn with no tool chosen.</summary>
	public void Paint(Vector2 from, Vector2 to)
	{
		if (Tool == "None")
			return;
		Strokes++;
		SendTile();
	}

	void SendTile()
	{
		if (menu != null)
			menu.SendMessage("UpdateTile", new object[] { 0, new Texture2D(Screen.width, Screen.height) { name = "drawing" } });
	}
}
