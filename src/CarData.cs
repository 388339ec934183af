/*
 * Inspector-filled tables of cars, named colours and patterns, with lookups by name, ID, index or
 * enum. Most car lookups fall back to the first car when nothing matches, so _cars must not be
 * empty. Colour lookups return Color.clear for "not found"; GetMaterial relies on that to switch
 * to a pattern lookup.
 */
using UnityEngine;

public class CarData : MonoBehaviour
{
    [SerializeField]
    Car[] _cars;

    [SerializeField]
    ColourData[] _colours;

    [SerializeField]
    PatternData[] _patterns;

    public string[] GetAllCarNames()
    {
        string[] names = new string[_cars.Length];
        for (int i = 0; i < _cars.Length; i++)
        {
            names[i] = _cars[i].GetName;
        }
        return names;
    }

    public string[] GetAllCarIAPNames()
    {
        string[] names = new string[_cars.Length];
        for (int i = 0; i < _cars.Length; i++)
        {
            // The save name is stripped of spaces and lowercased, and two names are remapped.
            // Example: "Monster Truck" becomes "monstertruck", which becomes "mt".
            string iapname = _cars[i].GetSaveName.Replace(" ", string.Empty).ToLower();
            if(iapname == "monstertruck")
                iapname = "mt";
            if(iapname == "pumpkinkart")
                iapname = "halloween15";
            names[i] = iapname;
        }
        return names;
    }

    public string[] GetAllPatterns()
    {
        string[] names = new string[_patterns.Length];
        for (int i = 0; i < _patterns.Length; i++)
        {
            names[i] = _patterns[i].name;
        }
        return names;
    }

    public Car GetCarFromName(string carName)
    {
        foreach(Car car in _cars)
        {
            // Both sides ignore case and spaces, so "Monster Truck" matches "monstertruck".
            // Returns null when nothing matches.
            if (car.GetName.ToLower().Replace(" ", string.Empty) == carName.ToLower().Replace(" ", string.Empty))
                return car;
        }
        return null;
    }

    public Car GetCurrentCar()
    {
        // Cars are matched on GetOldID against the saved equipped vehicle number.
        int equippedCar = SaveGameHandler.instance.GetEquippedVehicle();
        foreach(Car car in _cars)
        {
            if (car.GetOldID == equippedCar)
                return car;
        }
        //if we get here it means we didnt find the right car. Set to default car
        return _cars[0];
    }

    public Car GetCarFromID(int carID)
    {
        foreach (Car car in _cars)
        {
            if (car.GetOldID == carID)
                return car;
        }
        return _cars[0];
    }

    public Car GetCarFromIterator(int iterator)
    {
        // An index at or past the end returns the first car.
        if (iterator < _cars.Length)
        {
            return _cars[iterator];

        }
        else
        {
            return _cars[0];
        }
    }

    public Car GetCarFromEnum(Vehicles request)
    {
        foreach (Car car in _cars)
        {
            if (car.GetVehicleType == request)
            {
                return car;
            }
        }
        //if we get here it means we didnt find the right car. Set to default car
        return _cars[0];
    }

    public Color GetColour(string colourName)
    {
        foreach(ColourData colour in _colours)
        {
            // Case-insensitive match. Color.clear is returned when no name matches.
            if (colour.name.ToLower() == colourName.ToLower())
                return colour.colour;
        }
        return Color.clear;
    }

    /// <summary>
    /// If the name is not a known colour, the referenced material is replaced by the pattern's
    /// material; that is null when no pattern matches either. Otherwise the existing material is
    /// tinted in place.
    /// </summary>
    public void GetMaterial(ref Material Current , string ColourName)
    {
        Color col = GetColour(ColourName);

        if (col == Color.clear)
        {
           
            Current = GetPattern(ColourName);
            
        }
        else
        {
          
            Current.color = col;
        }
    }

    public string GetColourAsString(Color color)
    {
        foreach (ColourData colourData in _colours)
        {
            // Needs an exact Color match; returns "White" otherwise.
            if (colourData.colour == color)
                return colourData.name;
        }
        return "White";
    }

    public Color GetNextColour(Color colour)
    {
        for (int i = 0; i < _colours.Length; i++)
        {
            Debug.Log("checking " + _colours[i].colour + " against " + colour);
            // Compares only r, g and b, so alpha is ignored. The last colour wraps to the first,
            // and an unknown colour also returns the first.
            if (_colours[i].colour.r == colour.r && _colours[i].colour.g == colour.g && _colours[i].colour.b == colour.b)
            {
                if (_colours.Length > i + 1)
                    return _colours[i + 1].colour;
                else
                    return _colours[0].colour;
            }
        }
        return _colours[0].colour;
    }
    public string GetNextColourAsString(string colour)
    {
        for (int i = 0; i < _colours.Length; i++)
        {
            // Unlike GetColour, this name match is case-sensitive. An unknown name returns
            // "White".
            if (_colours[i].name == colour)
            {
                if (_colours.Length > i + 1)
                    return _colours[i + 1].name;
                else
                    return _colours[0].name;
            }
        }
        return "White";
    }

    public Material GetPattern(string patternName)
    {
        foreach (PatternData pattern in _patterns)
        {
            if (pattern.name.ToLower() == patternName.ToLower())
                return pattern.pattern;
        }
        return null;
    }

    public PatternData GetPatternbyInt(int patternID)
    {
        // patternID is used directly as the array index.
        return _patterns[patternID];
    }

    public PatternData GetRandomPatternResults()
    {
        // Integer Random.Range excludes its maximum, so indices 2 to Length-2 are chosen: never
        // the first two patterns or the last. Example: with 6 patterns, indices 2, 3 or 4.
        return _patterns[UnityEngine.Random.Range(2, _patterns.Length-1)];
    }

    public PatternData GetRandomPattern()
    {
        return _patterns[UnityEngine.Random.Range(0, _patterns.Length)];
    }

    public PatternData GetPatternbyName(string patternName)
    {
        foreach (PatternData pattern in _patterns)
        {
            if (pattern.name.ToLower() == patternName.ToLower())
                return pattern;
        }
        // A freshly constructed PatternData is returned instead of null when no name matches.
        return new PatternData();
    }

    public int NumberOfCars
    {
        get { return _cars.Length; }
    }
    public int NumberOfPatterns
    {
        get { return _patterns.Length; }
    }
}
