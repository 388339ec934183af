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
	
	
	/// <summary>
	/// An empty paint list still returns true, because the lookup first adds the key as a
	/// not-bought entry.
	/// </summary>
	public bool CheckOwnPaint(string key) 
	{
		int i = CheckPaintExists (key);
		if (i < 0) 
		{
			return false;
		}
		else 
		{
			return true;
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
