/*
 * Button callbacks for vehicle tiles. The buy handlers take the vehicle name from the button's
 * grandparent object and turn it into a lowercase id with no spaces. They then ask
 * OnlineVehicleManager for the purchase type and price, and fetch the IAP cost for IAP vehicles.
 * The select handlers pass the vehicle to ControlScript, and the results-screen handlers first
 * record in ResultsManager which tile was pressed.
 */
using UnityEngine;

public class VehicleSelectButton : MonoBehaviour
{
    public void BuyVehicle()
    {
        string vehicleName = gameObject.transform.parent.transform.parent.name;
        int price = 0;
        string short_IAP = string.Empty;
        TransactionType transactionType = TransactionType.None;
        string google_IAP = string.Empty;

        // For example, "Pumpkin Kart" becomes "pumpkinkart", and its cost is looked up as
        // "unlockpumpkinkart".
        google_IAP = vehicleName.Replace(" ", string.Empty);
        google_IAP = google_IAP.ToLower();

        transactionType = OnlineVehicleManager.Instance.GetPurchaseType(vehicleName);
        price = OnlineVehicleManager.Instance.GetPrice(vehicleName);

        // A purchase type equal to the enum's default value also takes the IAP cost path.
        if (transactionType == TransactionType.IAP || transactionType == default(TransactionType))
        {
            short_IAP = CurrencyManager.Instance.GetIAPCost("unlock" + google_IAP, false);
        }
    }

    public void SelectVehicle()
    {
        string vehicleName = gameObject.transform.parent.transform.parent.name;
        Debug.Log("equipping vehicle: " + vehicleName);

        int oldid = 0;
        oldid = ControlScript.Instance.carData.GetCarFromName(vehicleName).GetOldID;
        ControlScript.Instance.SetOnlineVehicle(ControlScript.Instance.carData.GetCarFromName(vehicleName));
    }

    public void BuyPumpkinKart()
    {
        // The cost is looked up only while "Pumpkin Kart" is still locked.
        if (!OnlineVehicleManager.Instance.isUnlocked("Pumpkin Kart"))
        {
            string short_IAP = string.Empty;
            short_IAP = CurrencyManager.Instance.GetIAPCost("halloween15", false);
        }
    }

    
    public void BuyVehicleResults()
    {
        // A grandparent named Tile3 maps to index 2, Tile1 maps to 0, and any other name maps to
        // 3.
        int buyTile = 3;

        if (gameObject.transform.parent.transform.parent.name == "Tile3")
            buyTile = 2;
        else if (gameObject.transform.parent.transform.parent.name == "Tile1")
            buyTile = 0;

        ResultsManager.Instance.BuyingTile = buyTile;

        string vehicleName = string.Empty;
        int price = 0;
        string short_IAP = string.Empty;
        TransactionType transactionType = TransactionType.None;
        string google_IAP = string.Empty;

        google_IAP = vehicleName.Replace(" ", string.Empty);
        google_IAP = google_IAP.ToLower();

        transactionType = OnlineVehicleManager.Instance.GetPurchaseType(vehicleName);
        price = OnlineVehicleManager.Instance.GetPrice(vehicleName);

        if (transactionType == TransactionType.IAP || transactionType == default(TransactionType))
        {
            short_IAP = CurrencyManager.Instance.GetIAPCost("unlock" + google_IAP, false);
        }
    }

    public void SelectVehicleResults()
    {
        int buyTile = 3;

        if (gameObject.transform.parent.transform.parent.name == "Tile3")
            buyTile = 2;
        else if (gameObject.transform.parent.transform.parent.name == "Tile1")
            buyTile = 0;

        ResultsManager.Instance.BuyingTile = buyTile;

        string vehicleName = string.Empty;
        ControlScript.Instance.SwitchVehicle(vehicleName);
    }
}
