/*
 * Opens each kind of song-book entry and checks the activity that appears: karaoke and staff
 * videos, the orchestra, the staff image and the image gallery. Click feeds an entry dictionary to
 * an Entry button and presses it. Each test first registers the activity its entry opens, either
 * through Scene in Engine.SceneBuilders or through Resources.Prefabs. Media files are written into
 * Folder with WritePng and Wav beforehand, and texture widths tell which file got loaded. Active
 * lists live instances, so closing an activity is checked by its script disappearing.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UMP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MediaTests : Fresh
{
	string Folder => Path.Combine(DataPath, "1_ES_ES");

	public MediaTests()
	{
		// Age 1 and ES_ES match the 1_ES_ES folder name, where the karaoke test expects the video
		// path to point.
		GameState.Instance.ActiveUserAge = 1;
		GameState.Instance.ActiveUserLanguaje = "ES_ES";
		Directory.CreateDirectory(Folder);
	}

	void WritePng(string file, int width, int height)
	{
		File.WriteAllBytes(Path.Combine(Folder, file), Png(width, height));
	}

	/// <summary>A silent 8 kHz, 8-bit mono WAV of that many seconds.</summary>
	void Wav(string file, int seconds)
	{
		// For 6 seconds the data is 48000 bytes and the RIFF size is 36 + 48000 = 48036. The fmt
		// values are a 16-byte PCM header, format 1, one channel, 8000 Hz, 8000 bytes a second,
		// block align 1 and 8 bits.
		using var writer = new BinaryWriter(File.Create(Path.Combine(Folder, file)));
		writer.Write("RIFF".ToCharArray()); writer.Write(36 + 8000 * seconds); writer.Write("WAVEfmt ".ToCharArray());
		writer.Write(16); writer.Write((short)1); writer.Write((short)1); writer.Write(8000); writer.Write(8000); writer.Write((short)1); writer.Write((short)8);
		writer.Write("data".ToCharArray()); writer.Write(8000 * seconds); writer.Write(new byte[8000 * seconds]);
	}

	/// <summary>A book page's button opening this entry.</summary>
	static void Click(Dictionary<string, object> entry)
	{
		var button = Entry();
		button.update(entry);
		button.clickSong();
	}

	/// <summary>The activity's object, and its tab prefab, which is also the orchestra's "all" tab.</summary>
	static T Scene<T, TTab>(string name, bool tabShown = false) where T : MonoBehaviour where TTab : MonoBehaviour
	{
		var root = new GameObject(name).AddComponent<T>();
		Fill(root);
		// Reflection reaches pestanyaPrefab and the tab's parent field because T and TTab are only
		// known as MonoBehaviour here. Both must be public fields, or GetField returns null and
		// the call after it throws.
		var tab = root.GetType().GetField("pestanyaPrefab").GetValue(root) as GameObject;
		var tabScript = tab.AddComponent<TTab>();
		typeof(TTab).GetField("parent").SetValue(tabScript, root);
		Fill(tabScript);
		// tabShown is true only for the orchestra, whose prefab tab also serves as its "all" tab.
		tab.SetActive(tabShown);
		return root;
	}

	static List<T> Active<T>() where T : Object
	{
		// FindObjectsOfType returns only live objects, so a destroyed activity drops out of the
		// list.
		return Object.FindObjectsOfType(typeof(T)).Cast<T>().ToList();
	}

	[Fact]
	public void AKaraokeVideoMakesItsTabsPlaysSeeksAndClosesItsScene()
	{
		WritePng("fondo.png", 1972, 419);
		WritePng("voz.png", 1920, 1080);
		Engine.SceneBuilders["VideoKaraokeScene"] = () => Scene<VideoKaraokeScript, PestanyaVideoKaraokeScript>("VideoKaraoke");
		Click(new Dictionary<string, object>
		{
			["tipo"] = "1", ["titulo"] = "Canción", ["subTitulo"] = "Karaoke", ["fondo"] = "fondo.png",
			["pistas"] = new Dictionary<string, object> { ["Voz"] = "voz.ogv", ["Piano"] = "piano.ogv" },
			["fondos"] = new Dictionary<string, object> { ["Voz"] = "voz.png", ["Piano"] = "piano.png" },
		});
		Engine.Run(1f);
		var video = Active<VideoKaraokeScript>().Single();
		Assert.Equal("Canción", video.tituloCancion.text);
		Assert.Equal(new[] { "Voz", "Piano" }, Active<PestanyaVideoKaraokeScript>().Select(t => t.tituloPestanya.text));
		// The entry names voz.ogv, but the player is expected to open voz.mp4 in the language
		// folder.
		Assert.Equal(Path.Combine(DataPath, "1_ES_ES") + "/voz.mp4", video.videoPlayer.Path);
		// 1920 is the width of voz.png, so the placeholder shows the first track's background, not
		// fondo.png.
		Assert.Equal(1920, video.placeholder.texture.width);
		Assert.False(video.videoPlayer.IsPlaying);

		video.tooglePlay();
		Engine.Run(1.2f);
		Assert.True(video.videoPlayer.IsPlaying);
		// While playing, the play button shows the pause sprite.
		Assert.Same(video.btnPause, video.batonPlay.sprite);
		Assert.True(video.videoPlayer.Position > 0f);
		// downCursor, a new slider value and slider() seek to the middle. After 0.5 s of play,
		// time() moves the slider only a little past 0.5.
		video.downCursor();
		video.posicionSlider.value = 0.5f;
		video.slider();
		Engine.Run(0.5f);
		video.time();
		Assert.InRange(video.posicionSlider.value, 0.5f, 0.52f);
		video.tooglePlay();
		Assert.False(video.videoPlayer.IsPlaying);

		// The second tab switches the player to the piano track.
		Active<PestanyaVideoKaraokeScript>()[1].loadThisSong();
		Engine.Run(0.5f);
		Assert.EndsWith("/piano.mp4", video.videoPlayer.Path);

		video.closeActivityLineat();
		Engine.Run(1f);
		Assert.Empty(Active<VideoKaraokeScript>());
		// Closing returns to the song pages placeholder.
		Assert.Single(Active<CancipnPaginasPlaceholderScript>());
	}

	[Fact]
	public void AStaffVideoOfOneTrackSkipsItsTabAndRewinds()
	{
		Engine.SceneBuilders["VideoPentagramaScene"] = () => Scene<VideoPentagramaScript, PestanyaVideoPentagramaScript>("VideoPentagrama");
		Click(new Dictionary<string, object>
		{
			["tipo"] = "2", ["titulo"] = "Pentagrama", ["subTitulo"] = "", ["fondo"] = "fondo.png",
			["pistas"] = new Dictionary<string, object> { ["Solo"] = "solo.mp4" },
			["fondos"] = new Dictionary<string, object> { ["Solo"] = "solo.png" },
		});
		Engine.Run(1f);
		var video = Active<VideoPentagramaScript>().Single();
		// With a single track, no tab is made.
		Assert.Empty(Active<PestanyaVideoPentagramaScript>());
		Assert.EndsWith("/solo.mp4", video.videoPlayer.Path);
		video.tooglePlay();
		Engine.Run(1f);
		Assert.True(video.videoPlayer.IsPlaying);
		video.revButton();
		// revButton rewinds to time 0 and stops playback.
		Assert.Equal((0L, false), (video.videoPlayer.Time, video.videoPlayer.IsPlaying));
		video.closeActivityLineat();
		Engine.Run(1f);
		Assert.Empty(Active<VideoPentagramaScript>());
	}

	[Fact]
	public void TheOrchestraPlaysItsTracksTogetherAndTheBackgroundFollowsTheTime()
	{
		WritePng("fondo.png", 1920, 880);
		WritePng("f0.png", 100, 50);
		WritePng("f2.png", 200, 50);
		foreach (var track in new[] { "violin", "viola", "cello" })
		{
			Wav(track + ".wav", 6);
			WritePng(track + ".png", 64, 64);
		}
		Resources.Prefabs["Prefabs/Orquesta"] = () => Scene<OrquestaScript, PestanyaOrquestaScript>("Orquesta", true).gameObject;
		Click(new Dictionary<string, object>
		{
			["tipo"] = "3", ["titulo"] = "Orquesta", ["subTitulo"] = "", ["fondo"] = "fondo.png",
			["pistas"] = new Dictionary<string, object> { ["violin.png"] = "violin.wav", ["viola.png"] = "viola.wav", ["cello.png"] = "cello.wav" },
			["nombres"] = new Dictionary<string, object> { ["violin.png"] = "Violín", ["viola.png"] = "Viola", ["cello.png"] = "Chelo" },
			["fondos"] = new Dictionary<string, object> { ["0"] = "f0.png", ["2"] = "f2.png" },
		});
		Engine.Run(1f);
		var orchestra = Active<OrquestaScript>().Single();
		// The length filter keeps the three tabs made for tracks and leaves out the prefab tab.
		var tabs = Active<PestanyaOrquestaScript>().Where(t => t.urlVideo.Length > 1).ToList();
		Assert.Equal(new[] { "Violín", "Viola", "Chelo" }, tabs.Select(t => t.tituloPestanya.text));
		Assert.All(tabs, t => Assert.True(t.selected));
		// The fondos keys become texture names, and key 0 is the one shown at the start.
		Assert.Equal("0", orchestra.fondoImagen.texture.name);

		orchestra.tooglePlay();
		Engine.Run(1f);
		Assert.All(tabs, t => Assert.True(t.audioSrc.isPlaying));
		// One second of a six-second track is about 0.17 of the slider.
		Assert.InRange(orchestra.slider.value, 0.1f, 0.25f);
		var first = orchestra.fondoImagen.texture;
		Engine.Run(1.5f);
		// By about 2.5 seconds the background has switched to the texture keyed 2, which is f2.png
		// at 200 wide.
		Assert.Equal("2", orchestra.fondoImagen.texture.name);
		Assert.Equal(200, orchestra.fondoImagen.texture.width);
		// The replaced texture is expected to be destroyed, and a destroyed UnityEngine.Object
		// tests false.
		Assert.False(first);

		orchestra.desSelectAll();
		Assert.All(tabs, t => Assert.False(t.selected || t.audioSrc.isPlaying));
		tabs[1].loadThisSong();
		orchestra.tooglePlay();
		Engine.Run(0.5f);
		// Only the reselected viola tab plays.
		Assert.Equal(new[] { false, true, false }, tabs.Select(t => t.audioSrc.isPlaying));
		orchestra.revButton();
		Assert.Equal(0f, orchestra.slider.value);
		orchestra.onDown();
		orchestra.slider.value = 0.5f;
		orchestra.onUp();
		orchestra.tooglePlay();
		// Seeking to 0.5 of a 6-second track starts it at 3 seconds.
		Assert.Equal(3f, tabs[1].audioSrc.time);
		orchestra.closeActivityLineat();
		Engine.Run(1f);
		Assert.Empty(Active<OrquestaScript>());

		// Reopening with one track gives a single track tab, so the earlier orchestra's tabs are
		// not kept.
		Click(new Dictionary<string, object>
		{
			["tipo"] = "3", ["titulo"] = "Orquesta", ["subTitulo"] = "", ["fondo"] = "fondo.png", ["fondos"] = new Dictionary<string, object>(),
			["pistas"] = new Dictionary<string, object> { ["violin.png"] = "violin.wav" }, ["nombres"] = new Dictionary<string, object> { ["violin.png"] = "Violín" },
		});
		Engine.Run(1f);
		Assert.Single(Active<PestanyaOrquestaScript>().Where(t => t.urlVideo.Length > 1));
	}

	[Fact]
	public void TheStaffImageAndTheGalleryShowTheEntrysImages()
	{
		WritePng("pentagrama.png", 800, 300);
		WritePng("a.png", 10, 10);
		WritePng("b.png", 20, 20);
		Resources.Prefabs["Prefabs/ImagenPentagrama"] = () => { var s = new GameObject("ImagenPentagrama").AddComponent<ImagenPentagramaScript>(); Fill(s); return s.gameObject; };
		Resources.Prefabs["Prefabs/Imagenes"] = () => { var s = new GameObject("Imagenes").AddComponent<ImagenesActivityScript>(); Fill(s); return s.gameObject; };
		Click(new Dictionary<string, object> { ["tipo"] = "4", ["titulo"] = "Pentagrama", ["fondo"] = "pentagrama.png" });
		Click(new Dictionary<string, object> { ["tipo"] = "5", ["titulo"] = "Galería", ["imagenes"] = new List<object> { "a.png", "b.png" } });
		Engine.Run(0.5f);
		// The staff image shows pentagrama.png, 800 wide.
		Assert.Equal(800, Active<ImagenPentagramaScript>().Single().imagen.texture.width);
		var gallery = Active<ImagenesActivityScript>().Single();
		Assert.Equal(("Galería", 10), (gallery.tituloCancion.text, gallery.imagen.texture.width));
		gallery.siguiente();
		Assert.Equal(20, gallery.imagen.texture.width);
		// siguiente wraps from the last image back to the first.
		gallery.siguiente();
		Assert.Equal(10, gallery.imagen.texture.width);
	}
}
