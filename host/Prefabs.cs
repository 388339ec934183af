// The engine's part: the prefabs of the Resources folder and the templates the panels clone, built in
// code (Engine.CreatePrefab). Meshes, materials and sounds are blank placeholders.
using System.Collections.Generic;
using UnityEngine;
using static Host.Inspector;

namespace Host
{
	public static class Prefabs
	{
		public static ServerButtonScript ServerButton;
		public static GarageIconScript GarageIcon;
		public static IAPMenuButton ShopRow;
		public static UILabel AchievementRow;
		public static AchievementPopupAnimation AchievementPopup;
		public static CustomPatternUI PatternIcon;
		public static GameObject Coin3D, SoloFlag, ShootingTargets;
		public static UIVehicleicon[] VehicleIcons;
		public static Transform TireMark;
		/// <summary>
		/// Solo coin prefabs, keyed "Solo" + coin type + "Coin" (for example "SoloGoldCoin"); the
		/// map stays empty until Register runs.
		/// </summary>
		static readonly Dictionary<string, SoloCoin> soloCoins = new Dictionary<string, SoloCoin>();

		/// <summary>
		/// Order matters here: Template and Coin each run Fill only after adding their script, and
		/// the four network prefabs are filled at the end, once their scripts are on, so that Fill
		/// can see every field it has to wire.
		/// </summary>
		public static void Register()
		{
			ServerButton = Template<ServerButtonScript>("ServerButton");
			GarageIcon = Template<GarageIconScript>("GarageIcon");
			ShopRow = Template<IAPMenuButton>("ShopRow");
			AchievementRow = Template<UILabel>("AchievementRow");
			AchievementPopup = Template<AchievementPopupAnimation>("AchievementPopup");
			PatternIcon = Template<CustomPatternUI>("PatternIcon");
			Coin3D = Engine.CreatePrefab("Coin3D");
			Coin3D.AddComponent<MeshRenderer>();
			TireMark = Template<TireMarkScript>("TireMark").transform;
			TireMark.gameObject.AddComponent<MeshRenderer>();

			List<UIVehicleicon> icons = new List<UIVehicleicon>();
			// Each catalogue car gets one UI icon prefab and one online car prefab, so
			// VehicleIcons follows the order of Catalogue.Cars, with the Sedan first.
			foreach (Car car in Catalogue.Cars)
			{
				UIVehicleicon icon = Engine.CreatePrefab("Icon" + car.GetSaveName).AddComponent<UIVehicleicon>();
				Set(icon, "Vehicle", car.GetVehicleType);
				// PaintParts is given its one Body renderer by hand, and Fill keeps it because
				// Fill only replaces arrays that are still null.
				Set(icon, "PaintParts", new Renderer[] { Add<MeshRenderer>(icon.transform, "Body") });
				Fill(icon.gameObject);
				icons.Add(icon);
				Vehicle(car.GetPrefabName(true), car.GetVehicleType, true);
			}
			VehicleIcons = icons.ToArray();
			// This is the offline car the local player drives, which Vehicle tags "PlayerCar".
			Vehicle("Car Small", Vehicles.Sedan, false);

			foreach (CoinType type in new CoinType[] { CoinType.Bronze, CoinType.Silver, CoinType.Gold })
			{
				NetCoin(type + "Coin", type);
				soloCoins["Solo" + type + "Coin"] = Coin<SoloCoin>("Solo" + type + "Coin");
				// The CoinType name (for example "Bronze") is parsed into SoloCoinType, so both
				// enums need a member with that name, or Enum.Parse throws.
				soloCoins["Solo" + type + "Coin"].coinType = (SoloCoin.SoloCoinType)System.Enum.Parse(typeof(SoloCoin.SoloCoinType), type.ToString());
			}
			SoloFlag = Engine.CreatePrefab("SoloFlag");
			SoloFlag.AddComponent<BoxCollider>().isTrigger = true;
			SoloFlag.AddComponent<SoloFlag>();
			Fill(SoloFlag);
			ShootingTargets = Targets();
			// Map.Bowling hands the pieces created here to the track builder, so Register has to
			// run before Map.Build.
			Map.RegisterPrefabs();

			Network("PhotonFlag", "Flag").AddComponent<FlagScript>();
			Network("Crate", "BonusCrate").AddComponent<BonusCrate>();
			Network("CargoPlane", "CargoPlane").AddComponent<CargoPlane>();
			GameObject shuriken = Network("PhotonShurikenTest", "Untagged");
			shuriken.AddComponent<Rigidbody>();
			shuriken.AddComponent<ProjectileWeapon>();
			// These prefabs are reloaded by name and filled only now that their scripts are
			// attached; Fill treats them as prefabs because the root is what Resources.Load
			// returns, so their manager references stay null.
			foreach (string name in new string[] { "PhotonFlag", "Crate", "CargoPlane", "PhotonShurikenTest" }) Fill(Resources.Load<GameObject>(name));
		}

		/// <summary>
		/// Looks the prefab up by name alone; a name that Register did not add throws
		/// KeyNotFoundException.
		/// </summary>
		public static SoloCoin SoloCoin(string name, CoinType type) { return soloCoins[name]; }

		static T Template<T>(string name) where T : Component
		{
			T t = Engine.CreatePrefab(name).AddComponent<T>();
			Fill(t.gameObject);
			return t;
		}

		/// <summary>
		/// Gives only the tag, PhotonView, trigger collider and renderer; each caller adds its own
		/// script and then calls Fill.
		/// </summary>
		static GameObject Network(string name, string tag)
		{
			GameObject g = Engine.CreatePrefab(name);
			g.tag = tag;
			g.AddComponent<PhotonView>();
			g.AddComponent<BoxCollider>().isTrigger = true;
			g.AddComponent<MeshRenderer>();
			return g;
		}

		static void NetCoin(string name, CoinType type)
		{
			GameObject g = Network(name, "Coin");
			g.AddComponent<Rigidbody>();
			g.AddComponent<MeshFilter>().sharedMesh = new Mesh();
			CoinPickup coin = g.AddComponent<CoinPickup>();
			coin.coinType = type;
			// The coin's own trigger collider goes into boxCollider before Fill runs, and Fill
			// only wires fields that are still null.
			Set(coin, "boxCollider", g.GetComponent<BoxCollider>());
			Fill(g);
		}

		static T Coin<T>(string name) where T : Component
		{
			GameObject g = Engine.CreatePrefab(name);
			g.AddComponent<MeshFilter>().sharedMesh = new Mesh();
			g.AddComponent<MeshRenderer>();
			g.AddComponent<BoxCollider>().isTrigger = true;
			T t = g.AddComponent<T>();
			Set(t, "boxCollider", g.GetComponent<BoxCollider>());
			Fill(g);
			return t;
		}

		/// The shooting range's targets, in a file ahead of the car's start within the gun's aim, the
		/// last one swinging; more than ResetBox's seven, so that the range can be raised again.
		static GameObject Targets()
		{
			GameObject g = Engine.CreatePrefab("ShootingTargets");
			for (int i = 0; i < 9; i++)
			{
				GameObject target = Child(g.transform, "Target" + i);
				// The targets alternate sides and step 10 along z: Target0 sits at (-3, 0, 30),
				// Target1 at (3, 0, 40) and Target8 at (-3, 0, 110).
				target.transform.position = new Vector3(i % 2 == 0 ? -3 : 3, 0, 30 + 10 * i);
				target.AddComponent<BoxCollider>();
				ShootingTarget st = target.AddComponent<ShootingTarget>();
				// Only the ninth target, i == 8, gets a movement range and a movement speed.
				if (i == 8) { Set(st, "_movementRange", 5f); Set(st, "_movementSpeed", 0.01f); }
			}
			GameObject reset = Child(g.transform, "ResetBox");
			// The reset trigger sits at z = 15, between the origin and the first target at z = 30.
			reset.transform.position = new Vector3(0, 0, 15);
			reset.AddComponent<BoxCollider>().isTrigger = true;
			reset.AddComponent<ResetBox>();
			Fill(g);
			return g;
		}

		/// A car: the controller, the horn, four wheels (collider, settings, capsules, model), the
		/// colliders the game finds by name, the zombie glow, the name label; online parts for Photon cars.
		static GameObject Vehicle(string name, Vehicles type, bool online)
		{
			GameObject car = Engine.CreatePrefab(name);
			Transform t = car.transform;
			// Online cars are other players' copies, which is why they are tagged "EnemyCar".
			car.tag = online ? "EnemyCar" : "PlayerCar";
			car.AddComponent<Rigidbody>().mass = 1000;
			car.AddComponent<BoxCollider>();
			if (online)
			{
				car.AddComponent<PhotonView>();
				car.AddComponent<PhotonTransformView>();
				car.AddComponent<PhotonRigidbodyView>();
			}
			Set(car.AddComponent<VehicleParent>(), "thisVehicle", type);
			car.AddComponent<HornScript>();
			if (online)
			{
				car.AddComponent<MultiplayerVehicleData>();
				car.AddComponent<SpinScript>();
			}
			Add<MeshRenderer>(t, "Renderer");
			for (int i = 0; i < 4; i++)
			{
				bool front = i < 2;
				// Indices 0 and 1 are the front pair, and even indices are on the left. For
				// example, wheel 0 sits at (-0.8, 0.3, 1.3) and wheel 3 at (0.8, 0.3, -1.3). The
				// front wheels steer, and the rear ones drive and take the e-brake.
				Vector3 at = new Vector3(i % 2 == 0 ? -0.8f : 0.8f, 0.3f, front ? 1.3f : -1.3f);
				GameObject wheel = Child(t, "Wheel" + i);
				wheel.transform.localPosition = at;
				CarWheelColScript settings = wheel.AddComponent<CarWheelColScript>();
				settings.steered = front;
				settings.driven = !front;
				settings.ebrake = !front;
				wheel.GetComponent<WheelCollider>().radius = 0.4f;
				settings.wideCol = Add<CapsuleCollider>(wheel.transform, "WideCol");
				settings.wideCol.gameObject.AddComponent<WheelEnhance>();
				settings.vertCol = Add<CapsuleCollider>(wheel.transform, "VertCol");
				settings.vertCol.gameObject.AddComponent<WheelEnhance>();

				// The visible tire is a separate child of the car, placed where its collider wheel
				// is and linked to it through wheelCol and car.
				CarWheelScript model = Add<CarWheelScript>(t, "Tire" + i);
				model.transform.localPosition = at;
				model.wheelCol = wheel.GetComponent<WheelCollider>();
				model.car = t;
				model.tire = Child(model.transform, "Model").transform;
				Child(model.transform, "particleparent");
				model.hitSnd = Add<AudioSource>(model.transform, "hitsnd");
				model.screech = Add<AudioSource>(model.transform, "screechsnd");
				model.popSound = Add<AudioSource>(model.transform, "popsnd");
				model.tireSnd = new AudioClip[] { new AudioClip { name = "Land", length = 0.3f } };
			}
			GameObject colliders = Child(t, "Colliders");
			Add<BoxCollider>(colliders.transform, "frontcol").isTrigger = true;   // two levels below the car
			GameObject body = Child(t, "PhotonCollider");
			body.tag = "PhotonCollider";
			body.AddComponent<BoxCollider>();
			// The zombie glow starts inactive, with its renderer, trigger and scripts already
			// attached.
			GameObject zombie = Child(t, "ZombieEffect", false);
			zombie.AddComponent<MeshRenderer>();
			zombie.AddComponent<SphereCollider>().isTrigger = true;
			zombie.AddComponent<ZombieEffect>();
			zombie.AddComponent<ZombieCollider>();
			GameObject info = Child(t, "Info");
			info.AddComponent<EnemyInfo>().label = Add<TextMesh>(info.transform, "Text");
			Child(t, "Shadow");
			Child(Child(t, "PhotonToggle").transform, "Shadow");
			// Only the tank gets a turret; the shooting range uses it as its gun.
			if (type == Vehicles.Tank) Add<AdamTurret>(t, "Turret");
			// Fill runs last, so it keeps the references set by hand above and gives child objects
			// only to those still unset.
			Fill(car);
			return car;
		}
	}
}
