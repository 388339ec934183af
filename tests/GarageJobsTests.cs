using System.IO;
using UnityEngine;
using Xunit;
using static Host.Program;

/// <summary>
/// Jobs 10-22 (the garage, customise, the store and the results-screen offers) through the host's
/// scenes, with the host's own commands. Cash purchases end unpaid unless a test sets the billing
/// stand-in to paid.
/// </summary>
public class GarageJobsTests : TestWorld
{
	/// Boots the game with that many credits and the first-start popups closed.
	static void Boot(int credits)
	{
		Boot();
		CurrencyManager.Instance.Deposit(credits - Credits);
		Run("call MainUIControler.CloseNote");
	}

	/// The garage of the host's catalogue: 1 Sedan (owned, equipped), 2 Sports Car (500 credits),
	/// 3 Muscle Car (cash), 4 Tank (2000 credits or cash), 5 Tube Buggy, 6 FaceBook Thumb (promo).
	static void OpenGarage()
	{
		Do("call MainUIControler.GoToGarage", "wait 0.1");
	}

	/// The customise screen of the equipped car: its garage tile, once equipped, opens it.
	static void OpenCustomise()
	{
		OpenGarage();
		Do("call GarageIcon(Clone)#1 GarageIconScript.ButtonPresed", "wait 0.1");
	}

	static CarInfo Equipped { get { return SaveGameHandler.instance.GetCar(); } }

	static string Popup { get { return Get<UILabel>(Get<Notification>(Object.FindObjectOfType<NotificationPannel>(), "NotificationObject"), "Title").text; } }

	/// The colour the car's 3D model in the customise screen is painted with.
	static Color ModelColour
	{
		get
		{
			UIVehicleicon model = Object.FindObjectOfType<CustomiseMenuControler>().currentCar;
			return Get<Renderer[]>(model, "PaintParts")[0].material.color;
		}
	}

	static string SavedFile { get { return File.ReadAllText(Path.Combine(Application.persistentDataPath, "SaveGame.xml")); } }

	/// Job 10: every car of the catalogue has a tile with its name and its price or state.
	[Fact]
	public void TheGarageListsEveryCarWithItsPriceOrState()
	{
		Boot(10);
		OpenGarage();

		string screen = Screen().Replace("\r", "");
		Assert.Equal(MenuState.Garage, MainUIControler.Instance.GetState());
		Assert.Contains("Equipped\n  Sedan\n  Buy\n  Sports Car\n  500 Coins\n  Buy\n  Muscle Car\n  $0.99\n  Buy\n  Tank\n  2000 Coins  | $0.99\n  GET FREE\n  Tube Buggy\n  Get Via YouTube Premotion", screen);
		Assert.DoesNotContain("Exception:", Log);
	}

	/// Job 11: an owned car's tile equips it; the tile that was equipped offers Select again.
	[Fact]
	public void AnOwnedCarIsEquippedFromItsTile()
	{
		Boot(10);
		SaveGameHandler.instance.GetCar("Sports Car").unlocked = true;
		OpenGarage();
		Do("call GarageIcon(Clone)#2 GarageIconScript.ButtonPresed", "wait 0.1");

		Assert.Equal(1, SaveGameHandler.instance.GetEquippedVehicle());
		Assert.Equal(1, ControlScript.currentVehicleStatic);
		Assert.Contains("Select\n  Sedan\n  Equipped\n  Sports Car", Screen().Replace("\r", ""));
		Assert.Contains("<_equippedCar>1</_equippedCar>", SavedFile);
	}

	/// Job 12: too few credits show the shortfall and send the player to the shop; enough buy,
	/// unlock and equip the car.
	[Fact]
	public void ACarIsBoughtWithCreditsOrTheShortfallIsShown()
	{
		Boot(120);
		OpenGarage();
		Do("call GarageIcon(Clone)#2 GarageIconScript.ButtonPresed", "call Notification.LeftButtonEvent");
		Assert.Contains("You need 380 more credits to unlock the Sports", Screen());
		Do("call Notification.LeftButtonEvent");
		Assert.Equal(MenuState.Shop, MainUIControler.Instance.GetState());

		CurrencyManager.Instance.Deposit(500);
		OpenGarage();
		Do("call GarageIcon(Clone)#2 GarageIconScript.ButtonPresed", "call Notification.LeftButtonEvent", "wait 0.1");
		Assert.Equal("Congratulations", Popup);
		Assert.Equal(120, Credits);
		Assert.True(SaveGameHandler.instance.GetCar("SportsCar").unlocked);
		Assert.Equal(1, SaveGameHandler.instance.GetEquippedVehicle());
		Assert.Contains("Equipped\n  Sports Car", Screen().Replace("\r", ""));
	}

	/// Job 13: "Buy with cash" ends unpaid in the failure popup and the car stays locked; paid, it
	/// is unlocked and equipped.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ACarBoughtWithCashIsUnlockedOnlyWhenPaid(bool paid)
	{
		Boot(10);
		Unibiller.paid = paid;
		OpenGarage();
		Do("call GarageIcon(Clone)#3 GarageIconScript.ButtonPresed");
		Assert.Contains("Buy with cash", Screen());
		Do("call Notification.RightButtonEvent", "wait 0.1");

		Assert.Equal(paid ? "Congratulations" : "In-app purchase Failed", Popup);
		Assert.Equal(paid, SaveGameHandler.instance.GetCar("MuscleCar").unlocked);
		Assert.Equal(paid ? 2 : 0, SaveGameHandler.instance.GetEquippedVehicle());
		Assert.Equal(10, Credits);
	}

	/// Job 14: the promo car's "Learn More" opens the promotion's page and gives no car.
	[Fact]
	public void APromoCarOpensItsPromotionPage()
	{
		Boot(10);
		OpenGarage();
		Do("call GarageIcon(Clone)#5 GarageIconScript.ButtonPresed");
		Assert.Contains("Make A Video to get\n  Learn More", Screen().Replace("\r", ""));
		Do("call Notification.LeftButtonEvent");

		Assert.Contains("OpenURL https://www.youtube.com/", Log);
		Assert.False(SaveGameHandler.instance.GetCar("TubeBuggy").unlocked);
	}

	/// Job 15: each upgrade costs the next price and lights the next level; too few credits show
	/// "not enough credits" for two seconds.
	[Fact]
	public void StatsAreUpgradedUntilTheCreditsRunOut()
	{
		Boot(130);
		OpenCustomise();
		Do("call CustomiseMenuControler.OpenUpgrades");
		UILabel price = Get<UILabel>(GameObject.Find("Upgrade1").GetComponent<UpgradeButtons>(), "Price");
		Assert.Equal("25 cr", price.text);

		Do("call Upgrade1 UpgradeButtons.BuyUpgrade");
		Assert.Equal("100 cr", price.text);
		Do("call Upgrade1 UpgradeButtons.BuyUpgrade");
		Assert.Equal("250 cr", price.text);
		Do("call Upgrade1 UpgradeButtons.BuyUpgrade");
		Assert.Equal("not enough credits", price.text);
		Do("wait 2.1");

		Assert.Equal("250 cr", price.text);
		Assert.Equal(3, Equipped.brakes);
		Assert.Equal(130 - 25 - 100 + 10, Credits);   // the first upgrade's achievement pays 10
		Assert.True(Get<UIButton[]>(GameObject.Find("Upgrade1").GetComponent<UpgradeButtons>(), "upgradeLevel")[2].enabled);
	}

	/// Job 16: basic paint costs 100 credits; then the preset colours step on the model and
	/// "Set" keeps the next one.
	[Fact]
	public void BasicPaintIsBoughtAndAPresetColourKept()
	{
		Boot(150);
		OpenCustomise();
		Assert.Equal("100cr", Get<UILabel>(GameObject.Find("Paint0").GetComponent<PaintScript>(), "Price").text);
		Do("call Paint0 PaintScript.Buy", "call Notification.LeftButtonEvent");
		Assert.Equal("Basic paint unlocked", Get<UILabel>(Get<Notification>(Object.FindObjectOfType<NotificationPannel>(), "NotificationObject"), "MainBody").text);
		Assert.Equal(50, Credits);
		Do("call Notification.FullButtonEvent");

		Do("call Paint0 PaintScript.Preview");
		Assert.Equal(Color.red, ModelColour);
		Do("call Paint0 PaintScript.Set");

		Assert.Equal(Color.blue, ModelColour);
		Assert.Equal("Custom", Equipped.currentColour);
		Assert.Equal(Color.blue, Equipped.GetColour());
		Assert.Contains("<basicPaint>-1</basicPaint>", SavedFile);
	}

	/// Job 17: picked colours are previewed, Apply keeps the last one; a random colour is only shown.
	[Fact]
	public void ACustomColourIsPreviewedThenApplied()
	{
		Boot(10);
		OpenCustomise();
		Do("call CustomiseMenuControler.toggleAdvance", "call AdvancedPaint.PickColour 0.2 0.4 0.6", "call AdvancedPaint.PickColour 0.9 0.1 0.1");
		Assert.Equal(new Color(0.9f, 0.1f, 0.1f), ModelColour);
		Assert.Equal("White", Equipped.currentColour);
		Do("call AdvancedPaint.Apply");
		Do("call CustomiseMenuControler.RandomColour");

		Assert.NotEqual(new Color(0.9f, 0.1f, 0.1f), ModelColour);
		Assert.Equal(new Color(0.9f, 0.1f, 0.1f), Equipped.GetColour());
		Assert.Equal("Custom", Equipped.currentColour);
	}

	/// Job 18: both metal paints show their store price; unpaid the purchase fails; paid, the paint
	/// is owned and worn, and "Unequip" takes it off again.
	[Theory]
	[InlineData(false, "Paint2", "Gold", PaintType.gold)]
	[InlineData(true, "Paint2", "Gold", PaintType.gold)]
	[InlineData(true, "Paint1", "Silver", PaintType.silver)]
	public void MetalPaintIsBoughtWithCashAndWornWhenPaid(bool paid, string row, string paint, PaintType type)
	{
		Boot(10);
		Unibiller.paid = paid;
		OpenCustomise();
		Assert.Equal("$0.99", Get<UILabel>(GameObject.Find("Paint1").GetComponent<PaintScript>(), "Price").text);
		Assert.Equal("$0.99", Get<UILabel>(GameObject.Find("Paint2").GetComponent<PaintScript>(), "Price").text);
		Do("call " + row + " PaintScript.Buy");
		Assert.Equal("Buy Sedan " + (paint == "Gold" ? "Gold" : "Chrome") + " Paint", Popup);
		Do("call Notification.RightButtonEvent", "wait 0.1");

		Assert.Equal(paid ? "Congratulations" : "In-app purchase Failed", Popup);
		Assert.Equal(paid, Equipped.CheckOwnPaint(paint));
		Assert.Equal(paid ? type : PaintType.basic, Equipped.PaintType);
		if (paid)
		{
			UILabel equip = Get<UILabel>(GameObject.Find(row).GetComponent<PaintScript>(), "EquipButton");
			Assert.Equal("Unequip", equip.text);
			Do("call Notification.FullButtonEvent", "call " + row + " PaintScript.Set", "wait 0.1");
			Assert.Equal(PaintType.basic, Equipped.PaintType);
			Assert.Equal("Equip", equip.text);
		}
	}

	/// Job 19: the patterns tab lists the car's patterns with prices; too few credits fail, a
	/// bought pattern is owned and worn.
	[Fact]
	public void APatternIsBoughtAndWorn()
	{
		Boot(200);
		OpenCustomise();
		Do("call CustomiseMenuControler.OpenPaterns", "wait 0.1");
		Assert.Contains("Tiger Stripes\n  150 Credits\n  BUY\n  Flames\n  200 Credits\n  BUY\n  Camo\n  250 Credits\n  BUY\n  Checkers\n  300 Credits", Screen().Replace("\r", ""));

		Do("call PatternIcon(Clone)#3 CustomPatternUI.Buy", "call Notification.LeftButtonEvent");
		Assert.Contains("You need 50 more credits to unlock the Camo", Screen());
		Do("call Notification.RightButtonEvent", "call PatternIcon(Clone)#2 CustomPatternUI.Preview", "call CustomiseMenuControler.BuyPattern");
		Assert.Equal("Unlock Flames for the Sedan", Get<UILabel>(Get<Notification>(Object.FindObjectOfType<NotificationPannel>(), "NotificationObject"), "Subtitle").text);
		Do("call Notification.LeftButtonEvent");

		Assert.Equal(0, Credits);
		Assert.Equal("Flames", Equipped.currentColour);
		Assert.True(SaveGameHandler.instance.OwnPremiumSkins("Sedan", "Flames"));
		Assert.Contains("Flames\n  OWNED\n  SET", Screen().Replace("\r", ""));
	}

	/// Job 20: reset puts the car's default colour back, on the model and in the save.
	[Fact]
	public void ResetPaintRestoresTheDefaultColour()
	{
		Boot(10);
		OpenCustomise();
		Do("call CustomiseMenuControler.toggleAdvance", "call AdvancedPaint.PickColour 0 1 0", "call AdvancedPaint.Apply");
		Assert.Equal(Color.green, Equipped.GetColour());

		Do("call CustomiseMenuControler.ResetCar");

		Assert.Equal(Color.white, Equipped.GetColour());
		Assert.Equal(Color.white, ModelColour);
		Assert.Equal(PaintType.basic, Equipped.PaintType);
	}

	/// Job 21: the shop has a row for every store item; an unpaid buy fails, a paid credit pack
	/// pays in; restoring finds nothing.
	[Fact]
	public void TheShopListsTheStoreAndRestoresNothing()
	{
		Boot(10);
		Do("call MainUIControler.GoToShop");
		Assert.Equal(Unibiller.AllPurchasableItems.Length, Object.FindObjectsOfType<IAPMenuButton>().Length);
		Assert.Contains("500 Credits\n  $0.99\n  A pack of 500 credits.", Screen().Replace("\r", ""));

		Do("call ShopRow(Clone)#47 IAPMenuButton.BuyMicro");
		Assert.Equal("In-app purchase Failed", Popup);
		Unibiller.paid = true;
		Do("call Notification.FullButtonEvent", "call ShopRow(Clone)#47 IAPMenuButton.BuyMicro");
		Assert.Equal(510, Credits);

		Do("call MainUIControler.RestoreTransactions");
		Assert.Equal("Transactions Restored", Popup);
	}

	/// Job 22: after an online match the results screen offers the equipped car, a decal the car
	/// lacks and two cars; a cash-only car is not sold there, a credits car is.
	[Fact]
	public void TheResultsScreenOffersDecalsAndCars()
	{
		Boot(10);
		RandomMatchmaker.Instance.coinMode.TimeLimit = 3;
		Do("call MainUIControler.GoToLobby", "call LobbyControler.OpenCoin", "call LobbyControler.QuickPlay", "wait 2", "join Bob");
		for (int i = 0; i < 100 && MainUIControler.Instance.GetState() != MenuState.MultiplayerResults; i++)
			Do("wait 1");
		Assert.Equal(MenuState.MultiplayerResults, MainUIControler.Instance.GetState());
		Do("wait 0.1");
		CurrencyManager.Instance.Deposit(500 - Credits);

		GarageIconScript decal = GameObject.Find("MultiPlayer.BuyTexture").GetComponent<GarageIconScript>();
		string offered = Get<PatternData>(decal, "TextureData").name;
		Assert.Contains(offered, new[] { "TigerStripes", "Flames", "Camo", "Checkers" });
		Do("call MultiPlayer.BuyTexture GarageIconScript.ButtonPressedResutlsTexture", "call Notification.LeftButtonEvent");
		Assert.Equal("Congratulations", Popup);
		Assert.True(SaveGameHandler.instance.OwnPremiumSkins("Sedan", offered));
		Do("call Notification.FullButtonEvent");

		// the offers are two of the locked cars for sale (Sports Car 500, Muscle Car cash, Tank 2000),
		// beyond the 200-350 credits left
		foreach (string option in new[] { "MultiPlayer.Option1", "MultiPlayer.Option2" })
		{
			Car car = Get<Car>(GameObject.Find(option).GetComponent<GarageIconScript>(), "thisCar");
			bool cashOnly = car.GetPurchaseType == TransactionType.IAP;
			Do("call " + option + " GarageIconScript.ButtonPressedResutls");
			Assert.Contains(cashOnly ? "NOT AVAILABLE" : "Credits", Screen());
			if (!cashOnly)
				Do("call Notification.LeftButtonEvent");
			Assert.Equal(cashOnly ? "Buy Muscle   Car" : "Purchase Failed", Popup);
			Do("call Notification.FullButtonEvent");
			Assert.False(SaveGameHandler.instance.GetCar(car.GetSaveName).unlocked);
		}
		Assert.DoesNotContain("Exception:", Log);
	}
	// ---------------------------------------------------------------- the rules these jobs rest on

	/// The buy dialog by the car's purchase type and whether cash may be used (the results screen
	/// allows none): what it offers, and that its left button never hands over a car the credits
	/// do not pay for.
	[Theory]
	[InlineData("Sports Car", true, "500\n Credits", true, false)]
	[InlineData("Muscle Car", true, "$0.99", false, true)]
	[InlineData("Muscle Car", false, "NOT AVAILABLE", false, false)]
	[InlineData("Tank", true, "2000\nCredits", true, true)]
	[InlineData("Tank", false, "2000\n Credits", true, false)]
	[InlineData("Tube Buggy", true, "Make A Video to get", true, false)]
	public void TheBuyDialogOffersWhatThePurchaseTypeAllows(string name, bool cash, string offer, bool left, bool right)
	{
		Boot(10);
		Car car = ControlScript.Instance.carData.GetCarFromName(name);
		PurchaseManager.Instance.RequestVehiclePurchase(car, MainUIControler.Instance.getIcon(car.GetVehicleType), cash);
		Notification popup = Get<Notification>(Object.FindObjectOfType<NotificationPannel>(), "NotificationObject");

		Assert.Equal(offer, Get<UILabel>(popup, "SubBody").text);
		Assert.Equal(left, Get<UIButton>(popup, "LeftButton").gameObject.activeSelf);
		Assert.Equal(right, Get<UIButton>(popup, "RightButton").gameObject.activeSelf);
		Do("call Notification.LeftButtonEvent");
		Assert.False(SaveGameHandler.instance.GetCar(car.GetSaveName).unlocked);
		Assert.Equal(10, Credits);
	}

	/// A new car record lists, not bought, the paints and patterns that car can wear.
	[Theory]
	[InlineData("Tank", "Gold Silver TigerStripes Camo Checkers")]
	[InlineData("Sports Car", "Gold Silver TigerStripes Flames Checkers")]
	public void ANewCarRecordListsItsPaintsNotBought(string name, string paints)
	{
		Boot(10);
		CarInfo car = SaveGameHandler.instance.GetCar(name);

		Assert.Equal(paints, string.Join(" ", System.Array.ConvertAll(car.paintBought, p => p.name)));
		Assert.All(car.paintBought, p => Assert.False(p.bought));
		Assert.False(car.CheckOwnPaint("Camo"));
	}

	/// A paint is owned only when bought; asking about one on an empty list does not own it.
	[Theory]
	[InlineData(false, false)]
	[InlineData(true, false)]
	[InlineData(true, true)]
	public void APaintIsOwnedOnlyWhenBought(bool listed, bool bought)
	{
		CarInfo car = new CarInfo { paintBought = new Owned[0] };
		if (listed)
			car.AddPaint("Flames", bought);

		Assert.Equal(bought, car.CheckOwnPaint("Flames"));
		Assert.Equal(bought, car.CheckOwnPaint("flames"));
	}

	/// Opening the buy dialog again and again still logs a failed cash purchase once.
	[Fact]
	public void AFailedCashPurchaseIsLoggedOnceHoweverOftenTheDialogOpened()
	{
		Boot(10);
		OpenGarage();
		for (int i = 0; i < 3; i++)
			Do("call GarageIcon(Clone)#3 GarageIconScript.ButtonPresed", "call Notification.FullButtonEvent");
		Do("call GarageIcon(Clone)#3 GarageIconScript.ButtonPresed", "call Notification.RightButtonEvent");

		Assert.Single(System.Text.RegularExpressions.Regex.Matches(Log, "Zentator\\] PaymentDeclined"));
	}

	/// An upgrade costs the price of its level; the last level is bought with the exact credits
	/// (the first upgrade's achievement then pays 10), a stat at the top stays there.
	[Theory]
	[InlineData(5, 1250, 6, 10)]
	[InlineData(5, 1249, 5, 1249)]
	[InlineData(6, 5000, 6, 5000)]
	public void AnUpgradeCostsItsLevelsPriceUpToTheTop(int stat, int credits, int after, int left)
	{
		Boot(credits);
		Equipped.brakes = stat;

		PurchaseManager.Instance.PurchaseUpgrade(UpgradeType.Breakes);

		Assert.Equal(after, Equipped.brakes);
		Assert.Equal(left, Credits);
	}
}
