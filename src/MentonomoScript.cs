/*
 * Runs a metronome panel. The slider and the up/down buttons choose an index into the bpms table,
 * and the tempo is read from it. StartMetronome turns that tempo into a tick interval, names the
 * tempo range, and restarts the DoTick coroutine, which plays the sound, flashes a light and
 * swings the needle once per interval. GameState.Instance.CurrentBPM is shared: -1 means off, and
 * any other value makes Start switch the metronome on again. While inactive, StartMetronome
 * returns at once, so dial changes then only update the display.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MentonomoScript : MonoBehaviour {

	public GameObject onBtn;
	public GameObject offBtn;
	public GameObject luzActive;
	public GameObject luzActive2;
	public GameObject aguja;
	public GameObject metronomoScreen;
	private bool active;
	public Text dial;
	public Text name;
	public AudioSource sound;
	public Text activoTxt;
	public Text inactivoTxt;
	public Text metronomoTxt;
	public RawImage pestanyaSup;
	public RawImage pestanyaInf;
	public Slider sliderOp;
	private int Step;
	private float BPM; // 40 .. 208

	private int Base = 4;
	private int CurrentMeasure;
	private int CurrentStep = 1;
	private float interval;
	private float nextTime;
	private int indice = 10;

	/// <summary>
	/// 39 allowed tempos, indices 0 to 38; the starting indice 10 is "60".
	/// </summary>
	string[] bpms = {"40", "42","44","46","48","50","52","54","56","58","60","63","66","69","72","76","80","84","88","92","96","100","104","108","112","116","120","126","132","138","144","152","160","168","176","184","192","200","208"};

	void Start()
	{
		active = false;
		BPM = 60;

		sliderOp.value = indice;
		dial.text = BPM.ToString();
		// A stored tempo only says the metronome was running; it restarts at the table entry for
		// indice, 60, not at the stored value.
		if (GameState.Instance.CurrentBPM != -1)
		{
			BPM = int.Parse(bpms[indice]);
			GameState.Instance.CurrentBPM = (int)BPM;
			dial.text = BPM.ToString();
			toogleOn();
		}

		activoTxt.text = Utilities.getLocalizedMessage("activoTxt");
		inactivoTxt.text = Utilities.getLocalizedMessage("inactivoTxt");
		metronomoTxt.text = Utilities.getLocalizedMessage("metronomoTxt");
		pestanyaSup.color = IndexesScript.getPestanyaColor();
        if (GameState.Instance.ActiveUserAge < 2)
        {
			metronomoTxt.color = new Color(102f/255, 108f/255, 0f);
        }
        else
        {
			metronomoTxt.color = Color.white;
		}
	}

	public void StartMetronome()
	{
		if (!active) return;
		
		// Stopping by name only works for a coroutine started by name, which is why DoTick is
		// always started with a string.
		StopCoroutine("DoTick");

		CurrentStep = 1;
		
		// With Base 4 the multiplier is 1, so the interval is 60 / BPM: 120 BPM gives 0.5 s per
		// tick.
		float multiplier = Base / 4f;
		float tmpInterval = 60f / BPM;

		interval = tmpInterval / multiplier;
		StartCoroutine("DoTick");
		Debug.Log("multiplier " + multiplier + ", Base: " + Base + ", tmpInterval: " + tmpInterval + ", BPM: " + BPM + ", interval: " + interval);
		GameState.Instance.CurrentBPM = (int)BPM;
		// Each value in bpms falls into exactly one of these ranges; for example 63 gives
		// "Andante" and 126 gives "Vivace".
		if (BPM >= 40 && BPM <= 43)
		{
			name.text = "Grave";
		}
		if (BPM >= 44 && BPM <= 47)
		{
			name.text = "Largo";
		}
		if (BPM >= 48 && BPM <= 51)
		{
			name.text = "Larghetto";
		}
		if (BPM >= 52 && BPM <= 54)
		{
			name.text = "Adagio";
		}
		if (BPM >= 55 && BPM <= 65)
		{
			name.text = "Andante";
		}
		if (BPM >= 66 && BPM <= 69)
		{
			name.text = "Andantino";
		}
		if (BPM >= 70 && BPM <= 95)
		{
			name.text = "Moderato";
		}
		if (BPM >= 96 && BPM <= 112)
		{
			name.text = "Allegretto";
		}
		if (BPM >= 113 && BPM <= 120)
		{
			name.text = "Allegro";
		}
		if (BPM >= 121 && BPM <= 140)
		{
			name.text = "Vivace";
		}
		if (BPM >= 141 && BPM <= 175)
		{
			name.text = "Presto";
		}
		if (BPM >= 176 && BPM <= 210)
		{
			name.text = "Prestissimo";
		}

	}
	
	IEnumerator DoTick()
	{	int aux = -1;
		while (true)
		{
			sound.Play();
			luzActive2.transform.localScale = new Vector2(1,1);
			StartCoroutine(onCompleteEffect());
			iTween.RotateTo(aguja, iTween.Hash("x",0f,"y", 0f, "z",24f * aux, "time",interval * 0.5f));
			
			yield return new WaitForSeconds(interval);
			
			CurrentStep++;
			if (CurrentStep > Step)
			{
				CurrentStep = 1;		
				CurrentMeasure++;
			}
			if (aux == 1)
			{
				aux = -1;

			}
			else
			{
				aux = 1;

			}
		}
	}

	IEnumerator onCompleteEffect()
	{
		// The light stays visible for 0.15 s after each tick.
		yield return new WaitForSeconds(0.15f);
		luzActive2.transform.localScale = new Vector2(0,0);
	}

	void onCompleteEffectScaleUpDown()
	{
		iTween.ScaleTo(luzActive2.gameObject, iTween.Hash("x",0,"y", 0, "time", 0.1f));
	}

	public void toogleOn()
	{
		if (active)
		{
			active = !active;
			onBtn.SetActive(false);
			offBtn.SetActive(true);
			StopCoroutine("DoTick");
			// Setting -1 records that the metronome is off, so Start will not switch it on again.
			GameState.Instance.CurrentBPM = -1;
			iTween.ScaleTo(luzActive2.gameObject, iTween.Hash("x",0,"y", 0, "time", 0.1f));
		}
		else
		{
			active = !active;
			onBtn.SetActive(true);
			offBtn.SetActive(false);
			StartMetronome();
		}
	}
	
	/// <summary>
	/// Ticking pauses while the slider is held; onValueChange only updates the display, and onUp
	/// stores the index and restarts at the new tempo.
	/// </summary>
	public void onDown()
	{
		StopCoroutine("DoTick");
	}

	public void onValueChange()
	{
		BPM = int.Parse(bpms[(int)sliderOp.value]);
		dial.text = BPM.ToString();
	}


	public void onUp()
	{
		StopCoroutine("DoTick");
		BPM = int.Parse(bpms[(int)sliderOp.value]);
		indice = (int)sliderOp.value;
		dial.text = BPM.ToString();
		StartMetronome();
	}

	public void upDial()
	{
	
		// At the last index, 208 BPM, the tempo cannot go higher; downDial likewise stops at index
		// 0, 40 BPM.
		if (indice >= bpms.Length - 1)
		{
			return;
		}
		indice ++;
		BPM = int.Parse(bpms[indice]);
		sliderOp.value = indice;
		dial.text = BPM.ToString();
		StartMetronome();
	}

	public void downDial()
	{
		if (indice <= 0)
		{
			return;
		}
		indice --;
		BPM = int.Parse(bpms[indice]);
		sliderOp.value = indice;
		dial.text = BPM.ToString();
		StartMetronome();
	}

	public void quit()
	{
		iTween.ScaleTo(metronomoScreen, iTween.Hash("x", 0.0f, "y", 0.0f, "time", 0.00f));
	}
}
