/*
 * Handles one tappable element on a learning card. The viewer places it with showTouchable or
 * showTouchableAtPosition, Update records the world point of the last mouse press, and onRelease
 * sends each tap to a handler chosen by the card type string. Most handlers pass this object, or
 * its touchable id, to a script on the main controller (viewer, crossword, text, selection,
 * differences or paint), which does the scoring; this class swaps sprites, plays sounds and
 * enables or disables its collider. checkContainer is the shared answer test and returns the
 * correctOne flag set through CorrectOne. Memory play keeps its open cards in the viewer's shared
 * touched list, which this class fills and clears.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Tappable element on a learning card; onRelease dispatches on Card.Type, and each activity keeps
/// its own state here (indexLetter for typed text, successImageShowed for free toggling, wasPainted
/// for painting, correctOne and isChecked for answer checks).
/// </summary>
public class TouchableScript : ElementScript {

	/// <summary>
	/// Read through Enabled; while false, taps on Texto, crossword and Memory cards are ignored.
	/// setEnabledWithDelay can switch it after a pause.
	/// </summary>
	private bool enabled = true;
	/// <summary>
	/// For Texto cards showTouchable fills this from the element's label in the active user
	/// language; setText stops writing once indexLetter reaches its length.
	/// </summary>
	public string solutionText = string.Empty;
	public AudioSource audioSourceFlipCard;
	public AudioSource audioSourceSuccess;
	public AudioSource audioSourceFail;
	public AudioSource audioSourceShowHint;
	public AudioClip audioClipShowCard;
	public AudioClip audioClipReverseCard;
	public AudioClip audioClipSuccessCard;

	/// <summary>
	/// Data behind this element: start position, image names and sounds. It must be assigned
	/// through Touchable before any show or release method runs, since they all read it.
	/// </summary>
	private ElementTouchable eTouchable ;
	/// <summary>
	/// Returned by checkContainer as the answer. A correct selection clears it.
	/// </summary>
	private bool correctOne ;
	private bool isChecked ;
	public ViewerController viewerController;
	/// <summary>
	/// Highlight bar for wordsearch taps, sized to the label text width plus 10 and a height of 30.
	/// </summary>
	public tk2dTiledSprite resalteSopa;
	/// <summary>
	/// Crossword cells of this word in order; the first one receives the marker after selection.
	/// </summary>
	public List<GameObject> listCeldasCrucigrama = new List<GameObject>();
	bool successImageShowed = false;
	bool wasPainted = false;
	/// <summary>
	/// World point of the last left press that hit any collider. It keeps its previous value when
	/// the ray hits nothing.
	/// </summary>
	private Vector3 tappedPosition;
	/// <summary>
	/// Position in the label that the next setText call overwrites.
	/// </summary>
	public int indexLetter = 0;
	/// <summary>
	/// False while the card's scroll preview runs; a difference tap waits for it.
	/// </summary>
	public bool scroll = true;

	// Use this for initialization
	void Start () {
	}
	
	/// <summary>
	/// Overwrites one character at indexLetter and advances, so successive calls fill the label
	/// from left to right. Example: label "____", solution "CASA", indexLetter 1, setText("A")
	/// gives "_A__" and indexLetter 2. The label must be at least as long as solutionText, or
	/// String.Remove throws.
	/// </summary>
	public void setText(string letter){

		if(indexLetter < 0) indexLetter = 0;
		
		if (indexLetter >= solutionText.Length) return;

		string newText = txtLabel.text;
		newText = newText.Remove(indexLetter, 1);
		newText = newText.Insert(indexLetter, letter);
		txtLabel.text =  newText;
		indexLetter++;
		return;	
	}

	/// <summary>
	/// Draws the prefab at the element's stored start position with sorting order equal to minus
	/// its z, so a larger z sits further back (z 3 gives order -3). Text-only Translation cards use
	/// a sliced sprite that is later resized to fit the label; every other case uses a plain
	/// sprite.
	/// </summary>
	public void showTouchable() {

		if (Card.Type.Equals ("Translation") && !Card.SonImagenes) {

			tk2dSlicedSprite backgroundSprite = Prefab.GetComponent<tk2dSlicedSprite>();
			backgroundSprite.SortingOrder = eTouchable.PosInitialZ*-1;
			backgroundSprite.scale= new Vector2(1,1);
			
			Prefab.transform.localPosition = new Vector3( eTouchable.PosInitialX, eTouchable.PosInitialY,0);
			
		}else{
			
			tk2dSprite backgroundSprite = Prefab.GetComponent<tk2dSprite>();
			backgroundSprite.SortingOrder = eTouchable.PosInitialZ*-1;
			backgroundSprite.scale= new Vector2(1,1);
			
			Prefab.transform.localPosition = new Vector3( eTouchable.PosInitialX, eTouchable.PosInitialY,0);

		}

		if (Card.Type.Equals ("Wordsearch")) {
			txtLabel.gameObject.transform.localScale = new Vector3 (0, 0, 0);//Les quitamos el label a los touchable de Sopa de letras
		}

		if (Card.Type.Equals("Crucigrama")) {
			txtLabel.gameObject.SetActive (false);
		}

		// Texto cards are pulled forward to z -2, and their label is filled through showLabelText,
		// which takes the element, not through showLabel.
		if(Card.Type.Equals("Texto"))
		{
			Prefab.transform.localPosition = new Vector3( eTouchable.PosInitialX, eTouchable.PosInitialY,-2);
			
			solutionText = eTouchable.getLabelForLanguage(GameState.Instance.ActiveUserLanguaje);
			showLabelText(eTouchable);

		}else{
			showLabel ();
		}

		//BOX COLLIDER, DIMENSIONES DE LA CASILLA SALUDO.
		if (Card.Type.Equals ("Translation") && !Card.SonImagenes) {

			tk2dSlicedSprite backgroundSprite = Prefab.GetComponent<tk2dSlicedSprite>();
			
			// The box is twice the text width plus 20 and twice the untrimmed sprite height; the
			// collider takes half of each. Example: text 80 wide, sprite 40 high gives dimensions
			// 200 by 80 and a collider of 100 by 40.
			backgroundSprite.dimensions = new Vector2((this.txtLabel.GetEstimatedMeshBoundsForString(this.txtLabel.text).size.x + 20) * 2, backgroundSprite.GetUntrimmedBounds().size.y * 2);
			
			backgroundSprite.SetBorder(0.2f, 0.1f, 0.5f, 0.1f);
			
			gameObject.GetComponent<BoxCollider>().size = new Vector2(backgroundSprite.dimensions.x * 0.5f, backgroundSprite.dimensions.y * 0.5f);

		}

		
	}

	/// <summary>
	/// Same layout as showTouchable, but from a given position, which is written back into the
	/// element so that a later showTouchable places it here again. The cast applies before the
	/// negation, so z 2.7 becomes 2 and sorting order -2. This path always uses showLabel, even on
	/// Texto cards.
	/// </summary>
	public void showTouchableAtPosition(Vector3 position){
		
		if (Card.Type.Equals ("Translation") && !Card.SonImagenes) {
			
			tk2dSlicedSprite backgroundSprite = Prefab.GetComponent<tk2dSlicedSprite>();
			backgroundSprite.SortingOrder = (int)position.z*-1;
			backgroundSprite.scale= new Vector2(1,1);
			
			Prefab.transform.localPosition = new Vector3(position.x,position.y,0);
			
		}else{
			
			tk2dSprite backgroundSprite = Prefab.GetComponent<tk2dSprite>();
			backgroundSprite.SortingOrder = (int)position.z*-1;
			backgroundSprite.scale= new Vector2(1,1);
			
			Prefab.transform.localPosition = new Vector3(position.x,position.y,0);
			
		}

		eTouchable.PosInitialX = position.x;
		eTouchable.PosInitialY = position.y;
		eTouchable.PosInitialZ = (int)position.z;
		showLabel();

		//BOX COLLIDER, DIMENSIONES DE LA CASILLA SALUDO.
		if (Card.Type.Equals ("Translation") && !Card.SonImagenes) {
			
			tk2dSlicedSprite backgroundSprite = Prefab.GetComponent<tk2dSlicedSprite>();
			backgroundSprite.dimensions = new Vector2((this.txtLabel.GetEstimatedMeshBoundsForString(this.txtLabel.text).size.x + 20) * 2, backgroundSprite.GetUntrimmedBounds().size.y * 2);
			
			backgroundSprite.SetBorder(0.2f, 0.1f, 0.5f, 0.1f);
			
			gameObject.GetComponent<BoxCollider>().size = new Vector2(backgroundSprite.dimensions.x * 0.5f, backgroundSprite.dimensions.y * 0.5f);
			
		}
	}

	public void onDown(){
	}
	
	public void onRelease(){
		// Taps do nothing while the game is paused or over. The first matching type wins, and
		// unknown types are ignored.
		if (GameState.Instance.getGamePaused() || GameState.Instance.getGameOver()) return;

		// Fetched on every tap; showCheck and checkForScroll rely on it being set here.
		viewerController = MainController.GetComponent<ViewerController>();

		// Translation is tested against this element's own card; every later branch uses the
		// viewer's card.
		if (Card.Type.Equals ("Translation")) {
			StartCoroutine(MainController.GetComponent<SeleccionOrdenadoScript>().selectedIsCorrect(gameObject));//Lo engañamos para que piense que es el MainController
		}
		else if (viewerController.Card.Type.Equals ("Memory") && viewerController.getListTouchedTouchablesPrefabs().Count < 2) {
			StartCoroutine(onReleaseMemory());
		}
		else if(viewerController.Card.Type.Equals ("MemoryObjective")){
			StartCoroutine(onReleaseMemoryObjectives());
		}
		else if (viewerController.Card.Type.Equals("Crucigrama")){
			onReleaseCrucigrama();
		}
		else if(viewerController.Card.Type.Equals("Wordsearch")){
			// The highlight is switched on and sized before the description animation starts.
			resalteSopa.gameObject.SetActive(true);
			resalteSopa.dimensions = new Vector2 (txtLabel.GetEstimatedMeshBoundsForString(txtLabel.text).size.x +10, 30);
			Debug.Log("Activo : ("+ resalteSopa.dimensions.x+ ","+ resalteSopa.dimensions.y+ ")");
			onReleaseSopaLetras();
		}
		else if (viewerController.Card.Type.Equals ("Difference")) {
			onReleaseDifference();
		}
		else if (viewerController.Card.Type.Equals ("Seleccion")) {
			onReleaseSeleccionObjetivos();
		}
		else if(viewerController.Card.Type.Equals("SelectPaint")){
			onReleaseSelectPaint();
		}
		else if (viewerController.Card.Type.Equals ("Libre")) {
			onReleaseSelectLibre();
		}
		else if(viewerController.Card.Type.Equals("Texto")){
			onReleaseSelectTexto();
		}
	}

	/// <summary>
	/// True only for a Difference card whose scroll preview is still running.
	/// </summary>
	private bool checkForScroll(){
		if (viewerController.Card.Type.Equals ("Difference") && scroll == false) {
						return true;
				} else {
						return false;
				}
	}

	/// <summary>
	/// Passes this object to the text viewer's handler; skipped while the element is disabled.
	/// </summary>
	private void onReleaseSelectTexto(){
		if(!Enabled) return;
		MainController.GetComponent<TextoScript>().onReleaseTouchableCrucigrama(gameObject);

	}

	/// <summary>
	/// Switches between the normal and success images on each tap, starting with the success image,
	/// because the flag starts false.
	/// </summary>
	private void onReleaseSelectLibre(){

		if (successImageShowed) {
			gameObject.GetComponent<tk2dSprite> ().SetSprite (UtilitiesViewers.stringWithoutExtension (eTouchable.ImageName));
		} else {
			gameObject.GetComponent<tk2dSprite> ().SetSprite (UtilitiesViewers.stringWithoutExtension (eTouchable.SuccessImageName));
		}

		successImageShowed = !successImageShowed;
	}

	/// <summary>
	/// The cast fails unless the viewer is a SeleccionObjetivosScript.
	/// </summary>
	private void onReleaseSeleccionObjetivos(){
			
		SeleccionObjetivosScript seleccionObjetivosScript = ((SeleccionObjetivosScript)viewerController);
			
		if (checkContainer()){
			
			// A success image replaces the check mark. Without one, a check appears and is hidden
			// after one second unless the card keeps checks.
			if(eTouchable.SuccessImageName.Length > 0){
				gameObject.GetComponent<tk2dSprite>().SetSprite(UtilitiesViewers.stringWithoutExtension(eTouchable.SuccessImageName));
			}else{
				showCheck();		
				if (this.Card.KeepCheck == false) {
						StartCoroutine (hideCheckIn (1));
				}
			}
			
			// After a correct pick the count rises and both the UI item and the collider are
			// turned off, so the same target can't score twice.
			correctOne = false;
			seleccionObjetivosScript.CountCorrect += 1;
			StartCoroutine(seleccionObjetivosScript.selectedIsCorrect(true));
			gameObject.GetComponent<tk2dUIItem>().enabled = false;
			gameObject.GetComponent<BoxCollider>().enabled = false;
		} else {
			StartCoroutine(seleccionObjetivosScript.selectedIsCorrect(false));		
			// A wrong pick shakes the element by 15 units over half a second and leaves it
			// tappable.
			iTween.ShakePosition(gameObject, iTween.Hash("x",15f,"y",15f,"time",0.5f, "easeType", iTween.EaseType.easeInOutElastic));
			
		}
	}
			
	/// <summary>
	/// Taps during the scroll preview are dropped and the element stays active. Any later tap,
	/// right or wrong, turns the element off, so each spot can be tried only once.
	/// </summary>
	private void onReleaseDifference(){
		
		//Si hay scroll
			if(checkForScroll()){
				GarbenorDebug.Log("Hay scroll");
				return;
		}
		//Si no hay scroll...
	
		//Comprobamos si es un acierto
		if (checkContainer ()) {
			DifferencesScript differencesScript = ((DifferencesScript)viewerController);
			StartCoroutine(differencesScript.selectedIsCorrect (Touchable.Id));
		}
		//...Y deshabilitamos el click
		gameObject.GetComponent<tk2dUIItem>().enabled = false;
		gameObject.GetComponent<BoxCollider>().enabled = false;
	}
	
	/// <summary>
	/// Paints only when the element is correct, the tapped pixel is opaque and a palette colour
	/// with alpha above zero is chosen. Any other case reports a failure.
	/// </summary>
	private void onReleaseSelectPaint(){
		
		//Obtenemos el viewer maestro
		PintarSeleccionScript pintarSeleccionScript = ((PintarSeleccionScript)viewerController);
		
		// The short-circuit skips the pixel test when checkContainer already returned false.
		if(checkContainer() && checkPixelHasAlpha()){
			Color color = pintarSeleccionScript.ColorSelected;
			//Si no tiene paleta no pinta
			if(color.a > 0){
				gameObject.GetComponent<tk2dSprite>().color = color;
				
				// wasPainted is passed before it is set, so the first paint reports false and
				// repaints report true.
				StartCoroutine(pintarSeleccionScript.selectedIsCorrect(true, wasPainted));
				wasPainted = true;
				return;
			}
		}
		StartCoroutine(pintarSeleccionScript.selectedIsCorrect(false, wasPainted));	
	}
	
	private void onReleaseSopaLetras(){
		//Mostramos la descripción
		showDescription();
	}
	
	/// <summary>
	/// Passes this object to the crossword viewer; skipped while disabled.
	/// </summary>
	public void onReleaseCrucigrama(){
		if(!Enabled) return;
		MainController.GetComponent<CrucigramaScript>().onReleaseTouchableCrucigrama(gameObject);
	}
	
	/// <summary>
	/// Selects the cells one every 0.02 seconds, so five cells take about 0.1 seconds, then puts
	/// the marker on the first cell. The list must not be empty.
	/// </summary>
	public IEnumerator selectCeldasCrucigrama(){
		foreach(GameObject celda in listCeldasCrucigrama) {
			celda.GetComponent<CeldaCrucigrama>().selectCelda();
			yield return new WaitForSeconds(0.02f);
		}	
		listCeldasCrucigrama[0].GetComponent<CeldaCrucigrama>().showMarcador();
	}
	
	/// <summary>
	/// Clears each cell's selection and marker at the same 0.02-second pace.
	/// </summary>
	public IEnumerator unselectCeldasCrucigrama(){
		foreach(GameObject celda in listCeldasCrucigrama) {
			celda.GetComponent<CeldaCrucigrama>().unselectCelda();
			celda.GetComponent<CeldaCrucigrama>().hideMarcador();
			yield return new WaitForSeconds(0.02f);
		}		
	}
	
	/// <summary>
	/// Scans every GameObject in the scene and matches check clones by their ToString text. Each
	/// match shrinks to zero over 0.4 seconds with z kept, but isn't destroyed. The cost grows with
	/// the size of the scene.
	/// </summary>
	public void hideLastCheck() {
	        GameObject[] allObjects = (GameObject[])FindObjectsOfType(typeof(GameObject));

	        foreach (GameObject check in allObjects) { 
	            if(check.ToString().Equals("CheckPrefab(Clone) (UnityEngine.GameObject)")){                    
	                iTween.ScaleTo(check, iTween.Hash("x", 0.0f, "y",0.0f,"z",check.transform.localScale.z ,"easetype",iTween.EaseType.easeOutSine,"time",0.4f));               
	            }  
	        }
	    }

	/// <summary>
	/// After the delay, matching checks shrink and are destroyed one at a time, 0.4 seconds each,
	/// so three checks take about 1.2 seconds beyond the delay. Objects are collected once, before
	/// the first shrink.
	/// </summary>
	public IEnumerator hideCheckIn(float delay){
		yield return new WaitForSeconds(delay);
				GameObject[] allObjects = (GameObject[])FindObjectsOfType(typeof(GameObject));
	
		        foreach (GameObject check in allObjects) { 
		            if(check.ToString().Equals("CheckPrefab(Clone) (UnityEngine.GameObject)")){                    
		                iTween.ScaleTo(check, iTween.Hash("x", 0.0f, "y",0.0f,"z",check.transform.localScale.z , "easetype",iTween.EaseType.easeOutSine,"time",0.4f)); 
			                yield return new WaitForSeconds(0.4f);
			                Destroy(check);
		            }  
		        }
	}
	
	/// <summary>
	/// Hit-tests the tapped world point against the sprite texture. The world offset from the
	/// renderer's lower-left corner is scaled to the texture's pixels.
	/// </summary>
	public bool checkPixelHasAlpha(){
		// Bounds are cut to whole units. Example: center (100,50), size 40 by 20 gives corner
		// (80,40); a tap at (90,45) on a 128 by 64 texture reads pixel (10*128/40, 5*64/20) =
		// (32,16).
		tk2dSprite sprite = gameObject.GetComponent<tk2dSprite>();
		
		Texture2D texture =  UtilitiesViewers.getTexture2D(sprite);
		
		Vector3 center = gameObject.GetComponent<Renderer>().bounds.center;
		int width = (int)gameObject.GetComponent<Renderer>().bounds.size.x;
		int height = (int)gameObject.GetComponent<Renderer>().bounds.size.y;
		
		int x = (int)(center.x - width * 0.5);
		int y = (int)(center.y - height * 0.5);
		
		int x2 = (int)((tappedPosition.x - x) * texture.width / width);
		int y2 = (int)((tappedPosition.y - y) * texture.height / height);
		
		Color color = texture.GetPixel(x2, y2);
		// Any alpha above zero counts as hit, semi-transparent edge pixels included.
		float alphaValue = color.a;
		float rValue = texture.GetPixel(x2, x2).r;
		
		if(alphaValue == 0){
			return false;
		}else{
			return true;
		}
	}
	
	/// <summary>
	/// Returns false without marking while the game is paused or over. Otherwise it marks the
	/// element as checked, even on a wrong answer.
	/// </summary>
	public bool checkContainer(){
		if (GameState.Instance.getGamePaused() || GameState.Instance.getGameOver()) return false;
		isChecked = true;
		return correctOne;
	}

	void showSubstitutionImage(){
		gameObject.GetComponent<tk2dSprite>().SetSprite(UtilitiesViewers.stringWithoutExtension(eTouchable.ImageSustitucionName));
	}

	/// <summary>
	/// Places the check as a child of the prefab at its origin, one sorting order above it, with a
	/// bounce. The check hides itself after one second unless the selection viewer reports a
	/// single-objective card, so viewerController must be set and carry that script.
	/// </summary>
	public void showCheck(float posX,float posY ,float posZ) {
        GarbenorDebug.Log("Muestra el check");
        GameObject prefab = Instantiate(Resources.Load("Prefabs/Viewer/CheckPrefab", typeof(GameObject))) as GameObject;
        prefab.transform.parent = this.Prefab.transform;
        prefab.GetComponent<tk2dSprite>().SortingOrder = Prefab.GetComponent<tk2dSprite>().SortingOrder + 1;
        prefab.transform.localPosition = new Vector3(0, 0, 0);
        prefab.GetComponent<CheckScript>().showWithElasticBounce();
        if (!this.viewerController.GetComponent<SeleccionObjetivosScript>().isObjetivoUnicoCard())
        {
            prefab.GetComponent<CheckScript>().hideWithDelay(1);
        }
    }

    /// <summary>
    /// The marker has no parent, so the copied local position acts as a world position.
    /// </summary>
    public void showCircleAnimation()
    {
        GameObject circleMarker = Instantiate(Resources.Load("Prefabs/Viewer/AnimAciertoDiferenciasPrefab", typeof(GameObject))) as GameObject;
        circleMarker.transform.localPosition = gameObject.transform.localPosition;
    }

	/// <summary>
	/// A success image takes the place of the check. Otherwise an unparented check grows from zero
	/// to 0.7 in 0.3 seconds at this object's local position, with z kept.
	/// </summary>
	public void showCheck() {

		if(eTouchable.SuccessImageName.Length > 0){
			GarbenorDebug.Log("TIENE IMAGEN DE SUSTITUCION");
			gameObject.GetComponent<tk2dSprite>().SetSprite(UtilitiesViewers.stringWithoutExtension(eTouchable.SuccessImageName));
		}else{
			GarbenorDebug.Log("MUESTRA EL CHECK");
			
			GameObject prefabCheck = Instantiate(Resources.Load("Prefabs/Viewer/CheckPrefab", typeof(GameObject))) as GameObject;
			prefabCheck.transform.localPosition = gameObject.transform.localPosition;
			prefabCheck.transform.localScale = new Vector3(0,0,prefabCheck.transform.localScale.z);

			iTween.ScaleTo(prefabCheck, iTween.Hash("x",0.7f,"y",0.7f,"z",prefabCheck.transform.localScale.z,"easetype",iTween.EaseType.easeOutElastic,"time", 0.3f));
		}
		
	}
	
	/// <summary>
	/// Each tap adds the card to the touched list and disables its collider. A hit raises the
	/// success counter and plays the element's success sound for the active language, or the
	/// default one, then shows the face.
	/// </summary>
	private IEnumerator onReleaseMemoryObjectives() {
		

		playSoundShowCard();
		MainController.GetComponent<ViewerController>().getListTouchedTouchablesPrefabs().Add(Prefab);

		Prefab.GetComponent<BoxCollider>().enabled = false;
		if(checkContainer()){			
			MainController.GetComponent<ViewerController>().getCurrentPage().SuccessCounter += 1;
			if(eTouchable.SuccessSound.ContainsKey(GameState.Instance.ActiveUserLanguaje)){
				StartCoroutine(MainController.GetComponent<ViewerController>().loadSoundType(eTouchable, eTouchable.SuccessSound));
			}else{
				audioSourceSuccess.Play();
			}
			showTouchableImage(Prefab.GetComponent<tk2dSprite>());
		}else{
			// A miss counts a fail and re-enables the collider. Unless the card is solved by
			// sound, the face shows for one second; then every card turns back, the fail sound
			// plays, and the success counter restarts at zero.
			MainController.GetComponent<ViewerController>().getCurrentPage().Fails += 1;
			Prefab.GetComponent<BoxCollider>().enabled = true;
			yield return new WaitForSeconds(0.5f);
			if(this.Card.SolutionBySound == false){
				showCeldaImage(Prefab.GetComponent<tk2dSprite>());
			showTouchableImage(Prefab.GetComponent<tk2dSprite>());
			yield return new WaitForSeconds(1f);
			}
			//Mostramos todas las imágenes del dorso
			MainController.GetComponent<MemoryObjectiveScript>().showReverseCards();
			playAudioFail();
			MainController.GetComponent<ViewerController>().getCurrentPage().SuccessCounter = 0;
		}
		yield return new WaitForSeconds(0.5f);
	}

	/// <summary>
	/// Leaves at once when two cards are open, when the reverse countdown is running, or when the
	/// element is disabled.
	/// </summary>
	private IEnumerator onReleaseMemory() {

		//Salimos del método si el juego está parado
		if (MainController.GetComponent<ViewerController>().getListTouchedTouchablesPrefabs().Count == 2 || MainController.GetComponent<MemoryScript>().isCounterToReverseStarted () || !Enabled) {
			yield return 0;
		}else{
			//El juego continua
			playSoundShowCard();
			MainController.GetComponent<ViewerController>().getListTouchedTouchablesPrefabs().Add(Prefab);
			Prefab.GetComponent<BoxCollider>().enabled = false;
			showTouchableImage(Prefab.GetComponent<tk2dSprite>());

			//Si se han pulsado dos touchable comprobamos si son pareja
			if(MainController.GetComponent<ViewerController>().getListTouchedTouchablesPrefabs().Count == 2){
				GameObject prefab1 = MainController.GetComponent<ViewerController>().getListTouchedTouchablesPrefabs()[0];
				GameObject prefab2 = MainController.GetComponent<ViewerController>().getListTouchedTouchablesPrefabs()[1];
				//Si son pareja dejamos que se queden mostrando las imágenes
				if(checkMemoryParity(prefab1.GetComponent<TouchableScript>().Touchable, prefab2.GetComponent<TouchableScript>().Touchable)){
					// On a match, after half a second the success counter and the timer rise and
					// both colliders stay off. Sorting order is raised for the bounce and lowered
					// again in onCompleteRestoreSortingOrder.
					yield return new WaitForSeconds(0.5f);
					MainController.GetComponent<ViewerController>().currentPage.SuccessCounter += 1;
					MainController.GetComponent<ViewerController>().counterPrefab.GetComponent<CounterScript>().increaseCounter(MainController.GetComponent<ViewerController>().getCounterTimeToAddWhenSuccess());
					
					//Dejamos bloqueados los dos touchable
					prefab1.GetComponent<BoxCollider>().enabled = false;
					prefab2.GetComponent<BoxCollider>().enabled = false;

					playAudioSuccess();

					prefab1.GetComponent<tk2dSprite>().SortingOrder += 1;
					prefab2.GetComponent<tk2dSprite>().SortingOrder += 1;
					prefab1.GetComponent<TouchableScript>().effectScaleUpDown(1.2f,0.5f);
					prefab2.GetComponent<TouchableScript>().effectScaleUpDown(1.2f,0.5f);

				}else{
					//Los cierro si está abierto
					yield return new WaitForSeconds(1);
					MainController.GetComponent<ViewerController>().currentPage.Fails += 1;
					prefab1.GetComponent<BoxCollider>().enabled = true;
					prefab2.GetComponent<BoxCollider>().enabled = true;
					
					showCeldaImage (prefab1.GetComponent<tk2dSprite> ());
					showCeldaImage (prefab2.GetComponent<tk2dSprite> ());

					playAudioFail();
				}
				//Vaciamos la lista para poder volver a meter otro par de celdas
				MainController.GetComponent<ViewerController>().getListTouchedTouchablesPrefabs().Clear();
			}
		}


	}
	
		
	/// <summary>
	/// Shrinks to scaleDown, then the callback on Prefab restores scale 1 after a 0.2-second delay.
	/// </summary>
	public void effectScaleDownUp(float scaleDown, float time){
		iTween.ScaleTo(gameObject, iTween.Hash("x",scaleDown,"y",scaleDown,"time",time, "easeType", iTween.EaseType.easeOutElastic, "oncompletetarget", Prefab, "oncomplete","onCompleteEffectScaleDownUp"));
	}

	void onCompleteEffectScaleDownUp(){
		//When this method is called, we need to restore touchable size
		iTween.ScaleTo(gameObject, iTween.Hash("x",1f,"y",1f,"time",0.2, "delay",0.2f));
	}

	/// <summary>
	/// Grows to scaleUp, returns to 1, then calls onCompleteRestoreSortingOrder on Prefab.
	/// </summary>
	public void effectScaleUpDown(float scaleUp, float time){
		iTween.ScaleTo(gameObject, iTween.Hash("x",scaleUp,"y",scaleUp,"time",time, "easeType", iTween.EaseType.easeOutElastic, "oncompletetarget", Prefab, "oncomplete","onCompleteEffectScaleUpDown"));
			
	}
	
	void onCompleteEffectScaleUpDown(){
		//When this method is called, we need to update sortingOrder. Something went wrong so childs with collider remains with wrong SO.
		iTween.ScaleTo(gameObject, iTween.Hash("x",1f,"y",1f,"time",0.2, "delay",0.2f, "oncompletetarget", Prefab, "oncomplete","onCompleteRestoreSortingOrder"));
	}
	
	/// <summary>
	/// Undoes the +1 that onReleaseMemory adds before the bounce; it applies only on Memory cards.
	/// </summary>
	void onCompleteRestoreSortingOrder(){
		if (MainController.GetComponent<ViewerController>().Card.Type.Equals ("Memory")) {
			Prefab.GetComponent<tk2dSprite>().SortingOrder -= 1;
		}
	}

	
	/// <summary>
	/// Plays the hint sound if there is one, enables the txtDescription child's renderer and grows
	/// it from zero to full over half a second, then calls descriptionHide on Prefab. The prefab
	/// needs a child with that name, or t is null.
	/// </summary>
	private void showDescription(){
		//Mostramos la imagen en grande
		playAudioShowHint();
		iTween.ScaleTo(gameObject, iTween.Hash("x",1f,"y",1f,"time",0.5f, "easeType", iTween.EaseType.easeOutElastic));
		Transform t = Prefab.transform.Find("txtDescription");
		GameObject imageDescription = t.gameObject ;
		//Renderizamos el gameobject
		imageDescription.GetComponent<Renderer>().enabled = true;
		//Le ajustamos el tamaño del sprite a 0 para mostrarlo con la elasticidad
		imageDescription.transform.localScale = new Vector3(0,0,1);
		//Agrandamos el sprite con la elasticidad
		iTween.ScaleTo(imageDescription, iTween.Hash("x",1f,"y",1f,"time",0.5f, "easeType", iTween.EaseType.easeOutElastic, "oncompletetarget", Prefab, "oncomplete","descriptionHide"));
	}
	
	/// <summary>
	/// After one second the description shrinks to zero over half a second; its renderer stays
	/// enabled.
	/// </summary>
	void descriptionHide(){
		iTween.ScaleTo(gameObject, iTween.Hash("x",1f,"y",1f,"time",0.5f, "delay", 1f));
		Transform t = Prefab.transform.Find("txtDescription");
		GameObject imageDescription = t.gameObject ;
		
		//Achicamos el sprite con la imagen a 0
		iTween.ScaleTo(imageDescription, iTween.Hash("x",0f,"y",0f,"time",0.5f, "delay", 1f));
		
	}
	
	/// <summary>
	/// Shows the card face from the viewer's sprite collection, with the file extension stripped.
	/// </summary>
	public void showTouchableImage(tk2dSprite sprite){
		sprite.SetSprite(MainController.GetComponent<ViewerController>().getSpriteCollectionData(), UtilitiesViewers.stringWithoutExtension(eTouchable.ImageName));
	}
	
	public IEnumerator showTouchableImageWithDelay(float delay){
		yield return new WaitForSeconds(delay);
		showTouchableImage(Prefab.GetComponent<tk2dSprite>());
	}
	
	public IEnumerator showCeldaImageWithDelay(float delay){
		yield return new WaitForSeconds(delay);
		showCeldaImage(Prefab.GetComponent<tk2dSprite>());
	}
	
	/// <summary>
	/// Shows the back, taken from the element's cell image.
	/// </summary>
	public void showCeldaImage(tk2dSprite sprite){
		sprite.SetSprite(MainController.GetComponent<ViewerController>().getSpriteCollectionData(), UtilitiesViewers.stringWithoutExtension(Touchable.Celda.ImageName));
	}

	public IEnumerator setEnabledWithDelay(float delay, bool enabledValue){
		yield return new WaitForSeconds(delay);
		Enabled = enabledValue;
	}

	/// <summary>
	/// Two cards pair when their image names match exactly, case included.
	/// </summary>
	public bool checkMemoryParity(ElementTouchable static1, ElementTouchable static2){
		
		if(static1.ImageName.Equals(static2.ImageName)){
			GarbenorDebug.Log("Pareja");
			return true;
		}else {
			GarbenorDebug.Log("NO Pareja");
			return false;
		}
	}
	
	public void showLabel(){
		showLabel(eTouchable);
	}
	
	
	public void playAudioSuccess(){
		audioSourceSuccess.Play();
	}
	public void playAudioShowHint(){
		if(audioSourceShowHint != null) {
			audioSourceShowHint.Play();
		}
	}
	
	public ElementTouchable Touchable {
		get {
			return this.eTouchable;
		}
		set {
			this.eTouchable = value;
		}
	}

	public bool CorrectOne {
		get {
			return this.correctOne;
		}
		set {
			this.correctOne = value;
		}
	}

	public bool Checked {
		get {
			return this.isChecked;
		}
		set {
			this.isChecked = value;
		}
	}

	public bool Enabled {
		get {
			return this.enabled;
		}
		set {
			this.enabled = value;
		}
	}
	
	/// <summary>
	/// Every instance raycasts on each left press and stores the hit point, whichever collider was
	/// hit.
	/// </summary>
	void Update() {
		if (Input.GetMouseButtonDown(0)) {
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit)) {
				tappedPosition = hit.point;
			}
		}
	}
	
	/// <summary>
	/// Plays the hint source when the element has a sound in the active language, and the flip
	/// sound otherwise. The hint clip comes from loadSound.
	/// </summary>
	private void playSoundShowCard(){
		GarbenorDebug.Log ("playSoundShowCard");
		string result = Touchable.getSoundForLanguage (GameState.Instance.ActiveUserLanguaje);
		if (result.Length > 0) {
			audioSourceShowHint.Play ();
		} else {
			audioSourceFlipCard.Play ();
		}
	}

	/// <summary>
	/// Loads the element's sound for the active language from the card folder as a file URL, waits
	/// until the download is done and assigns the clip to the hint source. Without a sound name, no
	/// clip is assigned.
	/// </summary>
	public IEnumerator loadSound(){
		if(audioSourceShowHint.clip){
			Debug.Log("Ya hay audio...");
			yield return null;
		}
		string strAudio = Touchable.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje);
		Debug.Log("Hay audio..." +strAudio);
		if(strAudio.Length > 0){			
			WWW www = new WWW("file://" + Card.FolderLocation + "/" + strAudio);
			Debug.Log("file://" + Card.FolderLocation + "/" + strAudio);
			while(!www.isDone) {
				yield return null;
			}
			audioSourceShowHint.clip = www.GetAudioClip(false);
			yield break;
		}
	}

	/// <summary>
	/// Replaces the flip source's clip, so later flip sounds play whichever clip was assigned last.
	/// </summary>
	private void playSoundReverseCard(){
		GarbenorDebug.Log ("playSoundReverseCard");
		audioSourceFlipCard.clip = audioClipReverseCard;

		audioSourceFlipCard.Play ();
	}

	private void playSoundSuccessCard(){
		GarbenorDebug.Log ("playSoundSuccessCard");
		audioSourceFlipCard.clip = audioClipSuccessCard;
		
		audioSourceFlipCard.Play ();
	}

	/// <summary>
	/// Plays the fail sound; audioSourceFail must be assigned.
	/// </summary>
	public void playAudioFail(){
		GarbenorDebug.Log ("playAudioFail");
		
		audioSourceFail.Play ();
	}

}
