/*
 * Holds the settings of one activity card: folder and image locations, a per-language title,
 * description and narration, a Type that the card loaders compare against fixed names to choose a
 * scene, and many layout and behaviour flags. Every property reads or writes its backing field
 * directly, with no checks or conversion. Most string fields start empty, but type starts null.
 * The dictionaries start null, numPages starts at 1, and the other numbers and flags start at 0 or
 * false.
 */
using UnityEngine;
using System.Collections.Generic;

public class Card {

	private string folderName = string.Empty;	
	private string folderLocation = string.Empty;
	private string imageLocation = string.Empty;
	private string imageBackgroundLocation = string.Empty;
	private string image = string.Empty;
	/// <summary>
	/// Keyed by language. getCardTitle looks up the active user's language here and gives an empty
	/// title when that key is absent. It throws if this is still null.
	/// </summary>
	private Dictionary<object, object> title;
	/// <summary>
	/// Description and narration share title's Dictionary&lt;object, object&gt; shape and also
	/// start null.
	/// </summary>
	private Dictionary<object, object> description;
	/// <summary>
	/// A float. The list entries take their star counts from DBManager scores, not from this field.
	/// </summary>
	private float score;
	/// <summary>
	/// Starts null, unlike the string fields above. The loaders call Type.Equals, so a card that
	/// reaches them without a Type throws. Matching is exact: "Puzzle" opens the Arrastre scene,
	/// but "puzzle" opens nothing.
	/// </summary>
	private string type;
	private string imageBackground = string.Empty;
	private string backgroundSound = string.Empty;
	private bool alPulsarSobreObjetivoGoNext;
	private bool allObjetivosVisibles;
	/// <summary>
	/// Typed float, unlike the bool flags around it, so fractional values are kept as set.
	/// </summary>
	private float createPlaceholderDraggableElements;
	private bool disapearDraggableElement;
	private bool draggablesConsumibles;
	private bool draggablesCarousel;
	private bool containerConsumibles;
	private Dictionary<object, object> narration;
	private bool errorEnabled;
	private bool hideLabel;
	private string labelAlign = string.Empty;
	private string labelFontName = string.Empty;
	private int labelFontSize;
	private string labelPosition = string.Empty;
	private bool returnDraggable;
	private bool seleccionObjetivos;
	private bool hasOrder;
	private bool draggableRandom;
	private bool free;
	private bool available;
	private bool markAllObjectives;
	private bool touchablesRandom;
	private bool solutionBySound;
	private bool keepCheck;
	private bool crosswords;
	private bool muestraTexto;
	private int numColumnas;
	private int numFilas;
    private int numCells;
    private int numCouples;
    private int numWords;
	private int increment;
	private int cellSize;
	private bool sonImagenes;
	private int paddingX;
	private int paddingY;
    private int rowSize;
    /// <summary>
    /// The only numeric field with a non-zero default. A card that never sets it reports one page.
    /// </summary>
    private int numPages = 1;

    /// <summary>
    /// These short properties behave like the longer get/set blocks below. Zero or negative counts
    /// are stored as given.
    /// </summary>
    public int NumCells { get => numCells; set => numCells = value; }
    public int NumCouples { get => numCouples; set => numCouples = value; }
    public int NumWords { get => numWords; set => numWords = value; }
    public int Increment { get => increment; set => increment = value; }
    public int NumPages { get => numPages; set => numPages = value; }

    public int PaddingX {
		get {
			return paddingX;
		}
		set {
			paddingX = value;
		}
	}

	public int PaddingY {
		get {
			return paddingY;
		}
		set {
			paddingY = value;
		}
	}
    public int RowSize
    {
        get
        {
            return rowSize;
        }

        set
        {
            rowSize = value;
        }
    }

    /// <summary>
    /// The list entries compare this with the sheet's "ficha" value to find the card, so it must
    /// equal that string exactly, for example "N12F3".
    /// </summary>
    public string FolderName {
		get {
			return folderName;
		}
		set {
			folderName = value;
		}
	}

	public string FolderLocation {
		get {
			return folderLocation;
		}
		set {
			folderLocation = value;
		}
	}

	public string Image {
		get {
			return image;
		}
		set {
			image = value;
		}
	}

	public string ImageLocation {
		get {
			return imageLocation;
		}
		set {
			imageLocation = value;
		}
	}

	public string ImageBackgroundLocation {
		get {
			return imageBackgroundLocation;
		}
		set {
			imageBackgroundLocation = value;
		}
	}

	/// <summary>
	/// Backed by imageBackground. ImageBackgroundLocation has a separate field, so setting one
	/// leaves the other unchanged.
	/// </summary>
	public string ImageBackGround {
		get {
			return imageBackground;
		}
		set {
			imageBackground = value;
		}
	}

	public string LabelAlign {
		get {
			return labelAlign;
		}
		set {
			labelAlign = value;
		}
	}

	public string LabelFontName {
		get {
			return labelFontName;
		}
		set {
			labelFontName = value;
		}
	}

	public int LabelFontSize {
		get {
			return labelFontSize;
		}
		set {
			labelFontSize = value;
		}
	}

	public string LabelPosition {
		get {
			return labelPosition;
		}
		set {
			labelPosition = value;
		}
	}

	public Dictionary<object, object> Title {
		get {
			return title;
		}
		set {
			title = value;
		}
	}

	
	public Dictionary<object, object> Description {
		get {
			return description;
		}
		set {
			description = value;
		}
	}
	
	public Dictionary<object, object> Narration {
		get {
			return narration;
		}
		set {
			narration = value;
		}
	}
	public float Score {
		get {
			return score;
		}
		set {
			score = value;
		}
	}
	
	public string Type {
		get {
			return type;
		}
		set {
			type = value;
		}
	}

	public string BackgroundSound {
		get {
			return backgroundSound;
		}
		set {
			backgroundSound = value;
		}
	}

	public bool AlPulsarSobreObjetivoGoNext {
		get {
			return alPulsarSobreObjetivoGoNext;
		}
		set {
			alPulsarSobreObjetivoGoNext = value;
		}
	}
	
	public bool SonImagenes {
		get {
			return sonImagenes;
		}
		set {
			sonImagenes = value;
		}
	}

	public bool AllObjetivosVisibles {
		get {
			return allObjetivosVisibles;
		}
		set {
			allObjetivosVisibles = value;
		}
	}

	public float CreatePlaceholderDraggableElements {
		get {
			return createPlaceholderDraggableElements;
		}
		set {
			createPlaceholderDraggableElements = value;
		}
	}

	public bool DisapearDraggableElement {
		get {
			return disapearDraggableElement;
		}
		set {
			disapearDraggableElement = value;
		}
	}

	public bool DraggablesConsumibles {
		get {
			return draggablesConsumibles;
		}
		set {
			draggablesConsumibles = value;
		}
	}

	public bool DraggablesCarousel {
		get {
			return draggablesCarousel;
		}
		set {
			draggablesCarousel = value;
		}
	}

	public bool ContainerConsumibles {
		get {
			return containerConsumibles;
		}
		set {
			containerConsumibles = value;
		}
	}
	
	public bool ErrorEnabled {
		get {
			return errorEnabled;
		}
		set {
			errorEnabled = value;
		}
	}

	public bool HideLabel {
		get {
			return hideLabel;
		}
		set {
			hideLabel = value;
		}
	}

	public bool ReturnDraggable {
		get {
			return returnDraggable;
		}
		set {
			returnDraggable = value;
		}
	}

	/// <summary>
	/// The Is prefix is only on the property; the backing field is seleccionObjetivos, and
	/// IsCrosswords likewise uses crosswords.
	/// </summary>
	public bool IsSeleccionObjetivos {
		get {
			return seleccionObjetivos;
		}
		set {
			seleccionObjetivos = value;
		}
	}

	public bool IsCrosswords {
		get {
			return crosswords;
		}
		set {
			crosswords = value;
		}
	}

	public bool SolutionBySound {
		get {
			return solutionBySound;
		}
		set {
			solutionBySound = value;
		}
	}

	public bool KeepCheck {
		get {
			return keepCheck;
		}
		set {
			keepCheck = value;
		}
	}

	public bool MuestraTexto {
		get {
			return muestraTexto;
		}
		set {
			muestraTexto = value;
		}
	}

	/// <summary>
	/// NumColumnas and NumFilas are plain ints with no bounds, and they are 0 until set.
	/// </summary>
	public int NumColumnas {
		get {
			return numColumnas;
		}
		set {
			numColumnas = value;
		}
	}

	public int NumFilas {
		get {
			return numFilas;
		}
		set {
			numFilas = value;
		}
	}

	public bool HasOrder {
		get {
			return hasOrder;
		}
		set {
			hasOrder = value;
		}
	}

	public bool DraggableRandom {
		get {
			return draggableRandom;
		}
		set {
			draggableRandom = value;
		}
	}

	/// <summary>
	/// Lower-case property backed by the field free.
	/// </summary>
	public bool isFree {
		get {
			return free;
		}
		set {
			free = value;
		}
	}

	public bool Available {
		get {
			return available;
		}
		set {
			available = value;
		}
	}

	public bool MarkAllObjectives {
		get {
			return markAllObjectives;
		}
		set {
			markAllObjectives = value;
		}
	}

	public bool TouchablesRandom {
		get {
			return touchablesRandom;
		}
		set {
			touchablesRandom = value;
		}
	}

	public int CellSize {
		get {
			return cellSize;
		}
		set {
			cellSize = value;
		}
	}

}
