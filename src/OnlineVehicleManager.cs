using System;
using UnityEngine;

/// <summary>
/// The vehicle backend behind ControlScript's and VehicleSelectButton's shop buttons: prices and
/// purchase types from CarData, ownership, upgrades and colours in the save, credits through
/// CurrencyManager. Vehicles are named as Car.GetName gives them; case and spaces do not matter.
/// </summary>
public class OnlineVehicleManager
{
	public static readonly OnlineVehicleManager Instance = new OnlineVehicleManager();

	Car FindCar(string vehicleName)
	{
		return ControlScript.Instance.carData.GetCarFromName(vehicleName);
	}

	/// <summary>
	/// A name that is no car has no price.
	/// </summary>
	public int GetPrice(string vehicleName)
	{
		Car car = FindCar(vehicleName);
		return car == null ? 0 : car.GetPrice;
	}

	public TransactionType GetPurchaseType(string vehicleName)
	{
		Car car = FindCar(vehicleName);
		return car == null ? TransactionType.None : car.GetPurchaseType;
	}

	public bool isUnlocked(string vehicleName)
	{
		Car car = FindCar(vehicleName);
		return car != null && SaveGameHandler.instance.GetCar(car.GetSaveName).unlocked;
	}

	/// <summary>
	/// Unlocks the car once its price in credits is taken.
	/// </summary>
	public void BuyVehicle(string vehicleName)
	{
		Car car = FindCar(vehicleName);
		if (car != null && CurrencyManager.Instance.Withdraw(car.GetPrice))
			UnlockVehicle(vehicleName);
	}

	public void UnlockVehicle(string vehicleName)
	{
		Car car = FindCar(vehicleName);
		if (car == null)
			return;

		SaveGameHandler.instance.GetCar(car.GetSaveName).unlocked = true;
		SaveGameHandler.instance.SaveLocal();
	}

	/// <summary>
	/// Buys the next level of a stat ("Acceleration", "Breakes", "Handeling" or "Speed") with credits,
	/// at PurchaseManager's upgrade prices.
	/// </summary>
	public void ApplyUpgrade(string vehicleName, string upgradeName)
	{
		Car car = FindCar(vehicleName);
		UpgradeType type;
		if (car == null || !Enum.TryParse(upgradeName, true, out type))
		{
			Debug.LogError("No upgrade " + upgradeName + " for " + vehicleName);
			return;
		}

		CarInfo info = SaveGameHandler.instance.GetCar(car.GetSaveName);
		int level;
		switch (type)
		{
			case UpgradeType.Acceleration:
				level = info.acceleration;
				break;
			case UpgradeType.Breakes:
				level = info.brakes;
				break;
			case UpgradeType.Handeling:
				level = info.handling;
				break;
			default:
				level = info.topSpeed;
				break;
		}

		// Stats are stored from 1; past the last price the stat is maxed.
		int price = PurchaseManager.Instance.getUpgradePrice(level - 1);
		if (price == 0)
			return;

		if (CurrencyManager.Instance.CheckBalance() < price)
		{
			MainUIControler.Instance.OpenPurchaseErrorCoin(price - (int)CurrencyManager.Instance.CheckBalance(), type.ToString());
			return;
		}

		CurrencyManager.Instance.Withdraw(price);
		switch (type)
		{
			case UpgradeType.Acceleration:
				info.acceleration++;
				break;
			case UpgradeType.Breakes:
				info.brakes++;
				break;
			case UpgradeType.Handeling:
				info.handling++;
				break;
			default:
				info.topSpeed++;
				break;
		}
		AchievementTriggerManager.Instance.HitTrigger("Found A Wrench");
		SaveGameHandler.instance.SaveLocal();
		MainUIControler.Instance.Refresh();
	}

	/// <summary>
	/// A credit purchase for the car: a stat upgrade when the name is one, otherwise a pattern.
	/// </summary>
	public void RequestUpgrade(string vehicleName, string upgradeName)
	{
		UpgradeType type;
		if (Enum.TryParse(upgradeName, true, out type))
			ApplyUpgrade(vehicleName, upgradeName);
		else
			ApplyPremiumUpgrade(vehicleName, upgradeName);
	}

	/// <summary>
	/// Puts a pattern on the car, buying it at its credit price when the car does not own it yet.
	/// </summary>
	public void ApplyPremiumUpgrade(string vehicleName, string purchaseName)
	{
		Car car = FindCar(vehicleName);
		PatternData pattern = ControlScript.Instance.carData.GetPatternbyName(purchaseName);
		if (car == null || pattern.name == null)
		{
			MainUIControler.Instance.OpenError("Purchase Failed", CustomPatternUI.SplitAtCaptial(purchaseName) + " is not sold for credits");
			return;
		}

		CarInfo info = SaveGameHandler.instance.GetCar(car.GetSaveName);
		if (!SaveGameHandler.instance.OwnPremiumSkins(car.GetSaveName, pattern.name))
		{
			if (CurrencyManager.Instance.CheckBalance() < pattern.price)
			{
				MainUIControler.Instance.OpenPurchaseErrorCoin(pattern.price - (int)CurrencyManager.Instance.CheckBalance(), pattern.name);
				return;
			}
			CurrencyManager.Instance.Withdraw(pattern.price);
			info.AddPaint(pattern.name, true);
		}

		info.CurrentColour = pattern.name;
		SaveGameHandler.instance.SaveLocal();
		MainUIControler.Instance.Refresh();
	}

	/// <summary>
	/// The colour or pattern name the car wears.
	/// </summary>
	public string GetColour(string vehicleName)
	{
		return SaveGameHandler.instance.GetCar(FindCar(vehicleName).GetSaveName).currentColour;
	}

	/// <summary>
	/// Paints the car one of CarData's preset colours, by name.
	/// </summary>
	public void SetColour(string vehicleName, string colourName)
	{
		CarInfo info = SaveGameHandler.instance.GetCar(FindCar(vehicleName).GetSaveName);
		info.PaintType = PaintType.basic;
		info.CurrentColour = colourName;
		SaveGameHandler.instance.SaveLocal();
	}
}
