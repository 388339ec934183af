/*
 * Shows one vehicle model from a fixed set, chosen by name, hides the others and applies colour to
 * the one shown. At start it shows the player's equipped vehicle.
 */
using UnityEngine;

public class VehicleIcon : MonoBehaviour
{
    [SerializeField]
    GameObject[] _gameObjects;

    void Start()
    {
        SetVehicle(ControlScript.Instance.carData.GetCarFromID(SaveGameHandler.instance.GetEquippedVehicle()).GetSaveName);
    }

    public GameObject SetVehicle(string name)
    {
        GameObject _return = null;
        foreach (GameObject _gameObject in _gameObjects)
        {
            if (_gameObject.name == name)
            {
                _gameObject.SetActive(true);
                ColourManager.Instance.ApplyColour(_gameObject, true, "Null");
                _return = _gameObject;
            }
            else 
                _gameObject.SetActive(false);
        }
        // Returns null when no name matches, with every object hidden; if several objects share
        // the name, all stay active and the last one is returned.
        return _return;
    }
}
