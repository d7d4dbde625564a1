/*
 * Checks DBManager's score, purchase, notebook-version and seeding rules on a database created
 * fresh for each test.
 */
using System;
using System.Collections;
using Xunit;

public class DBManagerTests : Fresh
{
	readonly DBManager manager;

	public DBManagerTests()
	{
		manager = new DBManager();
		// CreateDatabase is a coroutine, and Seed steps it to its end with MoveNext without
		// running the engine.
		Seed();
	}

	void Seed()
	{
		IEnumerator steps = manager.CreateDatabase();
		while (steps.MoveNext()) { }
	}

	static RecordScore Record(int stars)
	{
		return new RecordScore { UserID = 0, Workbook = "12", Sheet = "12F3", Stars = stars, Level = 3 };
	}

	[Fact]
	public void SaveRecordScoreKeepsOnlyABetterScore()
	{
		GameState.Instance.ActiveUserAge = 3;
		Assert.True(manager.SaveRecordScore(Record(2)));
		// Only a strictly higher star count is stored, so an equal score returns false as well.
		// After the language changes, the same sheet reads as no score.
		Assert.False(manager.SaveRecordScore(Record(1)));
		Assert.False(manager.SaveRecordScore(Record(2)));
		Assert.Equal(2, manager.getScore("12", "12F3").Stars);
		Assert.True(manager.SaveRecordScore(Record(3)));
		Assert.Equal(3, manager.getScore("12", "12F3").Stars);
		GameState.Instance.ActiveUserLanguaje = "VAL";
		Assert.Equal(0, manager.getScore("12", "12F3").Stars);
	}

	[Fact]
	public void IsPurchasedFollowsTheExpiry()
	{
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		// The expiry is given in Unix seconds as a string. An hour ahead counts as purchased and
		// an hour past does not.
		manager.saveLibroComprado("9788417588083", (now + 3600).ToString(), "1");
		manager.saveLibroComprado("9788417588014", (now - 3600).ToString(), "2");

		Assert.True(manager.isPurchased("9788417588083"));
		Assert.False(manager.isPurchased("9788417588014"));
		Assert.False(manager.isPurchased("9788417588052"));
		manager.deleteProduct("9788417588083");
		Assert.False(manager.isPurchased("9788417588083"));
	}

	[Fact]
	public void ShouldUpdateCuadernoOnlyForAnOlderStoredVersion()
	{
		Assert.False(manager.shouldUpdateCuaderno("3_EN", 5));
		manager.cuadernoDescargado("3_EN", 2);
		manager.cuadernoDescargado("3_EN", 4);
		// The stored version is the last one saved, 4, so only a newer version asks for an update.
		Assert.True(manager.shouldUpdateCuaderno("3_EN", 5));
		Assert.False(manager.shouldUpdateCuaderno("3_EN", 4));
	}

	[Fact]
	public void SeedingRunsOnlyOnce()
	{
		manager.updateLanguaje();
		// Seeding a second time adds no users and no second active user.
		Seed();

		using var db = Database();
		Assert.Equal(6, db.ExecuteScalar<int>("SELECT COUNT(*) FROM Users"));
		Assert.Equal(1, db.ExecuteScalar<int>("SELECT COUNT(*) FROM ActiveUser"));
		Assert.Equal("EN", manager.getLanguaje());
		Assert.Equal(0, manager.GetActiveUserFromBD().identifier);
	}
}
