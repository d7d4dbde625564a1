/*
 * Runs a hangman round on a page: showElements picks a contiguous run of objective prefabs, and
 * each call to getNewPalabra resets the board, shows one objective from that run, removes it from
 * the pool and lays out one cell per character of its localized solution. Key presses go to
 * letterPressed, which reveals matching cells by comparing letters without accents, counts hits in
 * aciertos and misses in fallos, and on a miss calls failAction to show or drop the next hangman
 * piece. The game ends through showExitoSplash when seven misses are reached or the last word is
 * complete. calculateStars turns the miss count into 0, 2 or 3 stars.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using System.Linq;
using SQLite4Unity3d;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.GZip;

public class AhorcadoScript : ViewerController {
	const int kPagesToShow = 0;
	public AudioSource audioSourceFlipCards;
	public AudioSource audioSourceCountDown;

	public AudioSource aciertoAudio;
	public AudioSource falloAudio;

	public AudioClip audioClipShowCards;
	public AudioClip audioClioReverseCards;

	private float counter;
	private float endTime;
	private float lastTime;

	/// <summary>
	/// Misses in the current word; resetAhoracado zeroes it, and failAction increments it before
	/// building the piece name "ahorcado"+fallos, so the pieces used run from 1 to 7.
	/// </summary>
	private int fallos;
	/// <summary>
	/// Counts revealed cells, not distinct letters: a letter that appears twice adds two. For
	/// example, in "ANA" pressing A adds 2 and N adds 1, so the total of 3 equals solution.Length
	/// and the word is complete.
	/// </summary>
	private int aciertos;

	private string solution;
	/// <summary>
	/// Number of words shown so far. getNewPalabra increments it after each layout, and
	/// letterPressed compares it with wordsToShowAhorcado to detect the last word.
	/// </summary>
	private int index;

	private GameObject objetivo;
	private ElementCelda celda;

	/// <summary>
	/// Pool of objectives not yet shown; showElements fills it and each getNewPalabra removes the
	/// one it picks.
	/// </summary>
	private List<GameObject> randomList= new List<GameObject>();

	/// <summary>
	/// Letter cells of the word on screen; letterPressed scans them and resetAhoracado destroys
	/// them before the next word.
	/// </summary>
	private List<GameObject> contenedoresPalabras = new List<GameObject>();

	public List<GameObject> teclado = new List<GameObject>();

	/// <summary>
	/// Resting positions of the hangman pieces in reverse mode, recorded on resets while
	/// SuccessGoals is zero and restored by piece number on later resets.
	/// </summary>
	public List<Vector3> positions= new List<Vector3>(); 

	private int maxSuccessFor3Stars;

	/// <summary>
	/// Chooses how pieces react to a miss: classic scales a piece in, reverse moves a piece down to
	/// the gallows. It starts as classic.
	/// </summary>
	private string modeApp = kModeClassic;
	private static string kModeClassic = "kModeClassic";
	private static string kModeReverse = "kModeReverse";

	private static int kMaxFails = 7;

	void Start () {
		// The info box is shown last; clicking it while infoShow is false starts the first word.
		initCard();
		initPages();
		showInfoBox();
	}

	/// <summary>
	/// Restores the board before a new word: every key is un-dimmed and re-enabled, the previous
	/// objective is hidden, old cells are destroyed, both counters are zeroed, and then the eight
	/// pieces are reset.
	/// </summary>
	public void resetAhoracado(){

		//borramos el teclado
		foreach(GameObject tecla in teclado){
			tecla.gameObject.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 1);
			tecla.GetComponent<tk2dUIItem>().enabled = true;
		}

		// index is zero before the first word, when objetivo has not yet been assigned.
		if(index>0){
			objetivo.GetComponent<ObjectiveScript>().Prefab.SetActive(false);
		}


		foreach(GameObject contenedor in contenedoresPalabras){
			DestroyImmediate(contenedor);
		}
		contenedoresPalabras.Clear();

		fallos = 0;
		aciertos = 0;

		// Pieces are found by name, "ahorcado1" to "ahorcado8"; this loop's index is local and
		// hides the field.
		for(int index= 1; index<=8; index++) {
			GameObject ahorcado = GameObject.Find("ahorcado"+index);

			if(modeApp.Equals(kModeClassic))
			{
				// Classic mode hides every piece at scale zero; failAction scales one back to 1
				// per miss.
				ahorcado.transform.localScale= new Vector2(0, 0);


			}
			else
			{
				Debug.Log("currentPage.SuccessGoals -> "+currentPage.SuccessGoals);
				if (currentPage.SuccessGoals == 0)
				{
					positions.Add(ahorcado.transform.position);
				}
				// Once a word has been solved, each piece is moved back to positions[index-1] and
				// grows from zero with an elastic ease over 0.5 s.
				if (currentPage.SuccessGoals > 0)
				{
					GameObject horca = GameObject.Find("horca");
					ahorcado.transform.localScale= new Vector2(0, 0);
					ahorcado.transform.position= positions[index-1];
					iTween.ScaleTo(ahorcado, iTween.Hash("x", 1f, "y", 1f,"z",1f, "easetype", iTween.EaseType.easeOutElastic, "time", 0.5f));
				}
			}
		}
	}

	protected override void showElements() {
		// Range with int arguments excludes the maximum, so the start is in [0, Count-words], and
		// every run of words that fits can be drawn.
		int randomIndexObjective = UnityEngine.Random.Range(0,currentPage.ListObjectivesPrefabs.Count- wordsToShowAhorcado+1);
		randomList = currentPage.ListObjectivesPrefabs.GetRange(randomIndexObjective, wordsToShowAhorcado);
		
		// celda supplies the cell image name and the start coordinates that getNewPalabra uses for
		// every letter.
		celda =currentPage.ElementCellDefault;

	}
			

	public IEnumerator getNewPalabra(){
		// Waits 1.25 s before resetting, so a just-completed word stays on screen for that long.
		yield return new WaitForSeconds(1.25f);
		resetAhoracado();

		//Hay que pedir uno nuevo

		int randomIndexPista= UnityEngine.Random.Range(0,(randomList.Count)-1); 
		objetivo= randomList[randomIndexPista];
		// Puts the objective at its stored start coordinates, with z fixed at -5.
		objetivo.transform.position = new Vector3(objetivo.GetComponent<ObjectiveScript>().Objective.PosInitialX,objetivo.GetComponent<ObjectiveScript>().Objective.PosInitialY,-5);
		objetivo.GetComponent<ObjectiveScript>().Prefab.SetActive(true);
		solution = objetivo.GetComponent<ObjectiveScript>().Objective.getLocalizedSolution();


		float positionX =celda.PosInitialX;
		float positionY =celda.PosInitialY;

		float widthCelda = 0;
		float heightCelda = 0;

		float offsetX = 2;
		float offsetY = 1;

		bool hint = false;

		int row = 0;
		// Parent for this word's cells, so the whole word can be moved with one transform after
		// layout.
		GameObject rebanyoCeldas = new GameObject();
		float sizeWordPX = 0;
		float posInitialX =0;

		for(int i=0; i<solution.Length; i++){
			GameObject celdaPrefab= Instantiate(Resources.Load("Prefabs/Viewer/CeldaAhorcadoPrefab",typeof(GameObject))) as GameObject;
			tk2dSprite sprUnSelected= celdaPrefab.transform.Find("sprBackgroundUnSelected").GetComponent<tk2dSprite>();

			sprUnSelected.SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(celda.ImageName));
			sprUnSelected.SortingOrder = 2;
			celdaPrefab.GetComponent<BoxCollider>().size = new Vector3(sprUnSelected.GetBounds().size.x,sprUnSelected.GetBounds().size.y,sprUnSelected.GetBounds().size.z);

			widthCelda =sprUnSelected.GetBounds().size.x;
			heightCelda =sprUnSelected.GetBounds().size.y;

			// The first cell starts at x 0 and each later cell adds one cell width.
			if(i == 0)
			{
				positionX = 0;
				positionY -=row*(heightCelda+offsetY);
			}
			else {
				positionX +=widthCelda;
			}

			sizeWordPX +=widthCelda+card.Increment;

			// Subtracting half the total span centres the word on 0. For example, with width 60
			// and 5 letters, x runs 0..240 and the offset of 120 gives -120..120.
			celdaPrefab.transform.localPosition = new Vector3(positionX-(sprUnSelected.GetBounds().size.x*(solution.Length-1)*.5f),positionY,celda.PosInitialZ);
			// Each cell keeps its own character; letterPressed compares against it and writes it
			// into the cell when matched.
			celdaPrefab.GetComponent<CeldaScript>().letra = Convert.ToString(solution[i]);
			celdaPrefab.GetComponent<CeldaScript>().MainController = celdaPrefab.GetComponent<CeldaScript>().gameObject;
			celdaPrefab.transform.parent = rebanyoCeldas.transform;
			celdaPrefab.SetActive(true);
			contenedoresPalabras.Add(celdaPrefab);
	    }

		index ++;
		rebanyoCeldas.transform.parent = pageGO.transform;

		// Removing the chosen objective keeps it from being picked again for a later word.
		randomList.RemoveAt(randomIndexPista);

		Debug.Log("sizeWordPX: "+sizeWordPX);

		// The group is moved to x 512 in the page's local space, and the cells keep their centred
		// offsets within it.
		rebanyoCeldas.transform.localPosition = new Vector3(512,rebanyoCeldas.transform.localPosition.y,rebanyoCeldas.transform.localPosition.z);
	}
		
	public void letterPressed(tk2dUIItem item){
		// Once seven mistakes have ended the game, further keys do nothing.
		if(fallos == kMaxFails) {
			return;
		}
		item.gameObject.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, .5f);
		item.enabled = false;
		string keyLetter=((item.gameObject.transform.Find("TextMesh"))).gameObject.GetComponent<tk2dTextMesh>().text;
		bool isOk = false;
		foreach(GameObject contenedor in contenedoresPalabras){
			Debug.Log("letras palabra "+contenedor.GetComponent<CeldaScript>().letra);

			// The cell letter is uppercased and stripped of accents, and the key text is
			// uppercased, so key "A" matches a cell holding "á". The cell then displays its
			// original letter.
			if(RemoveDiacritics(contenedor.GetComponent<CeldaScript>().letra.ToUpper()).Equals(keyLetter.ToUpper())){
				(contenedor.transform.Find("txtLetter")).GetComponent<tk2dTextMesh>().text= contenedor.GetComponent<CeldaScript>().letra;
				aciertos++;
				isOk = true;
				aciertoAudio.Play();
				Debug.Log("Letra correcta");
			}
		}
		if(!isOk){
			failAction();
		}
		
		// Reaching seven mistakes ends the game.
		if(fallos == kMaxFails) {
			showExitoSplash();
			return;
		}

		// Checked before the word-complete branch, so finishing the last word ends the game
		// instead of asking for another.
		if (index == wordsToShowAhorcado && aciertos == solution.Length)
		{
			showExitoSplash();
			return;
		}

		if(aciertos == solution.Length){
			// SuccessGoals above zero makes reverse-mode resets restore saved piece positions.
			currentPage.SuccessGoals +=1;
			StartCoroutine(getNewPalabra());
		}
	}

	private void failAction() {
		fallos ++;

		GameObject ahorcado = GameObject.Find("ahorcado"+fallos.ToString());
		//el index es el mismo que fallos
		if(modeApp.Equals(kModeClassic))
		{
			ahorcado.transform.localScale= new Vector2(1, 1);
		}
		else
		{
			GameObject horca = GameObject.Find("horca");
			// Reverse mode drops the piece to the bottom edge of the gallows collider (its centre
			// y minus half its height), plus a random int offset from -10 to 9, over 0.5 s.
			iTween.MoveTo(ahorcado, iTween.Hash("x", ahorcado.transform.position.x, "y", horca.transform.position.y-((horca.GetComponent<BoxCollider>()).bounds.size.y*.5)+UnityEngine.Random.Range(-10, 10) , "z", ahorcado.transform.position.z, "time", 0.5f, "easeType",iTween.EaseType.easeInSine));
		}


		falloAudio.Play();

		Debug.Log("Letra equivocada");

	}

	/// <summary>
	/// Checks run in order: while the splash shows nothing runs; game over stops the counter and
	/// countdown sound and shows the splash; pause skips everything else, including base.Update.
	/// Otherwise the countdown sound plays while the counter is below 10.
	/// </summary>
	override public void Update() {
		if(SuccessSplashShowing) {
			return;
		}
		if(GameState.Instance.getGameOver()) {
			pauseCounter();
			stopAudioCountDown();
			showExitoSplash();
			return;
		}
		if (GameState.Instance.getGamePaused()) {
			return;
		}
		if(counterPrefab != null && counterPrefab.GetComponent<CounterScript>().isActiveAndEnabled){
			if(counterPrefab.GetComponent<CounterScript>().getCounter()<10){
				playAudioCountDown();


			}else{
				stopAudioCountDown();
			}
		}
		base.Update();


	}

	private IEnumerator unPauseGame(float delay) {
		yield return new WaitForSeconds(delay);
		GameState.Instance.setGamePaused(false);
	}

	/// <summary>
	/// Because resetAhoracado zeroes fallos for each word, only the misses of the word on screen at
	/// the end count. Seven misses give 0 stars, 5 or 6 give 2, and fewer give 3; the value is also
	/// stored in stars.
	/// </summary>
	private int calculateStars() {
		if (fallos == kMaxFails)
		{
			stars = 0;
			return stars;
		}

		if (fallos >= 5)
		{
			stars=2;
			return stars;
		}
		stars=3;
		return stars;
	}

	override protected void showExitoSplash() {
		// The splash appears after 1.5 s with the computed stars.
		StartCoroutine(showExitoSplashWithStarsAndDelay(calculateStars(),1.5f));
	}


	private void playSoundShowCards(float delay) {
		audioSourceFlipCards.clip = audioClipShowCards;
		audioSourceFlipCards.PlayDelayed(delay);
	}

	private void playSoundReverseCards(float delay) {
		audioSourceFlipCards.clip = audioClioReverseCards;
		audioSourceFlipCards.PlayDelayed(delay);
	}

	public void playAudioCountDown() {
		// The isPlaying guard keeps the per-frame call from Update from restarting the clip every
		// frame.
		if(!audioSourceCountDown.isPlaying){
			audioSourceCountDown.Play ();
		}
	}

	public void stopAudioCountDown() {
		if(audioSourceCountDown.isPlaying){
			audioSourceCountDown.Stop ();
		}
	}

	public void clickInfoBox (tk2dUIItem item) {
		// When infoShow is false the first word starts; otherwise the counter resumes. The box is
		// hidden in both cases.
		if (!infoShow) {
			StartCoroutine(getNewPalabra());

		} else {
			resumeCounter();

		}
		hideInfoBox();
	}

	static string RemoveDiacritics(string text) 
	{
		// Form D splits accented letters into a base letter plus combining marks. The marks are
		// dropped and the text is recomposed, so "É" becomes "E" followed by U+0301, then "E".
		var normalizedString = text.Normalize(NormalizationForm.FormD);
		var stringBuilder = new StringBuilder();

		foreach (var c in normalizedString)
		{
			var unicodeCategory = System.Globalization.CharUnicodeInfo.GetUnicodeCategory(c);
			if (unicodeCategory != System.Globalization.UnicodeCategory.NonSpacingMark)
			{
				stringBuilder.Append(c);
			}
		}

		return stringBuilder.ToString().Normalize(NormalizationForm.FormC);
	}


}
