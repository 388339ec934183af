using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

/// <summary>
/// The rules of the save records (SaveGame, CarInfo), the car catalogue (CarData) and Scores that
/// the garage, shop, results and leaderboards rest on.
/// </summary>
public class SaveRulesTests : TestWorld
{
	[Fact]
	public void PaintsMatchWithoutCaseAndOnlyNewNamesGrowTheList()
	{
		CarInfo car = new CarInfo { paintBought = new Owned[0] };
		car.AddPaint("Gold");
		car.AddPaint("gold", false);
		car.AddPaint("Silver");

		Assert.Equal(2, car.paintBought.Length);
		Assert.False(car.paintBought[0].bought);
		Assert.True(car.paintBought[1].bought);
		Assert.Equal(1, car.CheckPaintExists("SILVER"));
		Assert.Equal(-1, car.CheckPaintExists("Blue"));
		Assert.True(car.CheckOwnPaint("silver"));
		Assert.False(car.CheckOwnPaint("Blue"));
	}

	[Fact]
	public void AnOwnedCustomColourIsKeptAndAPreviewOnlyShown()
	{
		new GameObject("CustomProperties").AddComponent<CustomPropertiesHelper>();
		Color teal = new Color(0.2f, 0.4f, 0.6f);
		CarInfo owned = new CarInfo { basicPaint = 1 };
		CarInfo preview = new CarInfo { basicPaint = 1 };
		Assert.Equal(Color.white, owned.GetColour());

		owned.SetColour(teal);
		Assert.Equal(teal, owned.GetColour());
		preview.SetColour(Color.red, false);
		Assert.Equal(Color.white, preview.GetColour());
		Assert.Equal(new Color(1f, 0f, 0f), new Color(preview.customColour.r, preview.customColour.g, preview.customColour.b));

		// The other players see what was set last.
		Assert.Equal("Custom", CustomPropertiesHelper.instance.pattern);
		Assert.Equal(new Vector3(1f, 0f, 0f), CustomPropertiesHelper.instance.colour);
		preview.PaintType = PaintType.gold;
		Assert.Equal(PaintType.gold, CustomPropertiesHelper.instance.paintType);
	}

	[Fact]
	public void CarRecordsAreReplacedByNameIgnoringSpacesAndCase()
	{
		SaveGame save = new SaveGame();
		save.AddNewItem(new CarInfo { name = "Monster Truck" });
		CarInfo again = new CarInfo { name = "monstertruck", used = 3 };
		save.AddNewItem(again);
		save.AddNewItem(new CarInfo { name = "Bus" });

		Assert.Equal(2, save._carData.Length);
		Assert.Same(again, save._carData[0]);
		Assert.Equal(1, save.CheckCarExists("B US"));
		Assert.Equal(-1, save.CheckCarExists("Tank"));
	}

	[Fact]
	public void AchievementsAndPremiumItemsAreFoundIgnoringCase()
	{
		SaveGame save = new SaveGame();
		save.AddNewItem(new Achievements { name = "Max Level", progress = 1 });
		save.AddNewItem(new Achievements { name = "max level", progress = 5 });
		save.EditAchievement("MAX LEVEL", true, 100);
		save.EditAchievement("Unknown", true, 1);

		Assert.Single(save._achievementsData);
		Assert.True(save.CheckOwnAchievement("Max Level").unlocked);
		Assert.Equal(100, save.CheckOwnAchievement("max level").progress);
		Assert.Null(save.CheckOwnAchievement("Unknown").name);

		save.AddNewItem(new Owned { name = "UnlockedPremiumVersion" });
		save.EditPremium("unlockedpremiumversion", true);
		save.EditPremium("Other", true);
		Assert.Single(save._premiumContent);
		Assert.True(save._premiumContent[0].bought);
	}

	[Fact]
	public void CarLookupsFallBackToTheFirstCarExceptByName()
	{
		Car sedan = NewCar("Sedan", 0, Vehicles.Sedan);
		Car truck = NewCar("Monster Truck", 7, Vehicles.Truck);
		CarData data = NewControl(sedan, truck).carData;

		Assert.Same(truck, data.GetCarFromName("monstertruck"));
		Assert.Null(data.GetCarFromName("Tank"));
		Assert.Same(truck, data.GetCarFromID(7));
		Assert.Same(sedan, data.GetCarFromID(3));
		Assert.Same(truck, data.GetCarFromEnum(Vehicles.Truck));
		Assert.Same(sedan, data.GetCarFromEnum(Vehicles.Tank));
		Assert.Same(truck, data.GetCarFromIterator(1));
		Assert.Same(sedan, data.GetCarFromIterator(2));

		SaveGameHandler handler = NewHandler();
		handler.SetEquippedVehicle(7);
		Assert.Same(truck, data.GetCurrentCar());
		handler.SetEquippedVehicle(9);
		Assert.Same(sedan, data.GetCurrentCar());
	}

	[Fact]
	public void ColoursStepInOrderAndUnknownNamesGiveTheirFallbacks()
	{
		CarData data = new GameObject("CarData").AddComponent<CarData>();
		Set(data, "_colours", new[] {
			new ColourData { name = "White", colour = Color.white },
			new ColourData { name = "Red", colour = Color.red },
			new ColourData { name = "Blue", colour = Color.blue } });
		Set(data, "_patterns", new[] { new PatternData { name = "Gold" } });

		Assert.Equal(Color.red, data.GetColour("RED"));
		Assert.Equal(Color.clear, data.GetColour("Gold"));
		Assert.Equal("Blue", data.GetColourAsString(Color.blue));
		Assert.Equal("White", data.GetColourAsString(Color.green));
		Assert.Equal(Color.blue, data.GetNextColour(new Color(1f, 0f, 0f, 0.5f)));
		Assert.Equal(Color.white, data.GetNextColour(Color.blue));
		Assert.Equal(Color.white, data.GetNextColour(Color.green));
		Assert.Equal("Blue", data.GetNextColourAsString("Red"));
		Assert.Equal("White", data.GetNextColourAsString("Blue"));
		Assert.Equal("Gold", data.GetPatternbyName("gold").name);
		Assert.Null(data.GetPatternbyName("Tiger").name);
	}

	[Fact]
	public void ScoresAreSetOrCountedPerKey()
	{
		Scores scores = new Scores();
		scores.UpdateScore("CoinBest", 5);
		scores.UpdateScore("CoinBest", 3);
		scores.IncrementScore("bowlingScore", 4);
		scores.IncrementScore("bowlingScore", 1, false);
		scores.IncrementScore("pinballScore", 2, false);

		Assert.Equal(3, scores.GetScore("CoinBest"));
		Assert.Equal(3, scores.GetScore("bowlingScore"));
		Assert.Equal(-2, scores.GetScore("pinballScore"));
		Assert.Equal(0, scores.GetScore("TankShooterScore"));
		Assert.False(scores.CheckScoreExists("TankShooterScore"));

		scores.WipeData();
		Assert.False(scores.CheckScoreExists("CoinBest"));
		Assert.Equal(0, scores.GetScore("CoinBest"));
	}

	[Fact]
	public void OnlyScoresWithALeaderboardAreUploadedWhenAsked()
	{
		NewControl(NewCar("Sedan", 0, Vehicles.Sedan));
		Social.localUser.Authenticate(null);
		Engine.Step();

		Scores scores = new Scores();
		scores.UpdateScore("CoinWins", 4);
		scores.UpdateScore("FlagWins", 6, false);
		scores.UpdateScore("CoinBest", 9);

		Dictionary<string, long> boards = ((Local)Social.Active).scores;
		Assert.Single(boards);
		Assert.Equal(4, boards["YOUR_COIN_WINS_LEADERBOARD_ID"]);
	}
}
