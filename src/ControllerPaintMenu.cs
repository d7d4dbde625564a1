/*
 * Runs the paint screen's menus: a bottom menu bar that slides up and down, the tool panels it
 * opens (the rotu, pencil, wax, eraser, sticker and background panels), the small active-tool icon
 * shown while drawing, and the texture tiles that display the drawing. Button handlers and the
 * colour and tip selectors first close every panel through hideAll and then open one panel or hide
 * the whole menu, while sending command strings to the Painter object with SendMessage. Per-panel
 * visibility flags make each show or hide run only once. lastTool remembers which colour panel to
 * reopen when the menu comes back, and the static puntaFina tip choice is shared by the rotu,
 * pencil and wax panels. UpdateTile builds or refreshes a runtime sprite collection per tile from
 * a texture it is sent.
 */
using System.Collections;
using UnityEngine;


public class ControllerPaintMenu : MonoBehaviour
{

	/// <summary>
	/// Receives every tool command as a SendMessage string, so a method name that the Painter's
	/// components do not define fails at run time rather than at compile time.
	/// </summary>
	public GameObject Painter;
	public GameObject go_Menu;
	
	public GameObject go_RotuMenu;
	public GameObject go_PencilMenu;
	public GameObject go_WaxMenu;
	public GameObject go_StickerMenu;
	/// <summary>
	/// Scroll areas switched on and off together with the sticker and background panels, so their
	/// content is active only while that panel is open.
	/// </summary>
	public GameObject stickersScroll;
	public GameObject backgroundsScroll;
	public GameObject go_BgMenu;
	public GameObject go_EraserMenu;
	/// <summary>
	/// Icon shown while the menu is down. Its children are the ActiveRotu, ActiveEraser,
	/// ActivePencil, ActiveWax and Lapiz icons, and exactly one of them is turned on after a tool
	/// is picked.
	/// </summary>
	public GameObject go_ActiveTool;
	/// <summary>
	/// Slides with the menu bar: to y 688 when the menu opens and to y 800 when it closes.
	/// </summary>
	public GameObject snapButton;
	
	/// <summary>
	/// Sprites that display the drawing. The first NUMTILES entries get a collider in Start and a
	/// texture in UpdateTile, so the array must hold at least that many.
	/// </summary>
	public tk2dSprite[] drawTiles;
	
	private Camera viewCamera;
	public GameObject SheetController;
	private ViewerController viewerController;
	
	/// <summary>
	/// Open or closed state of each panel. A show runs its body only when the flag is false and a
	/// hide only when it is true, so repeated calls do nothing.
	/// </summary>
	private bool visibleRotu;
	private bool visiblePencils;
	private bool visibleWaxs;
	private bool visibleSticker;
	private bool visibleBg;
	private bool visibleEraser;
	
	/// <summary>
	/// True while the menu bar is raised. moveUpMenu and hideMenu check it so that the bar is never
	/// tweened twice toward the same place.
	/// </summary>
	private bool visibleMenu;
	/// <summary>
	/// Number of tiles used for the arrays, the Start loop and the clear loop. With 1, only tile
	/// index 0 is valid for UpdateTile.
	/// </summary>
	private int NUMTILES = 1;
	/// <summary>
	/// Colour panel to reopen when the menu comes back up: 1, 2 or 3 as set by the colour
	/// selectors, and 0 otherwise (see moveUpMenu).
	/// </summary>
	private int lastTool;
	
	/// <summary>
	/// Static, so one tip choice is shared by the rotu, pencil and wax panels and by every
	/// instance. A tip picked in one panel is highlighted in the others when they open, and it is
	/// sent with the next colour choice.
	/// </summary>
	static bool puntaFina = true;
	
	/// <summary>
	/// Tween duration in seconds for every slide, also used as the wait in moveUpMenu. takeSnapShot
	/// briefly sets it to 0.
	/// </summary>
	public float Menu_speed;
	
	tk2dSpriteCollectionData spriteData;
	tk2dSpriteCollectionData spriteData2;
	/// <summary>
	/// One generated sprite collection per tile. A null entry means that UpdateTile builds a new
	/// collection, and a non-null entry means that only its texture is swapped.
	/// </summary>
	tk2dSpriteCollectionData[] spriteDataArray;
	
	/// <summary>
	/// Allocates in Awake, so the array exists before any Start runs and an UpdateTile message sent
	/// from another component's Start finds it ready.
	/// </summary>
	void Awake()
	{
		spriteDataArray = new tk2dSpriteCollectionData[NUMTILES];
	}
	
	
	// Use this for initialization
	void Start ()
	{
		// All panels and the menu start closed. Scene placement must match this, because the first
		// show or hide trusts these flags rather than the actual positions.
		visibleMenu = false;
		visibleBg = false;
		visibleEraser = false;
		visibleRotu = false;
		visibleSticker = false;
		
		// viewerController stays null when no SheetController is assigned.
		if (SheetController)
		{
			viewerController = SheetController.GetComponent<ViewerController>();
		}
		
		float scaleX = 1;
		float scaleY = 1;
		
		float positionAdjust = (Screen.width - UtilitiesViewers.getDesignResolutionWidth()) * 0.5f;
		
		// For each tile, adds a BoxCollider so the tile can take raycast input, then resets its
		// scale to 1.
		for(int i = 0; i< NUMTILES; i++)
		{
			tk2dSprite sprite = drawTiles[i];
			
			Debug.Log(Screen.height + " POSICION TILE " + (i+1) + ": "+ drawTiles[i].transform.position);
			
			BoxCollider bc = drawTiles[i].gameObject.AddComponent<BoxCollider>();
			Vector3 bcSize = bc.extents;
			// Extents are half sizes, so a z of 0.2 gives the collider a depth of 0.4 around the
			// tile. The x and y extents keep the values that AddComponent fitted to the sprite.
			bcSize.z = 0.2f;
			bc.extents = bcSize;
			drawTiles[i].scale = new Vector3(scaleX, scaleY, 1f);
		}
		
		// Requires a tk2dCamera instance in the scene, because the Instance property is read
		// before the null check on the camera.
		viewCamera = tk2dCamera.Instance.GetComponent<Camera>();
		if (viewCamera == null)
		Debug.Log("No hay camara.");
		
		Debug.Log("**************************************** current Platform "+ tk2dSystem.CurrentPlatform);
		
		// Only the "2x" tk2d platform sends setPlatform2x to the Painter. Any other platform sends
		// nothing.
		if(tk2dSystem.CurrentPlatform == "2x")
		{
			Debug.Log("llamamos al setPlatform");
			Painter.SendMessage("setPlatform2x");
		}
		
	}
	
	/// <summary>
	/// hideAll is started first, and each hide runs synchronously up to its first yield, so all
	/// flags are cleared before showRotus checks visibleRotu. Clicking the open panel's own button
	/// therefore closes it and opens it again. The other panel buttons work the same way.
	/// </summary>
	public void Click_btnRotu()
	{
		StartCoroutine(hideAll());
		StartCoroutine(showRotus());
	}
	
	public void Click_btnPencil()
	{
		StartCoroutine( hideAll());
		StartCoroutine(showPencils());
	}
	
	public void Click_btnWax()
	{
		StartCoroutine( hideAll());
		StartCoroutine(showWaxs());
	}
	
	public void Click_btnEraser()
	{
		
		StartCoroutine( hideAll());
		StartCoroutine(showErasers());
	}
	
	/// <summary>
	/// Stickers and backgrounds clear lastTool, so raising the menu again afterwards reopens no
	/// colour panel. The rotu, pencil, wax and eraser buttons leave lastTool unchanged.
	/// </summary>
	public void Click_btnSticker()
	{
		lastTool = 0;
		StartCoroutine( hideAll());
		StartCoroutine(showStickers());
	}
	
	public void Click_btnBg()
	{
		lastTool = 0;
		StartCoroutine( hideAll());
		StartCoroutine(showBg());
	}
	
	/// <summary>
	/// Swaps the active-tool icon for the menu. moveUpMenu may then reopen the last colour panel.
	/// </summary>
	public void Click_activeTool()
	{
		go_ActiveTool.SetActive(false);
		showMenu();
	}
	
	/// <summary>
	/// Turns off all five tool icons. Each caller then turns on just the one that matches the
	/// chosen tool, so two icons never show at once.
	/// </summary>
	public void hideAllActiveTools()
	{
		Debug.Log("Hide all active tool");
		
		Transform child;
		
		child = go_ActiveTool.transform.FindChild("ActiveRotu");
		child.gameObject.SetActive(false);
		child = go_ActiveTool.transform.FindChild("ActiveEraser");
		child.gameObject.SetActive(false);
		child = go_ActiveTool.transform.FindChild("ActivePencil");
		child.gameObject.SetActive(false);
		child = go_ActiveTool.transform.FindChild("ActiveWax");
		child.gameObject.SetActive(false);
		child = go_ActiveTool.transform.FindChild("Lapiz");
		child.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Same steps as Click_SmallEraser apart from the message sent to the Painter. The eraser icon
	/// is shown, the panels and the menu are closed, and lastTool becomes 0.
	/// </summary>
	public void Click_BigEraser()
	{		
		lastTool = 0;
		
		hideAllActiveTools();
		
		Transform grandChild;
		grandChild = go_ActiveTool.transform.FindChild("ActiveEraser");
		grandChild.gameObject.SetActive(true);
		go_ActiveTool.SetActive(true);
		StartCoroutine( hideAll());
		StartCoroutine( hideMenu());
		Painter.SendMessage("SelectBigEraser");
	}
	
	
	public void Click_SmallEraser()
	{
		lastTool = 0;
		
		hideAllActiveTools();
		
		Transform grandChild;
		grandChild = go_ActiveTool.transform.FindChild("ActiveEraser");
		grandChild.gameObject.SetActive(true);
		go_ActiveTool.SetActive(true);
		StartCoroutine( hideAll());
		StartCoroutine( hideMenu());
		Painter.SendMessage("SelectSmallEraser");
	}
	
	public void Click_Clear()
	{
		lastTool = 0;
		
		// Nulling each tile's collection makes the next UpdateTile build a new one rather than
		// reuse the old material.
		for(int i = 0; i< NUMTILES; i++)
		{
			spriteDataArray[i] = null;
		}
		
		hideAllActiveTools();
		
		Transform grandChild;
		grandChild = go_ActiveTool.transform.FindChild("ActiveRotu");
		// After a clear the rotu icon is shown with whatever colour it last had, while the Painter
		// is switched to the brush.
		grandChild.gameObject.SetActive(true);
		go_ActiveTool.SetActive(true);
		StartCoroutine( hideAll());
		StartCoroutine( hideMenu());
		Painter.SendMessage("SelectBrush");
		Painter.SendMessage("ResetBackground");
	}
	
	/// <summary>
	/// Deselects the Painter's tool before raising the menu. The tool is selected again by the next
	/// colour, eraser or pencil choice.
	/// </summary>
	public void showMenu()
	{
		Painter.SendMessage("SelectNone");
		StartCoroutine(moveUpMenu());
	}
	
	/// <summary>
	/// Expects a two-element array: an int tile index first and then a Texture2D. A wrong order or
	/// type throws an InvalidCastException, and an index of NUMTILES or more throws an
	/// IndexOutOfRangeException.
	/// </summary>
	public void UpdateTile(object[] paramsArray)
	{
		int numTile = (int) paramsArray[0];
		Texture2D texture = (Texture2D) paramsArray[1];
		
		tk2dSpriteCollectionSize size = tk2dSpriteCollectionSize.ForTk2dCamera();
		
		Debug.Log("UPDATE TILE"+ numTile);
		
		
		// On first use, builds a one-sprite collection that covers the whole texture, from (0, 0)
		// to (width, height), with its anchor at (0, 0), and gives it a premultiplied-alpha
		// material. Entry 0 of materials is pointed at the same material so that the sprite
		// renders with it.
		if (spriteDataArray[numTile] == null)
		{
			spriteDataArray[numTile] = tk2dRuntime.SpriteCollectionGenerator.CreateFromTexture(texture, size, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
			spriteDataArray[numTile].premultipliedAlpha = true;
			spriteDataArray[numTile].material = new Material(Shader.Find("tk2d/PremulVertexColor"));
			spriteDataArray[numTile].materials[0] = spriteDataArray[numTile].material;
		}
		else
		{
			// Reuses the existing collection and only swaps the texture, so a texture whose size
			// differs from the first one still draws with the sprite geometry that was built from
			// the first texture.
			spriteDataArray[numTile].material.mainTexture = texture;
		}
		
		tk2dSprite sprite = drawTiles[numTile];
		sprite.SetSprite(spriteDataArray[numTile], 0);
		
	}
	
	
	/// <summary>
	/// Raises the bar to y 0 and then waits one Menu_speed so that the bar arrives before any panel
	/// slides out. If the menu is already up, only the wait and the reopen happen.
	/// </summary>
	IEnumerator moveUpMenu()
	{
		if(!visibleMenu)
		{
			visibleMenu = true;
			iTween.MoveTo(go_Menu, iTween.Hash("y", 0, "time", Menu_speed ));
			iTween.MoveTo(snapButton, iTween.Hash("y", 688, "time", Menu_speed ));
		}
		yield return new WaitForSeconds(Menu_speed);
		
		// The codes are set by the colour pickers: 1 is selectColor (marker), 2 is
		// selectPencilColor and 3 is selectWaxColor. Stickers, backgrounds, erasers, Clear and the
		// plain pencil reset it to 0, and 0 or any other value reopens no panel.
		switch (lastTool)
		{
		case 1:
			StartCoroutine(showRotus());
			break;
		case 2:
			StartCoroutine(showPencils());
			break;
		case 3:
			StartCoroutine(showWaxs());
			break;
		default:
			break;
		}
		
		yield return 0;
	}
	
	/// <summary>
	/// Lowers the bar to y -200, tells the Painter to ShowDraw and brings the active-tool icon
	/// back. Nothing happens when the menu is already down, so the icon and ShowDraw depend on
	/// visibleMenu being true.
	/// </summary>
	public IEnumerator hideMenu()
	{
		if(visibleMenu)
		{
			visibleMenu = false;
			Painter.SendMessage("ShowDraw");
			iTween.MoveTo(go_Menu, iTween.Hash("y", -200, "time", Menu_speed));
			iTween.MoveTo(snapButton, iTween.Hash("y", 800, "time", Menu_speed));
			go_ActiveTool.SetActive(true);

		}
		yield return 0;
	}
	
	/// <summary>
	/// Opens the rotu panel: the option button shows its sel child instead of back, and the panel
	/// slides to y 230. The panel's two tip swatches are then tinted with the colour of the
	/// ActiveRotu icon, so they show the last chosen colour.
	/// </summary>
	IEnumerator showRotus()
	{
		if(!visibleRotu)
		{
			visibleRotu = true;
			
			Transform buttonTransform = go_Menu.transform.FindChild("option_rotu");
			Transform selTransform;
			Transform backTransform;
			
			selTransform = buttonTransform.FindChild("sel");
			backTransform = buttonTransform.FindChild("back");
			selTransform.gameObject.SetActive(true);
			backTransform.gameObject.SetActive(false);
			iTween.MoveTo(go_RotuMenu, iTween.Hash("y", 230, "time", Menu_speed ));
			
			//Color de punta
			Transform child;
			child = go_RotuMenu.transform.FindChild("punta_fina");
			Transform grandChild;
			grandChild = child.FindChild("color");
			
			tk2dSprite puntaColorFina =grandChild.GetComponent<tk2dSprite>();
			
			child = go_RotuMenu.transform.FindChild("punta_gorda");
			grandChild = child.FindChild("color");
			
			tk2dSprite puntaColorGorda =grandChild.GetComponent<tk2dSprite>();
			
			child = go_ActiveTool.transform.FindChild("ActiveRotu");
			
			tk2dSprite sprRotu =child.GetComponent<tk2dSprite>();
			
			puntaColorFina.color = sprRotu.color;
			puntaColorGorda.color = sprRotu.color;
			
			// Highlights whichever tip button matches the shared puntaFina flag. The choice may
			// have been made in the pencil or wax panel.
			if (puntaFina)
			{
				child = go_RotuMenu.transform.FindChild("punta_fina");
				tk2dSprite punta = child.GetComponent<tk2dSprite>();
				punta.spriteId = punta.GetSpriteIdByName("pi_btn_menor_bg_sel");
				
				child = go_RotuMenu.transform.FindChild("punta_gorda");
				tk2dSprite punta2 = child.GetComponent<tk2dSprite>();
				punta2.spriteId = punta2.GetSpriteIdByName("pi_btn_mayor_bg");
			}
			else
			{
				child = go_RotuMenu.transform.FindChild("punta_gorda");
				tk2dSprite punta = child.GetComponent<tk2dSprite>();
				punta.spriteId = punta.GetSpriteIdByName("pi_btn_mayor_bg_sel");
				
				child = go_RotuMenu.transform.FindChild("punta_fina");
				tk2dSprite punta2 = child.GetComponent<tk2dSprite>();
				punta2.spriteId = punta2.GetSpriteIdByName("pi_btn_menor_bg");
			}
			
		}
		yield return 0;
	}
	
	/// <summary>
	/// Reverses showRotus: the button goes back to its back child and the panel slides to y -100.
	/// The pencil, wax and eraser hides follow the same pattern with their own panels.
	/// </summary>
	IEnumerator hideRotus()
	{
		if(visibleRotu)
		{
			visibleRotu = false;
			
			Transform buttonTransform = go_Menu.transform.FindChild("option_rotu");
			Transform selTransform;
			Transform backTransform;
			
			selTransform = buttonTransform.FindChild("sel");
			backTransform = buttonTransform.FindChild("back");
			selTransform.gameObject.SetActive(false);
			backTransform.gameObject.SetActive(true);
			iTween.MoveTo(go_RotuMenu, iTween.Hash("y", -100, "time", Menu_speed ));
		}
		yield return 0;
	}
	
	
	/// <summary>
	/// Same as showRotus for the pencil panel, except that the swatch colour comes from the
	/// ActivePencil icon.
	/// </summary>
	IEnumerator showPencils()
	{
		if(!visiblePencils)
		{
			visiblePencils = true;
			
			Transform buttonTransform = go_Menu.transform.FindChild("option_pencil");
			Transform selTransform;
			Transform backTransform;
			
			selTransform = buttonTransform.FindChild("sel");
			backTransform = buttonTransform.FindChild("back");
			selTransform.gameObject.SetActive(true);
			backTransform.gameObject.SetActive(false);
			iTween.MoveTo(go_PencilMenu, iTween.Hash("y", 230, "time", Menu_speed ));
			
			//Color de punta
			Transform child;
			child = go_PencilMenu.transform.FindChild("punta_fina");
			Transform grandChild;
			grandChild = child.FindChild("color");
			
			tk2dSprite puntaColorFina =grandChild.GetComponent<tk2dSprite>();
			
			child = go_PencilMenu.transform.FindChild("punta_gorda");
			grandChild = child.FindChild("color");
			
			tk2dSprite puntaColorGorda =grandChild.GetComponent<tk2dSprite>();
			
			child = go_ActiveTool.transform.FindChild("ActivePencil");
			
			tk2dSprite sprRotu = child.GetComponent<tk2dSprite>();
			
			puntaColorFina.color = sprRotu.color;
			puntaColorGorda.color = sprRotu.color;
			
			if (puntaFina)
			{
				child = go_PencilMenu.transform.FindChild("punta_fina");
				tk2dSprite punta = child.GetComponent<tk2dSprite>();
				punta.spriteId = punta.GetSpriteIdByName("pi_btn_menor_bg_sel");
				
				child = go_PencilMenu.transform.FindChild("punta_gorda");
				tk2dSprite punta2 = child.GetComponent<tk2dSprite>();
				punta2.spriteId = punta2.GetSpriteIdByName("pi_btn_mayor_bg");
			}
			else
			{
				child = go_PencilMenu.transform.FindChild("punta_gorda");
				tk2dSprite punta = child.GetComponent<tk2dSprite>();
				punta.spriteId = punta.GetSpriteIdByName("pi_btn_mayor_bg_sel");
				
				child = go_PencilMenu.transform.FindChild("punta_fina");
				tk2dSprite punta2 = child.GetComponent<tk2dSprite>();
				punta2.spriteId = punta2.GetSpriteIdByName("pi_btn_menor_bg");
			}
			
		}
		yield return 0;
	}
	
	IEnumerator hidePencils()
	{
		if(visiblePencils)
		{
			visiblePencils = false;
			
			Transform buttonTransform = go_Menu.transform.FindChild("option_pencil");
			Transform selTransform;
			Transform backTransform;
			
			selTransform = buttonTransform.FindChild("sel");
			backTransform = buttonTransform.FindChild("back");
			selTransform.gameObject.SetActive(false);
			backTransform.gameObject.SetActive(true);
			iTween.MoveTo(go_PencilMenu, iTween.Hash("y", -100, "time", Menu_speed ));
		}
		yield return 0;
	}
	
	/// <summary>
	/// Same as showRotus for the wax panel, except that the swatch colour comes from the ActiveWax
	/// icon.
	/// </summary>
	IEnumerator showWaxs()
	{
		if(!visibleWaxs)
		{
			visibleWaxs = true;
			
			Transform buttonTransform = go_Menu.transform.FindChild("option_wax");
			Transform selTransform;
			Transform backTransform;
			
			selTransform = buttonTransform.FindChild("sel");
			backTransform = buttonTransform.FindChild("back");
			selTransform.gameObject.SetActive(true);
			backTransform.gameObject.SetActive(false);
			iTween.MoveTo(go_WaxMenu, iTween.Hash("y", 230, "time", Menu_speed ));
			
			
			//Color de punta
			Transform child;
			child = go_WaxMenu.transform.FindChild("punta_fina");
			Transform grandChild;
			grandChild = child.FindChild("color");
			
			tk2dSprite puntaColorFina =grandChild.GetComponent<tk2dSprite>();
			
			child = go_WaxMenu.transform.FindChild("punta_gorda");
			grandChild = child.FindChild("color");
			
			tk2dSprite puntaColorGorda =grandChild.GetComponent<tk2dSprite>();
			
			child = go_ActiveTool.transform.FindChild("ActiveWax");
			
			tk2dSprite sprRotu = child.GetComponent<tk2dSprite>();
			
			puntaColorFina.color = sprRotu.color;
			puntaColorGorda.color = sprRotu.color;
			
			
			if (puntaFina)
			{
				child = go_WaxMenu.transform.FindChild("punta_fina");
				tk2dSprite punta = child.GetComponent<tk2dSprite>();
				punta.spriteId = punta.GetSpriteIdByName("pi_btn_menor_bg_sel");
				
				child = go_WaxMenu.transform.FindChild("punta_gorda");
				tk2dSprite punta2 = child.GetComponent<tk2dSprite>();
				punta2.spriteId = punta2.GetSpriteIdByName("pi_btn_mayor_bg");
			}
			else
			{
				child = go_WaxMenu.transform.FindChild("punta_gorda");
				tk2dSprite punta = child.GetComponent<tk2dSprite>();
				punta.spriteId = punta.GetSpriteIdByName("pi_btn_mayor_bg_sel");
				
				child = go_WaxMenu.transform.FindChild("punta_fina");
				tk2dSprite punta2 = child.GetComponent<tk2dSprite>();
				punta2.spriteId = punta2.GetSpriteIdByName("pi_btn_menor_bg");
			}
		}
		yield return 0;
	}
	
	IEnumerator hideWaxs()
	{
		if(visibleWaxs)
		{
			visibleWaxs = false;
			
			Transform buttonTransform = go_Menu.transform.FindChild("option_wax");
			Transform selTransform;
			Transform backTransform;
			
			selTransform = buttonTransform.FindChild("sel");
			backTransform = buttonTransform.FindChild("back");
			selTransform.gameObject.SetActive(false);
			backTransform.gameObject.SetActive(true);
			iTween.MoveTo(go_WaxMenu, iTween.Hash("y", -100, "time", Menu_speed ));
		}
		yield return 0;
	}
	
	/// <summary>
	/// Opens the eraser panel. Unlike the colour panels it has no swatches or tip buttons to
	/// refresh.
	/// </summary>
	IEnumerator showErasers()
	{
		if(!visibleEraser)
		{
			visibleEraser = true;
			
			Transform buttonTransform = go_Menu.transform.FindChild("option_eraser");
			Transform selTransform;
			Transform backTransform;
			
			selTransform = buttonTransform.FindChild("sel");
			backTransform = buttonTransform.FindChild("back");
			selTransform.gameObject.SetActive(true);
			backTransform.gameObject.SetActive(false);
			iTween.MoveTo(go_EraserMenu, iTween.Hash("y", 230, "time", Menu_speed ));
		}
		yield return 0;
	}
	
	IEnumerator hideErasers()
	{
		if(visibleEraser)
		{
			visibleEraser = false;
			
			Transform buttonTransform = go_Menu.transform.FindChild("option_eraser");
			Transform selTransform;
			Transform backTransform;
			
			selTransform = buttonTransform.FindChild("sel");
			backTransform = buttonTransform.FindChild("back");
			selTransform.gameObject.SetActive(false);
			backTransform.gameObject.SetActive(true);
			iTween.MoveTo(go_EraserMenu, iTween.Hash("y", -100, "time", Menu_speed ));
		}
		yield return 0;
	}
	
	IEnumerator showStickers()
	{
		if(!visibleSticker)
		{
			visibleSticker = true;
			
			Transform buttonTransform = go_Menu.transform.FindChild("option_sticker");
			Transform selTransform;
			Transform backTransform;
			
			// Deselects the drawing tool while stickers are open. hideStickers sends SelectBrush
			// when the panel closes.
			Painter.SendMessage("SelectNone");
			
			selTransform = buttonTransform.FindChild("sel");
			backTransform = buttonTransform.FindChild("back");
			selTransform.gameObject.SetActive(true);
			backTransform.gameObject.SetActive(false);
			stickersScroll.SetActive(true);
			
			// Sticker and background panels use y 200 when open and y -200 when closed, unlike the
			// 230 and -100 of the tool panels.
			iTween.MoveTo(go_StickerMenu, iTween.Hash("y", 200, "time", Menu_speed ));
		}
		yield return 0;
	}
	
	public IEnumerator hideStickers()
	{
		if(visibleSticker)
		{
			visibleSticker = false;
			
			Transform buttonTransform = go_Menu.transform.FindChild("option_sticker");
			Transform selTransform;
			Transform backTransform;
			
			// Sent only when the sticker panel was open, so hideAll does not reselect the brush
			// when there was nothing to close.
			Painter.SendMessage("SelectBrush");
			
			selTransform = buttonTransform.FindChild("sel");
			backTransform = buttonTransform.FindChild("back");
			selTransform.gameObject.SetActive(false);
			backTransform.gameObject.SetActive(true);
			stickersScroll.SetActive(false);
			
			iTween.MoveTo(go_StickerMenu, iTween.Hash("y", -200, "time", Menu_speed ));

		}
		yield return 0;
	}
	
	
	/// <summary>
	/// Opens the background panel and its scroll area. Unlike showStickers, it sends no message to
	/// the Painter on opening.
	/// </summary>
	IEnumerator showBg()
	{
		if(!visibleBg)
		{
			visibleBg = true;
			
			Transform buttonTransform = go_Menu.transform.FindChild("option_background");
			Transform selTransform;
			Transform backTransform;
			
			selTransform = buttonTransform.FindChild("sel");
			backTransform = buttonTransform.FindChild("back");
			selTransform.gameObject.SetActive(true);
			backTransform.gameObject.SetActive(false);
			backgroundsScroll.SetActive(true);
			
			iTween.MoveTo(go_BgMenu, iTween.Hash("y", 200, "time", Menu_speed ));
		}
		yield return 0;
	}
	
	public IEnumerator hideBg()
	{
		if(visibleBg)
		{
			visibleBg = false;
			
			Transform buttonTransform = go_Menu.transform.FindChild("option_background");
			Transform selTransform;
			Transform backTransform;
			
			// Opening stickers while backgrounds are open sends SelectBrush here through hideAll,
			// and then SelectNone from showStickers, so the Painter ends with no tool selected.
			Painter.SendMessage("SelectBrush");
			
			selTransform = buttonTransform.FindChild("sel");
			backTransform = buttonTransform.FindChild("back");
			selTransform.gameObject.SetActive(false);
			backTransform.gameObject.SetActive(true);
			backgroundsScroll.SetActive(false);
			
			iTween.MoveTo(go_BgMenu, iTween.Hash("y", -200, "time", Menu_speed ));
		}
		yield return 0;
	}
	
	/// <summary>
	/// Starts every hide in turn. Each one finishes its work before its first yield, so all panels
	/// are closed and all flags cleared by the time hideAll returns to its caller.
	/// </summary>
	IEnumerator hideAll()
	{
		StartCoroutine( hideBg());
		StartCoroutine( hideErasers());
		StartCoroutine(hidePencils());
		StartCoroutine( hideWaxs());
		StartCoroutine( hideRotus());
		StartCoroutine( hideStickers());
		yield return 0;
	}
	
	
	/// <summary>
	/// Only the rotu panel's tip buttons are updated here. The pencil and wax panels pick up the
	/// shared puntaFina value the next time they are shown. No message is sent to the Painter; the
	/// tip reaches it with the next selectColor.
	/// </summary>
	public void selectSmallTip()
	{
		puntaFina = true;
		
		Transform child;
		child = go_RotuMenu.transform.FindChild("punta_fina");
		tk2dSprite punta = child.GetComponent<tk2dSprite>();
		punta.spriteId = punta.GetSpriteIdByName("pi_btn_menor_bg_sel");
		
		child = go_RotuMenu.transform.FindChild("punta_gorda");
		tk2dSprite punta2 = child.GetComponent<tk2dSprite>();
		punta2.spriteId = punta2.GetSpriteIdByName("pi_btn_mayor_bg");
	}
	
	public void selectBigTip()
	{
		puntaFina = false;
		
		Transform child;
		child = go_RotuMenu.transform.FindChild("punta_gorda");
		tk2dSprite punta = child.GetComponent<tk2dSprite>();
		punta.spriteId = punta.GetSpriteIdByName("pi_btn_mayor_bg_sel");
		
		child = go_RotuMenu.transform.FindChild("punta_fina");
		tk2dSprite punta2 = child.GetComponent<tk2dSprite>();
		punta2.spriteId = punta2.GetSpriteIdByName("pi_btn_menor_bg");
	}
	
	/// <summary>
	/// Sets lastTool to 1, shows the ActiveRotu icon in the chosen colour, tints both rotu swatches
	/// and closes the panels and the menu. It then sends SelectBrush, SetColor and the tip message
	/// that matches puntaFina to the Painter.
	/// </summary>
	public void selectColor(Color colorSelected)
	{
		
		
		lastTool = 1;
		
		hideAllActiveTools();
		
		Transform child;
		child = go_ActiveTool.transform.FindChild("ActiveRotu");
		child.gameObject.SetActive(true);
		tk2dSprite sprRotu = child.GetComponent<tk2dSprite>();
		sprRotu.color = colorSelected;
		
		child = go_RotuMenu.transform.FindChild("punta_fina");
		Transform grandChild;
		grandChild = child.FindChild("color");
		
		tk2dSprite puntaColorFina =grandChild.GetComponent<tk2dSprite>();
		
		child = go_RotuMenu.transform.FindChild("punta_gorda");
		grandChild = child.FindChild("color");
		
		tk2dSprite puntaColorGorda =grandChild.GetComponent<tk2dSprite>();
		
		
		puntaColorFina.color = colorSelected;
		puntaColorGorda.color = colorSelected;
		
		// The menu is hidden before the Painter messages are sent, so ShowDraw from hideMenu
		// reaches the Painter ahead of SelectBrush and SetColor when the menu was up.
		StartCoroutine( hideAll());
		StartCoroutine( hideMenu());
		
		Painter.SendMessage("SelectBrush");
		Painter.SendMessage("SetColor", colorSelected);
		
		if (puntaFina)
		{
			Painter.SendMessage("SelectSmallTip");
		}
		else
		{
			Painter.SendMessage("SelectBigTip");
		}
	}
	
	/// <summary>
	/// Pencil counterpart of selectColor: lastTool becomes 2, and the tip message selects a small
	/// or big pencil before SetColor is sent.
	/// </summary>
	public void selectPencilColor(Color colorSelected)
	{
		
		lastTool = 2;
		
		hideAllActiveTools();
		
		Transform child;
		child = go_ActiveTool.transform.FindChild("ActivePencil");
		child.gameObject.SetActive(true);
		tk2dSprite sprRotu = child.GetComponent<tk2dSprite>();
		sprRotu.color = colorSelected;
		
		child = go_PencilMenu.transform.FindChild("punta_fina");
		Transform grandChild;
		grandChild = child.FindChild("color");
		
		tk2dSprite puntaColorFina =grandChild.GetComponent<tk2dSprite>();
		
		child = go_PencilMenu.transform.FindChild("punta_gorda");
		grandChild = child.FindChild("color");
		
		tk2dSprite puntaColorGorda =grandChild.GetComponent<tk2dSprite>();
		
		
		puntaColorFina.color = colorSelected;
		puntaColorGorda.color = colorSelected;
		
		
		StartCoroutine( hideAll());
		StartCoroutine( hideMenu());
		
		if (puntaFina)
		{
			Painter.SendMessage("SelectSmallPencil");
		}
		else
		{
			Painter.SendMessage("SelectBigPencil");
		}
		
		Painter.SendMessage("SetColor", colorSelected);
	}
	
	/// <summary>
	/// Pencil counterpart of selectSmallTip and selectBigTip. It updates only the pencil panel's
	/// buttons but changes the shared puntaFina flag.
	/// </summary>
	public void selectSmallTipPen()
	{
		puntaFina = true;
		
		Transform child;
		child = go_PencilMenu.transform.FindChild("punta_fina");
		tk2dSprite punta = child.GetComponent<tk2dSprite>();
		punta.spriteId = punta.GetSpriteIdByName("pi_btn_menor_bg_sel");
		
		child = go_PencilMenu.transform.FindChild("punta_gorda");
		tk2dSprite punta2 = child.GetComponent<tk2dSprite>();
		punta2.spriteId = punta2.GetSpriteIdByName("pi_btn_mayor_bg");
	}
	
	public void selectBigTipPen()
	{
		puntaFina = false;
		
		Transform child;
		child = go_PencilMenu.transform.FindChild("punta_gorda");
		tk2dSprite punta = child.GetComponent<tk2dSprite>();
		punta.spriteId = punta.GetSpriteIdByName("pi_btn_mayor_bg_sel");
		
		child = go_PencilMenu.transform.FindChild("punta_fina");
		tk2dSprite punta2 = child.GetComponent<tk2dSprite>();
		punta2.spriteId = punta2.GetSpriteIdByName("pi_btn_menor_bg");
	}
	
	/// <summary>
	/// Wax counterpart of selectColor: lastTool becomes 3, and the tip message selects a small or
	/// big wax before SetColor is sent.
	/// </summary>
	public void selectWaxColor(Color colorSelected)
	{
		
		lastTool = 3;
		
		hideAllActiveTools();
		
		Transform child;
		child = go_ActiveTool.transform.FindChild("ActiveWax");
		child.gameObject.SetActive(true);
		tk2dSprite sprRotu = child.GetComponent<tk2dSprite>();
		sprRotu.color = colorSelected;
		
		child = go_WaxMenu.transform.FindChild("punta_fina");
		Transform grandChild;
		grandChild = child.FindChild("color");
		
		tk2dSprite puntaColorFina =grandChild.GetComponent<tk2dSprite>();
		
		child = go_WaxMenu.transform.FindChild("punta_gorda");
		grandChild = child.FindChild("color");
		
		tk2dSprite puntaColorGorda =grandChild.GetComponent<tk2dSprite>();
		
		
		puntaColorFina.color = colorSelected;
		puntaColorGorda.color = colorSelected;
		
		StartCoroutine( hideAll());
		StartCoroutine( hideMenu());
		
		if (puntaFina)
		{
			Painter.SendMessage("SelectSmallWax");
		}
		else
		{
			Painter.SendMessage("SelectBigWax");
		}
		
		Painter.SendMessage("SetColor", colorSelected);
	}
	
	/// <summary>
	/// Wax counterparts of the tip selectors. They update only the wax panel's buttons and the
	/// shared puntaFina flag.
	/// </summary>
	public void selectSmallTipWax()
	{
		puntaFina = true;
		
		Transform child;
		child = go_WaxMenu.transform.FindChild("punta_fina");
		tk2dSprite punta = child.GetComponent<tk2dSprite>();
		punta.spriteId = punta.GetSpriteIdByName("pi_btn_menor_bg_sel");
		
		child = go_WaxMenu.transform.FindChild("punta_gorda");
		tk2dSprite punta2 = child.GetComponent<tk2dSprite>();
		punta2.spriteId = punta2.GetSpriteIdByName("pi_btn_mayor_bg");
	}
	
	public void selectBigTipWax()
	{
		puntaFina = false;
		
		Transform child;
		child = go_WaxMenu.transform.FindChild("punta_gorda");
		tk2dSprite punta = child.GetComponent<tk2dSprite>();
		punta.spriteId = punta.GetSpriteIdByName("pi_btn_mayor_bg_sel");
		
		child = go_WaxMenu.transform.FindChild("punta_fina");
		tk2dSprite punta2 = child.GetComponent<tk2dSprite>();
		punta2.spriteId = punta2.GetSpriteIdByName("pi_btn_menor_bg");
	}
	
	/// <summary>
	/// Shows the Lapiz icon and selects a pencil. Because lastTool becomes 0, raising the menu
	/// later reopens no panel.
	/// </summary>
	public void selectPencil()
	{
		lastTool = 0;
		hideAllActiveTools();
		Transform child;
		child = go_ActiveTool.transform.FindChild("Lapiz");
		child.gameObject.SetActive(true);
		
		StartCoroutine( hideAll());
		StartCoroutine( hideMenu());
		Painter.SendMessage("SelectPencil");
		// The colour is always opaque black (0, 0, 0, 1), whatever colour was chosen before.
		Color colorNegro = new Color(0, 0, 0, 1);
		Painter.SendMessage("SetColor", colorNegro);
	}
	
	public void takeSnapShot()
	{
		float aux = Menu_speed;
		// With a time of 0, the iTween moves jump the panels and the menu out of view at once
		// rather than sliding. The hides start their moves before their first yield, so the
		// speed is restored right after for the later slides.
		Menu_speed = 0;
		StartCoroutine(hideAll());
		StartCoroutine(hideMenu());
		Menu_speed = aux;
	}
	
	
}
