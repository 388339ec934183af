// The engine's part: level 2, the city map that every mode plays on (MapHolder sends every map here). A
// RaceController map (endurance needs one) with its start positions, flag points, coin boxes and
// checkpoints and achievement zones; the pinball table; the bowling track's builder and its piece templates. The shooting
// range's targets are a prefab (ShootingRangeMode) and its gun is the tank's "Turret".
using UnityEngine;
using static Host.Inspector;

namespace Host
{
	public static class Map
	{
		public static void Build()
		{
			GameObject root = new GameObject("CityMap");
			Transform t = root.transform;
			RaceController map = root.AddComponent<RaceController>();
			map.thisMap = MapSelection.CityMap;
			map._enduranceTimeLimit = 180;
			map.infectionModeTimeLimit = 180;
			map.spawningCoins = 54;
			GameObject ground = Child(t, "Ground");
			ground.AddComponent<BoxCollider>().size = new Vector3(2000, 1, 2000);
			ground.transform.position = new Vector3(0, -0.5f, 0);

			map._startPostions = new GameObject[6];
			map._variedStartPositions = new GameObject[6];
			for (int i = 0; i < 6; i++)
			{
				map._startPostions[i] = Point(t, "Start" + i, new Vector3(6 * i, 1, 0));
				map._variedStartPositions[i] = Point(t, "Spawn" + i, new Vector3(40 * (i % 3), 1, 40 * (i / 3)));
			}
			map.Flags = new Transform[4];
			for (int i = 0; i < 4; i++) map.Flags[i] = Point(t, "FlagPoint" + i, new Vector3(i % 2 == 0 ? 100 : -100, 1, i < 2 ? 100 : -100)).transform;
			map.CoinBoxes = new Cube[]
			{
				new Cube { Min = Point(t, "CoinBox0Min", new Vector3(-100, 10, -100)).transform, Max = Point(t, "CoinBox0Max", new Vector3(100, 30, 100)).transform },
				new Cube { Min = Point(t, "CoinBox1Min", new Vector3(150, 10, -50)).transform, Max = Point(t, "CoinBox1Max", new Vector3(200, 30, 50)).transform },
			};

			// Checkpoints of the endurance loop; shown while a race runs.
			map.CheckPointParent = Child(t, "CheckPoints", false);
			map._maxCheckpoint = 3;
			map.CheckPoints = new RaceCheckPoint[4];
			for (int i = 0; i < 4; i++)
			{
				GameObject cp = Point(map.CheckPointParent.transform, "CheckPoint" + i, new Vector3(i == 1 ? 80 : i == 3 ? -80 : 0, 1, i == 0 ? 80 : i == 2 ? -80 : 0));
				cp.AddComponent<BoxCollider>().isTrigger = true;
				cp.AddComponent<MeshRenderer>();
				RaceCheckPoint check = cp.AddComponent<RaceCheckPoint>();
				check.CheckpointID = i;
				check.Manager = map;
				map.CheckPoints[i] = check;
			}

			// Achievement zones (AchievementTrigger), each named by its AchievementManager key.
			string[] zones = { "Help!  I'm Drowning!", "Tree Hugger", "Just Passin' Through!", "Wile.E Wall" };
			string[] places = { "Ocean", "WalledTree", "Porch", "Sky" };
			for (int i = 0; i < zones.Length; i++)
			{
				GameObject zone = Point(t, places[i], new Vector3(300 + 50 * i, i == 3 ? 200 : 1, 300));
				zone.AddComponent<BoxCollider>().isTrigger = true;
				zone.AddComponent<AchievementTrigger>().AchievementName = zones[i];
			}
			Fill(root);

			Pinball();
			Bowling();
		}

		static GameObject Point(Transform parent, string name, Vector3 at)
		{
			GameObject g = Child(parent, name);
			g.transform.position = at;
			return g;
		}

		/// The pinball table: bumpers under "Bumpers" (tagged, named "Bumper") and the drain, "Resetter".
		static void Pinball()
		{
			GameObject table = new GameObject("Pinball");
			table.transform.position = new Vector3(-300, 0, 0);
			GameObject bumpers = Child(table.transform, "Bumpers");
			for (int i = 0; i < 4; i++)
			{
				GameObject b = Point(bumpers.transform, "Bumper", new Vector3(-300 + 10 * i, 1, 20));
				b.tag = "PinballBumper";
				b.AddComponent<SphereCollider>();
				b.AddComponent<MeshRenderer>();
				PinballColliders pc = b.AddComponent<PinballColliders>();
				pc.hitMaterial = new Material[5];
				for (int m = 0; m < 5; m++) pc.hitMaterial[m] = new Material((Shader)null) { name = "Hit" + m };
			}
			GameObject drain = Point(table.transform, "Resetter", new Vector3(-300, 0, -20));
			drain.AddComponent<BoxCollider>().isTrigger = true;
			drain.AddComponent<PinballColliders>();
			Fill(table);
		}

		/// The bowling track builder with its piece templates (a rack of ten pins on the start piece).
		static void Bowling()
		{
			GameObject bowling = new GameObject("Bowling");
			bowling.AddComponent<Eventmanager>();
			BowlingController bc = bowling.AddComponent<BowlingController>();
			Set(bc, "_startTemplate", start);
			Set(bc, "_straightsTemplates", new GameObject[] { straight });
			Set(bc, "_cornerTemplates", new GameObject[] { corner });
			Set(bc, "_gatewayTemplate", gate);
			Fill(bowling);
		}

		static GameObject start, straight, corner, gate;

		/// The bowling pieces the track builder pools (prefabs, made once with the others).
		public static void RegisterPrefabs()
		{
			start = Piece("BowlingStart", 20);
			Pins(start.transform);
			straight = Piece("BowlingStraight", 20);
			corner = Piece("BowlingCorner", 20);
			corner.GetComponent<FloorPiece>().GetConnectionPosition.localRotation = Quaternion.Euler(0, 90, 0);
			gate = Piece("BowlingGate", 10);
			gate.GetComponent<BoxCollider>().isTrigger = true;
		}

		static GameObject Piece(string name, float length)
		{
			GameObject g = Engine.CreatePrefab(name);
			g.AddComponent<BoxCollider>();
			g.AddComponent<MeshRenderer>();
			FloorPiece piece = g.AddComponent<FloorPiece>();
			Set(piece, "_connectionPosition", Point(g.transform, "Connection", new Vector3(0, 0, length)).transform);
			Fill(g);
			return g;
		}

		static void Pins(Transform piece)
		{
			GameObject rack = Child(piece, "Pins");
			rack.transform.localPosition = new Vector3(0, 0, 15);
			BowlingPinManager manager = rack.AddComponent<BowlingPinManager>();
			for (int row = 0, n = 0; row < 4; row++)
				for (int i = 0; i <= row; i++, n++)
				{
					GameObject pin = Child(rack.transform, "Pin" + n);
					pin.transform.localPosition = new Vector3(i - row * 0.5f, 0.5f, row);
					pin.AddComponent<Rigidbody>().isKinematic = true;
					pin.AddComponent<CapsuleCollider>();
					Set(pin.AddComponent<BowlingPin>(), "_layerMask", (LayerMask)1);
				}
			GameObject zone = Child(rack.transform, "PinZone");
			zone.AddComponent<BoxCollider>().isTrigger = true;
			Set(zone.AddComponent<BowlingPinCollision>(), "bpm", manager);
			Fill(rack);
		}
	}
}
