/*
 * Drives the metronome's controls and checks the tempo, its name and the blinking light as
 * simulated time passes. The constructor fills every public GameObject, Text and RawImage field
 * with a fresh object by reflection. It then adds the sound and slider and starts from CurrentBPM
 * -1, the value expected when the metronome is off.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MetronomeTests : Fresh
{
	readonly MentonomoScript metronome;

	public MetronomeTests()
	{
		metronome = new GameObject("Metronomo").AddComponent<MentonomoScript>();
		foreach (var field in typeof(MentonomoScript).GetFields())
			if (field.FieldType == typeof(GameObject))
				field.SetValue(metronome, new GameObject(field.Name));
			else if (field.FieldType == typeof(Text))
				field.SetValue(metronome, new GameObject(field.Name).AddComponent<Text>());
			else if (field.FieldType == typeof(RawImage))
				field.SetValue(metronome, new GameObject(field.Name).AddComponent<RawImage>());
		metronome.sound = metronome.gameObject.AddComponent<AudioSource>();
		metronome.sliderOp = new GameObject("slider").AddComponent<Slider>();
		GameState.Instance.CurrentBPM = -1;
		Engine.Frame();
	}

	bool Lit()
	{
		// Lit when luzActive2 is at full scale.
		return metronome.luzActive2.transform.localScale.x == 1f;
	}

	[Fact]
	public void TheTempoFollowsTheSliderAndTheDialAndTheTicksFollowTheTime()
	{
		metronome.toogleOn();
		metronome.onDown();
		metronome.onUp();
		// At 60 BPM the beat is 1 second, so the light is dark at 0.5 s and lit again by 1.05 s.
		Assert.Equal((60, "60", "Andante"), (GameState.Instance.CurrentBPM, metronome.dial.text, metronome.name.text));
		Assert.True(Lit());
		Engine.Run(0.5f);
		Assert.False(Lit());
		Engine.Run(0.55f);
		Assert.True(Lit());

		metronome.sliderOp.value = 26;
		metronome.onValueChange();
		metronome.onUp();
		// A slider value of 26 gives 120 BPM, a 0.5 s beat, so the light is dark at 0.3 s and lit
		// by 0.55 s.
		Assert.Equal((120, "120", "Allegro"), (GameState.Instance.CurrentBPM, metronome.dial.text, metronome.name.text));
		Engine.Run(0.3f);
		Assert.False(Lit());
		Engine.Run(0.25f);
		Assert.True(Lit());

		metronome.upDial();
		// The dial moves the slider along with it.
		Assert.Equal((126, 27f, "Vivace"), (GameState.Instance.CurrentBPM, metronome.sliderOp.value, metronome.name.text));
		metronome.downDial();
		metronome.downDial();
		Assert.Equal((116, "116"), (GameState.Instance.CurrentBPM, metronome.dial.text));

		metronome.toogleOn();
		Assert.Equal(-1, GameState.Instance.CurrentBPM);
		// Once turned off, the light stays dark.
		Engine.Run(2f);
		Assert.False(Lit());
	}
}
