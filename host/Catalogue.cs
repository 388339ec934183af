// The catalogue that CarData holds in the inspector: a few cars (the starter car with old ID 0, one for
// credits, one for cash, one for credits or cash, two promo), the preset colours and the patterns (the
// gold and silver finishes first, as CarData.GetRandomPatternResults expects).
using UnityEngine;
using static Host.Inspector;

namespace Host
{
	public static class Catalogue
	{
		static readonly ColourData[] Colours =
		{
			Colour("White", Color.white), Colour("Red", Color.red), Colour("Blue", Color.blue),
			Colour("Green", Color.green), Colour("Yellow", Color.yellow), Colour("Black", Color.black),
		};

		public static readonly Car[] Cars =
		{
			NewCar("Sedan", 0, Vehicles.Sedan, 0, TransactionType.Coins, "White"),
			NewCar("Sports Car", 1, Vehicles.SportsCar, 500, TransactionType.Coins, "Red"),
			NewCar("Muscle Car", 2, Vehicles.MuscleCar, 0, TransactionType.IAP, "Blue"),
			NewCar("Tank", 3, Vehicles.Tank, 2000, TransactionType.Multi, "Green"),
			NewCar("Tube Buggy", 4, Vehicles.TubeBuggy, 0, TransactionType.None, "Yellow"),
			NewCar("FaceBook Thumb", 5, Vehicles.FaceBookThumb, 0, TransactionType.None, "Blue"),
		};

		static Car NewCar(string name, int id, Vehicles type, int price, TransactionType purchase, string colour)
		{
			Car car = new Car();
			string save = name.Replace(" ", "").ToLower();
			Set(car, "_name", name);
			Set(car, "_uiName", name);
			Set(car, "_oldID", id);
			Set(car, "_buyVehicleID", "unlock" + save);
			Set(car, "_buyPaintID", save);
			Set(car, "_vehicleType", type);
			Set(car, "_price", price);
			Set(car, "_purchaseType", purchase);
			Set(car, "_defaultColour", Colour(colour, Find(colour)));
			Set(car, "_rockedData", new RocketData());
			car.maxDrive = 5;
			return car;
		}

		static ColourData Colour(string name, Color colour)
		{
			return new ColourData { name = name, colour = colour };
		}

		static PatternData Pattern(string name, int price, params Vehicles[] vehicles)
		{
			return new PatternData { name = name, pattern = new Material((Shader)null) { name = name, mainTexture = new Texture2D(1, 1) }, price = price, applicableVehicles = vehicles };
		}

		/// The inspector values of the catalogue on ControlScript's object.
		public static void Fill(CarData data)
		{
			Set(data, "_cars", Cars);
			Set(data, "_colours", Colours);
			Vehicles[] all = { Vehicles.Sedan, Vehicles.SportsCar, Vehicles.MuscleCar, Vehicles.Tank, Vehicles.TubeBuggy };
			Set(data, "_patterns", new PatternData[]
			{
				Pattern("Gold", 0, all), Pattern("Silver", 0, all),
				Pattern("TigerStripes", 150, all), Pattern("Flames", 200, Vehicles.Sedan, Vehicles.SportsCar, Vehicles.MuscleCar),
				Pattern("Camo", 250, Vehicles.Tank, Vehicles.Sedan), Pattern("Checkers", 300, all),
			});
		}

		static Color Find(string name)
		{
			foreach (ColourData c in Colours) if (c.name == name) return c.colour;
			return Color.white;
		}
	}
}
