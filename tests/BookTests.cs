/*
 * Drives the book viewer end to end over a generated book. It covers paging by the arrows, the
 * index and the unit buttons, the demo limits of a short book, the links it opens, the age's
 * legend, the stored stars of the activity list, and leaving for the games or the age selector.
 * Each test writes the book with MakeBook and opens it with OpenBook. It then calls the scripts'
 * handlers as a press would, checking texts, active flags, requested scenes and opened URLs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BookTests : Book
{
	public BookTests()
	{
		// Every test starts at age 1 on page 0 unless it sets another age before MakeBook, since
		// the folder name follows the age.
		GameState.Instance.ActiveUserAge = 1;
		GameState.Instance.CurrentPageBookSelected = 0;
	}

	Dictionary<string, object> Entries()
	{
		// Entry a (type 7) sits on page 0 with a sheet path and a size, b (type 10) on page 1, and
		// c (type 10) on page 3. So spread 0-1 has one button per page, and spread 2-3 has one, on
		// its right page.
		return new Dictionary<string, object>
		{
			["a"] = Entry("7", "0", ("subTitulo", "/fichas/uno.pdf"), ("tamanyo", "30.5,40")),
			["b"] = Entry("10", "1", ("ficha", "12F3")),
			["c"] = Entry("10", "3", ("ficha", "12F4")),
		};
	}

	[Fact]
	public void TheBookShowsItsSpreadsWithTheirButtonsAndMovesByArrowsIndexAndUnit()
	{
		var culture = System.Globalization.CultureInfo.CurrentCulture;
		// The book is opened under a culture whose decimal separator is a comma. The assertions
		// after it check that 10.5 and 30.5 still come out as the same numbers. The old culture is
		// restored so later tests are not affected.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("es-ES");
		MakeBook(22, Entries());
		OpenBook();
		System.Globalization.CultureInfo.CurrentCulture = culture;
		Assert.Equal(("0", "1"), (view.p1.text, view.p2.text));
		var sized = Buttons(view.page1).Single();
		Assert.Equal((10.5f, 30.5f), (sized.transform.localPosition.x, sized.GetComponent<RectTransform>().sizeDelta.x));
		Assert.Single(Buttons(view.page2));
		Assert.Equal((false, true), (view.prevGo.activeSelf, view.nextGo.activeSelf));

		// Going back from the first spread leaves the viewer on it.
		view.previusPage();
		Assert.Equal("0", view.p1.text);
		view.nextPage();
		Assert.Equal(("2", "3"), (view.p1.text, view.p2.text));
		Assert.Empty(Buttons(view.page1));
		Assert.Single(Buttons(view.page2));
		// From spread 2-3, nine presses reach 20-21 in a 22-page book. The three extra presses
		// check that the last spread stays in place and hides the next arrow.
		for (int i = 0; i < 12; i++)
			view.nextPage();
		Assert.Equal(("20", "21"), (view.p1.text, view.p2.text));
		Assert.Equal((true, false), (view.prevGo.activeSelf, view.nextGo.activeSelf));

		view.goToIndex();
		Engine.Run(2f);
		Assert.False(view.paginas.activeSelf);
		var thumbnails = Object.FindObjectsOfType(typeof(IndexPlaceholderScript)).Cast<IndexPlaceholderScript>().ToList();
		// The 22 pages give 11 thumbnails, one per spread, and the second one carries the label
		// 2-3.
		Assert.Equal(("2-3", 11), (thumbnails[1].texto.text, thumbnails.Count));
		thumbnails[1].goToPage();
		Assert.Equal(("2", "3"), (view.p1.text, view.p2.text));

		// The press on unit 2 sets the active unit and jumps to spread 14-15; in the full book
		// units 2 to 9 stay enabled.
		bar.touched(bar.minis[2].gameObject);
		Assert.Equal(2, GameState.Instance.ActiveUserUnit);
		Assert.Equal(("14", "15"), (view.p1.text, view.p2.text));
		Assert.All(bar.minis.Skip(2).Take(8), m => Assert.True(m.GetComponent<Button>().enabled));
	}

	[Fact]
	public void ABookOfFewerThanTwentyPagesIsTheDemoAndDimsUnitsTwoToNine()
	{
		MakeBook(10, Entries());
		OpenBook();
		// With ten pages the bar is in demo mode: units 2 to 9 are half transparent and disabled,
		// while unit 1 stays usable.
		Assert.True(bar.isDemo);
		Assert.All(bar.minis.Skip(2).Take(8), m => Assert.Equal((0.5f, false), (m.color.a, m.GetComponent<Button>().enabled)));
		Assert.True(bar.minis[1].GetComponent<Button>().enabled);
	}

	[Fact]
	public void TheTheoryWebAndBundledSheetLinksOpenTheirAddresses()
	{
		MakeBook(22, Entries());
		OpenBook();
		bar.goTeoria();
		view.openLantatra();
		bar.goToWeb();
		Buttons(view.page1).Single().clickSong();
		string assets = Application.streamingAssetsPath;
		// The four calls open, in order, the theory page for age 1 under the streaming assets, two
		// web addresses, and the sheet named in entry a's subTitulo, also under the streaming
		// assets.
		Assert.Equal(4, Engine.OpenedUrls.Count);
		Assert.Equal("file:///" + assets + "/teoria_sir_1/cst/index.html", Engine.OpenedUrls[0]);
		Assert.StartsWith("https://www.", Engine.OpenedUrls[1]);
		Assert.StartsWith("www.", Engine.OpenedUrls[2]);
		Assert.Equal("file:///" + assets + "/fichas/uno.pdf", Engine.OpenedUrls[3]);
	}

	[Fact]
	public void TheLegendOfTheAgeIsInstantiatedShownAndClosed()
	{
		// Age 2 makes the legend come from Prefabs/Leyenda2. That name is registered as a factory
		// that builds the legend with a Text child for each Text field and the tab object.
		GameState.Instance.ActiveUserAge = 2;
		MakeBook(22, Entries());
		Resources.Prefabs["Prefabs/Leyenda2"] = () =>
		{
			var legend = new GameObject("Leyenda2").AddComponent<LeyendaLantatra2Script>();
			foreach (var field in typeof(LeyendaLantatra2Script).GetFields().Where(f => f.FieldType == typeof(Text)))
			{
				var text = new GameObject(field.Name).AddComponent<Text>();
				text.transform.SetParent(legend.transform, false);
				field.SetValue(legend, text);
			}
			legend.pestanyaEfecto = new GameObject("pestanyaEfecto");
			legend.pestanyaEfecto.transform.SetParent(legend.transform, false);
			return legend.gameObject;
		};
		OpenBook();
		bar.goLeyenda();
		Engine.Run(1f);
		var shown = (LeyendaLantatra2Script)Object.FindObjectsOfType(typeof(LeyendaLantatra2Script)).Single();
		Assert.Equal(Utilities.getLocalizedMessage("leyendaTxtLB"), shown.tituloTxt.text);
		Assert.Equal(Utilities.getLocalizedMessage("mapaMuniTxt"), shown.mapaMuniTxt.text);
		// After a second the tab has full scale. Closing the legend destroys it once another
		// second has run.
		Assert.Equal(1f, shown.pestanyaEfecto.transform.localScale.x);
		shown.closeActivityLineat();
		Engine.Run(1f);
		Assert.Empty(Object.FindObjectsOfType(typeof(LeyendaLantatra2Script)));
	}

	[Fact]
	public void TheActivitiesListShowsTheStoredStarsAndClearingTheProgressHidesThem()
	{
		MakeBook(22, Entries());
		// A two-star record for sheet 12F3 of user 0 is stored before the list is created.
		new DBManager().SaveRecordScore(new RecordScore { UserID = 0, Workbook = "12", Sheet = "12F3", Stars = 2, Level = 1 });
		var list = new GameObject("Canciones").AddComponent<CancionesControllerScript>();
		list.titleTxt = new GameObject("title").AddComponent<Text>();
		list.btnReiniciar = new GameObject("reiniciar").AddComponent<Text>();
		list.parentLayout = new GameObject("layout");
		list.lastElement = new GameObject("last");
		var tile = new GameObject("tile").AddComponent<CancipnPlaceholderScript>();
		tile.gameObject.AddComponent<Image>();
		tile.mini = new GameObject("mini").AddComponent<Image>();
		tile.estrella1 = new GameObject("estrella1");
		tile.estrella2 = new GameObject("estrella2");
		tile.estrella3 = new GameObject("estrella3");
		foreach (var part in new[] { tile.mini.gameObject, tile.estrella1, tile.estrella2, tile.estrella3 })
			part.transform.SetParent(tile.transform, false);
		foreach (var star in new[] { tile.estrella1, tile.estrella2, tile.estrella3 })
			star.SetActive(false);
		list.m_ThumbnailItemPrefab = tile.gameObject;
		tile.gameObject.SetActive(false);
		Engine.Run(0.5f);

		var tiles = Object.FindObjectsOfType(typeof(CancipnPlaceholderScript)).Cast<CancipnPlaceholderScript>().ToList();
		// Only the two type 10 entries, b and c, become tiles. The tile with the stored record
		// shows two stars and the other shows none.
		Assert.Equal(2, tiles.Count);
		Assert.Equal(Utilities.getLocalizedMessage("actividadesInteractivas"), list.titleTxt.text);
		var stars = tiles.Select(t => (t.estrella1.activeSelf, t.estrella2.activeSelf, t.estrella3.activeSelf)).ToList();
		Assert.Contains((true, true, false), stars);
		Assert.Contains((false, false, false), stars);

		// Clearing the progress hides the stars and sets the stored score back to zero.
		list.borrarProgreso();
		Assert.All(tiles, t => Assert.False(t.estrella1.activeSelf || t.estrella2.activeSelf));
		Assert.Equal(0, new DBManager().getScore("12", "12F3").Stars);
	}

	[Fact]
	public void TheGamesOpenOverTheBookAndBackFadesToTheAgeSelector()
	{
		MakeBook(22, Entries());
		OpenBook();
		bar.goInteractivas();
		Engine.Frame();
		Assert.Equal("JuegoNotas", Engine.ScenesRequested.Last());
		// A Unity object tests true while it is not destroyed. The games open over the book and
		// keep the view, while going back fades to the age selector and destroys it.
		Assert.True(view);
		bar.goBack();
		Engine.Run(1f);
		Assert.Equal("AgeSelectorScene", Engine.ScenesRequested.Last());
		Assert.False(view);
	}
}
