using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : Shop
{
	const string Isbn1 = "9788417588083";

	/// <summary>
	/// Purchase end time one year ahead, in Unix seconds, as AddPurchase takes it.
	/// </summary>
	static long InAYear()
	{
		return System.DateTimeOffset.UtcNow.AddYears(1).ToUnixTimeSeconds();
	}

	[Fact]
	public void ALanguageChoiceReplacesTheRowAndGoesBackToTheAgeSelector()
	{
		var chooser = new GameObject("Languajes").AddComponent<LanguajeSelectorScript>();
		// Choosing English must leave exactly one Languaje row, holding EN, and ask for the age
		// selector scene.
		chooser.englBtn(null);
		Engine.Frame();
		Assert.Equal("EN", new DBManager().getLanguaje());
		Assert.Equal(1, Database().ExecuteScalar<int>("SELECT COUNT(*) FROM Languaje"));
		Assert.Equal("AgeSelectorScene", Engine.ScenesRequested.Last());
	}

	[Fact]
	public void WithoutALanguageTheAgeSelectorAsksForTheVersions()
	{
		OpenAgeSelector();
		Assert.Equal("VersionesScene2", Engine.ScenesRequested.Last());
	}

	[Fact]
	public void ABookOpensOnlyWhenItIsBoughtAndItsFolderIsThere()
	{
		Language("ES_ES");
		Directory.CreateDirectory(Path.Combine(DataPath, "1_ES_ES"));
		OpenAgeSelector();
		// The book's folder exists but nothing is bought, so the download panel opens and no scene
		// is requested.
		selector.goNivel(1);
		Assert.True(selector.downloadPanel.activeSelf);
		Assert.Empty(Engine.ScenesRequested);

		servers.AddPurchase(Email, Isbn1, InAYear(), "Libro 1");
		LogIn(Email, Password);
		Assert.Contains(SystemInfo.deviceUniqueIdentifier, servers.Devices(Email, Isbn1));
		// The unit is set to 5 only to show that opening a book resets unit and page to 0.
		GameState.Instance.ActiveUserUnit = 5;
		selector.goNivel(1);
		Engine.Frame();
		Assert.Equal("PrinvipalViewerScene", Engine.ScenesRequested.Last());
		Assert.Equal((1, 0, 0), (GameState.Instance.ActiveUserAge, GameState.Instance.ActiveUserUnit, GameState.Instance.CurrentPageBookSelected));
	}

	[Fact]
	public void AnUnknownAccountIsToldSoAndAKnownOneWithNothingBoughtIsStored()
	{
		Language("ES_ES");
		OpenAgeSelector();
		// A wrong password gets the unknown-user message and stores no user.
		LogIn(Email, "otra");
		Assert.Equal(Utilities.getLocalizedMessage("noExisteUsuario"), selector.textPanelState.text);
		Assert.Null(new DBManager().getCurrentUser());

		// A right password with no purchases gets its own message, but the user is stored and
		// shown.
		LogIn(Email, Password);
		Assert.Equal(Utilities.getLocalizedMessage("noCOmprasUsuario"), selector.textPanelState.text);
		Assert.Equal(("ana", Email), (new DBManager().getCurrentUser().name, new DBManager().getCurrentUser().email));
		Assert.Equal("ana", selector.userTxt.text);
		Assert.False(new DBManager().isPurchased(Isbn1));
	}

	[Fact]
	public void ADeviceOverTheFourthIsRefused()
	{
		Language("ES_ES");
		// The purchase already has four devices registered, so this fifth one is refused, the book
		// stays unbought and the device is not added.
		servers.AddPurchase(Email, Isbn1, InAYear(), "Libro 1", "a", "b", "c", "d");
		OpenAgeSelector();
		LogIn(Email, Password);
		Assert.StartsWith("Número máximo de activaciones superado", selector.textPanelState.text);
		Assert.False(new DBManager().isPurchased(Isbn1));
		Assert.DoesNotContain(SystemInfo.deviceUniqueIdentifier, servers.Devices(Email, Isbn1));
	}

	[Fact]
	public void LoggingOutRemovesTheAccountAndThePurchasesAndReleasesTheDevice()
	{
		Language("ES_ES");
		servers.AddPurchase(Email, Isbn1, InAYear(), "Libro 1");
		OpenAgeSelector();
		LogIn(Email, Password);
		Assert.True(new DBManager().isPurchased(Isbn1));

		selector.goUser();
		Engine.Run(1f);
		Assert.Null(new DBManager().getCurrentUser());
		Assert.False(new DBManager().isPurchased(Isbn1));
		Assert.Equal("delDevice", servers.Calls.Last()["function"]);
		Assert.Empty(servers.Devices(Email, Isbn1));
		Assert.Equal(Utilities.getLocalizedMessage("conectar"), selector.userTxt.text);
	}

	[Fact]
	public void AnOlderStoredVersionDeletesTheBookAndAnEqualOneKeepsIt()
	{
		Language("ES_ES");
		Directory.CreateDirectory(Path.Combine(DataPath, "1_ES_ES"));
		Directory.CreateDirectory(Path.Combine(DataPath, "2_ES_ES"));
		// Book 1 is stored at version 2 and book 2 at version 3, and both serve version 3, so only
		// the older book 1 is deleted.
		new DBManager().cuadernoDescargado("1_ES_ES", 2);
		new DBManager().cuadernoDescargado("2_ES_ES", 3);
		ServeVersion("Lantatra/ES_ES/Book1.json", 3);
		ServeVersion("Lantatra/ES_ES/Book2.json", 3);
		File.WriteAllText(Path.Combine(ServedPath, "Lantatra.json"), "{\"1_ES_ES\": 3}");
		// The update checker is created before the selector opens, and the test waits up to 5 s
		// for it to deactivate itself without any exception.
		var check = new GameObject("Comprobar").AddComponent<ComprobarActualizacionesScript>();
		OpenAgeSelector();
		Assert.False(Directory.Exists(Path.Combine(DataPath, "1_ES_ES")));
		Assert.True(Directory.Exists(Path.Combine(DataPath, "2_ES_ES")));
		Assert.True(Engine.RunUntil(() => !check.gameObject.activeSelf, 5f));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void BuyingOpensTheShopPageOfTheLanguage()
	{
		Language("EN");
		OpenAgeSelector();
		selector.goNivel(2);
		panel.descargar();
		// Exactly one URL is opened, with the shop prefix.
		Assert.StartsWith("https://shop.example/cv/4609-", Engine.OpenedUrls.Single());
	}

	[Fact]
	public void ADemoPackIsDownloadedUnpackedAndItsVersionStoredThenItOpens()
	{
		Language("VAL");
		// The demo zip is served with its version file at 4. After the download, the button reads
		// ver_demo, the pack is unpacked, the zip is gone and version 4 is stored.
		ServePack("lantatra/1_VAL_DEMO.zip", "lantatra.pdf", "ejercicios.json");
		ServeVersion("Lantatra/VAL/Book1.json", 4);
		OpenAgeSelector();
		selector.goNivel(1);
		Assert.Equal(Utilities.getLocalizedMessage("descargar_demo"), panel.demoBtn.text);
		panel.descargarDemo();
		Assert.True(Engine.RunUntil(() => panel.demoBtn.text == Utilities.getLocalizedMessage("ver_demo"), 10f));
		Assert.True(File.Exists(Path.Combine(DataPath, "1_VAL_DEMO", "ejercicios.json")));
		Assert.False(File.Exists(Path.Combine(DataPath, "1_VAL_DEMO.zip")));
		Assert.Equal(4, Database().ExecuteScalar<int>("SELECT version FROM CuadernoDescargado WHERE cuaderno = '1_VAL_DEMO'"));

		// A second press on the demo button opens the viewer in the VAL_DEMO language.
		panel.descargarDemo();
		Engine.Frame();
		Assert.Equal("PrinvipalViewerScene", Engine.ScenesRequested.Last());
		Assert.Equal("VAL_DEMO", GameState.Instance.ActiveUserLanguaje);
	}

	[Fact]
	public void ABoughtPackIsDownloadedIntoTheBooksFolder()
	{
		Language("ES_ES");
		servers.AddPurchase(Email, Isbn1, InAYear(), "Libro 1");
		ServePack("lantatra/1_ES_ES.zip", "lantatra.pdf");
		Directory.CreateDirectory(Path.Combine(ServedPath, "Lantatra", "ES_ES"));
		// This version file holds no plain number, and the stored version is expected to be 0.
		File.WriteAllText(Path.Combine(ServedPath, "Lantatra", "ES_ES", "Book1.json"), "{\"Book\": 1}");
		OpenAgeSelector();
		LogIn(Email, Password);
		selector.goNivel(1);
		panel.descargar();
		Assert.True(Engine.RunUntil(() => panel.comprarBtn.text == Utilities.getLocalizedMessage("ir"), 10f));
		Assert.True(File.Exists(Path.Combine(DataPath, "1_ES_ES", "lantatra.pdf")));
		Assert.Equal(0, Database().ExecuteScalar<int>("SELECT version FROM CuadernoDescargado WHERE cuaderno = '1_ES_ES'"));
	}

	[Fact]
	public void SixTapsOnTheHiddenButtonWipeTheDataAndQuit()
	{
		Language("ES_ES");
		OpenAgeSelector();
		// Five taps leave the data in place; the sixth deletes DataPath and asks to quit.
		for (int i = 0; i < 5; i++)
			selector.delete();
		Assert.True(Directory.Exists(DataPath));
		selector.delete();
		Assert.False(Directory.Exists(DataPath));
		Assert.True(Engine.QuitRequested);
	}
}
