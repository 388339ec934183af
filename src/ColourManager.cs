/*
 * Paints a spawned vehicle with its owner's chosen finish. ApplyColour looks up the car by its
 * object name. It reads the choice from the save game for a car this client owns or in single
 * player, and from the owner's Photon custom properties otherwise. A custom colour tints a shared
 * material chosen by vehicle type. A named pattern becomes a new material copied from that
 * pattern, and gold or silver paint swaps in the metal pattern while keeping the named pattern's
 * texture. The result goes to child renderers found by fixed names for each vehicle type.
 */
using UnityEngine;

public class ColourManager : MonoBehaviour
{
    /// <summary>
    /// Only one instance is kept; a second ColourManager destroys its own object in Awake.
    /// </summary>
    public static ColourManager Instance;
    private Car _currentCar;

    public Material sportsCarMaterial;
    public Material liteBikeMaterial;
    public Material hoverboardMaterial;
    public Material defaultMaterial;

    /// <summary>
    /// Holds the tint from the latest call. It changes only when a colour is found or a custom
    /// colour is set.
    /// </summary>
    private Color VehicleColour = Color.white;
    

    void Awake()
    {
        if (ColourManager.Instance)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            ColourManager.Instance = this;
        }
    }



    public void ApplyColour(GameObject target = null, bool myCar = false, string getColour = "Null")
    {
		if (!target) { // no null
            return;
		}

        // Strips the network and instance markers so the name matches the car data; for example,
        // PhotonRacer(Clone) becomes Racer.
        var carName = target.name;
        carName = carName.Replace("Photon", string.Empty);
        carName = carName.Replace("(Clone)", string.Empty);
        var car = ControlScript.Instance.carData.GetCarFromName(carName);

		if (car == null) { // no null
            return;
		}

        if (!car.isCustomizable)
        {
            return;
        }

        // Decides the final branch: true tints a shared material by vehicle type with
        // VehicleColour, false builds a new material from a pattern.
        bool runThrough = true;
        Material newMaterial = null;

        colour lCol;
        lCol = new colour();

        bool modifyColour = false;
        bool goldPaint = false;
        bool silverPaint = false;

        //------------------------------------------------------------------------------

        //this checks for the local player
        if (Extensions.GetPhotonView(target).isMine || !ControlScript.Instance.multiPlayer)
        {
            // The save game holds the choice for a car this client owns, or for any car in single
            // player.
            var carInfo = SaveGameHandler.instance.GetCar();

			Debug.Log (string.Concat ("<b>Custom colour</b>: ", carInfo.currentColour));

            if (carInfo.CurrentColour == "Custom")
            {
                lCol = carInfo.customColour;
                modifyColour = true;
                runThrough = true;
				Debug.Log (string.Concat ("<b>Is use Default Material being used: ", runThrough, "</b>"));
            }
            else
            {
				Debug.Log (string.Concat ("<b>Is use Default Material being used: ", runThrough, "</b>"));
                runThrough = false;
                getColour = carInfo.CurrentColour;
                if (carInfo.PaintType == PaintType.gold)
                {
                    goldPaint = true;
                }
                else if (carInfo.PaintType == PaintType.silver)
                {
                    silverPaint = true;
                }
            }
        }
        else if ((string)Extensions.GetPhotonView(target).owner.customProperties["pattern"] == "Custom")
        {
            // A remote owner with the Custom pattern shares its colour as a Vector3 whose x, y and
            // z are red, green and blue.
            modifyColour = true;

            var realCol = (Vector3)Extensions.GetPhotonView(target).owner.customProperties["colour"];
            lCol.r = realCol.x;
            lCol.g = realCol.y;
            lCol.b = realCol.z;

        }
        else
        {
			Debug.Log (string.Concat ("<b>Is use Default Material being used: ", runThrough, "</b>"));
            runThrough = false;
            // Any other remote pattern name serves as both the colour key and the pattern key, and
            // the paintType property is compared with the Gold and Silver values.
            getColour = (string)Extensions.GetPhotonView(target).owner.customProperties["pattern"];
            if ((int)Extensions.GetPhotonView(target).owner.customProperties["paintType"] == (int)PaintType.gold)
            {
                goldPaint = true;
            }
            else if ((int)Extensions.GetPhotonView(target).owner.customProperties["paintType"] == (int)PaintType.silver)
            {
                silverPaint = true;
            }
        }

        // For a pattern choice, the name must map to a colour other than clear for VehicleColour
        // to change.
        var tmpColour = ControlScript.Instance.carData.GetColour(getColour);
        if (!modifyColour)
        {
            if (tmpColour != Color.clear)
            {
                VehicleColour = ControlScript.Instance.carData.GetColour(getColour);
            }
            else
            {
				Debug.Log (string.Concat ("<b>Is use Default Material being used: ", runThrough, "</b>"));
                runThrough = false;
            }
        }
        else
        {
            VehicleColour = new Color(lCol.r, lCol.g, lCol.b);
			Debug.Log (string.Concat ("<b>Is use Default Material being used: ", runThrough, "</b>"));
            runThrough = false;
        }

        string orginalColour = getColour;
        if (modifyColour)
        {
            // A custom colour always ends on the tint path.
            runThrough = true;
        }
        // The pattern name is kept for its texture before getColour may be swapped for a metal
        // name.
        string textureColour = getColour;
        if (goldPaint)
        {
            getColour = "gold";
        }
        else if (silverPaint)
        {
            getColour = "silver";
        }
        if (!runThrough)
        {
            // A pattern missing from the car data falls back to defaultMaterial. A copy is made so
            // changing one car's material leaves the shared asset alone.
            var newPattern = ControlScript.Instance.carData.GetPattern(getColour);
            if (newPattern == null)
            {
                newMaterial = new Material(defaultMaterial);
            }
            else
            {
                newMaterial = new Material(newPattern);
            }

            // Gold and silver keep the metal material but take the chosen pattern's texture, when
            // that pattern exists.
            if (goldPaint || silverPaint)
            {
                var tmpTexture = ControlScript.Instance.carData.GetPattern(textureColour);
                if (tmpTexture)
                {
                    newMaterial.mainTexture = tmpTexture.mainTexture;
                }
            }
        }
        else
        {
            // The tint is also stored in ControlScript.vehicleColour when this car is the current
            // vehicle type and not tagged EnemyCar.
            if (car.GetVehicleType == AchievementTriggerManager.Instance.CurrentVehicle && target.tag != "EnemyCar")
            {
                ControlScript.vehicleColour = VehicleColour;
            }
            // These are shared assets; reading renderer.material below gives each car its own
            // instance before it is tinted.
            if (car.GetVehicleType == Vehicles.SportsCar)
            {
                newMaterial = sportsCarMaterial;
            }
            else if (car.GetVehicleType == Vehicles.LiteBike)
            {
                newMaterial = liteBikeMaterial;
            }
            else if (car.GetVehicleType == Vehicles.Hoverboard)
            {
                newMaterial = hoverboardMaterial;
            }
            else
            {
                newMaterial = defaultMaterial;
            }
        }

        if (car.GetVehicleType == Vehicles.Racer)
        {
            // Racer parts are painted only when frontwingdetail is found. Mirrors always get cyan,
            // and grille, steering wheel and detail always get black, whatever the choice.
            if (target.transform.Find("frontwingdetail"))
            {
                target.transform.Find("frontwingdetail").renderer.material = newMaterial;
                if (runThrough)
                {
                    target.transform.Find("frontwingdetail").renderer.material.color = VehicleColour;
                }
                target.transform.Find("body").renderer.material = newMaterial;
                if (runThrough)
                {
                    target.transform.Find("body").renderer.material.color = VehicleColour;
                }
                target.transform.Find("mirrors").renderer.material.color = Color.cyan;
                target.transform.Find("rearwingsupport").renderer.material = newMaterial;
                if (runThrough)
                {
                    target.transform.Find("rearwingsupport").renderer.material.color = VehicleColour;
                }
                target.transform.Find("grille").renderer.material.color = Color.black;
                target.transform.Find("steeringwheel").renderer.material.color = Color.black;
                target.transform.Find("detail").renderer.material.color = Color.black;
            }
        }
        else if (car.GetVehicleType == Vehicles.MuscleCar)
        {
            if (target.transform.Find("CorvetteCR7"))
            {
                target.transform.Find("CorvetteCR7").transform.Find("Body").renderer.material = newMaterial;
                if (runThrough)
                {
                    target.transform.Find("CorvetteCR7").transform.Find("Body").renderer.material.color = VehicleColour;
                }

                // renderer.materials returns a copy of the array, so slot 2 is replaced in the
                // copy and the whole array is assigned back.
                var tmpMatArray = target.transform.Find("CorvetteCR7").transform.Find("Windows").renderer.materials;
                tmpMatArray[2] = newMaterial;
                target.transform.Find("CorvetteCR7").transform.Find("Windows").renderer.materials = tmpMatArray;
                if (runThrough)
                {
                    target.transform.Find("CorvetteCR7").transform.Find("Windows").renderer.materials[2].color = VehicleColour;
                }
            }
            // For the Solo choice, the second material on the CorvetteCR7 root is tinted with
            // VehicleColour as well.
            if (orginalColour == "Solo")
            {
                target.transform.Find("CorvetteCR7").renderer.materials[1].color = VehicleColour;
            }
        }
        else if (car.GetVehicleType == Vehicles.Bus ||
            car.GetVehicleType == Vehicles.Sedan ||
            car.GetVehicleType == Vehicles.Ambulance ||
            car.GetVehicleType == Vehicles.Truck)
        {
            // These types share one child named Renderer that takes the whole material.
            if (target.transform.Find("Renderer"))
            {
                DB.Log(DB.Zentator, "Is the default colour being used; " + runThrough);
                target.transform.Find("Renderer").renderer.material = newMaterial;
                if (runThrough)
                {
                    
                    target.transform.Find("Renderer").renderer.material.color = VehicleColour;
                }

            }
        }
    }
}
