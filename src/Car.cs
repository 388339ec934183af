/*
 * Serializable data for one vehicle, filled through Unity's serialization of the private fields
 * and read through getters. Only maxDrive and ForceMaxSpeed can be written from outside. Save and
 * prefab keys are built from the name.
 */
using UnityEngine;
using System;

[Serializable]
public class Car
{
    [SerializeField]
    private string _name;
    [SerializeField]
    private string _uiName;
    [SerializeField]
    private int _oldID;
    [SerializeField]
    private string _buyVehicleID;
    [SerializeField]
    private string _buyPaintID;
    [SerializeField]
    private ColourData _defaultColour;
    [SerializeField]
    private Vehicles _vehicleType;
    public int maxDrive;
    public int ForceMaxSpeed;       // Force car to upgrade index speeds to this 
    [SerializeField]
    private int _price;
    [SerializeField]
    private TransactionType _purchaseType;
    [SerializeField]
    private RocketData _rockedData;
    /// <summary>
    /// New entries are customizable unless set otherwise.
    /// </summary>
    [SerializeField]
    private bool _Customizable = true;

    public string GetName { get { return _name; } }
    public bool isCustomizable { get { return _Customizable; } }
    /// <summary>
    /// Removes spaces, so "Monster Truck" becomes "MonsterTruck".
    /// </summary>
    public string GetSaveName { get { return _name.Replace(" ", string.Empty); } }
    /// <summary>
    /// Builds "Photon" plus the save name, adding "SP" for single player; "Monster Truck" gives
    /// "PhotonMonsterTruck" or "PhotonMonsterTruckSP".
    /// </summary>
    public string GetPrefabName(bool multiplayer = true) 
    {
        string PrefabName = "Photon" + GetSaveName;
        return multiplayer ? PrefabName : PrefabName + "SP";
    }
    public string GetUIName { get { return _uiName; } }
    public int GetOldID { get { return _oldID; } }
    public ColourData GetDefaultColour { get { return _defaultColour; } }
    /// <summary>
    /// Returns _buyVehicleID whatever free is.
    /// </summary>
    public string GetBuyID(bool free = true)
    {
        return free ? _buyVehicleID : _buyVehicleID;
    }
    /// <summary>
    /// Adds "silver" to the paint ID for chrome, and GetGoldID adds "gold"; free does not change
    /// either result.
    /// </summary>
    public string GetChromeID(bool free = true)
    {
        return free ? _buyPaintID + "silver" : _buyPaintID + "silver";
    }
    public string GetGoldID(bool free = true)
    {
        return free ? _buyPaintID + "gold" : _buyPaintID + "gold";
    }
    public Vehicles GetVehicleType { get { return _vehicleType; } }
    public int GetPrice { get { return _price; } }
    public TransactionType GetPurchaseType { get { return _purchaseType; } }
    public RocketData GetRocketData { get { return _rockedData; } }
}
