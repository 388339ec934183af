using UnityEngine;

[System.Serializable]
public class CarInfo: System.IComparable<CarInfo> 
{
	public string name;
	public int basicPaint;
	public Owned[] paintBought;
	
	public bool unlocked;
	public int used;

	/// <summary>
	/// Setting the colour also sets the networked pattern on CustomPropertiesHelper.instance, so
	/// that instance must exist before this setter is used.
	/// </summary>
	public string CurrentColour
	{
		get 
		{
			return currentColour;
		}
		set 
		{
			currentColour = value;
			CustomPropertiesHelper.instance.pattern = value; 
		}
	}
	public PaintType PaintType
	{
		get
		{
			return paintType;
		}
		set
		{
			paintType = value;
			CustomPropertiesHelper.instance.paintType = paintType;
		}
	}
	public string currentColour = "White";
	/// <summary>
	/// OptionalField lets saves made before this field existed still load; the field then holds its
	/// default.
	/// </summary>
	[System.Runtime.Serialization.OptionalField(VersionAdded=2)]
	public PaintType paintType;
	[System.Runtime.Serialization.OptionalField(VersionAdded=2)]
	public colour customColour = new colour();
	public int acceleration = 1;
	public int brakes = 1;
	public int topSpeed = 1;
	public int handling = 1;

	/// <summary>
	/// Sorts by how often a car was used, from least to most.
	/// </summary>
	public int CompareTo(CarInfo other)
	{
		return used.CompareTo (other.used);
	}
	public void SetColour(Color colour, bool isOwned = true) 
	{
        Debug.Log(colour);
		customColour.r = colour.r;
		customColour.g = colour.g;
		customColour.b = colour.b;
		// -1 is below 1, so GetColour then returns the custom colour; an unowned preview keeps the
		// old basicPaint.
		if(isOwned)
			basicPaint = -1;
		CurrentColour = "Custom";
		CustomPropertiesHelper.instance.colour = new Vector3(customColour.r, customColour.g, customColour.b);
        Debug.Log(customColour.r);
	}
	public Color GetColour()
	{
		// basicPaint below 1, including 0 and -1, gives the custom colour; 1 and above give white.
		if(basicPaint < 1)
		{
			return new Color(customColour.r,customColour.g,customColour.b);
		}
		else
		{
			return Color.white;
		}
	}

	public void AddPaint(string key, bool bought=true) 
	{
		// CheckPaintExists on a null or empty array makes a one-entry array and returns 0, so a
		// new key reuses that slot.
		int i = CheckPaintExists (key);
		if (i < 0) 
		{
			System.Array.Resize<Owned> (ref paintBought, paintBought.Length + 1);
			i = paintBought.Length - 1;
		}
		paintBought [i].name = key;
		paintBought [i].bought = bought;
	}
	
	
	public bool CheckOwnPaint(string key) 
	{
		int i = CheckPaintExists (key);
		if (i < 0) 
		{
			return false;
		}
		else 
		{
			return paintBought [i].bought;
		}
	}
	
	public int CheckPaintExists(string name) 
	{
		int j = -1;
		if (paintBought == null || paintBought.Length == 0) 
		{
			Owned o;
			o = new Owned();
			o.bought = false;
			o.name = name;
			paintBought = new Owned[]{o};
			j = 0;
		} 
		else
		{
			for (int i = 0; i < paintBought.Length; i++) 
			{
				// Names match without regard to case, so "Red" and "red" are the same paint.
				if (paintBought [i].name.ToLower() == name.ToLower()) 
				{
					return i;
				}
			}
		}
		return j;
	}
}



[System.Serializable]
public class SaveGame
{	
	[SerializeField]
	public int 			playerXP					= 0;
	[SerializeField]
	public int 			playerLevel					= 0;
	[SerializeField]
	public decimal 		_localCredits				= 0;


	[SerializeField]
	public string 		_playerName;
	[SerializeField]
	public int			_equippedCar  				= 0;
    
	[SerializeField]
	public string		_lastLoginDate;
	[SerializeField]
	public int			_loginCombo  				= 0;
	[SerializeField]
	public string		lastSaveDate;
	[System.Runtime.Serialization.OptionalField(VersionAdded=2)]
	public string		lastSaveVersion;
	[System.Runtime.Serialization.OptionalField(VersionAdded=3)]
	public int loginCredits;
	[SerializeField]
	public CarInfo[] 	_carData					= new CarInfo[0];

	[SerializeField]
	public Owned[]		_premiumContent				= new Owned[0];

	[SerializeField]
	public Achievements[]_achievementsData			= new Achievements[0];

	[SerializeField]
	public Scores 		_scoreData					= new Scores();

    /// <summary>
    /// Reads the balance live from Unibill each time instead of from _localCredits.
    /// </summary>
    [SerializeField]
    public decimal Credits
    {
        get
        {
            return Unibiller.GetCurrencyBalance("Credits");
        }
    }

	public void AddNewItem (Achievements achievement)
	{
		// The match ignores case, and with duplicate names the last matching index is the one
		// replaced.
		int i = CheckAchievementExists (achievement.name);
		if (i < 0) 
		{
			System.Array.Resize<Achievements> (ref _achievementsData, _achievementsData.Length + 1);
			i = _achievementsData.Length - 1;
		}
		_achievementsData [i] = achievement;
	}

	public void AddNewItem (CarInfo car)
	{
		// Spaces and case are ignored, so "Sports Car" matches "sportscar".
		int i = CheckCarExists (car.name);
		if (i < 0)
		{
			System.Array.Resize<CarInfo> (ref _carData, _carData.Length + 1);
			i = _carData.Length - 1;
		}
		_carData [i] = car;
	}
	
	public void AddNewItem (Owned item)
	{
		int i = CheckPremiumItemExists (item.name);
		if (i < 0)
		{
			System.Array.Resize<Owned> (ref _premiumContent, _premiumContent.Length + 1);
			i = _premiumContent.Length - 1;
		}
		_premiumContent [i] = item;
	}

	public int CheckAchievementExists (string name)
	{
		int j = -1;
		for (int i = 0; i < _achievementsData.Length; i++)
		{
			if (_achievementsData [i].name.ToLower() == name.ToLower()) 
			{
				j = i;
			}
		}
		return j;
	}
	
	public Achievements CheckOwnAchievement (string name)
	{
		int j = -1;
		for (int i = 0; i < _achievementsData.Length; i++)
		    {
			    if (_achievementsData [i].name.ToLower() == name.ToLower()) 
			    {
				    j = i;
			    }
		    }
		 // An unknown name gives a new default Achievements that is not in the array, so changes
		 // to it are not saved.
		 if (j == -1) 
			{
				Achievements temp = new Achievements();
				return temp;
			}
		    return _achievementsData [j];
	}
	public int CheckCarExists (string name)
	{
		int carExists = -1;
		for (int i = 0; i < _carData.Length; i++) 
		{
			if (_carData [i].name.Replace (" ", string.Empty).ToLower () == name.Replace (" ", string.Empty).ToLower ()) 
			{
				return i;
			}
		}
		return carExists;
	}

	public int CheckPremiumItemExists (string name)
	{
		int j = -1;
		for (int i = 0; i < _premiumContent.Length; i++)
		{
			if (_premiumContent [i].name.ToLower() == name.ToLower()) 
			{
				j = i;
			}
		}
		return j;
	}

	/// <summary>
	/// Names that are not found are skipped, and only the first match is changed.
	/// </summary>
	public void EditAchievement (string name, bool unlocked, int progress)
	{
		for (int i = 0; i < _achievementsData.Length; i++)
		{
			if (_achievementsData [i].name.ToLower () == name.ToLower ())
			{
				_achievementsData [i].unlocked = unlocked;
				_achievementsData [i].progress = progress;
				break;
			}
		}
	}
	
	public void EditPremium (string name, bool bought)
	{
		for (int i = 0; i < _premiumContent.Length; i++) 
		{
			if (_premiumContent [i].name.ToLower () == name.ToLower ()) 
			{
				_premiumContent [i].bought = bought;
				break;
			}
		}
	}
	
	public void IncreaseCarUsage (string carName)
	{
		for(int i = 0; i< _carData.Length; i++)
		{
			// Unlike CheckCarExists, spaces count here, and every car with that name is counted.
			if (_carData[i].name.ToLower() == carName.ToLower())
			{
				_carData[i].used += 1;
			}
		}
	}
}

/// <summary>
/// The car controller on the root of each vehicle prefab (with its Rigidbody). Input comes from the
/// touch buttons (GasPedalOn/Off, BrakePedalOn/Off, LeftOn/Off, RightOn/Off, BoostOn/Off, through
/// GameUIControlScript) and, unless mobile is set, from the keyboard axes and buttons whose names
/// ControlScript keeps in its statics. The controller sets what the physics engine acts on: the
/// motor torque, brake torque and steer angle of each wheel, and the boost and air-control forces on
/// the body. It reads back the body's velocity and the wheels' ground contact for the speeds and
/// ground state that the HUD and the wheels show.
/// Gears: with autoShift the gear follows the speed, braking at (or near) rest selects reverse, in
/// which the brake pedal drives backwards and the gas pedal brakes, and gas at rest selects first
/// gear again. Without autoShift the shift buttons pick the gear and the brake pedal only brakes.
/// The upgrade levels (1 and up) bought for the equipped car raise its torque, brakes, steering and
/// top speed by upgradeStep a level.
/// </summary>
public class VehicleParent : MonoBehaviour
{
	/// <summary>
	/// Touch controls only: the keyboard is not read. It holds for every vehicle.
	/// </summary>
	public static bool mobile = false;

	[SerializeField]
	Vehicles thisVehicle;
	public Vehicles getthisVehicle
	{
		get { return thisVehicle; }
	}

	[HideInInspector]
	public HornScript TheHorn;

	/// <summary>
	/// The wheels, found among the children when the car wakes.
	/// </summary>
	[HideInInspector]
	public CarWheelColScript[] wheels;
	/// <summary>
	/// Bikes and boards: the wheels stand in one line.
	/// </summary>
	public bool singleAxle;

	// Engine, brakes and steering at upgrade level 1
	public float motorTorque = 100;
	public float brakeTorque = 100;
	public float handbrakeTorque = 200;
	public float maxSteerAngle = 30;
	/// <summary>
	/// Degrees a second the steered wheels turn towards the steering input.
	/// </summary>
	public float steerSpeed = 150;
	/// <summary>
	/// Top speed in metres a second; each gear reaches its share of it.
	/// </summary>
	public float topSpeed = 40;
	public int gears = 5;
	public float upgradeStep = 0.1f;
	/// <summary>
	/// Turning acceleration in the air from the flip and roll axes.
	/// </summary>
	public float airControl = 3;
	/// <summary>
	/// Height the car is lifted by Reset.
	/// </summary>
	public float resetHeight = 2;

	// Boost
	/// <summary>
	/// The tank, from empty (0) to full (1).
	/// </summary>
	public float boost = 1;
	/// <summary>
	/// Tenths of the tank a second used while boosting, and refilled while not.
	/// </summary>
	public float boostBurnRate = 2;
	public float boostFillRate = 0.5f;
	/// <summary>
	/// Scales boostForce, the acceleration a full boost gives along the car's heading.
	/// </summary>
	public float boostPower = 0.5f;
	public float boostForce = 20;
	/// <summary>
	/// The boost pack, an int of BoostType (ControlScript sets both).
	/// </summary>
	[HideInInspector]
	public int boostType;
	[HideInInspector]
	public bool boosting;

	[HideInInspector]
	public bool autoShift = true;
	/// <summary>
	/// -1 is reverse, then 1 up to gears.
	/// </summary>
	[HideInInspector]
	public int gear = 1;
	[HideInInspector]
	public bool ignition;

	// Input as the wheels read it
	/// <summary>
	/// The throttle pedal, 0 to 1.
	/// </summary>
	[HideInInspector]
	public float accelInput;
	/// <summary>
	/// The throttle going to the driven wheels in the current gear, 0 to 1.
	/// </summary>
	[HideInInspector]
	public float drive;
	/// <summary>
	/// The throttle smoothed over a few steps, negative in reverse.
	/// </summary>
	[HideInInspector]
	public float accelConstant;
	[HideInInspector]
	public float brakeInput;
	[HideInInspector]
	public float steerInput;
	[HideInInspector]
	public bool ebrakeButton;
	/// <summary>
	/// Brake strength from the brakes upgrade (1 at level 1).
	/// </summary>
	[HideInInspector]
	public float brake = 1;
	/// <summary>
	/// Wheelspin forced on the driven wheels: a burnout (gas with the handbrake held at rest).
	/// </summary>
	[HideInInspector]
	public float slip;

	// State read by the HUD and the wheels
	/// <summary>
	/// Speeds in metres a second along the ground frame (norm), relative to the ground under the car.
	/// </summary>
	[HideInInspector]
	public float forwardSpeed;
	[HideInInspector]
	public float sideSpeed;
	[HideInInspector]
	public float velMag;
	[HideInInspector]
	public bool oneGrounded;
	[HideInInspector]
	public bool inWater;
	/// <summary>
	/// Set after the car fell off the map and was put back (ControlScript); Reset clears it.
	/// </summary>
	[HideInInspector]
	public bool crashing;
	/// <summary>
	/// The car's heading laid on the ground under it: forward along the ground, up along its normal.
	/// </summary>
	[HideInInspector]
	public Transform norm;
	/// <summary>
	/// Velocity of what the car stands on (a moving body), zero on still ground.
	/// </summary>
	[HideInInspector]
	public Vector3 otherVelocity;
	/// <summary>
	/// Milliseconds of game time since the car spawned or was reset.
	/// </summary>
	[HideInInspector]
	public float spawnTime;
	public float volumeFactor = 1;

	bool _gasPedal, _brakePedal, _left, _right, _boostButton, _boostKey;
	float _accelFactor = 1, _speedFactor = 1, _steerFactor = 1;
	float _steerAngle;
	Rigidbody _rigidbody;

	void Awake()
	{
		_rigidbody = GetComponent<Rigidbody>();
		TheHorn = GetComponent<HornScript>();
		wheels = GetComponentsInChildren<CarWheelColScript>();

		if (!norm)
		{
			norm = new GameObject("Norm").transform;
			norm.parent = transform;
		}
		norm.position = transform.position;
		norm.rotation = transform.rotation;
	}

	void Start()
	{
		// Another player's car in an online match is driven by its owner; this copy only follows.
		if (tag != "PlayerCar" && ControlScript.Instance.multiPlayer)
		{
			enabled = false;
			return;
		}

		// The upgrades are the equipped car's, so a mode's own vehicle of another kind drives at
		// level 1.
		Car equipped = ControlScript.Instance.carData.GetCarFromID(SaveGameHandler.instance.GetEquippedVehicle());
		if (equipped.GetVehicleType == thisVehicle)
		{
			CarInfo info = SaveGameHandler.instance.GetCar();
			_accelFactor = 1 + upgradeStep * (info.acceleration - 1);
			brake = 1 + upgradeStep * (info.brakes - 1);
			_steerFactor = 1 + upgradeStep * (info.handling - 1);
			_speedFactor = 1 + upgradeStep * (info.topSpeed - 1);
		}
	}

	void OnEnable()
	{
		ignition = true;
	}

	void OnDisable()
	{
		// The driver lets go while the car is not controlled (a spin, a remote copy).
		ignition = false;
		boosting = false;
		for (int i = 0; i < wheels.Length; i++)
		{
			wheels[i].wheelCol.motorTorque = 0;
			wheels[i].wheelCol.brakeTorque = 0;
		}
	}

	#region Touch input
	public void GasPedalOn()
	{
		_gasPedal = true;
	}
	public void GasPedalOff()
	{
		_gasPedal = false;
	}
	public void BrakePedalOn()
	{
		_brakePedal = true;
	}
	public void BrakePedalOff()
	{
		_brakePedal = false;
	}
	public void LeftOn()
	{
		_left = true;
	}
	public void LeftOff()
	{
		_left = false;
	}
	public void RightOn()
	{
		_right = true;
	}
	public void RightOff()
	{
		_right = false;
	}
	public void BoostOn()
	{
		_boostButton = true;
	}
	public void BoostOff()
	{
		_boostButton = false;
	}
	#endregion

	void Update()
	{
		spawnTime += ControlScript.delta;

		if (mobile)
			return;

		if (!autoShift)
		{
			if (Input.GetButtonDown(ControlScript.upShiftButtonStatic))
				gear = gear == -1 ? 1 : Mathf.Min(gear + 1, gears);
			if (Input.GetButtonDown(ControlScript.downShiftButtonStatic))
				gear = gear == 1 ? -1 : Mathf.Max(gear - 1, -1);
		}

		if (Input.GetButtonDown(ControlScript.resetButtonStatic))
			Reset();
	}

	void FixedUpdate()
	{
		ReadGround();
		ReadInput();

		// Gears
		if (autoShift)
		{
			if (gear == -1)
			{
				if (accelInput > 0 && forwardSpeed > -1)
					gear = 1;
			}
			else if (brakeInput > 0 && accelInput == 0 && forwardSpeed < 1)
			{
				gear = -1;
			}

			if (gear > 0)
				gear = Mathf.Clamp(1 + (int)(Mathf.Max(0, forwardSpeed) / (topSpeed * _speedFactor) * gears), 1, gears);
		}

		// In automatic reverse the pedals swap: brake drives backwards, gas brakes.
		float brakePedal;
		if (autoShift && gear == -1)
		{
			drive = brakeInput;
			brakePedal = accelInput;
		}
		else
		{
			drive = accelInput;
			brakePedal = brakeInput;
		}
		// The engine pulls until the car reaches the top speed of its gear (reverse as first).
		float gearTopSpeed = topSpeed * _speedFactor * Mathf.Abs(gear) / gears;
		float torque = Mathf.Abs(forwardSpeed) < gearTopSpeed ? motorTorque * _accelFactor * drive * Mathf.Sign(gear) : 0;

		accelConstant = Mathf.Lerp(accelConstant, drive * Mathf.Sign(gear), 0.1f * ControlScript.fixedDelta);

		slip = (ebrakeButton && accelInput > 0 && Mathf.Abs(forwardSpeed) < 2) ? 10 * accelInput : 0;

		_steerAngle = Mathf.MoveTowards(_steerAngle, steerInput * maxSteerAngle * _steerFactor, steerSpeed * Time.fixedDeltaTime);

		for (int i = 0; i < wheels.Length; i++)
		{
			WheelCollider wheelCol = wheels[i].wheelCol;

			wheelCol.motorTorque = wheels[i].driven ? torque : 0;
			wheelCol.brakeTorque = brakeTorque * brake * brakePedal;
			if (ebrakeButton && wheels[i].ebrake)
				wheelCol.brakeTorque = Mathf.Max(wheelCol.brakeTorque, handbrakeTorque * brake);
			wheelCol.steerAngle = wheels[i].steered ? _steerAngle : 0;
		}

		// Boost: the tank burns while the button is held and refills while it is not.
		boosting = (_boostButton || _boostKey) && boost > 0;
		if (boosting)
		{
			boost = Mathf.Max(0, boost - boostBurnRate * 0.1f * Time.fixedDeltaTime);
			_rigidbody.AddForce(norm.forward * boostForce * boostPower, ForceMode.Acceleration);
		}
		else if (!_boostButton && !_boostKey)
		{
			boost = Mathf.Min(1, boost + boostFillRate * 0.1f * Time.fixedDeltaTime);
		}

		// Flip and roll the car in the air.
		if (!oneGrounded && !mobile)
			_rigidbody.AddRelativeTorque(new Vector3(Input.GetAxis(ControlScript.flipAxisStatic), 0, -Input.GetAxis(ControlScript.rollAxisStatic)) * airControl, ForceMode.Acceleration);
	}

	/// <summary>
	/// Ground contact of the wheels, the ground frame norm, and the speeds in it.
	/// </summary>
	void ReadGround()
	{
		oneGrounded = false;
		otherVelocity = Vector3.zero;
		Vector3 groundNormal = Vector3.zero;

		for (int i = 0; i < wheels.Length; i++)
		{
			WheelHit hit;
			if (wheels[i].wheelCol.GetGroundHit(out hit))
			{
				oneGrounded = true;
				groundNormal += hit.normal;
				if (hit.collider.attachedRigidbody)
					otherVelocity = hit.collider.attachedRigidbody.velocity;
			}
		}

		Vector3 up = oneGrounded ? groundNormal.normalized : transform.up;
		Vector3 forward = transform.forward - up * Vector3.Dot(transform.forward, up);

		norm.position = transform.position;
		norm.rotation = forward.sqrMagnitude > 0.0001f ? Quaternion.LookRotation(forward, up) : transform.rotation;

		Vector3 localVelocity = norm.InverseTransformDirection(_rigidbody.velocity - otherVelocity);
		forwardSpeed = localVelocity.z;
		sideSpeed = localVelocity.x;
		velMag = _rigidbody.velocity.magnitude;
	}

	/// <summary>
	/// The touch buttons, and the keyboard unless mobile: the larger input counts.
	/// </summary>
	void ReadInput()
	{
		accelInput = _gasPedal ? 1 : 0;
		brakeInput = _brakePedal ? 1 : 0;
		steerInput = (_right ? 1 : 0) - (_left ? 1 : 0);
		ebrakeButton = false;
		_boostKey = false;

		if (!mobile)
		{
			// "Accel" drives forward when positive and brakes when negative; "Gas" and "Brake" are
			// the pedals on their own axes.
			float accel = Input.GetAxis(ControlScript.accelAxisStatic);
			accelInput = Mathf.Max(accelInput, Mathf.Max(accel, Input.GetAxis(ControlScript.gasAxisStatic)));
			brakeInput = Mathf.Max(brakeInput, Mathf.Max(-accel, Input.GetAxis(ControlScript.brakeAxisStatic)));
			steerInput = Mathf.Clamp(steerInput + Input.GetAxis(ControlScript.steerAxisStatic), -1, 1);
			ebrakeButton = Input.GetButton(ControlScript.ebrakeButtonStatic);
			_boostKey = Input.GetButton(ControlScript.boostButtonStatic);
		}
	}

	/// <summary>
	/// Puts the car back on its wheels where it is: lifted a little, upright with its heading,
	/// stopped, in first gear.
	/// </summary>
	public void Reset()
	{
		Vector3 heading = new Vector3(transform.forward.x, 0, transform.forward.z);
		if (heading.sqrMagnitude < 0.0001f)
			heading = Vector3.forward;

		transform.position += Vector3.up * resetHeight;
		transform.rotation = Quaternion.LookRotation(heading, Vector3.up);
		_rigidbody.velocity = Vector3.zero;
		_rigidbody.angularVelocity = Vector3.zero;

		gear = 1;
		accelConstant = 0;
		spawnTime = 0;
		crashing = false;
	}

	/// <summary>
	/// Fires the car's gun (the tank's turret), if it has one.
	/// </summary>
	public void Fire()
	{
		AdamTurret turret = GetComponentInChildren<AdamTurret>();
		if (turret)
			turret.Fire();
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Water")
			inWater = true;
	}

	void OnTriggerExit(Collider other)
	{
		if (other.tag == "Water")
			inWater = false;
	}
}
